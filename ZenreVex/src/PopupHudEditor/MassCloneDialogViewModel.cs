/*
 * Holds the state of the mass-clone dialog as bindable properties. SetModel copies a
 * MassCloneDialogResult into them, wrapping positions and the stack range in child view models,
 * and GetModel writes them back into a result. Error, exposed through IDataErrorInfo, checks the
 * naming rules and the custom filter only in custom-filter mode. Two commands set or clear
 * CustomFilter, and the create command gets its filter from an editor dialog resolved through
 * Workflow.
 */
using Common;
using ZenreVex.Common;
using ZenreVex.Model;
using ZenreVex.Poker;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Input;

namespace ZenreVex.PopupHudEditor
{
    public class MassCloneDialogViewModel : ViewModelBase<MassCloneDialogResult>, IDataErrorInfo
    {
        //Section - Fields and Properties

        //These properties are not view-oriented and not visualized, they're just passed to viewModel and bacj
        public List<int> FiltersToClone { get; set; }

        private bool _cloneByParameters;
        public bool CloneByParameters
        {
            get
            {
                return _cloneByParameters;
            }
            set
            {
                this._cloneByParameters = value;
                RaisePropertyChanged(nameof(CloneByParameters));
            }
        }
        private PositionsDialogViewModel _playerPosition;
        public PositionsDialogViewModel PlayerPosition
        {
            get
            {
                return this._playerPosition;
            }
            set
            {
                this._playerPosition = value;
                RaisePropertyChanged(nameof(PlayerPosition));
            }
        }
        private PositionsDialogViewModel _villainPosition;
        public PositionsDialogViewModel VillainPosition
        {
            get
            {
                return this._villainPosition;
            }
            set
            {
                this._villainPosition = value;
                RaisePropertyChanged(nameof(VillainPosition));
            }
        }
        private RangeViewModel _effStackRange;
        public RangeViewModel EffStackRange
        {
            get
            {
                return this._effStackRange;
            }
            set
            {
                this._effStackRange = value;
                RaisePropertyChanged(nameof(EffStackRange));
            }
        }
        private bool _isStacksizeInBB;
        public bool IsStacksizeInBB
        {
            get
            {
                return this._isStacksizeInBB;
            }
            set
            {
                this._isStacksizeInBB = value;
                RaisePropertyChanged(nameof(IsStacksizeInBB));
            }
        }
        /// <summary>
        /// The model stores only the BB flag. SetModel sets this to its negation, and GetModel
        /// never reads it, so only IsStacksizeInBB reaches the result.
        /// </summary>
        private bool _isStacksizeInM;
        public bool IsStacksizeInM
        {
            get
            {
                return this._isStacksizeInM;
            }
            set
            {
                this._isStacksizeInM = value;
                RaisePropertyChanged(nameof(IsStacksizeInM));
            }
        }
        private bool _isStacksizeAmongVpiped;
        public bool IsStacksizeAmongVpiped
        {
            get
            {
                return this._isStacksizeAmongVpiped;
            }
            set
            {
                this._isStacksizeAmongVpiped = value;
                RaisePropertyChanged(nameof(IsStacksizeAmongVpiped));
            }
        }
        private bool _applyDisplayConditions;
        public bool ApplyDisplayConditions
        {
            get
            {
                return this._applyDisplayConditions;
            }
            set
            {
                this._applyDisplayConditions = value;
                RaisePropertyChanged(nameof(ApplyDisplayConditions));
            }
        }
        private bool _cloneByCustomFilter;
        public bool CloneByCustomFilter
        {
            get
            {
                return this._cloneByCustomFilter;
            }
            set
            {
                this._cloneByCustomFilter = value;
                RaisePropertyChanged(nameof(CloneByCustomFilter));
            }
        }
        private Filter _customFilter;
        public Filter CustomFilter
        {
            get
            {
                return this._customFilter;
            }
            set
            {
                this._customFilter = value;
                RaisePropertyChanged(nameof(CustomFilter));
            }
        }
        private string _suffix;
        public string Suffix
        {
            get
            {
                return this._suffix;
            }
            set
            {
                this._suffix = value;
                RaisePropertyChanged(nameof(Suffix));
            }
        }
        private string _prefix;
        public string Prefix
        {
            get
            {
                return this._prefix;
            }
            set
            {
                this._prefix = value;
                RaisePropertyChanged(nameof(Prefix));
            }
        }

        private string _substringToReplace;
        public string SubstringToReplace
        {
            get
            {
                return this._substringToReplace;
            }
            set
            {
                this._substringToReplace = value;
                RaisePropertyChanged(nameof(SubstringToReplace));
            }
        }

        private string _replaceStringValue;
        public string ReplaceStringValue
        {
            get
            {
                return this._replaceStringValue;
            }
            set
            {
                this._replaceStringValue = value;
                RaisePropertyChanged(nameof(ReplaceStringValue));
            }
        }

        /// <summary>
        /// Every column name gets the same message, so while any rule fails, each bound property
        /// reports the same error.
        /// </summary>
        public string this[string columnName] => this.Error;

