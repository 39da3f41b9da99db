/*
 * Pairs an empty partial view class with PlayersCashFilter, a protobuf contract of eight ranges
 * for filtering cash players that can tell whether every range is still at its unfiltered default.
 */
using System;
using System.CodeDom.Compiler;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Runtime.CompilerServices;
using ProtoBuf;
using ZenreVex.Common;

namespace ZenreVex.Database
{
    /// <summary>
    /// Логика взаимодействия для PlayersCashFilterView.xaml
    /// </summary>
    public partial class PlayersCashFilterView : UserControl
    {
    }

    [ProtoContract]
    public class PlayersCashFilter
    {
        [ProtoMember( 1 )]
        public Range HandsRange;

        [ProtoMember( 2 )]
        public Range VpipRange;

        [ProtoMember( 3 )]
        public Range PfrRange;

        [ProtoMember( 4 )]
        public Range WonRange;

        [ProtoMember( 5 )]
        public Range WonEvRange;

        [ProtoMember( 6 )]
        public Range WinRateRange;

        [ProtoMember( 7 )]
        public Range EvWinRateRange;

        [ProtoMember( 8 )]
        public Range WonFromHeroRange;

        [MethodImpl( MethodImplOptions.NoInlining )]
        public bool IsDefault()
        {
            // Hands must be zero to infinity, VPIP and PFR must be 0 to 100, and the other five
            // ranges must be unbounded on both sides. The first range that differs returns false:
            // a VpipRange of 20 to 30 fails IsFrom0To100, and the later ranges are not checked.
            if( !HandsRange.IsZeroToInf
                || !VpipRange.IsFrom0To100
                || !PfrRange.IsFrom0To100
                || !WonRange.IsInfToInf
                || !WonEvRange.IsInfToInf )
            {
                return false;
            }

            if( !WinRateRange.IsInfToInf
                || !EvWinRateRange.IsInfToInf )
            {
                return false;
            }

            return WonFromHeroRange.IsInfToInf;
        }
    }
}
