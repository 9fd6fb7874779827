using System.Configuration;
using System.IO;
using System.Windows.Forms;
using CamBam.CAD;

namespace Texturize
{
    /// <summary>
    /// Same contract as ApiAccessors: each call proceeds only when key1 XOR key2 hits its case.
    /// </summary>
    internal sealed class ObjectAccessors
    {
        internal static string ConcatStrings(string first, string second, int key1, int key2)
        {
            while (true)
            {
                switch (key2 ^ key1)
                {
                    case 85:
                        return first + second;
                }
            }
        }

        /// <summary>
        /// Proceeds only when the keys XOR to 85, the same value ConcatStrings needs.
        /// </summary>
        internal static ToolStripItemCollection GetDropDownItems(ToolStripDropDownItem item, int key1, int key2)
        {
            while (true)
            {
                switch (key2 ^ key1)
                {
                    case 85:
                        return item.DropDownItems;
                }
            }
        }

        internal static void WriteStreamBytes(Stream stream, byte[] buffer, int offset, int count, int key1, int key2)
        {
            while (true)
            {
                switch (key2 ^ key1)
                {
                    case 91:
                        // Writes count bytes starting at offset in buffer; needs key2 XOR key1 to
                        // equal 91.
                        stream.Write(buffer, offset, count);
                        return;
                }
            }
        }

        internal static Polyline[] GetRegionHoleCurves(Region region, int key1, int key2)
        {
            while (true)
            {
                switch (key2 ^ key1)
                {
                    case 100:
                        return region.HoleCurves;
                }
            }
        }

        internal static KeyValueConfigurationElement GetConfigElement(KeyValueConfigurationCollection settings, string key, int key1, int key2)
        {
            while (true)
            {
                switch (key2 ^ key1)
                {
                    case 26:
                        // A missing key gives null from this indexer, so callers must check before
                        // reading Value.
                        return settings[key];
                }
            }
        }

        internal static bool GetRadioButtonChecked(RadioButton radioButton, int key1, int key2)
        {
            while (true)
            {
                switch (key2 ^ key1)
                {
                    case 15:
                        return radioButton.Checked;
                }
            }
        }

        internal static DialogResult ShowFormDialog(Form form, int key1, int key2)
        {
            while (true)
            {
                switch (key2 ^ key1)
                {
                    case 77:
                        // Blocks until the form closes; the result is whatever button or code
                        // closed it.
                        return form.ShowDialog();
                }
            }
        }
    }
}
