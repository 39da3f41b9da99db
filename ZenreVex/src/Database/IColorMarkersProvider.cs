using ZenreVex.Model;
using ZenreVex.Poker;

namespace ZenreVex.Database
{
    public interface IColorMarkersProvider
    {
        void SetMarker(NicknameRoom player, ColorMarker marker);

        ColorMarkerResult GetMarker(NicknameRoom player, GameTypeOption gametypeToCheckReg);

        /// <summary>
        /// The marker the user set, or null.
        /// </summary>
        ColorMarker GetMarkerSetByUser(NicknameRoom player);
    }
}
