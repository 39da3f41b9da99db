/*
 * Builds one hand-list row from a parsed hand, copying its pot size and showdown flag and picking
 * the player whose VPIP and winnings the row shows.
 */
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;

namespace ZenreVex.Replayer
{
  public class ReplayerHandListItem
  {
    private Hand hand;
    private PlayerInHand focusedPlayer;
    private bool hasShowdown;
    private bool heroDidVpip;
    private double finalPot;
    private double heroAmountWon;

    public Hand Hand { get => hand; set => hand = value; }
    public PlayerInHand FocusedPlayer { get => focusedPlayer; set => focusedPlayer = value; }
    public bool HasShowdown { get => hasShowdown; set => hasShowdown = value; }
    public bool HeroDidVpip { get => heroDidVpip; set => heroDidVpip = value; }
    public double FinalPot { get => finalPot; set => finalPot = value; }
    public double HeroAmountWon { get => heroAmountWon; set => heroAmountWon = value; }

    public static ReplayerHandListItem Fromhand(Hand hand,string heroname)
    {
      ReplayerHandListItem result = null;

      result = new ReplayerHandListItem
      {
        Hand = hand,
        FinalPot = hand.FinalPotSize,
        HasShowdown = hand.HasShowDown,
      };

      // A given name is looked up in the hand, and a null name falls back to the configured hero;
      // the null check below covers the case where neither finds a player.
      result.FocusedPlayer =
        heroname != null ? hand.FindPlayer(heroname) : hand.HeroPlayerByConfig;

      if (result.FocusedPlayer != null)
      {
        result.HeroDidVpip = result.FocusedPlayer.DidVpip;

        // Winnings are copied only when the player put money in voluntarily; otherwise
        // HeroAmountWon stays 0.
        if (result.FocusedPlayer.DidVpip)
        {
          result.HeroAmountWon = result.FocusedPlayer.AmountWonInHand;
        }
      }

      return result;
    }
  }
}
