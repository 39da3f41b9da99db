/*
 * A persisted singleton that remembers the most recently selected aliases and players, newest
 * first. Each list is capped in size.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Common;
using ZenreVex.Model;
using ZenreVex.Poker;
using ProtoBuf;

namespace ZenreVex.Common
{
    [Serializable]
    [ProtoContract]
    public class ConfigPlayerDialog : SingleFileObject<ConfigPlayerDialog>
    {
        private static ConfigPlayerDialog instance;
        [ProtoMember(1)]
        public List<NicknameRoom> LastSelectedPlayers;

        [ProtoMember(2)]
        public List<int> LastSelectedAliasIds;

        public const int MaxAliasesToKeep = 5;
        public const int MaxPlayersToKeep = 10;

        /// <summary>
        /// The first access loads the saved state, and later accesses reuse that same instance.
        /// </summary>
        public new static ConfigPlayerDialog I => instance ?? (instance = new ConfigPlayerDialog().Load());

        public IEnumerable<PlayerAlias> LastSelectedAliases => LastSelectedAliasIds.Select(x => x.GetEntity<PlayerAlias>()).NotNull();

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void OnAliasSelected(int aliasId)
        {
            // Moving the id to the front means re-selecting an alias never duplicates it. A sixth
            // distinct id pushes the oldest one off the end.
            LastSelectedAliasIds.RemoveIfExists(aliasId);
            LastSelectedAliasIds.Insert(0, aliasId);

            if (LastSelectedAliasIds.Count > MaxAliasesToKeep)
                LastSelectedAliasIds.RemoveLast();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool OnPlayerSelected(NicknameRoom player)
        {
            // Returns false when the player is already first, so nothing changes. On an empty list
            // the comparison is made against a default NicknameRoom.
            if (LastSelectedPlayers.FirstOrDefault().Equals(player))
                return false;

            LastSelectedPlayers.RemoveIfExists(player);

            LastSelectedPlayers.Insert(0, player);

            // Caps the list at ten players by dropping the oldest entry.
            if (LastSelectedPlayers.Count > MaxPlayersToKeep)
                LastSelectedPlayers.RemoveLast();

            return true;
        }
    }
}
