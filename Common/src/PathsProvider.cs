using System;
using System.Linq;

namespace Common
{
    /// <summary>
    /// Where the entities of each type are stored: the folder Config\&lt;type name&gt; under the
    /// working directory, one file per entity with the extension .&lt;type name in lower case&gt;;
    /// a locked (encrypted) entity file adds "locked" to that extension. Relative folders start
    /// with a backslash so they append to any root, e.g. to a pack folder.
    /// </summary>
    public static class PathsProvider
    {
        public static string GetRelativeDir<T>()
        {
            return "\\Config\\" + GetTypeName(typeof(T));
        }

        public static string GetAbsoluteDir<T>()
        {
            return Environment.CurrentDirectory + GetRelativeDir<T>();
        }

        public static string GetExtension<T>()
        {
            return "." + GetTypeName(typeof(T)).ToLowerInvariant();
        }

        public static string GetExtensionLocked<T>()
        {
            return GetExtension<T>() + "locked";
        }

        /// <summary>
        /// The type's name, with its type arguments for a generic type (Template&lt;FontOptions&gt;
        /// gives Template_FontOptions), so that no two entity types share a folder.
        /// </summary>
        private static string GetTypeName(Type type)
        {
            if (!type.IsGenericType)
                return type.Name;

            string name = type.Name.Substring(0, type.Name.IndexOf('`'));
            return name + "_" + string.Join("_", type.GetGenericArguments().Select(GetTypeName));
        }
    }
}
