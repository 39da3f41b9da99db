using System.Linq;
using Xunit;
using Xunit.Abstractions;
using ZenreVex.ParseAndProcess;
namespace ZenreVex.Tests.Core
{
    public class Dbg
    {
        private readonly ITestOutputHelper o; public Dbg(ITestOutputHelper o) { this.o = o; }
        [Fact]
        public void D()
        {
            var h = Hand.FromHandHistory(@"PokerStars Hand #200000000009:  Omaha Pot Limit ($0.50/$1.00 USD) - 2020/01/31 20:05:00 ET
Table 'Zeta' 6-max Seat #1 is the button
Seat 1: A ($100 in chips)
Seat 2: B ($100 in chips)
Seat 3: C ($100 in chips)
Seat 5: D ($100 in chips) is sitting out
Seat 6: E ($100 in chips)
B: posts small blind $0.50
C: posts big blind $1
E: posts small & big blinds $1.50
*** HOLE CARDS ***
Dealt to C [Ah Kd Qs Jc]
E: raises $2.50 to $3.50
A: calls $3.50
B: folds
C: raises $11.50 to $14.50
E: folds
A: calls $11
*** FLOP *** [2c 3d 4h]
C: bets $29.50
A: raises $55.50 to $85.50 and is all-in
C: calls $56 and is all-in
*** TURN *** [2c 3d 4h] [5s]
*** RIVER *** [2c 3d 4h 5s] [6d]
*** SHOW DOWN ***
C: shows [Ah Kd Qs Jc]
A: shows [7h 8h 9h Th]
A collected $205.50 from pot
*** SUMMARY ***
Total pot $205.50 | Rake $0");
            foreach (var p in h.Players) o.WriteLine($"{p.Nickname} {p.Position} so={p.IsSittingOut} won={p.AmountWonInHand} first={p.IsFirstToActInHand} sbf={p.PostedSmallBlindFirst} bbf={p.PostedBigBlindFirst}");
            foreach (var a in h.GetAllActions()) o.WriteLine($"{a.Street} {a.Nickname} {a.Type} amt={a.Amount} pot={a.PotBeforeAction} call={a.AmountToCall} eff={a.EffStacksize} raise={a.PossibleRaiseAmountRange?.Left}-{a.PossibleRaiseAmountRange?.Right} bet={a.PossibleBetAmountRange?.Left}-{a.PossibleBetAmountRange?.Right} rp={a.IsRaisePossible} next={a.NextPlayerToAct?.Nickname}");
            o.WriteLine($"pot={h.FinalPotSize} ooq={h.SomebodyPostedBbOutOfQueue} omaha={h.IsOmaha} pl={h.IsPotLimit} active={h.ActivePlayersCount} first={h.FirstPlayerToAct?.Nickname} left={h.PlayersLeftCount} allinCmp={h.HasAllinComparison}");
        }
    }
}
