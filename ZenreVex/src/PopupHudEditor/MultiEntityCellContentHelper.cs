using Common;
using ZenreVex.Common;

namespace ZenreVex.PopupHudEditor
{
    /// <summary>
    /// The clone and edit commands of cells that show a saved entity.
    /// </summary>
    public class MultiEntityCellContentHelper<T> where T : MultiEntity
    {
        /// <summary>
        /// Saves a copy of the entity under a new id and the name "... copy"; null when the
        /// entity no longer exists.
        /// </summary>
        public T CloneExecute(int entityId)
        {
            T source = entityId.GetEntity<T>();
            if (source == null)
                return null;

            T clone = source.CloneByProto();
            clone.Id = IdHelper.GenerateUniqueId();
            clone.Name = source.Name + " copy";
            clone.IsBase = false;
            clone.SaveEntity();

            Workflow.EventAggregator.GetEvent<MultiEntityCloned<T>>().Publish(new MultiEntityClonedEventArgs<T>(source, clone));
            return clone;
        }

        /// <summary>
        /// Opens the entity in its editor; an entity that no longer exists opens nothing.
        /// </summary>
        public void EditExecute(int entityId)
        {
            T entity = entityId.GetEntity<T>();
            if (entity == null)
                return;

            Workflow.Get<IMultiEntityEditorService<T>>()?.ShowEditor(entity);
        }
    }
}
