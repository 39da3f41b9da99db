/*
 * Builds the badge cell's view model and subscribes it to the saved-badge event, so it hears
 * whenever badges are saved.
 */
using ZenreVex.Common;
using ZenreVex.Model;
using static Common.Workflow;

namespace ZenreVex.PopupHudEditor
{
    public partial class BadgeCellContentViewModel
    {
        public BadgeCellContentViewModel(BadgeCellContent model, bool setModel, object parent) : base(model, setModel, parent)
        {
            EventAggregator.GetEvent<MultiEntitySaved<Badge>>().Subscribe(OnMultiEntitySaved);
        }
    }
}
