using System;
using System.Configuration;
using System.IO;
using System.Windows.Forms;

namespace App.Drawing
{
    /// <summary>
    /// Same contract as the accessors: each call proceeds only when key1 XOR key2 hits its case.
    /// </summary>
    internal sealed class UiHelpers
    {
        internal static Cursor GetDefaultCursor(int key1, int key2)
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
        internal static void SetConfigFile(ExeConfigurationFileMap map, string fileName, int key1, int key2)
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
        internal static string Trim(string text, int key1, int key2)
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

        /// <summary>
        /// An XOR of 85 gives the folder of the running program and 86 the temporary folder, each
        /// ending with a separator, since callers join a file name to it by concatenation.
        /// </summary>
        internal static string GetFolder(int key1, int key2)
        {
            while (true)
            {
                switch (key2 ^ key1)
                {
                    case 85:
                        return WithSeparator(AppDomain.CurrentDomain.BaseDirectory);
                    case 86:
                        return WithSeparator(Path.GetTempPath());
                }
            }
        }

        private static string WithSeparator(string folder)
        {
            return folder.EndsWith(Path.DirectorySeparatorChar.ToString()) ? folder : folder + Path.DirectorySeparatorChar;
        }

        /// <summary>
        /// Makes the value the track bar's Value.
        /// </summary>
        internal static void SetTrackBarValue(TrackBar trackBar, int value, int key1, int key2)
        {
            while (true)
            {
                switch (key2 ^ key1)
                {
                    case 111:
                        global::Texturize.ApiForwarders.SetTrackBarValue(trackBar, value, 940, 932);
                        return;
                }
            }
        }

        internal static string CombinePath(string folder, string name, int key1, int key2)
        {
            while (true)
            {
                switch (key2 ^ key1)
                {
                    case 56:
                        return Path.Combine(folder, name);
                }
            }
        }

        /// <summary>
        /// Writes the text to the file at the path.
        /// </summary>
        internal static void WriteTextFile(string path, string text, int key1, int key2)
        {
            while (true)
            {
                switch (key2 ^ key1)
                {
                    case 3:
                        File.WriteAllText(path, text);
                        return;
                }
            }
        }
    }
}
