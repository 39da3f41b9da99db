using System.Collections.Generic;
using System.Linq;
using Common;
using ZenreVex.Common;
using ZenreVex.Model;

namespace ZenreVex.PopupHudEditor
{
    /// <summary>
    /// The editor's panel of what can be dragged onto table cells: the filters (their stats), each
    /// filter's postflop diagram, the badges and the expression stats, by name; SearchText
    /// narrows the lists to names that contain it.
    /// </summary>
    public class EditorEntitiesViewModel : ObservableObject
    {
        /// <summary>
        /// A dropped postflop diagram takes this many columns and rows of the table.
        /// </summary>
        private const int DiagramColumns = 4;
        private const int DiagramRows = 4;

        private string _searchText;

        /// <summary>
        /// An entity saved elsewhere (a new filter from the filter editor, a cell's clone) is
        /// listed at once.
        /// </summary>
        public EditorEntitiesViewModel()
        {
            Workflow.EventAggregator.GetEvent<MultiEntitySaved<Filter>>().Subscribe(_ =>
            {
                RaisePropertyChanged(nameof(Filters));
                RaisePropertyChanged(nameof(PostflopDiagrams));
            });
            Workflow.EventAggregator.GetEvent<MultiEntitySaved<Badge>>().Subscribe(_ => RaisePropertyChanged(nameof(Badges)));
            Workflow.EventAggregator.GetEvent<MultiEntitySaved<ExpressionStat>>().Subscribe(_ => RaisePropertyChanged(nameof(ExpressionStats)));
        }

        public string SearchText
        {
            get => _searchText;
            set
            {
                _searchText = value;
                RaisePropertyChanged(nameof(SearchText));
                RaisePropertyChanged(nameof(Filters));
                RaisePropertyChanged(nameof(PostflopDiagrams));
                RaisePropertyChanged(nameof(Badges));
                RaisePropertyChanged(nameof(ExpressionStats));
            }
        }

        public List<EntityDragItem> Filters => GetEntities<Filter>().Where(x => !x.IsHiddenInEditor).Select(x => new EntityDragItem(x.Name, x)).ToList();

        public List<EntityDragItem> PostflopDiagrams => GetEntities<Filter>().Where(x => !x.IsHiddenInEditor)
            .Select(x => new EntityDragItem(x.Name, new PostflopDiagramDragInfo
            {
                Diagram = new PostflopDiagramCellContent { FilterId = x.Id },
                Columns = DiagramColumns,
                Rows = DiagramRows
            }))
            .ToList();

        public List<EntityDragItem> Badges => GetEntities<Badge>().Select(x => new EntityDragItem(x.Name, x)).ToList();

        public List<EntityDragItem> ExpressionStats => GetEntities<ExpressionStat>().Select(x => new EntityDragItem(x.Name, x)).ToList();

        private IEnumerable<T> GetEntities<T>() where T : MultiEntity
        {
            IEnumerable<T> entities = Workflow.Get<Repository<T>>()?.ListObjects ?? new List<T>();
            if (!string.IsNullOrWhiteSpace(SearchText))
                entities = entities.Where(x => x.Name != null && x.Name.IndexOf(SearchText.Trim(), System.StringComparison.CurrentCultureIgnoreCase) >= 0);
            return entities.OrderBy(x => x.Name);
        }
    }
}
