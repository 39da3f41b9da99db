using System.Windows;
using Common;

namespace ZenreVex.Common
{
    /// <summary>
    /// Position and size of an editor item; Width or Height NaN means the item sizes to its
    /// content.
    /// </summary>
    public class RectViewModel : ObservableObject
    {
        private double _x;
        private double _y;
        private double _width;
        private double _height;

        public RectViewModel(Rect bounds)
        {
            SetModel(bounds);
        }

        public double X
        {
            get => _x;
            set
            {
                _x = value;
                RaisePropertyChanged(nameof(X));
            }
        }

        public double Y
        {
            get => _y;
            set
            {
                _y = value;
                RaisePropertyChanged(nameof(Y));
            }
        }

        public double Width
        {
            get => _width;
            set
            {
                _width = value;
                RaisePropertyChanged(nameof(Width));
            }
        }

        public double Height
        {
            get => _height;
            set
            {
                _height = value;
                RaisePropertyChanged(nameof(Height));
            }
        }

        /// <summary>
        /// NaN sizes stay NaN (an item that sizes to its content).
        /// </summary>
        public Rect GetModel()
        {
            return new Rect(X, Y, Width, Height);
        }

        /// <summary>
        /// The bounds as they are now, written into the given rect: a struct, so the current
        /// bounds come back whatever was passed.
        /// </summary>
        public Rect GetModel(Rect bounds)
        {
            return GetModel();
        }

        public void SetModel(Rect bounds)
        {
            X = bounds.X;
            Y = bounds.Y;
            Width = bounds.Width;
            Height = bounds.Height;
        }
    }
}
