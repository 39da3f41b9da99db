/*
 * Classifies a hand as a big win or big loss: the sign of AmountWon gives the direction, and
 * IsBigPot calls the pot big when the absolute big-blind amount exceeds 5 in limit games or 20
 * otherwise.
 */
using System;
using ZenreVex.Common;
using ZenreVex.DataModel;

namespace ZenreVex.DataView
{
    public class BitPotPolicyByPotSize : IBigPotPolicy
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
            double b = Math.Abs( a.AmountWonInBb );

            // A limit hand that moves 10 big blinds is big, but the same amount in another game is
            // not.
            if ( a.IsLimit )
            {
                return b > 5;
            }

            return b > 20;
        }
    }
}
