using System;
using System.Linq;
using ZenreVex.Common;
using ZenreVex.Database;
using ZenreVex.Poker;

namespace ZenreVex.ParseAndProcess;

/// <summary>
/// Hands built from the messages of side programs while they are played, for the HUD.
/// </summary>
public partial class Hand
{
    /// <summary>
    /// The hand a PartyPoker side program sent as hand history text so far, processed with the
    /// reg helper; null when the text can't be read (logged).
    /// </summary>
    public static Hand FromPartyPokerDynamicHhOrCatch(string hh, IRegHelper regHelper, IntPtr tableHwnd)
    {
        try
        {
            Hand hand = FromHandHistory(hh, null, null, Rooms.PartyPoker, true);
            if (hand == null)
                return null;

            hand.TableHwnd = tableHwnd;
            if (regHelper != null)
                hand.Process(regHelper);
            return hand;
        }
        catch (Exception e) when (e is HandParsingException || e is HandProcessingException)
        {
            LogSessions.Hud.LogExceptionUnique("in Hand.FromPartyPokerDynamicHhOrCatch", e);
            return null;
        }
    }

    /// <summary>
    /// Fills what takes the program's knowledge of the players: the user's own player, whether he
    /// sits out, and whether the blinds are fish (not regulars).
    /// </summary>
    public void Process(IRegHelper regHelper)
    {
        // A live hand may name its hero only through the known hero name, not by a dealt line.
        HeroPlayerByConfig = HeroPlayer ?? Players.FirstOrDefault(x => x.Name == Heroname);
        HeroPlayerSitOuted = HeroPlayerByConfig != null && HeroPlayerByConfig.IsSittingOut ? HeroPlayerByConfig : null;

        PlayerInHand sb = Players.FirstOrDefault(x => x.Position == Positions.SB && !x.IsSittingOut);
        PlayerInHand bb = PlayerOnBB ?? Players.FirstOrDefault(x => x.Position == Positions.BB && !x.IsSittingOut);
        IsFishOnSb = sb != null && !regHelper.IsReg(new NicknameRoom { Nickname = sb.Nickname, Room = Room });
        IsFishOnBb = bb != null && !regHelper.IsReg(new NicknameRoom { Nickname = bb.Nickname, Room = Room });
        IsProcessed = true;
    }
}
