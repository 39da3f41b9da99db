/*
 * Bindable editing layer for ConfigHudDataView. SetModel copies the persisted flags and thresholds
 * into properties that raise change notification, and GetModel writes them back into the given
 * model and returns it. Only the five fields the model declares are copied in each direction.
 */
using System;

namespace ZenreVex.Config
{
	public class ConfigHudDataViewViewModel : ConfigViewModelBase<ConfigHudDataView>
	{
		#region Properties
		private bool mShowOpportunities;
		private int mVerticalOffsetBetweenStats;
		private int mHorizontalOffsetBetweenStats;
		private int mMinOppsToShowAutoVsHero;
		private int mMinOppsToSubstituteByAutoVsHero;
		private bool mShowAutoVsHero;
		private bool mAddLeadingZeroToSingleDigitStats;

		/// <summary>
		/// Setters store the value and raise notification without comparing it to the old value, so
		/// assigning the same value still notifies bindings.
		/// </summary>
		public bool ShowOpportunities
		{
			get { return mShowOpportunities; }
			set
			{
				mShowOpportunities = value;
				RaisePropertyChanged();
			}
		}

		public int VerticalOffsetBetweenStats
		{
			get { return mVerticalOffsetBetweenStats; }
			set
			{
				mVerticalOffsetBetweenStats = value;
				RaisePropertyChanged();
			}
		}

		public int HorizontalOffsetBetweenStats
		{
			get { return mHorizontalOffsetBetweenStats; }
			set
			{
				mHorizontalOffsetBetweenStats = value;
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

		public bool ShowAutoVsHero
		{
			get { return mShowAutoVsHero; }
			set
			{
				mShowAutoVsHero = value;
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

		public ConfigHudDataViewViewModel(ConfigHudDataView model, bool setModel = true, Object parent = null) :
		    base(model, setModel, parent)
		{
		}

		/// <summary>
		/// A null model throws on the first read, before any property has changed.
		/// </summary>
		public override void SetModel(ConfigHudDataView model)
		{
			ShowOpportunities = model.ShowOpportunities;

			MinOppsToShowAutoVsHero = model.MinOppsToShowAutoVsHero;
			MinOppsToSubstituteByAutoVsHero = model.MinOppsToSubstituteByAutoVsHero;
			ShowAutoVsHero = model.ShowAutoVsHero;
			AddLeadingZeroToSingleDigitStats = model.AddLeadingZeroToSingleDigitStats;
		}

		/// <summary>
		/// Writes into and returns the caller's instance; if that is ConfigHudDataView.I, the
		/// shared instance itself changes. The two ints are copied as they are, with no check of
		/// how they relate to each other.
		/// </summary>
		public override ConfigHudDataView GetModel(ConfigHudDataView model)
		{
			model.ShowOpportunities = ShowOpportunities;

			model.MinOppsToShowAutoVsHero = MinOppsToShowAutoVsHero;
			model.MinOppsToSubstituteByAutoVsHero = MinOppsToSubstituteByAutoVsHero;
			model.ShowAutoVsHero = ShowAutoVsHero;
			model.AddLeadingZeroToSingleDigitStats = AddLeadingZeroToSingleDigitStats;

			return model;
		}
	}
}
