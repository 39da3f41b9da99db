using ZenreVex.Model;

namespace ZenreVex.Database
{
    /// <summary>
    /// A player's colour marker (null when none is set) and whether he counts as a regular.
    /// </summary>
    public class ColorMarkerResult
    {
        public ColorMarker Marker { get; }

        public bool IsReg { get; }

        public ColorMarkerResult(ColorMarker marker, bool isReg)
        {
            Marker = marker;
            IsReg = isReg;
        }
    }
}
