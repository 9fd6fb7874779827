using System.Configuration;
using System.Windows.Forms;

namespace App.Drawing
{
    /// <summary>
    /// Same contract as the accessors: each call proceeds only when key1 XOR key2 hits its case.
    /// </summary>
    internal sealed class UiHelpers
    {
        internal static Cursor LoadCursorForState(int key1, int key2)
        {
            while (true)
            {
                switch (key2 ^ key1)
                {
                    case 103:
                        return StringTable.GetDefaultCursor(431, 507);
                }
            }
        }

        /// <summary>
        /// Points the file map at the config file.
        /// </summary>
        internal static void SaveUserConfig(ExeConfigurationFileMap map, string fileName, int key1, int key2)
        {
            while (true)
            {
                switch (key2 ^ key1)
                {
                    case 5:
                        StringTable.SetConfigFile(map, fileName, 254, 156);
                        return;
                }
            }
        }

        internal static Configuration OpenConfiguration(ExeConfigurationFileMap map, ConfigurationUserLevel level, int key1, int key2)
        {
            while (true)
            {
                switch (key2 ^ key1)
                {
                    case 39:
                        return StringTable.OpenConfiguration(map, level, 504, 436);
                }
            }
        }

        internal static void SetControlAutoSize(Control control, bool value, int key1, int key2)
        {
            while (true)
            {
                switch (key2 ^ key1)
                {
                    case 75:
                        control.AutoSize = value;
                        return;
                }
            }
        }

        /// <summary>
        /// Returns the text without the white space around it.
        /// </summary>
        internal static string TransformString(string text, int key1, int key2)
        {
            while (true)
            {
                switch (key2 ^ key1)
                {
                    case 86:
                        return text.Trim();
                }
            }
        }
    }
}
