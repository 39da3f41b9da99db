using System.Collections.Generic;
using System.Linq;
using Common;
using ProtoBuf;
using ZenreVex.Model;

namespace ZenreVex.Common.Controls.CustomControls
{
    /// <summary>
    /// The custom filter of a range report: one of the user's filters, kept in the report as a
    /// copy of it.
    /// </summary>
    public class CustomFilterDialogViewModel : CustomEntityDialogViewModel<Filter, Filter>
    {
        public CustomFilterDialogViewModel(Filter customFilter) : base(customFilter)
        {
        }

        public override List<Filter> AvailableItems => Workflow.Get<Repository<Filter>>()?.ListObjects.ToList() ?? new List<Filter>();

        protected override Filter ToEntity(Filter item) => Serializer.DeepClone(item);

        protected override string Describe(Filter entity) => entity.Name;
    }
}
