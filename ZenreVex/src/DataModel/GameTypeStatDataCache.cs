/*
 * Builds per-game-type statistics by folding the stored data for a game type, and then recursively
 * for each of its configured subtypes, into one GameTypeStatData accumulator. Each lookup reads
 * from Psd and picks hero data or ordinary player data by _isHero, so Psd must be set before any
 * data is built.
 */
using System.Runtime.CompilerServices;
using Common;
using ZenreVex.Model;

namespace ZenreVex.DataModel
{
    public class GameTypeStatDataCache : KeyValueCache<int, GameTypeStatData>
    {
        private readonly bool _isHero;

        public PlayerStatisticsData Psd
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get;

            [MethodImpl(MethodImplOptions.NoInlining)] set;
        }

        #region ConstructData

        [MethodImpl(MethodImplOptions.NoInlining)]
        private GameTypeStatData ConstructData(int id)
        {
            // If the lookup yields null, the overload below skips all lookups and returns a fresh,
            // empty GameTypeStatData.
            return ConstructData(null, ConfigGameTypes.I.FindGameType(id));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private GameTypeStatData ConstructData(GameTypeStatData statData, GameTypeOption gameTypeOption)
        {
            if (statData == null)
            {
                statData = new GameTypeStatData();
            }

            if (gameTypeOption != null)
            {
                // Psd is dereferenced here, so it must be non-null whenever a game type is found.
                var typeData = _isHero ? Psd.GetHerosGameTypeData(gameTypeOption.Id) : Psd.GetGameTypeData(gameTypeOption.Id);

                if (typeData != null)
                {
                    statData.CombineWith(typeData);
                }

                foreach (var typeOption in ConfigGameTypes.I.GetSubtypes(gameTypeOption))
                {
                    // The same accumulator is passed down, so a parent and all its subtypes
                    // combine into one result.
                    ConstructData(statData, typeOption);
                }
            }

            return statData;
        }

        #endregion
    }
}
