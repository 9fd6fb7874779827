namespace Texturize
{
    /// <summary>
    /// The plug-in's English texts, by key.
    /// </summary>
    internal static class Localization
    {
        /// <summary>
        /// Unknown keys come back unchanged, so a missing text shows its key instead of null.
        /// </summary>
        internal static string Get(string key)
        {
            switch (key)
            {
                case "Texturize.Texturize":
                    return "Texturize";
                case "Texturize.NoToolpath":
                    return "Select at least one closed polyline, region or text to texturize.";
                case "Texturize.NoToolpath.Caption":
                    return "Nothing to texturize";
                case "Texturize.Error":
                    return "The texture could not be made: ";
                case "Texturize.Error.Caption":
                    return "Texturize error";
                case "Texturize.MarginLayer":
                    return "Texturize margins";
                default:
                    // Callers always get a non-null string for any non-null key.
                    return key;
            }
        }
    }
}
