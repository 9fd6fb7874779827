using System;
using System.IO;
using System.Windows.Forms;

namespace App.Drawing
{
    /// <summary>
    /// Same contract as the accessors: each call proceeds only when key1 XOR key2 hits its case.
    /// </summary>
    internal sealed class UiHelpers2
    {
        /// <summary>
        /// An XOR of 85 gives the folder of the running program and 86 the temporary folder, each
        /// ending with a separator, since callers join a file name to it by concatenation.
        /// </summary>
        internal static string ResolveLabel(int key1, int key2)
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
        internal static void SetTrackBarMinimum(TrackBar trackBar, int value, int key1, int key2)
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

        internal static string FormatTemplate(string folder, string name, int key1, int key2)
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
        internal static void ApplyTextStyle(string path, string text, int key1, int key2)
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
