using ZenreVex.Model;

namespace ZenreVex.PopupHudEditor
{
    public partial class BadgeCellContentViewModel
    {
        public BadgeCellContentViewModel(BadgeCellContent model, bool setModel, object parent) : base(model, setModel, parent)
        {
        }
    }
}
