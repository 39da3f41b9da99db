/*
 * Binds the general stats-popup settings for editing. SetModel copies the four stored fields of
 * ConfigStatsPopupGeneral into notifying properties. GetModel writes those same four back onto a
 * supplied model and returns it. The edits therefore reach the stored config only when GetModel is
 * applied to it.
 */
using System.Runtime.CompilerServices;
using Common;

namespace ZenreVex.Config
{
	public class ConfigStatsPopupGeneralViewModel : ConfigViewModelBase<ConfigStatsPopupGeneral>
	{
		#region Constructors

		[MethodImpl(MethodImplOptions.NoInlining)]
		public ConfigStatsPopupGeneralViewModel(ConfigStatsPopupGeneral model, bool setModel = true, object parent = null)
			: base(model, setModel, parent)
		{
		}

		#endregion

		#region Variables

		private bool openAssignedPopupOnMouseClick;
		private int statsPopupOnHoverDelayInPopup;
		private int statsPopupOnHoverDelayInHud;
		private bool hideDefaultPopupIfAssigned;
		private bool closeOnLeftClick;

		#endregion

		#region Methods

		/// <summary>
		/// Each assignment goes through a property setter, so every copied value raises
		/// PropertyChanged even when it equals the current one. The four assignments are
		/// independent, so their order does not matter.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void SetModel(ConfigStatsPopupGeneral model)
		{
			OpenAssignedPopupOnMouseClick = model.OpenAssignedPopupOnMouseClick;
			StatsPopupOnHoverDelayInHud = model.StatsPopupOnHoverDelayInHud;
			StatsPopupOnHoverDelayInPopup = model.StatsPopupOnHoverDelayInPopup;
			HideDefaultPopupIfAssigned = model.HideDefaultPopupIfAssigned;
		}

		/// <summary>
		/// Mutates and returns the passed instance rather than creating one. The two delay fields
		/// stay separate, so HoverDelay on the model can return different values for HUD and popup.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public override ConfigStatsPopupGeneral GetModel(ConfigStatsPopupGeneral model)
		{
			model.OpenAssignedPopupOnMouseClick = OpenAssignedPopupOnMouseClick;
			model.StatsPopupOnHoverDelayInHud = StatsPopupOnHoverDelayInHud;
			model.StatsPopupOnHoverDelayInPopup = StatsPopupOnHoverDelayInPopup;
			model.HideDefaultPopupIfAssigned = HideDefaultPopupIfAssigned;
			return model;
		}

		#endregion

		#region Properties

		public bool OpenAssignedPopupOnMouseClick
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get => openAssignedPopupOnMouseClick;
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				openAssignedPopupOnMouseClick = value;
				RaisePropertyChanged("OpenAssignedPopupOnMouseClick");
			}
		}

		/// <summary>
		/// The value is copied unchanged, with no range check.
		/// ConfigStatsPopupGeneral.HoverDelay(false) later returns whatever was stored here.
		/// </summary>
		public int StatsPopupOnHoverDelayInPopup
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get => statsPopupOnHoverDelayInPopup;
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				statsPopupOnHoverDelayInPopup = value;
				RaisePropertyChanged("StatsPopupOnHoverDelayInPopup");
			}
		}


		/// <summary>
		/// Read by ConfigStatsPopupGeneral.HoverDelay(true) once written back to the model. As with
		/// the popup delay, the value passes through without validation.
		/// </summary>
		public int StatsPopupOnHoverDelayInHud
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get => statsPopupOnHoverDelayInHud;
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				statsPopupOnHoverDelayInHud = value;
				RaisePropertyChanged("StatsPopupOnHoverDelayInHud");
			}
		}


		public bool HideDefaultPopupIfAssigned
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get => hideDefaultPopupIfAssigned;
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				hideDefaultPopupIfAssigned = value;
				RaisePropertyChanged("HideDefaultPopupIfAssigned");
			}
		}

		/// <summary>
		/// The name string passed to RaisePropertyChanged in each setter must match its property
		/// name exactly, or bound views will not refresh.
		/// </summary>
		public bool CloseOnLeftClick
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get => closeOnLeftClick;
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				closeOnLeftClick = value;
				RaisePropertyChanged("CloseOnLeftClick");
			}
		}

		#endregion
	}
}
