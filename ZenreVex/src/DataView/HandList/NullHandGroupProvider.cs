/*
 * Implements IHandGroupProvider by returning null as the group for every hand passed in, null
 * included.
 */
using System.Runtime.CompilerServices;
using ZenreVex.Model;
using ZenreVex.ParseAndProcess;

namespace ZenreVex.DataView.HandList {
    public class NullHandGroupProvider : IHandGroupProvider {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public FilterGroup GetGroup(Hand hand) {
            return null;
        }
    }
}
