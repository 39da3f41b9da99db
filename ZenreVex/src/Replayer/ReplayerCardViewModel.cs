/*
 * Holds one replayer card's display state (its bounds, whether it is hidden, and which card it
 * shows) and raises a change notification whenever any of these is set.
 */
using ZenreVex.Poker;
using System.Windows;

namespace ZenreVex.Replayer
{
    public class ReplayerCardViewModel : global::Common.ObservableObject
    {
        private Rect _bounds;
        private bool _isHidden;
        private Card _card;

        public Rect Bounds
        {
            get { return this._bounds; }
            // There is no equality check, so every assignment notifies, even when the value is
            // unchanged.
            set { this._bounds = value; RaisePropertyChanged(); }
        }

        public bool IsHidden
        {
            get { return this._isHidden; }
            set { this._isHidden = value; RaisePropertyChanged(); }
        }

        public Card Card
        {
            get { return this._card; }
            set { this._card = value; RaisePropertyChanged(); }
        }
    }
}
