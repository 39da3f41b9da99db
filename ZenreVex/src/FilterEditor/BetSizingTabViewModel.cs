/*
 * Backs one bet sizing tab for a filter. SetModel wraps the filter's bet sizing options in a
 * BetSizingListViewModel and subscribes to the list's Items, so IsDefault is recomputed whenever
 * the collection changes. GetModel writes the list's models back onto the filter's BetSizing.
 * UndoRedoManager is handed to the list when it is built, so assign it before calling SetModel.
 */
using System;
using System.Collections.Specialized;
using Common;
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Common;
using ZenreVex.Config;
using ZenreVex.Model;

namespace ZenreVex.FilterEditor
{
    public partial class BetSizingTabViewModel : ViewModelBase<Filter>, IUndoRedoScope, ISelectable
	{
	    /// <summary>
	    /// Starts with an empty delegate, so the event is never null. It is raised only when
	    /// IsSelected changes from false to true.
	    /// </summary>
	    public event Action<BetSizingTabViewModel> Selected = delegate { };
	    private UndoRedoManager undoRedoManager;
	    private ListViewModel<BetSizingOption, BetSizingOptionViewModel> betSizingOptions;
	    private bool isDefault;
	    private bool isSelected;

        public UndoRedoManager UndoRedoManager
	    {
	        get { return undoRedoManager; }
	        set { undoRedoManager = value; }
	    }

	    public override void SetModel(Filter model)
	    {
            // A new list is built on every call. Subscribing to its Items keeps IsDefault in step
            // with later adds and removes.
            BetSizingOptions = new BetSizingListViewModel(model.BetSizing.BetSizingOptions, UndoRedoManager);
	        BetSizingOptions.Items.CollectionChanged += ItemsOnCollectionChanged;
	        UpdateIsDefault();
	    }

	    public override Filter GetModel(Filter model)
	    {
	        // Replaces the filter's option collection with the list's current models.
	        var options = BetSizingOptions.GetModel();
	        model.BetSizing.BetSizingOptions = options;
	        return model;
	    }

	    public ListViewModel<BetSizingOption, BetSizingOptionViewModel> BetSizingOptions
	    {
	        get { return betSizingOptions; }
	        set
	        {
	            betSizingOptions = value;
	            RaisePropertyChanged(nameof(BetSizingOptions));
	        }
	    }

	    public bool IsDefault
	    {
	        get { return isDefault; }
	        set
	        {
	            isDefault = value;
	            RaisePropertyChanged(nameof(IsDefault));
	        }
	    }

	    public bool IsSelected
	    {
	        get { return isSelected; }
	        set
	        {
	            // True only on a false-to-true change, so setting true again does not raise
	            // Selected a second time. Selected fires before PropertyChanged, so handlers
	            // already see IsSelected as true.
	            bool firstClick = !isSelected && value;
	            isSelected = value;

	            if (firstClick)
	                Selected?.Invoke(this);

	            RaisePropertyChanged(nameof(IsSelected));
	        }
	    }

	    private void UpdateIsDefault()
	    {
	        // An empty option list counts as default. For example, removing the last option sets
	        // IsDefault to true. The assignment below runs only on an actual change, which avoids
	        // redundant PropertyChanged events.
	        bool isDefault = BetSizingOptions.Items.Count == 0;
	        if (IsDefault != isDefault)
	        {
	            IsDefault = isDefault;
	        }
	    }

	    private void ItemsOnCollectionChanged(object sender, NotifyCollectionChangedEventArgs notifyCollectionChangedEventArgs)
	    {
	        UpdateIsDefault();
	    }
	}
}
