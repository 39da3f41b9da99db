/*
 * View model for a cell that counts hands matching a filter, with its own alignment and font
 * options. SetModel resolves the filter name, copies the alignment and builds a templatable font
 * options view model. GetModel writes the filter id, alignment and font options back to the given
 * model. FilterId is an alias of EntityId, and clone, clone-and-replace and edit use
 * MultiEntityCellContentHelper<Filter>. The UndoRedoManager has to be assigned before SetModel
 * runs, because SetModel passes the current value to the font options view model.
 */
using System.Windows;
using Common;
using ZenreVex.Common;
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Model;

namespace ZenreVex.PopupHudEditor
{
    public partial class HandsCounterCellContentViewModel : ViewModelBase<HandsCounterCellContent>, IFilterContainer, IMultiEntityCellContent, IHasCloneExecute, IHasCloneAndReplaceExecute, IHasEditExecute, IMultiEntityContainer<Filter>, IMultiEntityContainer, IHasTemplatableFontOptionsViewModel, IHasAlignment
    {
        #region Properties

        /// <summary>
        /// This is read only when SetModel builds FontOptions; changing it afterwards does not
        /// reach a font options view model that already exists.
        /// </summary>
        private UndoRedoManager undoRedoManager;

        public UndoRedoManager UndoRedoManager
        {
            get => undoRedoManager;
            set => undoRedoManager = value;
        }

        #endregion

        #region Methods

        public override void SetModel(HandsCounterCellContent model)
        {
            // If the filter lookup returns null, the cell shows "not found" instead of failing.
            Name = model.FilterId.GetFilter()?.Name ?? "not found";
            // The EntityId setter raises no change notification, so bindings to EntityId or
            // FilterId are not refreshed by this assignment.
            EntityId = model.FilterId;
            VerticalAlignment = model.VerticalAlignment;
            HorizontalAlignment = model.HorizontalAlignment;
            // When the stored font options are missing or fail IsValid, a new template built from
            // FontOptions.Default is used, so the editor always gets a usable font view model.
            FontOptions = new TemplatableViewModel<FontOptions, FontOptionsViewModel>(model?.TemplatableFontOptions?.IsValid() == true ? model.TemplatableFontOptions : new Templatable<FontOptions>(ZenreVex.Common.FontOptions.Default), x => new FontOptionsViewModel(x), undoRedoManager);
        }

        public override HandsCounterCellContent GetModel(HandsCounterCellContent model)
        {
            // FilterId reads EntityId, so this writes back the id last set by SetModel or by
            // clone-and-replace.
            model.FilterId = FilterId;
            model.VerticalAlignment = VerticalAlignment;
            model.HorizontalAlignment = HorizontalAlignment;
            // This stores whatever GetModelOrNull returns, which may be null, so code reading the
            // model must handle missing font options.
            model.TemplatableFontOptions = FontOptions.GetModelOrNull();

            return model;
        }

        #endregion

        #region IFilterContainer

        public int FilterId
        {
            get => EntityId;
            set => EntityId = value;
        }

        #endregion

        #region IMultiEntityContainer

        /// <summary>
        /// Unlike Name, this backing property raises no PropertyChanged.
        /// </summary>
        private int entityId;
        public int EntityId
        {
            get => entityId;
            set => entityId = value;
        }

        private string name;
        public string Name
        {
            get => name;
            set
            {
                name = value;
                RaisePropertyChanged(nameof(Name));
            }
        }

        public object CloneExecute()
        {
            return new MultiEntityCellContentHelper<Filter>().CloneExecute(EntityId);
        }

        public object CloneAndReplaceExecute()
        {
            // The filter is cloned by its current id; the clone then takes the original's place in
            // this cell.
            var entity = new MultiEntityCellContentHelper<Filter>().CloneExecute(EntityId);
            // With no clone, the cell keeps its filter and null is returned.
            if (entity is null) return entity;
            EntityId = entity.Id;
            // The name is copied from the clone here because no saved event updates this cell's
            // name.
            Name = entity.Name;

            return entity;
        }

        public void EditExecute()
        {
            new MultiEntityCellContentHelper<Filter>().EditExecute(EntityId);
        }

        #endregion

        #region IHasAlignment

        /// <summary>
        /// Alignment setters raise change notifications so the preview updates at once, and
        /// GetModel copies the values into the model.
        /// </summary>
        private VerticalAlignment verticalAlignment;

        public VerticalAlignment VerticalAlignment
        {
            get => verticalAlignment;
            set
            {
                verticalAlignment = value;
                RaisePropertyChanged(nameof(VerticalAlignment));
            }
        }

        private HorizontalAlignment horizontalAlignment;

        public HorizontalAlignment HorizontalAlignment
        {
            get => horizontalAlignment;
            set
            {
                horizontalAlignment = value;
                RaisePropertyChanged(nameof(HorizontalAlignment));
            }
        }

        #endregion

        #region IHasTemplatableFontOptionsViewModel

        /// <summary>
        /// Replaced as a whole object in SetModel, which is why the setter raises PropertyChanged
        /// for bound font editors.
        /// </summary>
        private TemplatableViewModel<FontOptions, FontOptionsViewModel> fontOptions;

        public TemplatableViewModel<FontOptions, FontOptionsViewModel> FontOptions
        {
            get => fontOptions;
            set
            {
                fontOptions = value;
                RaisePropertyChanged(nameof(FontOptions));
            }
        }

        #endregion
    }
}
