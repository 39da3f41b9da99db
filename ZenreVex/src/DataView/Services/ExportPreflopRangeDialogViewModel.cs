/*
 * Wraps an ExportPreflopRangeDialogState for binding and exposes its two Range lists as observable
 * collections of RangeViewModel. SetModel builds both collections. It hooks each item's Changed
 * event and each collection's CollectionChanged event to UpdateRangeText. UpdateRangeText writes
 * both collections back into the model through ApplyChanges and then calls
 * ConfigPreflopDiagram.I.Save(). The Format setter also triggers it, but only when the format
 * really changes to CardrunnersEV outside of SetModel.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Collections.Generic;
using System.Linq;
using Common;
using Common.MVVM.ViewModels;
using ZenreVex.Config;
using ZenreVex.Common;
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.DataModel;

namespace ZenreVex.DataView.Services
{
    public class ExportPreflopRangeDialogViewModel : ViewModelBasic<ExportPreflopRangeDialogState>
    {
        /// <summary>
        /// Starts true and is cleared at the end of SetModel. While it is set, a change of Format
        /// does not call UpdateRangeText.
        /// </summary>
        private bool isInitilizing = true;
        private ObservableCollection<RangeViewModel> weightGroups;
        private ObservableCollection<RangeViewModel> crevWeightGroups;
        private ExportPreflopRangeFormats format;
        private PreflopRangeHandsCountInfo preflopRange;

        public ExportPreflopRangeDialogViewModel(ExportPreflopRangeDialogState state)
        {
            SetModel(state);
        }

        public override void ApplyChanges()
        {
            // Replaces the model's lists with new lists built from each view model's GetModel, so
            // their order follows the current collections.
            Model.WeightGroups = WeightGroups.Select(x => x.GetModel()).ToList();
            Model.CrevWeightGroups = CrevWeightGroups.Select(x => x.GetModel()).ToList();
        }

        public override void SetModel(ExportPreflopRangeDialogState model)
        {
            isInitilizing = true;
            Model = model;
            WeightGroups = ConvertToViewModelCollection(model.WeightGroups);
            CrevWeightGroups = ConvertToViewModelCollection(model.CrevWeightGroups);
            isInitilizing = false;
        }

        public ObservableCollection<RangeViewModel> WeightGroups
        {
            get { return weightGroups; }
            set
            {
                weightGroups = value;
                RaisePropertyChanged(() => WeightGroups);
            }
        }

        public ObservableCollection<RangeViewModel> CrevWeightGroups
        {
            get { return crevWeightGroups; }
            set
            {
                crevWeightGroups = value;
                RaisePropertyChanged(() => CrevWeightGroups);
            }
        }

        public ExportPreflopRangeFormats Format
        {
            get { return format; }
            set
            {
                // This is compared before the assignment. Setting CardrunnersEV when Format is
                // already CardrunnersEV leaves updateDiagram false, so nothing is saved.
                bool updateDiagram = format != value;
                format = value;

                if (updateDiagram && !isInitilizing &&
                    value == ExportPreflopRangeFormats.CardrunnersEV)
                {
                    UpdateRangeText();
                }
                RaisePropertyChanged(() => Format);
            }
        }

        /// <summary>
        /// Builds a new list from EnumHelper.GetValues on every read.
        /// </summary>
        public List<ExportPreflopRangeFormats> AvailableFormats => EnumHelper.GetValues<ExportPreflopRangeFormats>().ToList();

        public PreflopRangeHandsCountInfo PreflopRange
        {
            get { return preflopRange; }
            set
            {
                preflopRange = value;
                RaisePropertyChanged(() => PreflopRange);
            }
        }

        private void UpdateRangeText()
        {
            ObservableCollection<RangeViewModel> viewModels;

            if (Format == ExportPreflopRangeFormats.CardrunnersEV)
            {
                viewModels = CrevWeightGroups;
            }
            else
            {
                viewModels = WeightGroups;
            }

            var ranges = viewModels
                .Select(x => x.GetModel())
                .ToList();
            // Writes both collections back, whichever one was chosen above.
            ApplyChanges();
            ConfigPreflopDiagram.I.Save();
        }

        private ObservableCollection<RangeViewModel> ConvertToViewModelCollection(List<Range> weightGroups)
        {
            var viewModels = weightGroups
                .Select(CreateRangeViewModel)
                .ToObservableCollection();

            // The handler is attached only after the collection is filled, so building it raises
            // no CollectionChanged and triggers no save.
            viewModels.CollectionChanged += _viewModel_CollectionChanged;
            return viewModels;
        }

        private RangeViewModel CreateRangeViewModel(Range range)
        {
            var viewModel = new RangeViewModel(range, null, null);
            // With this hook, an edit inside any range triggers UpdateRangeText and therefore a
            // save.
            viewModel.Changed += ViewModel_Changed;

            return viewModel;
        }

        private void ViewModel_Changed(RangeViewModel viewModel)
        {
            UpdateRangeText();
        }

        private void _viewModel_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            UpdateRangeText();
        }
    }
}
