/*
 * Plain data holder with no logic, exposing public hand-value and board masks for flop, turn and
 * river, plus an integer preflop mask.
 */
namespace ZenreVex
{
    using ZenreVex.Model;

    public class HandHsMask
    {
        public HandValues FlopHandValueMask;

        public HandValues TurnHandValueMask;

        public HandValues RiverHandValueMask;

        public FlopBoard FlopBoardMask;

        public TurnBoard TurnBoardMask;

        public RiverBoard RiverBoardMask;

        public int PreflopCardsMask;
    }
}
