using Common.EditMultiEntityDialog;
using Common.EditMultiEntityDialog.ViewModel;
using Common.Extensions;
using Common.Search.SearchDialog.ViewModel;
using static ZenreVex.Common.MultiEntity;
using ZenreVex.Hud.Base;
using ZenreVex.Hud.MultiEntity;

namespace ZenreVex.Common
{
    /// <summary>
    /// Interface implementation without dialogs: both methods always throw NotSupportedException,
    /// so callers must not reach them.
    /// </summary>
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
