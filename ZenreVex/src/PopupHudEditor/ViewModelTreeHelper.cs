using Common;
using ZenreVex.Common.UndoRedo;

namespace ZenreVex.PopupHudEditor
{
    /// <summary>
    /// Walks up the editor's view models (content, cell, table, item, page, popup, editor) through
    /// their Parent.
    /// </summary>
    public static class ViewModelTreeHelper
    {
        /// <summary>
        /// The nearest ancestor of type T, or null.
        /// </summary>
        public static T FindParent<T>(this ViewModelBase viewModel) where T : class
        {
            object parent = viewModel?.Parent;
            while (parent != null)
            {
                if (parent is T found)
                    return found;

                parent = parent is ViewModelBase parentViewModel
                    ? parentViewModel.Parent
                    : (parent as IHasParent)?.Parent;
            }

            return null;
        }
    }
}
