/*
 * Builds showdown HUD data from a parsed hand: its board, the hand itself, and one seat entry for
 * each opponent whose pocket cards are known. FromHand is the only code that sets Hand, and it
 * returns null instead of an instance with an empty seat list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Common;
using ZenreVex.ParseAndProcess;
using ZenreVex.Properties;
using ZenreVex.Common;

namespace ZenreVex.Hud.Entities {
  public class ShowdownHudInfo {
    private List<ShowdownSeatHudInfo> m_seatInfos;
    private string m_board;
    private Hand m_hand;

    public List<ShowdownSeatHudInfo> SeatInfos {
      [MethodImpl(MethodImplOptions.NoInlining)] get { return m_seatInfos; }
      [MethodImpl(MethodImplOptions.NoInlining)] set { m_seatInfos = value; }
    }

    public string Board {
      [MethodImpl(MethodImplOptions.NoInlining)] get { return m_board; }
      [MethodImpl(MethodImplOptions.NoInlining)] set { m_board = value; }
    }

    public Hand Hand {
      [MethodImpl(MethodImplOptions.NoInlining)] get { return m_hand; }
      [MethodImpl(MethodImplOptions.NoInlining)] private set { m_hand = value; }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static ShowdownHudInfo FromHand(Hand hand) {
      if (hand == null) { throw new ArgumentNullException("hand"); }
      // The hero is left out, and so is any player with null PocketCards. For example, hero plus
      // three opponents, two of them showing cards, gives two seats.
      ShowdownHudInfo showdownHudInfo = new ShowdownHudInfo {
        Board = hand.Board,
        SeatInfos = hand.Players.Where(x => !x.IsHero && x.PocketCards != null).Select(x => ShowdownSeatHudInfo.FromPlayer(x)).ToList(),
        Hand = hand,
      };
      // No opponent showed cards, so there is nothing to display; callers must handle the null
      // result.
      if (showdownHudInfo.SeatInfos.Count == 0) { return null; }
      return showdownHudInfo;
    }
  }
}
