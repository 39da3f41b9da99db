using System.Windows;

namespace ZenreVex.PopupHudEditor
{
    /// <summary>
    /// Cell content that is placed inside its cell by an alignment.
    /// </summary>
    public interface IHasAlignment
    {
        HorizontalAlignment HorizontalAlignment { get; set; }

        VerticalAlignment VerticalAlignment { get; set; }
    }
}
