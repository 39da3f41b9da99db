/*
 * Mirrors ConfigPopupDataView for editing. SetModel copies its four fields into bindable
 * properties, and GetModel copies them back into the caller's model and returns that instance.
 * Each property setter raises change notification whether or not the value changed.
 */
using System;

namespace ZenreVex.Config
{
	public class ConfigPopupDataViewViewModel : ConfigViewModelBase<ConfigPopupDataView>
	{
		#region Properties
		private bool mShowAutoVsHero;
		private int mMinOppsToShowAutoVsHero;
		private int mMinOppsToSubstituteByAutoVsHero;
		private bool mAddLeadingZeroToSingleDigitStats;

		public bool ShowAutoVsHero
		{
			get { return mShowAutoVsHero; }
			set
			{
				mShowAutoVsHero = value;
				RaisePropertyChanged();
			}
		}

		public int MinOppsToShowAutoVsHero
		{
			get { return mMinOppsToShowAutoVsHero; }
			set
			{
				mMinOppsToShowAutoVsHero = value;
				RaisePropertyChanged();
			}
		}

		public int MinOppsToSubstituteByAutoVsHero
		{
			get { return mMinOppsToSubstituteByAutoVsHero; }
			set
			{
				mMinOppsToSubstituteByAutoVsHero = value;
				RaisePropertyChanged();
			}
		}

		public bool AddLeadingZeroToSingleDigitStats
		{
			get { return mAddLeadingZeroToSingleDigitStats; }
			set
			{
				mAddLeadingZeroToSingleDigitStats = value;
				RaisePropertyChanged();
			}
		}
		#endregion

		public ConfigPopupDataViewViewModel(ConfigPopupDataView model, bool setModel = true, Object parent = null) :
		    base(model, setModel, parent)
		{
		}

		/// <summary>
		/// A null model throws on the first read, before any property has changed.
		/// </summary>
		public override void SetModel(ConfigPopupDataView model)
		{
			ShowAutoVsHero = model.ShowAutoVsHero;
			MinOppsToShowAutoVsHero = model.MinOppsToShowAutoVsHero;
			MinOppsToSubstituteByAutoVsHero = model.MinOppsToSubstituteByAutoVsHero;
			AddLeadingZeroToSingleDigitStats = model.AddLeadingZeroToSingleDigitStats;
		}

		/// <summary>
		/// Fills the passed-in model rather than a copy, so if the caller passes
		/// ConfigPopupDataView.I, the shared instance itself is changed.
		/// </summary>
		public override ConfigPopupDataView GetModel(ConfigPopupDataView model)
		{
			model.ShowAutoVsHero = ShowAutoVsHero;
			model.MinOppsToShowAutoVsHero = MinOppsToShowAutoVsHero;
			model.MinOppsToSubstituteByAutoVsHero = MinOppsToSubstituteByAutoVsHero;
			model.AddLeadingZeroToSingleDigitStats = AddLeadingZeroToSingleDigitStats;

			return model;
		}
	}
}
