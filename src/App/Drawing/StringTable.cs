using System;
using System.Collections;
using System.Configuration;
using System.IO;
using System.Reflection;
using System.Security.Policy;
using System.Windows.Forms;
using System.Windows.Forms.Layout;

using CamBam.CAD;
using CamBam.Geom;

namespace App.Drawing
{
    internal sealed class StringTable
    {
        private static readonly char[] Key;
        private static readonly string[] Cache;

        static StringTable()
        {
            Key = "STRING_KEY_PLACEHOLDER".ToCharArray();
            Cache = new string[135];
        }

        internal static string GetString(int id)
        {
            int index = id ^ 919275682;
            string value = Cache[index];
            if (value != null)
            {
                return value;
            }

            string encoded = GetEncoded(index);
            int length = global::Texturize.ApiForwarders.GetStringLength(encoded, 309, 367);
            char[] chars = new char[length];
            for (int i = 0; i < length; i++)
            {
                chars[i] = (char)(ushort)(ApiAccessors.GetCharAt(encoded, i, 845, 811) ^ Key[(i + id) % Key.Length]);
            }

            value = new string(chars);
            Cache[index] = value;
            return value;
        }

        private static string GetEncoded(int index)
        {
            switch (index)
            {
                case 5:
                    return "\u2D74㯦⃭ᐧ▶";
                case 7:
                    return "ୖ㿐ⵐ㯣";
                case 8:
                    return "㜑⻩໘⽐";
                case 9:
                    return "▂ᡮ\u0B7E㿇";
                case 15:
                    return "ୄ㿋ⵔ㯣";
                case 17:
                    return "◵ᠩଣ㾒";
                case 19:
                    return "⃙ᐤ▥ᡳ\u0B4A";
                case 25:
                    return "▂ᡫ୳㿖\u2D6B";
                case 38:
                    return "໔⽀ㅭᕴ";
                case 39:
                    return "୴㿋ⵝ㯱";
                case 40:
                    return "㜼⻨ໝ⽔";
                case 43:
                    return "⃬ᐫ▶ᡮୢ㿖";
                case 52:
                    return "ㅋᕋ";
                case 55:
                    return "଼㾐ⴄ";
                case 58:
                    return "¨";
                case 71:
                    return "ି㾌ⴀ";
                case 74:
                    return "¶㟠";
                case 80:
                    return "㜸⻬໓⽁ㅨᔴ";
                case 96:
                    return "㜓⻢ໄ⽃ㅡ";
                case 128:
                    return "㜘⻢ໆ";
                case 130:
                    return "Ð㞸㜳⻥";
                default:
                    return "";
            }
        }

        internal static Assembly GetExecutingAssembly(int first, int second)
        {
            while ((second ^ first) != 115) { }
            return Assembly.GetExecutingAssembly();
        }

        internal static void AddClickHandler(ToolStripItem item, EventHandler handler, int first, int second)
        {
            while ((second ^ first) != 115) { }
            item.Click += handler;
        }

        internal static Assembly LoadAssembly(byte[] rawAssembly, byte[] rawSymbols, Evidence evidence, int first, int second)
        {
            while ((second ^ first) != 41) { }
            return Assembly.Load(rawAssembly, rawSymbols, evidence);
        }

        internal static Stream OpenResourceStream(Assembly assembly, string name, int first, int second)
        {
            while ((second ^ first) != 41) { }
            return assembly.GetManifestResourceStream(name);
        }

        internal static int GetElementCount(ArrangedElementCollection elements, int first, int second)
        {
            while ((second ^ first) != 115) { }
            return elements.Count;
        }

        internal static int GetSign(double value, int first, int second)
        {
            while ((second ^ first) != 99) { }
            return Math.Sign(value);
        }

        internal static string[] GetResourceNames(Assembly assembly, int first, int second)
        {
            while ((second ^ first) != 115) { }
            return assembly.GetManifestResourceNames();
        }

        internal static string GetRequestedName(ResolveEventArgs args, int first, int second)
        {
            while ((second ^ first) != 39) { }
            return args.Name;
        }

        internal static int ReadNextByte(Stream stream, int first, int second)
        {
            while ((second ^ first) != 35) { }
            return stream.ReadByte();
        }

