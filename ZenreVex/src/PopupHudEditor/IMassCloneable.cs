/*
 * Implementers build a cloned ViewModelBase from a dialog result, a parent object and a
 * MassCloneHelper.
 */
using Common;

namespace ZenreVex.PopupHudEditor
{
    public interface IMassCloneable
    {
        ViewModelBase MassClone(MassCloneDialogResult dialogResult, object parent, MassCloneHelper massCloneHelper);
    }
}
