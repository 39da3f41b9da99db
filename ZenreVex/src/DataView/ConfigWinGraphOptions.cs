/*
 * Holds two WinGraphOptions values, one for cash games and one for tournaments, in a
 * protobuf-serializable object reached through a lazily created shared instance. Callers pick a
 * slot with the isTournament flag. GetOptions reads that slot, and SetOptions writes it and
 * returns the same object so another call can be chained onto the result.
 */
using System;
using ProtoBuf;
using Common;

namespace ZenreVex.DataView
{
    [Serializable]
    
    [ProtoContract]
    public class ConfigWinGraphOptions : SingleFileObject<ConfigWinGraphOptions>
    {
        private static ConfigWinGraphOptions _instance;

        [ProtoMember(1)]
        public WinGraphOptions CashOptions;

        [ProtoMember(2)]
        public WinGraphOptions TournamentOptions;

        public static ConfigWinGraphOptions I
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                // The first access builds the instance with Load and caches it in _instance, and
                // later accesses return the cached object without calling Load again.
                return _instance ?? (_instance = new ConfigWinGraphOptions().Load());
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public WinGraphOptions GetOptions(bool isTournament)
        {
            if (!isTournament)
            {
                return this.CashOptions;
            }
            else
            {
                return this.TournamentOptions;
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public ConfigWinGraphOptions SetOptions(WinGraphOptions options, bool isTournament)
        {
            if (!isTournament)
            {
                this.CashOptions = options;
            }
            else
            {
                this.TournamentOptions = options;
            }

            return this;
        }
    }
}
