using System.Collections.Generic;
using System.Linq;
using Common;
using ProtoBuf;
using ZenreVex.Model;

namespace ZenreVex.Common.Controls.CustomControls
{
    /// <summary>
    /// The custom popup of a range report: the popup of one of the user's popup profiles, kept in
    /// the report as a copy of it and told by the names of its stats.
    /// </summary>
    public class CustomPopupDialogViewModel : CustomEntityDialogViewModel<Popup, PopupProfile>
    {
        public CustomPopupDialogViewModel(Popup customPopup) : base(customPopup)
        {
            EntityName = Properties.RangeResearch.CustomPopup;
        }

        public override List<PopupProfile> AvailableItems =>
            Workflow.Get<Repository<PopupProfile>>()?.ListObjects.Where(x => x.Popup != null).ToList() ?? new List<PopupProfile>();

        protected override Popup ToEntity(PopupProfile item) => item != null ? Serializer.DeepClone(item.Popup) : null;

        protected override string Describe(Popup entity) =>
            string.Join(", ", entity.GetFiltersToImport(false).Distinct().GetFilters().NotNull().Select(x => x.Name));
    }
}
