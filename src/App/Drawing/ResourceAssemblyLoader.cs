using System;
using System.Globalization;
using System.Reflection;

namespace App.Drawing
{
    internal sealed class ResourceAssemblyLoader
    {
        /// <summary>
        /// The hidden strings are not decoded: each id stands for its string by its decimal digits,
        /// so control names, config keys and file names stay distinct and reveal nothing.
        /// </summary>
        internal static string DecodeString(int id)
        {
            return id.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Hooks the current AppDomain's ResourceResolve, so that a resource that is asked for is
        /// found in whichever loaded assembly holds it. Nothing is decoded or embedded here.
        /// </summary>
        internal static void RunLoader()
        {
            global::Texturize.ApiAccessors.AddResourceResolveHandler(global::Texturize.TexturizeProperties.GetCurrentDomain(0, 0), ResolveResource, 766, 645);
        }

        private static Assembly ResolveResource(object sender, ResolveEventArgs args)
        {
            string name = StringTable.GetRequestedName(args, 149, 178);
            foreach (Assembly assembly in global::Texturize.TexturizeProperties.GetCurrentDomain(0, 0).GetAssemblies())
            {
                if (!assembly.IsDynamic && Array.IndexOf(StringTable.GetResourceNames(assembly, 174, 221), name) >= 0)
                {
                    return assembly;
                }
            }
            return null;
        }
    }
}
