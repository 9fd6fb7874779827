using System;
using System.Configuration;
using System.IO;
using System.Windows.Forms;
using CamBam.CAD;
using App.Drawing;

namespace Texturize
{
    public partial class TexturizeProperties : System.Windows.Forms.Form
    {
        /// <summary>
        /// The static constructor runs once, before the first instance is created or any static
        /// member is used, so the support assemblies are loaded before any helper below calls into
        /// them.
        /// </summary>
        static TexturizeProperties()
        {
            ResourceAssemblyLoader.RunLoader();
        }

        /// <summary>
        /// The caller's key1 and key2 are ignored here; the fixed pair is always passed instead, as
        /// in the helpers below that take no branch.
        /// </summary>
        internal static ToolStripItemCollection GetDropDownItems(ToolStripDropDownItem item, int key1, int key2)
        {
            return ObjectAccessors.GetDropDownItems(item, 686, 763);
        }

        internal static AppDomain GetCurrentDomain(int key1, int key2)
        {
            return StringTable.GetCurrentDomain(313, 365);
        }

        internal static string FormatText(string format, object value, int key1, int key2)
        {
            return global::App.Drawing.ApiAccessors.FormatText(format, value, 844, 831);
        }

        internal static void SetControlTextOrName(Control control, string text, int key1, int key2)
        {
            // Only a key pair whose XOR is 58 sets the control's text; every other pair sets its
            // Name instead, so both arguments decide which property changes.
            if ((key2 ^ key1) == 58)
            {
                ApiForwarders.SetControlText(control, text, 588, 622);
                return;
            }
            control.Name = text;
        }

        internal static int ReadStreamBlock(Stream stream, byte[] buffer, int offset, int count, int key1, int key2)
        {
            // Both branches read through the same forwarder and differ only in the fixed pair
            // passed on, chosen by whether key1 XOR key2 equals 74.
            if ((key2 ^ key1) == 74)
            {
                return ApiForwarders.ReadStream(stream, buffer, offset, count, 939, 903);
            }
            return ApiForwarders.ReadStream(stream, buffer, offset, count, 851, 895);
        }

        internal static void WriteStreamBlock(Stream stream, byte[] buffer, int offset, int count, int key1, int key2)
        {
            ObjectAccessors.WriteStreamBytes(stream, buffer, offset, count, 899, 984);
        }

        internal static double ComputeSine(double value, int key1, int key2)
        {
            // XOR values 74 and 75 route to the table's math function, each with its own fixed
            // pair; any other value falls back to Math.Sin, where the value is in radians.
            switch (key2 ^ key1)
            {
                case 74:
                    return StringTable.ApplyMathFunction(value, 794, 816);
                case 75:
                    return StringTable.ApplyMathFunction(value, 940, 901);
                default:
                    return Math.Sin(value);
            }
        }

        internal static Polyline GetRegionPolyline(Region region, int key1, int key2)
        {
            return ApiForwarders.GetOuterCurve(region, 188, 172);
        }

        internal static Polyline[] GetRegionPolylines(Region region, int key1, int key2)
        {
            return ObjectAccessors.GetRegionHoleCurves(region, 362, 270);
        }

        internal static bool ValidatePolyline(Polyline polyline, int key1, int key2)
        {
            return global::App.Drawing.ApiAccessors.IsPolylineClosed(polyline, 169, 232);
        }

        internal static bool LayerExists(LayerCollection layers, string name, int key1, int key2)
        {
            return global::App.Drawing.ApiAccessors.HasLayer(layers, name, 512, 633);
        }

        internal static AppSettingsSection GetAppSettings(Configuration config, int key1, int key2)
        {
            return StringTable.GetAppSettings(config, 764, 719);
        }

        internal static KeyValueConfigurationElement GetConfigElement(KeyValueConfigurationCollection settings, string key, int key1, int key2)
        {
            return ObjectAccessors.GetConfigElement(settings, key, 1012, 1006);
        }

        internal static bool IsRadioChecked(RadioButton radioButton, int key1, int key2)
        {
            return ObjectAccessors.GetRadioButtonChecked(radioButton, 5, 10);
        }
    }
}
