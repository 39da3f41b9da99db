/*
 * Classifies a tournament hand as a big win or big loss: the sign of AmountWon gives the
 * direction, and IsBigPot calls the pot big when more than 20 big blinds or more than 30% of the
 * starting stack changed hands.
 */
using System;
using ZenreVex.Common;
using ZenreVex.DataModel;

namespace ZenreVex.DataView
{
    public class BigPotPolicyTournaments : IBigPotPolicy
    {
        public bool IsBigWin( ReportHandData reportHandData )
        {
            return reportHandData.AmountWon > 0 && IsBigPot( reportHandData );
        }


        public bool IsBigLoss( ReportHandData reportHandData )
        {
            return reportHandData.AmountWon < 0 && IsBigPot( reportHandData );
        }


        private bool IsBigPot( ReportHandData a )
        {
            if ( Math.Abs( a.AmountWonInBb ) > 20 )
            {
                return true;
            }

            // Example: winning 40 from a starting stack of 100 gives 0.4, which counts as big even
            // when it is under 20 big blinds.
            if ( (double)a.AmountWon / a.InitialStackSize > .3 )
            {
                return true;
            }

            return ( double ) a.AmountWon / a.InitialStackSize < -.3;
        }
    }
}
