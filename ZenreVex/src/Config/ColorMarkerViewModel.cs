/*
 * Holds the editable state of one color marker for binding. SetModel copies a ColorMarker's
 * description and IsReg flag into notifying properties and wraps its color in a new
 * ColorPickerViewModel. GetModel writes them back onto a given model, taking the color from the
 * picker's SelectedColor.
 */
using Common;
using ZenreVex.Common;
using ZenreVex.Model;
using System.Runtime.CompilerServices;

namespace ZenreVex.Config
{
	public class ColorMarkerViewModel : ViewModelBase<ColorMarker>
	{
		#region Constructors

		[MethodImpl(MethodImplOptions.NoInlining)]
		public ColorMarkerViewModel(ColorMarker model, bool setModel = true, object parent = null)
			: base(model, setModel, parent)
		{
		}

		#endregion

		#region Variables

		private ColorPickerViewModel color;
		private string description;
		private bool isReg;

		#endregion

		#region Methods

		/// <summary>
		/// Each call replaces Color with a fresh picker. Bindings to the old picker therefore see a
		/// PropertyChanged for "Color" and must rebind.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void SetModel(ColorMarker model)
		{
			Color = new ColorPickerViewModel(model.Color);
			Description = model.Description;
			IsReg = model.IsReg;
		}

		/// <summary>
		/// Writes into the passed instance and returns that same instance. Color must be non-null
		/// by then, so SetModel (or a direct Color assignment) has to run first.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public override ColorMarker GetModel(ColorMarker model)
		{
			model.Color = Color.SelectedColor;
			model.Description = Description;
			model.IsReg = IsReg;
			return model;
		}

		#endregion

		#region Properties

		public ColorPickerViewModel Color
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get => color;
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				color = value;
				RaisePropertyChanged("Color");
			}
		}

		public string Description
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get => description;
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				description = value;
				RaisePropertyChanged("Description");
			}
		}

		public bool IsReg
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get => isReg;
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				isReg = value;
				RaisePropertyChanged("IsReg");
			}
		}
		#endregion
	}
}
