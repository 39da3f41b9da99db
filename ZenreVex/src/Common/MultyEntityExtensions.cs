using System.Collections.Generic;
using System.Linq;
using Common;
using ZenreVex.Model;

namespace ZenreVex.Common
{
    /// <summary>
    /// Entities by id, through the Repository&lt;T&gt; registered in Workflow.
    /// </summary>
    public static class MultyEntityExtensions
    {
        /// <summary>
        /// The entity with the id, or null when there is none.
        /// </summary>
        public static T GetEntity<T>(this int id) where T : MultiEntity
        {
            return Workflow.Get<Repository<T>>()?.GetById(id);
        }

        /// <summary>
        /// The entity of each id, in order; null where an id has no entity.
        /// </summary>
        public static IEnumerable<T> GetEntities<T>(this IEnumerable<int> ids) where T : MultiEntity
        {
            Repository<T> repository = Workflow.Get<Repository<T>>();
            return ids.Select(id => repository?.GetById(id));
        }

        /// <summary>
        /// The filter of each id, in order; null where an id has no filter.
        /// </summary>
        public static IEnumerable<Filter> GetFilters(this IEnumerable<int> ids)
        {
            return ids.GetEntities<Filter>();
        }

        public static bool IsValidEntityId<T>(this int id) where T : MultiEntity
        {
            return id.GetEntity<T>() != null;
        }

        public static Filter GetFilter(this int id)
        {
            return id.GetEntity<Filter>();
        }

        /// <summary>
        /// Saves the entity in its repository (adding it when it is new there) and announces it
        /// with MultiEntitySaved&lt;T&gt;.
        /// </summary>
        public static T SaveEntity<T>(this T entity) where T : MultiEntity
        {
            Repository<T> repository = Workflow.Get<Repository<T>>();
            if (!repository.Contains(entity.Id))
                repository.AddObject(entity);
            repository.SaveObject(entity);

            Workflow.EventAggregator.GetEvent<MultiEntitySaved<T>>().Publish(entity);
            return entity;
        }
    }
}