        /// <summary>
        /// Outside custom-filter mode there is no error. In that mode, &amp;&amp; binds tighter
        /// than ||, so naming passes when Prefix or Suffix is non-blank, or when both
        /// SubstringToReplace and ReplaceStringValue are. For example, Prefix blank, Suffix blank
        /// and SubstringToReplace "A" with a blank replacement gives WrongNamingRules. Once naming
        /// passes, a null CustomFilter gives SelectFilterTemplate. The naming check matches
        /// AddPrefix, AddSuffix and ReplaceString in MassCloneDialogResult, so a result that passes
        /// here does not hit the throw in its GetNewFilterName custom-filter branch.
        /// </summary>
        public string Error => this.CloneByCustomFilter
               ? ((!string.IsNullOrWhiteSpace(this.Prefix) || !string.IsNullOrWhiteSpace(this.Suffix) || !string.IsNullOrWhiteSpace(this.SubstringToReplace) && !string.IsNullOrWhiteSpace(this.ReplaceStringValue))
                   ? (this.CustomFilter != null ? null : ZenreVex.Properties.PopupHudEditor.SelectFilterTemplate)
                   : ZenreVex.Properties.PopupHudEditor.WrongNamingRules)
               : null;

        public ICommand CreateCustomFilterCommand { get; set; }
        public ICommand RemoveCustomFilterCommand { get; set; }

        private void ExecuteCreateCustomFilter()
        {
            // The editor starts from a fresh Filter. A null result leaves the current CustomFilter
            // in place, along with any error state tied to it.
            var filter = Workflow.Get<IMultiEntityEditorService<Filter>>().ShowEditorDialog(new Filter());
            if (filter != null)
            {
                this.CustomFilter = filter;
            }
        }

        private void ExecuteRemoveCustomFilter()
        {
            // In custom-filter mode this makes Error report SelectFilterTemplate again, and it
            // turns off the remove command's can-execute predicate.
            CustomFilter = null;
        }

        //EndSection - Fields and Properties 

        public MassCloneDialogViewModel(List<int> filtersToClone, MassCloneDialogResult initialDialogResult)
            : base(initialDialogResult)
        {
            this.FiltersToClone = filtersToClone;
            // FiltersToClone is only stored here and is not touched by SetModel or GetModel.
            this.CreateCustomFilterCommand = new RelayCommand(ExecuteCreateCustomFilter); 
            // The can-execute predicate reads CustomFilter each time it is evaluated, so removing
            // is offered only while a filter is set.
            this.RemoveCustomFilterCommand = new RelayCommand(ExecuteRemoveCustomFilter, () => this.CustomFilter != null);
        }

        //Section - Other
        public override void SetModel(MassCloneDialogResult model)
        {
            CloneByParameters = model.CloneByParameters;

            // Each call builds new child view models from the model's values. GetModel
            // dereferences PlayerPosition, VillainPosition and EffStackRange, so these must be
            // assigned, for instance by SetModel, before GetModel runs.
            this.PlayerPosition = new PositionsDialogViewModel(model.PlayerPosition);
            this.VillainPosition = new PositionsDialogViewModel(model.VillainPosition);
            this.EffStackRange = new RangeViewModel(model.EffStackOnFirstActionRange);

            this.IsStacksizeInBB = model.IsStacksizeInBB;
            // The two stack-unit flags start as exact complements, taken from the single model
            // flag.
            this.IsStacksizeInM = !model.IsStacksizeInBB;
            this.IsStacksizeAmongVpiped = model.IsEffStackAmongVpiped;
            this.ApplyDisplayConditions = model.ApplyDisplayConditions;

            this.CloneByCustomFilter = model.CloneByCustomFilter;
            this.CustomFilter = model.CustomFilter;

            this.Suffix = model.Suffix;
            this.Prefix = model.Prefix;
            this.SubstringToReplace = model.SubstringToReplace;
            this.ReplaceStringValue = model.ReplaceStringValue;
        }
        /// <summary>
        /// This mutates the passed instance and returns that same object. PlayersCount and
        /// OverwriteExistingFiltersWithSameName are not assigned here, so they keep whatever value
        /// the caller's model already had.
        /// </summary>
        public override MassCloneDialogResult GetModel(MassCloneDialogResult model)
        {
            model.CloneByParameters = CloneByParameters;

            // Each child view model's GetModel turns its edits back into a plain Positions or
            // Range value for the result.
            model.PlayerPosition = PlayerPosition.GetModel();
            model.VillainPosition = VillainPosition.GetModel();
            model.EffStackOnFirstActionRange = EffStackRange.GetModel();
            model.IsStacksizeInBB = IsStacksizeInBB;
            model.IsEffStackAmongVpiped = IsStacksizeAmongVpiped;
            model.ApplyDisplayConditions = ApplyDisplayConditions;

            model.CloneByCustomFilter = CloneByCustomFilter;
            // The filter reference is passed through unchanged, including null when no custom
            // filter was chosen.
            model.CustomFilter = CustomFilter;

            model.Prefix = Prefix;
            model.Suffix = Suffix;
            model.SubstringToReplace = SubstringToReplace;
            model.ReplaceStringValue = ReplaceStringValue;

            return model;
        }
        //EndSection - Other
    }
}
