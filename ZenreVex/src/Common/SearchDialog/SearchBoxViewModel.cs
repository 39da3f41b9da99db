/*
 * Holds the state of a search box and turns edits of its text into observer notifications. The
 * SearchedText setter watches for the text moving between blank and non-blank, calling the
 * observer's start or completed hook and switching IsSearching to match. Each real change of the
 * text is forwarded to the observer and to SearchTextChanged subscribers, but only while
 * IsSearching is true. The stored text is replaced after these checks, so they compare the old
 * value against the new one.
 */
using System;

using Common;

namespace ZenreVex.Common.SearchDialog
{
    public partial class SearchBoxViewModel : ObservableObject
    {
        private readonly ISearchBoxObserver m_Observer;

        private Action<string> m_SearchTextChanged;

        private string m_Watermark;
        private bool m_IsSearching;
        private string m_SearchedText;

        public event Action<string> SearchTextChanged
        {
            add => m_SearchTextChanged += value;
            remove => m_SearchTextChanged -= value;
        }

        public string Watermark
        {
            get => m_Watermark;
            set
            {
                m_Watermark = value;
                RaisePropertyChanged(nameof(Watermark));
            }
        }

        public bool IsSearching
        {
            get => m_IsSearching;
            set
            {
                m_IsSearching = value;
                RaisePropertyChanged(nameof(IsSearching));
            }
        }

        public string SearchedText
        {
            get => m_SearchedText;
            set
            {
                // The start hook runs before OnSearchTextChange, so IsSearching is already true
                // when the first non-blank text is forwarded. Going from blank to "a" starts a
                // search and then passes "a" on.
                if(string.IsNullOrWhiteSpace(m_SearchedText))
                {
                    if(!string.IsNullOrWhiteSpace(value))
                    {
                        OnSearchTextExist();
                    }
                }
                else if(string.IsNullOrWhiteSpace(value))
                {
                    OnSearchTextClear();
                }

                // Setting the same text again raises no change notice, although PropertyChanged
                // still fires.
                if(m_SearchedText != value)
                {
                    OnSearchTextChange(value);
                }

                m_SearchedText = value;
                RaisePropertyChanged(nameof(SearchedText));
            }
        }

        private void OnSearchTextClear()
        {
            m_Observer.OnSearchCompleted();
            IsSearching = false;
        }

        private void OnSearchTextExist()
        {
            m_Observer.OnSearchStarted();
            IsSearching = true;
        }

        private void OnSearchTextChange(string value)
        {
            if(IsSearching)
            {
                m_Observer.OnSearchedTextChanged(value);

                // Skipped when nobody has subscribed to SearchTextChanged.
                m_SearchTextChanged?.Invoke(value);
            }
        }
    }
}
