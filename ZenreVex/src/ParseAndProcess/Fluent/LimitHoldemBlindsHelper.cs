/*
 * Builds the amounts of a limit hold'em stake from its big and small bet. The small bet becomes
 * the big blind, and the small blind comes from a fixed table for a few stakes or, failing that,
 * from half the small bet.
 */
using Common;
using ZenreVex.Common;

namespace ZenreVex.ParseAndProcess.Fluent
{
    public class LimitHoldemBlindsHelper
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static LimitHoldemBlinds GetBlinds(double bigBet, double smallBet)
        {
            LimitHoldemBlinds limitHoldemBlinds;

            limitHoldemBlinds = new LimitHoldemBlinds { BigBetAmount = bigBet };
            // In limit hold'em the big blind equals the small bet, so the small bet is stored
            // here.
            limitHoldemBlinds.BbAmount = smallBet;
            // The listed stakes use a small blind that is not exactly half, e.g. 3 gives 1 rather
            // than 1.5, and 0.05 gives 0.02; any other value such as 4 falls through to 4 / 2 = 2,
            // passed through RoundDeviation.
            if (smallBet.IsAlmostEqual(0.05))
                limitHoldemBlinds.SbAmount = 0.02;
            else if (smallBet.IsAlmostEqual(0.25))
                limitHoldemBlinds.SbAmount = 0.1;
            else if (smallBet.IsAlmostEqual(3))
                limitHoldemBlinds.SbAmount = 1;
            else if (smallBet.IsAlmostEqual(5))
                limitHoldemBlinds.SbAmount = 2;
            else if (smallBet.IsAlmostEqual(25))
                limitHoldemBlinds.SbAmount = 10;
            else
                limitHoldemBlinds.SbAmount = (smallBet / 2).RoundDeviation();

            return limitHoldemBlinds;
        }
    }


    public class LimitHoldemBlinds
    {
        public double SbAmount;
        public double BbAmount;
        public double BigBetAmount;
    }
}
