using System.Windows;
using System.Windows.Media;
using Common;

namespace ZenreVex.DataView
{
    /// <summary>
    ///     Маркер, указывающий на определенное значение графика (если пользователь навёл на точку в графике)
    /// </summary>
    public class GraphLineMarker : ObservableObject
    {
        /// <summary>
        /// Brush is held as a string and turned into a brush elsewhere; setting it raises no change
        /// notification, so it should be set before the marker is bound.
        /// </summary>
        private string brush;
        private string name;
        private bool isActive;

        /// <summary>
        ///     Кисть, которой будет закрашиваться точка
        /// </summary>
        public string Brush
        {
            get { return brush; }
            set { brush = value; }
        }

        /// <summary>
        ///     Название графика
        /// </summary>
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        /// <summary>
        ///     Является ли график активным. Если активен, то на нём должно происходить своё выделение.
        /// </summary>
        public bool IsActive
        {
            get { return isActive; }
            set
            {
                // Only IsActive notifies, so a bound view follows it being switched on and off
                // while Brush and Name stay fixed.
                isActive = value;
                RaisePropertyChanged("IsActive");
            }
        }
    }
} 