        internal static bool IsChecked(CheckBox checkBox, int first, int second)
        {
            while ((second ^ first) != 115) { }
            return checkBox.Checked;
        }

        internal static string ToText(object value, int first, int second)
        {
            while ((second ^ first) != 65) { }
            return value.ToString();
        }

        internal static void SetConfigFile(ExeConfigurationFileMap map, string fileName, int first, int second)
        {
            while ((second ^ first) != 98) { }
            map.ExeConfigFilename = fileName;
        }

        internal static double ApplyMathFunction(double value, int first, int second)
        {
            while (true)
            {
                switch (second ^ first)
                {
                    case 41:
                        return Math.Abs(value);
                    case 42:
                        return Math.Sqrt(value);
                }
            }
        }

        internal static Configuration OpenConfiguration(ExeConfigurationFileMap map, ConfigurationUserLevel level, int first, int second)
        {
            while ((second ^ first) != 76) { }
            return ConfigurationManager.OpenMappedExeConfiguration(map, level);
        }

        internal static double GetArcRadius(Arc arc, int first, int second)
        {
            while ((second ^ first) != 103) { }
            return arc.Radius;
        }

        internal static string ReadAllText(TextReader reader, int first, int second)
        {
            while ((second ^ first) != 62) { }
            return reader.ReadToEnd();
        }

        internal static char GetPressedChar(KeyPressEventArgs args, int first, int second)
        {
            while ((second ^ first) != 103) { }
            return args.KeyChar;
        }

        internal static Matrix4x4F GetTransform(Entity entity, int first, int second)
        {
            while ((second ^ first) != 62) { }
            return entity.Transform;
        }

        internal static void SetCheckState(CheckBox checkBox, CheckState state, int first, int second)
        {
            while ((second ^ first) != 85) { }
            checkBox.CheckState = state;
        }

        internal static void SetTabIndex(Control control, int tabIndex, int first, int second)
        {
            while ((second ^ first) != 71) { }
            control.TabIndex = tabIndex;
        }

        internal static void RemoveConfigKey(KeyValueConfigurationCollection settings, string key, int first, int second)
        {
            while ((second ^ first) != 123) { }
            settings.Remove(key);
        }

        internal static void SetTickStyle(TrackBar trackBar, TickStyle style, int first, int second)
        {
            while ((second ^ first) != 123) { }
            trackBar.TickStyle = style;
        }

        internal static AppSettingsSection GetAppSettings(Configuration configuration, int first, int second)
        {
            while ((second ^ first) != 51) { }
            return configuration.AppSettings;
        }

        internal static void AddCheckedChangedHandler(RadioButton radioButton, EventHandler handler, int first, int second)
        {
            while ((second ^ first) != 57) { }
            radioButton.CheckedChanged += handler;
        }

        internal static Cursor GetDefaultCursor(int first, int second)
        {
            while ((second ^ first) != 84) { }
            return Cursors.Default;
        }

        internal static AppDomain GetCurrentDomain(int first, int second)
        {
            while ((second ^ first) != 84) { }
            return AppDomain.CurrentDomain;
        }

        internal static string GetConfigValue(KeyValueConfigurationElement element, int first, int second)
        {
            while ((second ^ first) != 104) { }
            return element.Value;
        }

        internal static ArrayList GetSubPrimitives(Polyline polyline, int first, int second)
        {
            while ((second ^ first) != 33) { }
            return polyline.SubPrimitives;
        }

        internal static int GetListCount(ArrayList list, int first, int second)
        {
            while ((second ^ first) != 4) { }
            return list.Count;
        }

        internal static Control.ControlCollection GetControls(Control control, int first, int second)
        {
            while ((second ^ first) != 84) { }
            return control.Controls;
        }

        internal static int FindCharIndex(string text, char value, int first, int second)
        {
            while ((second ^ first) != 107) { }
            return text.IndexOf(value);
        }

        internal static void SetDialogResult(Button button, DialogResult result, int first, int second)
        {
            while ((second ^ first) != 14) { }
            button.DialogResult = result;
        }

        internal static char GetCharAt(string text, int index, int first, int second)
        {
            while ((second ^ first) != 89) { }
            return text[index];
        }
    }
}
