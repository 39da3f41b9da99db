using ZenreVex.Model;
using ZenreVex.Poker;

namespace ZenreVex.Database
{
    /// <summary>
    /// Markers the user set, and for players without one whether the statistics make them
    /// regulars.
    /// </summary>
    public class ColorMarkersProvider : IColorMarkersProvider
    {
        private readonly ColorMarkersRepository _repository;
        private readonly IRegHelper _regHelper;

        public ColorMarkersProvider(ColorMarkersRepository colorMarkersRepository, IRegHelper regHelper)
        {
            _repository = colorMarkersRepository;
            _regHelper = regHelper;
        }

        public void SetMarker(NicknameRoom player, ColorMarker marker)
        {
            _repository.Set(player, marker);
        }

        /// <summary>
        /// A marker the user set decides by its IsReg. Otherwise the reg helper does, from
        /// statistics kept over all game types, so the game type asked for does not change the
        /// answer.
        /// </summary>
        public ColorMarkerResult GetMarker(NicknameRoom player, GameTypeOption gametypeToCheckReg)
        {
            var marker = _repository.Get(player);
            return new ColorMarkerResult(marker, marker?.IsReg ?? _regHelper.IsReg(player));
        }

        public ColorMarker GetMarkerSetByUser(NicknameRoom player)
        {
            return _repository.Get(player);
        }
    }
}
