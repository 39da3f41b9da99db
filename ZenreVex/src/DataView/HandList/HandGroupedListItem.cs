/*
 * Holds four values side by side: a hand, a hero name, a filter group and a view context. Each
 * property only reads or writes its backing field, with no checks or copies. Any of them may
 * therefore be null until set.
 */
using System.Runtime.CompilerServices;
using ZenreVex.DataView.Controls;
using ZenreVex.Model;
using ZenreVex.ParseAndProcess;

namespace ZenreVex.DataView.HandList {
    public class HandGroupedListItem {
        private Hand hand;
        private string heroname;
        private FilterGroup group;
        private HandViewContext context;

        /// <summary>
        /// Every accessor here is marked NoInlining, so the JIT keeps it as a separate call instead
        /// of folding it into the caller.
        /// </summary>
        public Hand Hand {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => hand;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => hand = value;
        }

        public string Heroname {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => heroname;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => heroname = value;
        }

        public FilterGroup Group {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => group;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => group = value;
        }

        public HandViewContext Context {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => context;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => context = value;
        }
    }
}
