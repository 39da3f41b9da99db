/*
 * Exposes the fixed display text "(None)" through a static read-only property.
 */
using System.Runtime.CompilerServices;

namespace Common
{
    public class NullHelper
    {
        public static string NullComboStringValue
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return "(None)";
            }
        }
    }
}
