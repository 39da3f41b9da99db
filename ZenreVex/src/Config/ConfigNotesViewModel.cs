/*
 * Copies a ConfigNotes model's font sizes and colours into bindable properties, wraps each colour
 * in its own ColorPickerViewModel, and later writes the edited values back into a model. SetModel
 * fills the properties, the view edits them through bindings, and GetModel reads them out again.
 * GetModel reads SelectedColor from every picker, so SetModel must run first or those pickers are
 * still null.
 */
using System.Collections.Generic;
using ZenreVex.Common;
using ZenreVex.DataView;
using System.Runtime.CompilerServices;
using System.Windows;

namespace ZenreVex.Config
{
	public class ConfigNotesViewModel : ConfigViewModelBase<ConfigNotes>
	{

		#region Variables

		private List<double> _availableFontSizes;
		private double _notesFontSize;
		private ColorPickerViewModel _notesFontColor;
		private double _dateFontSize;
		private ColorPickerViewModel _dateForeground;
		private ColorPickerViewModel _background;
		private ColorPickerViewModel _separatorBrush;
		private ColorPickerViewModel _statNoteMarkerBrush;
		private FrameworkElement _preview;

		#endregion

		public ConfigNotesViewModel()
		{
			// The eleven sizes run from 8 to 24, with wider gaps above 14. Sizes loaded from the
			// model are not checked against this list, so a stored 15 is kept as it is.
			AvailableFontSizes = new List<double> { 8, 9, 10, 11, 12, 13, 14, 16, 18, 20, 24 };
		}

		#region Methods

		/// <summary>
		/// Each colour gets a fresh ColorPickerViewModel, so pickers from an earlier load are
		/// replaced and no longer written back.
		/// </summary>
		[MethodImpl( MethodImplOptions.NoInlining )]
		public override void SetModel(ConfigNotes model)
		{
			// Sizes go through the property setters rather than the fields, so each raises a
			// change notification and bound controls refresh.
			NotesFontSize = model.NotesFontSize;
			NotesForeground = new ColorPickerViewModel( model.NotesForeground );

			DateFontSize = model.DateFontSize;
			DateForeground = new ColorPickerViewModel( model.DateForeground );

			Background = new ColorPickerViewModel( model.Background );
			SeparatorBrush = new ColorPickerViewModel( model.SeparatorBrush );
			StatNoteMarkerBrush = new ColorPickerViewModel(model.StatNoteMarkerBrush);
		}

		[MethodImpl( MethodImplOptions.NoInlining )]
		public override ConfigNotes GetModel(ConfigNotes model)
		{
			// Writes into the instance the caller passed and returns that same instance. Colours
			// come from each picker's current SelectedColor, so they include the edits made since
			// SetModel.
			model.NotesFontSize = NotesFontSize;
			model.NotesForeground = NotesForeground.SelectedColor;
			model.DateFontSize = DateFontSize;
			model.DateForeground = DateForeground.SelectedColor;
			model.Background = Background.SelectedColor;
			model.SeparatorBrush = SeparatorBrush.SelectedColor;
			model.StatNoteMarkerBrush = StatNoteMarkerBrush.SelectedColor;

			return model;
		}
		#endregion

		#region Properties

		/// <summary>
		/// Setting this raises no change notification, so it must be assigned before the view binds
		/// to it.
		/// </summary>
		public List<double> AvailableFontSizes
		{
			[MethodImpl( MethodImplOptions.NoInlining )] get => _availableFontSizes;
			[MethodImpl( MethodImplOptions.NoInlining )] set { _availableFontSizes = value; }
		}

		/// <summary>
		/// Every setter from here down stores the value and then raises a notification, even when
		/// the value is unchanged.
		/// </summary>
		public double NotesFontSize
		{
			[MethodImpl( MethodImplOptions.NoInlining )] get => _notesFontSize;
			[MethodImpl( MethodImplOptions.NoInlining )]
			set
			{
				_notesFontSize = value;
				RaisePropertyChanged( nameof(NotesFontSize) );
			}
		}

		public ColorPickerViewModel NotesForeground
		{
			[MethodImpl( MethodImplOptions.NoInlining )] get => _notesFontColor;
			[MethodImpl( MethodImplOptions.NoInlining )]
			set
			{
				_notesFontColor = value;
				RaisePropertyChanged( nameof(NotesForeground) );
			}
		}

		public double DateFontSize
		{
			[MethodImpl( MethodImplOptions.NoInlining )] get => _dateFontSize;
			[MethodImpl( MethodImplOptions.NoInlining )]
			set
			{
				_dateFontSize = value;
				RaisePropertyChanged( nameof(DateFontSize) );
			}
		}

		public ColorPickerViewModel DateForeground
		{
			[MethodImpl( MethodImplOptions.NoInlining )] get => _dateForeground;
			[MethodImpl( MethodImplOptions.NoInlining )]
			set
			{
				_dateForeground = value;
				RaisePropertyChanged( nameof(DateForeground) );
			}
		}

		/// <summary>
		/// Replacing the whole picker raises a notification for this property. A colour change
		/// inside the picker does not.
		/// </summary>
		public ColorPickerViewModel Background
		{
			[MethodImpl( MethodImplOptions.NoInlining )] get => _background;
			[MethodImpl( MethodImplOptions.NoInlining )]
			set
			{
				_background = value;
				RaisePropertyChanged( nameof(Background) );
			}
		}

		public ColorPickerViewModel SeparatorBrush
		{
			[MethodImpl( MethodImplOptions.NoInlining )] get => _separatorBrush;
			[MethodImpl( MethodImplOptions.NoInlining )]
			set
			{
				_separatorBrush = value;
				RaisePropertyChanged( nameof(SeparatorBrush) );
			}
		}

		/// <summary>
		/// This is the seventh model value round-tripped by SetModel and GetModel. A new colour
		/// needs lines in both methods.
		/// </summary>
		public ColorPickerViewModel StatNoteMarkerBrush
		{
			[MethodImpl( MethodImplOptions.NoInlining )] get => _statNoteMarkerBrush;
			[MethodImpl( MethodImplOptions.NoInlining )]
			set
			{
				_statNoteMarkerBrush = value;
				RaisePropertyChanged( nameof(StatNoteMarkerBrush) );
			}
		}

		/// <summary>
		/// Holds a UI element for showing the current font and colour choices; nothing in this
		/// class builds or refreshes it.
		/// </summary>
		public FrameworkElement Preview
		{
			[MethodImpl( MethodImplOptions.NoInlining )] get => _preview;
			[MethodImpl( MethodImplOptions.NoInlining )]
			set
			{
				// Assigning a new element raises a notification, so a view bound here shows the
				// replacement.
				_preview = value;
				RaisePropertyChanged( nameof(Preview) );
			}
		}

		#endregion
	}
}
