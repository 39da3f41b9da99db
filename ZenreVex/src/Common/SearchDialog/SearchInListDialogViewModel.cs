using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace ZenreVex.Common.SearchDialog
{
    /// <summary>
    /// A dialog that finds one item of a list: the typed text is searched word by word after a
    /// pause in typing, the hits are listed best first, and OK answers the selected hit.
    /// </summary>
    public class SearchInListDialogViewModel<T> : DialogViewModel<T>, ISearchableItemsProvider where T : class, ISearchableItem
    {
        private readonly List<T> _items;
        private readonly bool _showAllItemsWhileNotSearching;
        private ObservableCollection<T> _foundItems;
        private T _selectedItem;

        /// <summary>
        /// showAllItemsWhileNotSearching lists every item until something is typed; otherwise the
        /// list is empty until then.
        /// </summary>
        public SearchInListDialogViewModel(string watermark, IEnumerable<T> itemsToSearch, bool showAllItemsWhileNotSearching)
        {
            _items = itemsToSearch.ToList();
            _showAllItemsWhileNotSearching = showAllItemsWhileNotSearching;

            var controller = new SearchController(this, new SearchHitPolicyWordByWord());
            controller.SearchResultsUpdated += OnSearchResultsUpdated;

            SearchBox = new SearchBoxViewModel(controller) { Watermark = watermark };
            SearchBox.SearchTextChanged += OnSearchTextChanged;
            SearchBox.PropertyChanged += (s, e) =>
            {
                if (e.PropertyName == nameof(SearchBoxViewModel.IsSearching) && !SearchBox.IsSearching)
                    ShowItemsWhileNotSearching();
            };

            ShowItemsWhileNotSearching();
        }

        public SearchBoxViewModel SearchBox { get; }

        public ObservableCollection<T> FoundItems
        {
            get => _foundItems;
            private set
            {
                _foundItems = value;
                RaisePropertyChanged(nameof(FoundItems));
            }
        }

        public T SelectedItem
        {
            get => _selectedItem;
            set
            {
                _selectedItem = value;
                RaisePropertyChanged(nameof(SelectedItem));
            }
        }

        public IEnumerable<ISearchableItem> GetSearchableItems()
        {
            return _items;
        }

        protected override T GetResult()
        {
            return SelectedItem;
        }

        protected override bool CanAccept()
        {
            return SelectedItem != null;
        }

        private void OnSearchTextChanged(string text)
        {
            SelectedItem = null;
        }

        private void OnSearchResultsUpdated(List<ISearchableItem> results)
        {
            FoundItems = new ObservableCollection<T>(results.OfType<T>().OrderBy(x => x.SearchPriority));
            SelectedItem = FoundItems.FirstOrDefault();
        }

        private void ShowItemsWhileNotSearching()
        {
            FoundItems = new ObservableCollection<T>(_showAllItemsWhileNotSearching ? _items : Enumerable.Empty<T>());
            SelectedItem = null;
        }
    }
}
