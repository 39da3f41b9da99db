using System.Collections.Generic;
using System.Linq;
using Common;
using ProtoBuf;
using ZenreVex.Poker;

namespace ZenreVex.Database
{
    /// <summary>
    /// What is known of each tournament, by tournament id, kept in memory and stored whole in
    /// large_objects; Save writes it only when something changed.
    /// </summary>
    public class TournamentInfoRepository
    {
        private const string Key = "tournament_info";

        private readonly object _sync = new object();
        private Dictionary<long, TournamentInfo> _tournaments = new Dictionary<long, TournamentInfo>();
        private bool _isChanged;

        [ProtoContract]
        private class StoredTournaments
        {
            [ProtoMember(1)]
            public List<TournamentInfo> Tournaments = new List<TournamentInfo>();
        }

        public void Load()
        {
            var bytes = LargeObjectsTableHelper.Load(Key);
            var tournaments = bytes == null ? new List<TournamentInfo>() : ProtoHelper.Deserialize<StoredTournaments>(bytes).Tournaments;

            lock (_sync)
            {
                _tournaments = tournaments.ToDictionary(x => (long)x.Id);
                _isChanged = false;
            }
        }

        public void Save()
        {
            byte[] bytes;
            lock (_sync)
            {
                if (!_isChanged)
                    return;

                bytes = ProtoHelper.SerializeToBytes(new StoredTournaments { Tournaments = _tournaments.Values.ToList() });
                _isChanged = false;
            }

            LargeObjectsTableHelper.Save(Key, bytes);
        }

        /// <summary>
        /// The tournament's info, or null when it is not known.
        /// </summary>
        public TournamentInfo Get(long tournamentId)
        {
            lock (_sync)
                return _tournaments.TryGetValue(tournamentId, out var info) ? info : null;
        }

        /// <summary>
        /// Puts the info in place of what was known of its tournament; Save stores it.
        /// </summary>
        public void AddOrUpdate(TournamentInfo info)
        {
            lock (_sync)
            {
                _tournaments[info.Id] = info;
                _isChanged = true;
            }
        }
    }
}
