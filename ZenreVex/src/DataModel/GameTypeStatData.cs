using System.Collections.Generic;
using ProtoBuf;

namespace ZenreVex.DataModel
{
    /// <summary>
    /// A player's stats of one game type, by filter id.
    /// </summary>
    [ProtoContract]
    public class GameTypeStatData
    {
        [ProtoMember(1)]
        public Dictionary<int, StatData> FiltersData;

        public StatData GetStatData(int filterId)
        {
            if (FiltersData == null)
            {
                return null;
            }

            return FiltersData.TryGetValue(filterId, out var statData) ? statData : null;
        }

        public StatData GetStatDataOrCreate(int filterId)
        {
            if (FiltersData == null)
            {
                FiltersData = new Dictionary<int, StatData>();
            }

            if (!FiltersData.TryGetValue(filterId, out var statData))
            {
                statData = new StatData();
                FiltersData.Add(filterId, statData);
            }

            return statData;
        }

        /// <summary>
        /// 0 when the filter has no data.
        /// </summary>
        public int GetOpportunities(int filterId)
        {
            return GetStatData(filterId)?.Opportunities ?? 0;
        }

        /// <summary>
        /// Adds the other stats filter by filter. A filter only the other side has is copied, so
        /// the two never share a record.
        /// </summary>
        public GameTypeStatData CombineWith(GameTypeStatData typeData)
        {
            if (typeData.FiltersData == null)
            {
                return this;
            }

            foreach (var pair in typeData.FiltersData)
            {
                var statData = GetStatData(pair.Key);
                if (statData == null)
                {
                    GetStatDataOrCreate(pair.Key).AddData(pair.Value);
                }
                else
                {
                    statData.AddData(pair.Value);
                }
            }

            return this;
        }
    }
}
