using System.Collections.Generic;
using ZenreVex.Poker;

namespace ZenreVex.Common
{
    /// <summary>
    /// The players a view or report is about.
    /// </summary>
    public interface IPlayersProvider
    {
        IEnumerable<NicknameRoom> GetPlayers();
    }
}
