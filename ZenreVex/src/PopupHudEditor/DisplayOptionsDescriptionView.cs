using System.Windows.Controls;
using Common;
using ZenreVex.Model;

namespace ZenreVex.PopupHudEditor
{
    /// <summary>
    /// The display conditions of an item as text, as the display options describe themselves (the
    /// tooltip of an item's conditions marker).
    /// </summary>
    public class DisplayOptionsDescriptionView : TextBlock
    {
        public DisplayOptionsDescriptionView(DisplayOptionsViewModel displayOptions)
        {
            displayOptions.GetModel(new DisplayOptions()).GetDescriptionInlines().ForEach(Inlines.Add);
        }
    }
}
