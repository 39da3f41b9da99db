/*
 * Chooses how postflop diagram hands are grouped for display, using hand-count limits from the
 * popup config.
 */
using System.Collections.Generic;
using ZenreVex.DataModel;

namespace ZenreVex.DataView.HandList {
    public class HandListHelper {

        public static IEnumerable<HandGrouped> GetHandsGrouped(PostflopDiagramDataProxy data) {
            if (data == null) return null;

            if (ConfigPopupsOnStats.I.MinHandsCountToGroup > data.TotalHands) {
                return data.GetAllHandsGrouped();
            }

            // Above the maximum it returns null, as for null input; with a maximum of 500, 600
            // hands gives null.
            if (data.TotalHands > ConfigPopupsOnStats.I.MaxHandsCountToGroup) {
                return null;
            }

            return data.GetHandsGrouped(ConfigPopupsOnStats.I.HandsPerGroup);
        }
    }
}
