/*
 * Edits a cell that shows the value of one saved entity, shared through T by filter stats and
 * expression stats. The constructor loads the model at once. SetModel wraps the font options and
 * colour rules in their own view models, which share this cell's undo manager, and GetModel writes
 * every setting back. The clone and edit actions go through MultiEntityCellContentHelper<T>, and
 * only CloneAndReplaceExecute changes which entity the cell points at. The entity's name is looked
 * up once, at load, and is never saved.
 */
using System.Collections.Generic;
using System.Windows;
using Common;
using ZenreVex.Common;
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Model;

namespace ZenreVex.PopupHudEditor
{
    /// <summary>
    /// A cell that shows the value of one saved entity (a filter's stat or an expression stat):
    /// its font, alignment, colour rules and the popup that opens from it.
    /// </summary>
    public abstract class StatCellContentViewModel<T> : ViewModelBase<StatCellContent<T>>, IMultiEntityContainer<T>, IMultiEntityCellContent,
        IHasTemplatableFontOptionsViewModel, IHasAlignment, IHasCloneExecute, IHasCloneAndReplaceExecute, IHasEditExecute
        where T : MultiEntity
    {
        /// <summary>
        /// Shared with the font-options and colour-rule view models that SetModel creates, so their
        /// edits go to the same manager.
        /// </summary>
        private readonly UndoRedoManager _undoRedoManager;
        private int _entityId;
        private string _name;
        private HorizontalAlignment _horizontalAlignment;
        private VerticalAlignment _verticalAlignment;
        private TemplatableViewModel<FontOptions, FontOptionsViewModel> _fontOptions;
        private ListViewModel<ColorRange, ColorRangeViewModel> _colorRanges;
        private bool _isPopupAssigned;
        private AssignedPopupDialogViewModel _assignedPopupDialog;
        private bool _doNotShowVsHeroStatInScopes;
        private bool _doNotSubstituteByVsHeroStat;

        /// <summary>
        /// The undo manager is stored before SetModel runs, because SetModel hands it on. The base
        /// is told not to load the model, so SetModel runs exactly once here.
        /// </summary>
        protected StatCellContentViewModel(StatCellContent<T> model, UndoRedoManager undoRedoManager, object parent)
            : base(model, false, parent)
        {
            _undoRedoManager = undoRedoManager;
            SetModel(model);
        }

        public int EntityId
        {
            get => _entityId;
            // Setting the id does not refresh Name, so callers that change the entity must set
            // both, as CloneAndReplaceExecute does.
            set
            {
                _entityId = value;
                RaisePropertyChanged(nameof(EntityId));
            }
        }

        public string Name
        {
            get => _name;
            set
            {
                _name = value;
                RaisePropertyChanged(nameof(Name));
            }
        }

        public HorizontalAlignment HorizontalAlignment
        {
            get => _horizontalAlignment;
            set
            {
                _horizontalAlignment = value;
                RaisePropertyChanged(nameof(HorizontalAlignment));
            }
        }

        public VerticalAlignment VerticalAlignment
        {
            get => _verticalAlignment;
            set
            {
                _verticalAlignment = value;
                RaisePropertyChanged(nameof(VerticalAlignment));
            }
        }

        public TemplatableViewModel<FontOptions, FontOptionsViewModel> FontOptions
        {
            get => _fontOptions;
            set
            {
                _fontOptions = value;
                RaisePropertyChanged(nameof(FontOptions));
            }
        }

        public ListViewModel<ColorRange, ColorRangeViewModel> ColorRanges
        {
            get => _colorRanges;
            set
            {
                _colorRanges = value;
                RaisePropertyChanged(nameof(ColorRanges));
            }
        }

        public bool IsPopupAssigned
        {
            get => _isPopupAssigned;
            set
            {
                _isPopupAssigned = value;
                // As in the other cells, the dialog is made on the first switch on and kept.
                if (value && AssignedPopupDialog == null)
                    AssignedPopupDialog = new AssignedPopupDialogViewModel(Model.AssignedPopupId);
                RaisePropertyChanged(nameof(IsPopupAssigned));
            }
        }

        public AssignedPopupDialogViewModel AssignedPopupDialog
        {
            get => _assignedPopupDialog;
            set
            {
                _assignedPopupDialog = value;
                RaisePropertyChanged(nameof(AssignedPopupDialog));
            }
        }

        public bool DoNotShowVsHeroStatInScopes
        {
            get => _doNotShowVsHeroStatInScopes;
            set
            {
                _doNotShowVsHeroStatInScopes = value;
                RaisePropertyChanged(nameof(DoNotShowVsHeroStatInScopes));
            }
        }

        public bool DoNotSubstituteByVsHeroStat
        {
            get => _doNotSubstituteByVsHeroStat;
            set
            {
                _doNotSubstituteByVsHeroStat = value;
                RaisePropertyChanged(nameof(DoNotSubstituteByVsHeroStat));
            }
        }

        public override void SetModel(StatCellContent<T> model)
        {
            // Model is set first because the IsPopupAssigned setter below reads
            // Model.AssignedPopupId when it creates the popup dialog.
            Model = model;
            EntityId = model.EntityId;
            // An entity that is gone still shows, under "not found".
            Name = model.EntityId.GetEntity<T>()?.Name ?? "not found";
            HorizontalAlignment = model.HorizontalAlignment;
            VerticalAlignment = model.VerticalAlignment;
            // Font options that are missing or that fail IsValid are replaced by
            // FontOptions.Default, so the cell always has a font to edit.
            FontOptions = new TemplatableViewModel<FontOptions, FontOptionsViewModel>(
                model.TemplatableFontOptions != null && model.TemplatableFontOptions.IsValid() ? model.TemplatableFontOptions : new Templatable<FontOptions>(ZenreVex.Common.FontOptions.Default),
                x => new FontOptionsViewModel(x), _undoRedoManager);
            // A cell saved without colour rules starts with an empty list.
            ColorRanges = new ListViewModel<ColorRange, ColorRangeViewModel>(model.ColorRanges ?? new List<ColorRange>(), _undoRedoManager);
            IsPopupAssigned = model.IsPopupAssigned;
            DoNotShowVsHeroStatInScopes = model.DoNotShowVsHeroStatInScopes;
            DoNotSubstituteByVsHeroStat = model.DoNotSubstituteByVsHeroStat;
        }

        public override StatCellContent<T> GetModel(StatCellContent<T> model)
        {
            model.EntityId = EntityId;
            model.HorizontalAlignment = HorizontalAlignment;
            model.VerticalAlignment = VerticalAlignment;
            model.TemplatableFontOptions = FontOptions.GetModelOrNull();
            model.ColorRanges = ColorRanges.GetModel();
            // As in the other cells, a popup is linked only when one was picked.
            model.IsPopupAssigned = IsPopupAssigned && (AssignedPopupDialog?.AssigenPopupId ?? 0) != 0;
            // For example, with the switch on but AssigenPopupId at 0, the cell saves
            // IsPopupAssigned as false and leaves the model's AssignedPopupId as it was.
            if (model.IsPopupAssigned)
                model.AssignedPopupId = AssignedPopupDialog?.AssigenPopupId ?? 0;
            model.DoNotShowVsHeroStatInScopes = DoNotShowVsHeroStatInScopes;
            model.DoNotSubstituteByVsHeroStat = DoNotSubstituteByVsHeroStat;
            return model;
        }

        /// <summary>
        /// Returns the helper's copy of the current entity, and this cell keeps pointing at the
        /// original.
        /// </summary>
        public object CloneExecute()
        {
            return new MultiEntityCellContentHelper<T>().CloneExecute(EntityId);
        }

        /// <summary>
        /// The cell shows the copy afterwards; nothing changes when no copy was made.
        /// </summary>
        public object CloneAndReplaceExecute()
        {
            // For example, if entity 5 is cloned into a copy with id 9, the cell then holds id 9
            // and the copy's name, and returns the copy.
            T entity = new MultiEntityCellContentHelper<T>().CloneExecute(EntityId);
            if (entity is null)
                return null;

            EntityId = entity.Id;
            Name = entity.Name;
            return entity;
        }

        /// <summary>
        /// Hands the current entity id to the helper; this method changes nothing in the cell.
        /// </summary>
        public void EditExecute()
        {
            new MultiEntityCellContentHelper<T>().EditExecute(EntityId);
        }

        /// <summary>
        /// Shows the entity's name, or "not found" when no entity was found at load.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }
    }
}
