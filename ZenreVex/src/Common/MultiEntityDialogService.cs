/*
 * Implements IMultiEntityDialogService, but each method throws NotSupportedException, so callers
 * get neither a search dialog nor a naming dialog.
 */
using Common.EditMultiEntityDialog;
using static ZenreVex.Common.MultiEntity;

namespace ZenreVex.Common
{
    public class MultiEntityDialogService : IMultiEntityDialogService
    {
        public T ShowSearchDialog<T>() where T : MultiEntity
        {
            throw new System.NotSupportedException();
        }

        public string ShowNewNameDialog<T>(string initialName)
        {
            throw new System.NotSupportedException();
        }
    }
}
