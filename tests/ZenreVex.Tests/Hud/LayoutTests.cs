/*
 * Checks the HUD's layout arithmetic. HudOriginsProvider gives each seat a relative origin on the
 * table. SeatNmbHelper and HudSeatLayout turn seats toward a preferred one and map relative
 * origins to pixels. HudScaleHelper places the HUD area around a scaled table. HudUserDeltas sums
 * the offsets a user drags, keyed by HudDeltaParams. The geometry values are built and read only
 * through the reflection helpers below, and HudUserDeltas is static state shared by every test
 * that touches it.
 */
using System;
using System.Linq;
using System.Reflection;
using Xunit;
using ZenreVex.Hud;
using ZenreVex.Hud.Helpers;
using ZenreVex.Poker;

namespace ZenreVex.Tests.Hud
{
    /// <summary>
    /// Where the HUD and its panels go over a table, turned seats, user offsets. The test
    /// host has only a stand-in of WPF's geometry, so points and rectangles are made and read by
    /// name here.
    /// </summary>
    public class LayoutTests
    {
        /// <summary>
        /// Type.GetType takes an assembly-qualified name, so the WindowsBase type is loaded at run
        /// time. Activator then picks the constructor matching the argument count and types, here
        /// Rect(x, y, width, height).
        /// </summary>
        private static object Rect(double x, double y, double w, double h) => Activator.CreateInstance(Type.GetType("System.Windows.Rect, WindowsBase"), x, y, w, h);
        private static object Point(double x, double y) => Activator.CreateInstance(Type.GetType("System.Windows.Point, WindowsBase"), x, y);
        private static object Size(double w, double h) => Activator.CreateInstance(Type.GetType("System.Windows.Size, WindowsBase"), w, h);
        /// <summary>
        /// Widens whatever numeric type the property has to double, so the asserts can compare with
        /// a precision. A misspelt name makes GetProperty return null and the call fail with
        /// NullReferenceException.
        /// </summary>
        private static double Get(object o, string name) => Convert.ToDouble(o.GetType().GetProperty(name).GetValue(o));
        private static object Prop(object o, string name) => o.GetType().GetProperty(name).GetValue(o);

        /// <summary>
        /// Finds the single public method with this name and this many parameters and invokes it
        /// with no instance, so the method must be static. Single throws if two overloads share the
        /// name and count.
        /// </summary>
        private static object Call(Type type, string name, params object[] args)
        {
            MethodInfo method = type.GetMethods().Single(m => m.Name == name && m.GetParameters().Length == args.Length);
            try
            {
                return method.Invoke(null, args);
            }
            catch (TargetInvocationException e)
            {
                // Invoke wraps every exception in TargetInvocationException, so the inner one is
                // rethrown; this lets Assert.Throws see the method's own exception type.
                throw e.InnerException;
            }
        }

        [Fact]
        public void SeatOriginsGoRoundTheTable()
        {
            // GetOrigin takes the seat and the table size; seats 1 and 4 of six sit opposite each
            // other.
            object first = Call(typeof(HudOriginsProvider), "GetOrigin", 1, 6);
            object fourth = Call(typeof(HudOriginsProvider), "GetOrigin", 4, 6);
            // Seat 1 at the top centre, the seat across at the bottom centre.
            Assert.Equal(0.45, Get(first, "X"), 2);
            Assert.True(Get(first, "Y") < 0.1);
            Assert.Equal(0.45, Get(fourth, "X"), 2);
            Assert.True(Get(fourth, "Y") > 0.7);
            // Seat 0 is a fixed place of its own.
            Assert.Equal(0.6079, Get(Call(typeof(HudOriginsProvider), "GetOrigin", 0, 9), "X"), 3);
            // A table size of zero ends in DivideByZeroException, which reaches the assert
            // unwrapped through Call.
            Assert.Throws<DivideByZeroException>(() => Call(typeof(HudOriginsProvider), "GetOrigin", 1, 0));
        }

        /// <summary>
        /// Worked rows: seat 2 of six moved by 3 is 5; seat 5 moved by 3 is 8, which wraps to 2; an
        /// offset of 0 leaves seat 4 as it is.
        /// </summary>
        [Theory]
        [InlineData(2, 6, 3, 5)]
        [InlineData(5, 6, 3, 2)]
        [InlineData(1, 9, -2, 3)]
        [InlineData(4, 6, 0, 4)]
        public void SeatNumbersAreOffsetRoundTheTable(int seat, int tableSize, int offset, int expected)
        {
            Assert.Equal(expected, SeatNmbHelper.Offset(seat, tableSize, offset));
        }

