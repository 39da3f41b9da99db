using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using ZenreVex.Config;
using ZenreVex.Database;
using ZenreVex.Model;
using ZenreVex.Poker;

namespace ZenreVex.DataView
{
    /// <summary>
    /// Picks the player's colour marker among the user's markers (template
    /// ColorMarkerDialogNoteIconTemplate); the current one is the marker he has for the game type.
    /// Choosing one sets it at once.
    /// </summary>
    public class ColorMarkerDialogViewModel
    {
        private readonly NicknameRoom player;

        public ColorMarkerDialogViewModel(NicknameRoom player, GameTypeOption gameType, StatisticsViewContext context)
        {
            this.player = player;
            ColorMarkers = ConfigColorMarkers.I.ColorMarkers.Select(x => new ColorMarkerViewModel(x)).ToList();
            Guid? currentId = Workflow.Get<IColorMarkersProvider>().GetMarker(player, gameType)?.Marker?.Id;
            CurrentColorMarker = ColorMarkers.FirstOrDefault(x => x.Model.Id == currentId);
            SetColorMarkerCommand = new RelayCommand<ColorMarkerViewModel>(SetColorMarker);
        }

        public event Action<ColorMarker> ColorMarkerChanged;

        public List<ColorMarkerViewModel> ColorMarkers { get; }

        public ColorMarkerViewModel CurrentColorMarker { get; }

        public RelayCommand<ColorMarkerViewModel> SetColorMarkerCommand { get; }

        private void SetColorMarker(ColorMarkerViewModel marker)
        {
            Workflow.Get<IColorMarkersProvider>().SetMarker(player, marker.Model);
            ColorMarkerChanged?.Invoke(marker.Model);
        }
    }
}
