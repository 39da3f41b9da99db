/*
 * Gives the display options view model a constructor that only passes its DisplayOptions model to
 * the base class.
 */
using ZenreVex.Model;

namespace ZenreVex.PopupHudEditor
{
    public partial class DisplayOptionsViewModel
    {
        public DisplayOptionsViewModel(DisplayOptions model) : base(model)
        {
        }
    }
}
