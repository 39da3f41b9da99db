/*
 * Edits a SystemStatCellContent: SetModel copies font options, popup assignment, the colour-filter
 * flag and alignment into bindable properties, and GetModel writes them back into a caller's
 * model. Colour ranges and the colour filter selector are built lazily from Model on first read,
 * not in SetModel. Subclasses supply Name, which ToString returns.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Common;
using ZenreVex.Common;
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Model;

namespace ZenreVex.PopupHudEditor
{
	public abstract partial class SystemStatCellContentViewModel: ViewModelBase<SystemStatCellContent>,
		IHasAlignment,
		IHasTemplatableFontOptionsViewModel
	{
		private readonly UndoRedoManager _undoRedoManger;
		private TemplatableViewModel<FontOptions, FontOptionsViewModel> _fontOptions;
		private ListViewModel<ColorRange, ColorRangeViewModel> _colorRanges;
		private bool _isColorDependsOnAnotherFilter;
		private SelectableMultiEntityViewModel<Filter> _filterToGetColor;
		private HorizontalAlignment _horizontalAlignment;
		private VerticalAlignment _verticalAlignment;
		private bool _isPopupAssigned;
		private AssignedPopupDialogViewModel _assignedPopupDialog;
		public abstract string Name { get; }

		public override void SetModel(SystemStatCellContent model)
		{
			// If building the font options view model throws InvalidOperationException, it falls
			// back to default font options; missing options also fall back to FontOptions.Default.
			try
			{
				FontOptions = new TemplatableViewModel<FontOptions, FontOptionsViewModel>(
					model?.TemplatableFontOptions ?? new Templatable<FontOptions>(FontOptions.Default), 
					x => new FontOptionsViewModel(x), _undoRedoManger);
			}
			catch (InvalidOperationException)
			{
				FontOptions = new TemplatableViewModel<FontOptions, FontOptionsViewModel>(
					new Templatable<FontOptions>(FontOptions.Default), 
					x => new FontOptionsViewModel(x), _undoRedoManger);
			}
			// Setting true here also makes the setter create AssignedPopupDialog from
			// Model.AssignedPopupId.
			IsPopupAssigned = model.IsPopupAssigned;
			// A valid Filter id in ColorRangesDependancyId is what marks the colours as taken from
			// another filter.
			if (model.ColorRangesDependancyId.IsValidEntityId<Filter>())
			{
				IsColorDependsOnAnotherFilter = true;
			}
			HorizontalAlignment = model.HorizontalAlignment;
			VerticalAlignment = model.VerticalAlignment;
		}

		public TemplatableViewModel<FontOptions, FontOptionsViewModel> FontOptions
		{
			get { return _fontOptions; }
			set
			{
				_fontOptions = value;
				RaisePropertyChanged();
			}
		}

		public ListViewModel<ColorRange, ColorRangeViewModel> ColorRanges
		{
			get
			{
				// Built once, on first read, from Model.ColorRanges, or an empty list when the
				// model has none.
				if (_colorRanges == null)
				{
					_colorRanges = new ListViewModel<ColorRange, ColorRangeViewModel>(Model.ColorRanges ?? new List<ColorRange>());
				}

				return _colorRanges;
			}
			set
			{
				_colorRanges = value;
				RaisePropertyChanged();
			}
		}

		public bool IsColorDependsOnAnotherFilter
		{
			get { return _isColorDependsOnAnotherFilter; }
			set
			{
				_isColorDependsOnAnotherFilter = value;
				RaisePropertyChanged();
			}
		}

		public SelectableMultiEntityViewModel<Filter> FilterToGetColor
		{
			get
			{
				if (_filterToGetColor == null)
				{
					// Created on first read, preselecting the filter found for
					// Model.ColorRangesDependancyId.
					_filterToGetColor = new SelectableMultiEntityViewModel<Filter>(Model.ColorRangesDependancyId.GetEntity<Filter>(), true);
				}

				return _filterToGetColor;
			}
			set
			{
				_filterToGetColor = value;
				RaisePropertyChanged();
			}
		}

		public HorizontalAlignment HorizontalAlignment
		{
			get { return _horizontalAlignment; }
			set
			{
				_horizontalAlignment = value;
				RaisePropertyChanged();
			}
		}

		public VerticalAlignment VerticalAlignment
		{
			get { return _verticalAlignment; }
			set
			{
				_verticalAlignment = value;
				RaisePropertyChanged();
			}
		}

		public bool IsPopupAssigned
		{
			get { return _isPopupAssigned; }
			set
			{
				_isPopupAssigned = value;
				// Only true creates the dialog, and only if none exists; setting false keeps the
				// dialog and its selection.
				if (value)
				{
					if (AssignedPopupDialog == null)
					{
						AssignedPopupDialog = new AssignedPopupDialogViewModel(Model.AssignedPopupId);
					}
				}

				RaisePropertyChanged();
			}
		}

		public AssignedPopupDialogViewModel AssignedPopupDialog
		{
			get { return _assignedPopupDialog; }
			set
			{
				_assignedPopupDialog = value;
				RaisePropertyChanged();
			}
		}

		public override SystemStatCellContent GetModel(SystemStatCellContent model)
		{
			// Values go into the caller's model, and that same instance is returned.
			model.TemplatableFontOptions = FontOptions.GetModelOrNull();
			if (IsColorDependsOnAnotherFilter)
			{
				// An id of 0 means no dependency, which is also stored when no filter is selected.
				model.ColorRangesDependancyId = FilterToGetColor?.GetModel()?.Id ?? 0;
			}
			else
			{
				model.ColorRangesDependancyId = 0;
			}
			// A popup counts as assigned only when the flag is set and the dialog holds a non-zero
			// id; otherwise AssignedPopupId keeps whatever the model had.
			model.IsPopupAssigned = IsPopupAssigned && (AssignedPopupDialog?.AssigenPopupId ?? 0) != 0;
			if (model.IsPopupAssigned)
			{
				model.AssignedPopupId = AssignedPopupDialog?.AssigenPopupId ?? 0;
			}
			// An empty range list is stored as null, so this method never leaves an empty list on
			// the model.
			model.ColorRanges = ColorRanges?.GetModel() ?? Model.ColorRanges;
			if (model.ColorRanges != null && model.ColorRanges.Count == 0)
			{
				model.ColorRanges = null;
			}
			model.HorizontalAlignment = HorizontalAlignment;
			model.VerticalAlignment = VerticalAlignment;
			return model;
		}

		public override string ToString()
		{
			return Name;
		}
	}
}
