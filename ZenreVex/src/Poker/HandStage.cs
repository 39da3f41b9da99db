/*
 * Names the two stages of a hand: before the flop, and after it.
 */
namespace ZenreVex.Poker
{
    public enum HandStage
    {
        Preflop,
        Postflop
    }
}
