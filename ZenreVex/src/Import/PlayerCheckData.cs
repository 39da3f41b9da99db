/*
 * Holds one player's identity, game type and amount won, plus check data keyed by filter id.
 */
using System.Collections.Generic;
using ZenreVex.DataModel;
using ZenreVex.Poker;

namespace ZenreVex.Import
{
    public class PlayerCheckData
    {
        public NicknameRoom Player;
        public GameType GameType;
        public double AmountWon;
        public Dictionary<int, CheckFilterData> FilterDatas;

        public void Add(int filterId, CheckFilterData data)
        {
            // A filter id that is already present throws, because Dictionary.Add rejects existing
            // keys.
            FilterDatas.Add(filterId, data);
        }
    }
}
