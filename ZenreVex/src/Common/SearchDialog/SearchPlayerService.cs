/*
 * Builds the search list from recently chosen players followed by each nickname and room in
 * player_pdi, then shows the search dialog. It records the pick in the dialog config, saving the
 * config when the recent list was empty or OnPlayerSelected returns true.
 */
using System.Collections.Generic;
using System.Linq;
using ZenreVex.Database;
using ZenreVex.Poker;

namespace ZenreVex.Common.SearchDialog
{
    /// <summary>
    /// Lets the user find a player among those with statistics in the database, the recently
    /// chosen ones listed first; the choice is remembered as the most recent.
    /// </summary>
    public static class SearchPlayerService
    {
        public static NicknameRoom? ShowSearchPlayerDialog()
        {
            var dialogConfig = ConfigPlayerDialog.I;
            List<NicknameRoom> recent = dialogConfig.LastSelectedPlayers ?? new List<NicknameRoom>();

            // Distinct keeps each player's first occurrence, so a recent player also found in the
            // database is listed once, in the recent part at the top.
            var items = recent.Concat(GetDatabasePlayers())
                .Distinct()
                .Select(x => new PlayerSearchItem(x))
                .ToList();

            PlayerSearchItem chosen = SearchDialogService<PlayerSearchItem>.ShowSearchDialog("Player's nickname", items);
            if (chosen == null)
                return null;

            // Writes the list back so a config that had none now holds this list, which the empty
            // case below fills.
            dialogConfig.LastSelectedPlayers = recent;
            if (recent.Count == 0 || dialogConfig.OnPlayerSelected(chosen.Player))
            {
                if (recent.Count == 0)
                    recent.Add(chosen.Player);
                dialogConfig.Save();
            }

            return chosen.Player;
        }

        private static List<NicknameRoom> GetDatabasePlayers()
        {
            return "select distinct nickname, room_id from player_pdi order by nickname".ExecuteQuery(dr =>
                new NicknameRoom { Nickname = dr.GetString(0), Room = (Rooms)dr.GetInt32(1) });
        }
    }
}
