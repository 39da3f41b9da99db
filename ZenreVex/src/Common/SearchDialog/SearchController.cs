/*
 * Filters searchable items after a pause in typing and marks which folders contain matches. Each
 * text change is lowercased, stored as the latest text, and given its own 500 ms one-shot timer.
 * When a timer fires and its text is still the latest, every item is scored by the hit policy and
 * the matches are gathered. Then the folder tree under m_RootFolder is flagged from the bottom up,
 * and the gathered list goes to SearchResultsUpdated subscribers. The start and completed hooks do
 * nothing here.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Threading;

namespace ZenreVex.Common.SearchDialog
{
    public partial class SearchController : ISearchBoxObserver
    {
        private int m_MaxResultsCount;

        private readonly ISearchableItemsProvider m_Items;
        private readonly ISearchHitPolicy m_HitPolicy;

        private readonly ISearchableFolder m_RootFolder;

        private Action<List<ISearchableItem>> m_SearchResultsUpdated;

        private string m_SearchedText;

        public int MaxResultsCount
        {
            get => m_MaxResultsCount;
            set => m_MaxResultsCount = value;
        }

        public event Action<List<ISearchableItem>> SearchResultsUpdated
        {
            add => m_SearchResultsUpdated += value;
            remove => m_SearchResultsUpdated -= value;
        }

        public void OnSearchStarted()
        {
        }

        public void OnSearchCompleted()
        {
        }

        public void OnSearchedTextChanged(string searchedText)
        {
            searchedText = searchedText.ToLower();
            m_SearchedText = searchedText;

            DispatcherTimer timer =
                new DispatcherTimer {Interval = TimeSpan.FromMilliseconds(500)};

            timer.Start();

            timer.Tick += (s, e) =>
            {
                // Turning the timer off makes it fire only once.
                timer.IsEnabled = false;

                // Typing "a" then "ab" quickly leaves two timers. When the first one fires, "a" no
                // longer equals "ab", so it does nothing and only the newest text is filtered.
                if(searchedText == m_SearchedText)
                {
                    int count = 0;

                    List<ISearchableItem> filteredItems =
                        new List<ISearchableItem>();

                    foreach(ISearchableItem item in m_Items
                       .GetSearchableItems())
                    {
                        // Only hits count toward the cap. Once MaxResultsCount hits are found,
                        // every later item is reset to no hit, even if it would match. The list
                        // keeps the provider's order and is not sorted by priority.
                        if(count < MaxResultsCount)
                        {
                            int priority = m_HitPolicy
                               .GetHitSearchedTextPriority(
                                    item.SearchableText,
                                    searchedText);

                            // A priority of int.MaxValue from the policy means the item does not
                            // match.
                            item.HitsSearchCriteria =
                                priority != int.MaxValue;
                            item.SearchPriority = priority;

                            if(item.HitsSearchCriteria)
                            {
                                count++;
                                filteredItems.Add(item);
                            }
                        }
                        else
                        {
                            item.HitsSearchCriteria = false;
                            item.SearchPriority = int.MaxValue;
                        }
                    }

                    if(m_RootFolder != null)
                    {
                        QuerySearchStateRecursively(m_RootFolder);
                    }

                    // The delegate is copied to a local before the null check, so the check and
                    // the call use the same set of subscribers.
                    var resultsUpdated = m_SearchResultsUpdated;

                    if(resultsUpdated != null)
                    {
                        resultsUpdated(filteredItems);
                    }
                }
            };
        }

        /// <summary>
        /// Returns whether this folder or any folder below it holds a matching item. It sets
        /// HasSearchHitedItems along the way.
        /// </summary>
        private bool QuerySearchStateRecursively(ISearchableFolder folder)
        {
            bool isAnyChildItemHitCriteria = false;

            foreach(ISearchableFolder child in folder
               .GetChildSearhableFolders())
            {
                // Every child is visited with no early exit, so each folder in the tree gets its
                // flag updated, not just the first one that has a hit.
                if(QuerySearchStateRecursively(child))
                {
                    isAnyChildItemHitCriteria = true;
                }
            }

            folder.HasSearchHitedItems = isAnyChildItemHitCriteria
             || folder.GetChildSearchableItems()
               .Any(x => x.HitsSearchCriteria);

            return folder.HasSearchHitedItems;
        }
    }
}
