using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using Common;
using ZenreVex.Config;
using ZenreVex.Import;
using ZenreVex.Model;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;

namespace ZenreVex.DataView
{
    /// <summary>
    /// The player's last hands with known cards, latest first, leaving out pots smaller than
    /// ConfigNotesIcon allows (and, when it says so, hands without a showdown); each hand offers
    /// the note groups for quick notes on it.
    /// </summary>
    public class LastHandsDialogView : StackPanel
    {
        public LastHandsDialogView(NicknameRoom player, int maxLastHandsCount, List<NoteGroup> noteGroups)
        {
            IEnumerable<Hand> hands = Workflow.Get<ILastHandsProvider>().GetLastHandsKnownCards(player, maxLastHandsCount)
                .Where(x => x.BBAmount <= 0 || x.FinalPotSize / x.BBAmount >= ConfigNotesIcon.I.MinPotSizeToShowInBB)
                .Where(x => !ConfigNotesIcon.I.ToShowOnlyWithShowdown || x.HasShowDown);

            foreach (Hand hand in hands)
                Children.Add(new HandView(HandViewProps.Create(hand).Player(player.Nickname).NoteGroups(noteGroups).Build()));
        }
    }
}
