/*
 * Holds a window handle and a zoom flag as plain mutable fields, plus two static helpers that
 * return fixed boolean values.
 */
using System;
using System_Windows_Media = System.Windows.Media;
using System_Windows_Media_Imaging = System.Windows.Media.Imaging;

namespace ZenreVex.Hud
{
    public class TablePsdCacheId
    {
        /// <summary>
        /// The empty constructor leaves this as IntPtr.Zero and IsZoom false until a caller assigns
        /// them.
        /// </summary>
        public IntPtr TableHwnd;
        public bool IsZoom;
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
public TablePsdCacheId()
        {
        }

        internal static bool AlwaysTrue()
        {
            return true;
        }

        internal static bool AlwaysFalse()
        {
            return false;
        }
    }
}
