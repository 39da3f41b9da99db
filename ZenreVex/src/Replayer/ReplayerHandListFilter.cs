/*
 * Tests a hand against the enabled filters in turn; a failing filter rejects it, and a hand passes
 * when no filter is enabled.
 */
using System.Linq;

using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;

namespace ZenreVex.Replayer
{
  public class ReplayerHandListFilter
  {
    public bool FilterByTable;
    public bool FilterByPlayerVpip;
    public bool FIlterByPlayerShowdowns;
    public Hand TableFilterHand;
    public NicknameRoom Player;

    public bool Hits(Hand hand)
    {
      if (FilterByTable && hand.TableName != TableFilterHand.TableName)
        return false;

      if (FilterByPlayerVpip && (hand.Room != Player.Room || !hand.Players.Any(a => a.Nickname == Player.Nickname && a.DidVpip)))
        return false;

      // When enabled, this check settles the result itself: the hand passes only if the player,
      // matched by room and nickname, had known cards.
      if (FIlterByPlayerShowdowns)
      {
        if (hand.Room != Player.Room)
          return false;

        //player doesn't have to win
        return hand.Players.Any(a => a.Nickname == Player.Nickname && a.IsCardsKnown);
      }

      return true;
    }
  }
}
