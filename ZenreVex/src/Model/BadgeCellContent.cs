using System.Collections.Generic;
using ProtoBuf;
using ZenreVex.Common;
using ZenreVex.Model.Interfaces;

namespace ZenreVex.Model
{
    /// <summary>
    /// Cell showing a badge while the badge's expression holds for the player. The badge is kept
    /// by id, so edits to the saved badge show in every cell that uses it.
    /// </summary>
    [ProtoContract]
    public class BadgeCellContent : ProtoObject, IPopupAssignable, IHasFiltersToImport
    {
        [ProtoMember(1)]
        public int BadgeId;

        [ProtoMember(2)]
        public bool IsPopupAssigned { get; set; }

        [ProtoMember(3)]
        public int AssignedPopupId { get; set; }

        public BadgeCellContent()
        {
        }

        public BadgeCellContent(Badge badge)
        {
            BadgeId = badge.Id;
        }

        /// <summary>
        /// The saved badge, or null when it no longer exists.
        /// </summary>
        public Badge Badge => BadgeId.GetEntity<Badge>();

        public IEnumerable<int> GetFiltersToImport(bool includeAssignedPopups = true)
        {
            StatisticalExpression expression = Badge?.StatisticalExpression;
            if (expression != null)
                foreach (int id in expression.FiltersIds)
                    yield return id;

            if (includeAssignedPopups && IsPopupAssigned)
                foreach (int id in FiltersToImportHelper.GetFiltersToImportFromAssignedPopup(AssignedPopupId))
                    yield return id;
        }
    }
}