        [Fact]
        public void PreferredSeatTurnsTheTable()
        {
            // The hero on seat 2 is wanted on seat 4 of six: everybody moves two seats on.
            Assert.Equal(4, HudSeatLayout.GetHudSeat(2, 6, 2, 4));
            // Seat 5 moved by the same two seats is 7, which wraps to 1 on six seats. With no hero
            // seat there is nothing to turn by, so seat 5 stays 5.
            Assert.Equal(1, HudSeatLayout.GetHudSeat(5, 6, 2, 4));
            Assert.Equal(5, HudSeatLayout.GetHudSeat(5, 6, null, 4));

            // The table rectangle lies 10 right of and 20 below the HUD rectangle's corner. The
            // seat's pixel origin is that offset plus the relative origin scaled by the table's
            // 800 by 550 size.
            object origin = Call(typeof(HudSeatLayout), "GetSeatOrigin", 4, 6, Rect(110, 120, 800, 550), Rect(100, 100, 820, 590));
            object relative = Call(typeof(HudOriginsProvider), "GetOrigin", 4, 6);
            Assert.Equal(10 + Get(relative, "X") * 800, Get(origin, "X"), 6);
            Assert.Equal(20 + Get(relative, "Y") * 550, Get(origin, "Y"), 6);

            // Worked numbers: X is 100 + 5 + 0.01 × 800 = 113, and Y is 50 + 6 − 0.02 × 550 = 45.
            // The origin, the item's bounds and the relative offset scaled by the table size are
            // added together.
            object panel = Call(typeof(HudSeatLayout), "GetPanelPosition", Point(100, 50), Rect(5, 6, 40, 20), Point(0.01, -0.02), Size(800, 550));
            Assert.Equal(113, Get(panel, "X"), 6);
            Assert.Equal(45, Get(panel, "Y"), 6);
            // An item without bounds stands at the origin.
            object unbound = Call(typeof(HudSeatLayout), "GetPanelPosition", Point(100, 50), Rect(double.PositiveInfinity, double.PositiveInfinity, 0, 0), Point(0, 0), Size(800, 550));
            // Infinite X and Y are how WPF stores Rect.Empty. The result keeps the origin's 100
            // instead of adding the bounds.
            Assert.Equal(100, Get(unbound, "X"));
        }

        [Fact]
        public void HudAreaLiesOverTheTableWithItsGaps()
        {
            object area = Call(typeof(HudScaleHelper), "GetHudTableArea", Rect(200, 100, 400, 275), 0.5, 10d, 20d);
            // Prescaled, the table is twice as big; scaled back, the HUD's client area is the table
            // with the scaled gaps around it.
            object clientSize = Prop(area, "PrescaledClientAreaSize");
            // At scale 0.5 the 400 by 275 table prescales to 800 by 550.
            Assert.Equal(800, Get(clientSize, "Width"), 6);
            Assert.Equal(550, Get(clientSize, "Height"), 6);
            object scaled = Prop(area, "Area");
            // Gaps of 10 and 20 at half scale become 5 and 10. The area widens by one gap on each
            // side, 400 + 2 × 5 = 410, and starts one gap up and left, at 195 and 90.
            Assert.Equal(5, Get(area, "ScaledGapX"));
            Assert.Equal(10, Get(area, "ScaledGapY"));
            Assert.Equal(410, Get(scaled, "Width"), 6);
            Assert.Equal(195, Get(scaled, "X"), 6);
            Assert.Equal(90, Get(scaled, "Y"), 6);

            // At scale 1 with no gaps the area is the table rectangle itself.
            object unscaled = Prop(Call(typeof(HudScaleHelper), "GetHudTableArea", Rect(200, 100, 400, 275), 1d, 0d, 0d), "Area");
            Assert.Equal(200, Get(unscaled, "X"), 6);
            Assert.Equal(275, Get(unscaled, "Height"), 6);
        }

        [Fact]
        public void DraggedOffsetsApplyToTheSameElementOfTheSameGame()
        {
            // The replayer copy gets its own GameType with the same flags, so the match does not
            // depend on sharing one GameType instance.
            var game = new GameType { IsHoldem = true, IsCash = true, IsNoLimit = true };
            var guid = Guid.NewGuid();
            var live = new HudDeltaParams { Room = Rooms.PokerStars, GameType = game, TableSize = 6, SeatNmb = 3, ElementGuid = guid };
            var replayer = new HudDeltaParams
            {
                Room = Rooms.PokerStars, GameType = new GameType { IsHoldem = true, IsCash = true, IsNoLimit = true },
                TableSize = 6, SeatNmb = 3, ElementGuid = guid, IsReplayer = true,
            };
            // Equals counts IsReplayer, so live and replayer offsets are stored apart, while
            // EqualsIgnoringIsReplayer lets them be matched. A different seat never matches.
            Assert.True(live.EqualsIgnoringIsReplayer(replayer));
            Assert.False(live.Equals(replayer));
            Assert.False(live.EqualsIgnoringIsReplayer(new HudDeltaParams { Room = Rooms.PokerStars, GameType = game, TableSize = 6, SeatNmb = 4, ElementGuid = guid }));

            // HudUserDeltas is static; clearing it before and after keeps other tests' offsets out
            // of these sums.
            HudUserDeltas.Clear();
            // Moves add up: (0.1, 0.2) plus (0.05, 0) gives (0.15, 0.2).
            Call(typeof(HudUserDeltas), "OnMoved", live, Point(0.1, 0.2));
            Call(typeof(HudUserDeltas), "OnMoved", live, Point(0.05, 0));
            object delta = Call(typeof(HudUserDeltas), "GetDelta", live);
            Assert.Equal(0.15, Get(delta, "X"), 6);
            Assert.Equal(0.2, Get(delta, "Y"), 6);
            // The same element, seat and game in another room has no stored delta and reads as
            // zero.
            object other = Call(typeof(HudUserDeltas), "GetDelta", new HudDeltaParams { Room = Rooms.Pacific, GameType = game, TableSize = 6, SeatNmb = 3, ElementGuid = guid });
            Assert.Equal(0, Get(other, "X"));
            HudUserDeltas.Clear();
        }
    }
}
