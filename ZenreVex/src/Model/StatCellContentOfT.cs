using System.Collections.Generic;
using ProtoBuf;
using ZenreVex.Common;
using ZenreVex.Model.Interfaces;

namespace ZenreVex.Model
{
    /// <summary>
    /// Cell showing the stat of one entity of type T. Only a filter's cell carries a filter: for
    /// any other T the FilterId is 0.
    /// </summary>
    [ProtoContract]
    public class StatCellContent<T> : StatCellContent, IFilterContainer, IHasFiltersToImport where T : MultiEntity
    {
        public StatCellContent()
        {
        }

        public StatCellContent(T entity)
        {
            EntityId = entity.Id;
        }

        public int FilterId
        {
            get => typeof(T) == typeof(Filter) ? EntityId : 0;
            set
            {
                if (typeof(T) == typeof(Filter))
                    EntityId = value;
            }
        }

        /// <summary>
        /// A filter's cell needs its filter; an expression stat's cell needs the filters its
        /// expression reads.
        /// </summary>
        public IEnumerable<int> GetFiltersToImport(bool includeAssignedPopups = true)
        {
            if (typeof(T) == typeof(Filter))
            {
                yield return EntityId;
            }
            else if (typeof(T) == typeof(ExpressionStat))
            {
                ExpressionStat expressionStat = EntityId.GetEntity<ExpressionStat>();
                if (expressionStat?.Expression != null)
                    foreach (int id in expressionStat.Expression.FiltersIds)
                        yield return id;
            }

            if (ColorRangesDependancyId != 0)
                yield return ColorRangesDependancyId;

            if (includeAssignedPopups && IsPopupAssigned)
                foreach (int id in FiltersToImportHelper.GetFiltersToImportFromAssignedPopup(AssignedPopupId))
                    yield return id;
        }
    }
}
