using System;
using System.Runtime.CompilerServices;
using Model.Exceptions;
using Model.Stats;

namespace ZenreVex.Model
{
    /// <summary>
    /// Holds only a static factory, and instances carry no state.
    /// </summary>
    public class RequiredStatsBuilder
    {
        /// <summary>
        /// NoInlining keeps the JIT from inlining Build into its callers, so it stays its own stack
        /// frame.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static StatBuilder Build(RequiredStats stat)
        {
            // Each handled case builds the same opening chain (Create, VillainRaises,
            // FirstNonFoldAction.FromBTN) and differs only in the player's response and seat; for
            // example, CallToStealSBvsBTN ends with PlayerCalls.FromSB.
            switch (stat)
            {
                // The six cases form a grid of three responses (folds, calls, raises) by two seats
                // (BB, SB).
                case RequiredStats.FoldToStealBBvsBTN:
                    return StatBuilder
                        .Create()
                        .VillainRaises
                        .FirstNonFoldAction.FromBTN
                        .PlayerFolds.FromBB;

                case RequiredStats.FoldToStealSBvsBTN:
                    return StatBuilder
                        .Create()
                        .VillainRaises
                        .FirstNonFoldAction.FromBTN
                        .PlayerFolds.FromSB;

                case RequiredStats.CallToStealBBvsBTN:
                    return StatBuilder
                        .Create()
                        .VillainRaises
                        .FirstNonFoldAction.FromBTN
                        .PlayerCalls.FromBB;

                case RequiredStats.CallToStealSBvsBTN:
                    return StatBuilder
                        .Create()
                        .VillainRaises
                        .FirstNonFoldAction.FromBTN
                        .PlayerCalls.FromSB;

                case RequiredStats.RaiseToStealBBvsBTN:
                    return StatBuilder
                        .Create()
                        .VillainRaises
                        .FirstNonFoldAction.FromBTN
                        .PlayerRaises.FromBB;

                case RequiredStats.RaiseToStealSBvsBTN:
                    return StatBuilder
                        .Create()
                        .VillainRaises
                        .FirstNonFoldAction.FromBTN
                        .PlayerRaises.FromSB;

                // Any other value, including an integer cast to RequiredStats that matches none of
                // its names, throws instead of returning null, and the message names that value.
                default:
                    throw new NotImplementedException($"Building required stat {stat} is not implemented");
            }
        }
    }
}
