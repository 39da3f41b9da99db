using ZenreVex.Common;

namespace Common.EditMultiEntityDialog
{
    /// <summary>
    /// The dialogs of the entity editors: finding an entity of a type, and naming a new one.
    /// </summary>
    public interface IMultiEntityDialogService
    {
        /// <summary>
        /// The chosen entity, or null when the user cancels.
        /// </summary>
        T ShowSearchDialog<T>() where T : MultiEntity;

        /// <summary>
        /// The name typed for a new entity of type T, or null when the user cancels.
        /// </summary>
        string ShowNewNameDialog<T>(string initialName);
    }
}
