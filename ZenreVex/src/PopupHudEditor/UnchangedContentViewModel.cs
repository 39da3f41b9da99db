using Common;
using ZenreVex.Common;

namespace ZenreVex.PopupHudEditor
{
    /// <summary>
    /// Content that the editor places, moves and copies but has no settings to edit (notes,
    /// hands, the notes icon, the nickname, the preflop diagram): it is saved back as it was
    /// loaded.
    /// </summary>
    public class UnchangedContentViewModel : ViewModelBase<ProtoObject>
    {
        public UnchangedContentViewModel(ProtoObject model, object parent) : base(model, false, parent)
        {
        }

        public string Title => Model?.GetType().Name;

        public override string ToString()
        {
            return Title;
        }
    }
}
