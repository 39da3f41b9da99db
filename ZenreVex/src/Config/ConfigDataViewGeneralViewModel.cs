/*
 * Exposes the general data-view settings of a ConfigDataViewGeneral model as bindable properties
 * for editing. SetModel copies each model field into a property, whose setter stores it and raises
 * change notification. GetModel writes the edited values back into a supplied model instance and
 * returns that same instance. The color is the one field not copied directly: it is wrapped in a
 * ColorPickerViewModel on the way in and read from that picker's SelectedColor on the way out, so
 * SetModel must have run before GetModel.
 */
using System;
using System.Windows;
using ZenreVex.Common;

namespace ZenreVex.Config
{
    public class ConfigDataViewGeneralViewModel : ConfigViewModelBase<ConfigDataViewGeneral>
    {
        #region Properties
        /// <summary>
        /// Backing fields, one per bindable property; nothing validates them, so any double or int
        /// the view supplies is stored and later written to the model unchanged.
        /// </summary>
        private double mMaxValueToDisplayOneDecimal;
        private bool mDisplayDecimalOnlyForNonStandartStats;
        private bool mDisplay99InsteadOf100;
        private double mOppsFontSize;
        private ColorPickerViewModel mOppsForegroundBrush;
        private int mMaxOppsToShowOpps;
        private double mStatOpacityInCaseOfSmallSample;
        private int mMaxOppsToEnableStatOpacity;
        private bool mIsOpportunitiesInScopes;

        /// <summary>
        /// Every setter below follows the same pattern and raises change notification even when the
        /// new value equals the old one, because no comparison is made.
        /// </summary>
        public double MaxValueToDisplayOneDecimal
        {
            get { return mMaxValueToDisplayOneDecimal; }
            set
            {
                mMaxValueToDisplayOneDecimal = value;
                RaisePropertyChanged();
            }
        }

        public bool DisplayDecimalOnlyForNonStandartStats
        {
            get { return mDisplayDecimalOnlyForNonStandartStats; }
            set
            {
                mDisplayDecimalOnlyForNonStandartStats = value;
                RaisePropertyChanged();
            }
        }

        public bool Display99InsteadOf100
        {
            get { return mDisplay99InsteadOf100; }
            set
            {
                mDisplay99InsteadOf100 = value;
                RaisePropertyChanged();
            }
        }

        public double OppsFontSize
        {
            get { return mOppsFontSize; }
            set
            {
                mOppsFontSize = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Holds a picker view model rather than a color value; GetModel dereferences it to read
        /// SelectedColor, so it must not be null when GetModel runs.
        /// </summary>
        public ColorPickerViewModel OppsForegroundBrush
        {
            get { return mOppsForegroundBrush; }
            set
            {
                mOppsForegroundBrush = value;
                RaisePropertyChanged();
            }
        }

        public int MaxOppsToShowOpps
        {
            get { return mMaxOppsToShowOpps; }
            set
            {
                mMaxOppsToShowOpps = value;
                RaisePropertyChanged();
            }
        }

        public double StatOpacityInCaseOfSmallSample
        {
            get { return mStatOpacityInCaseOfSmallSample; }
            set
            {
                mStatOpacityInCaseOfSmallSample = value;
                RaisePropertyChanged();
            }
        }

        public int MaxOppsToEnableStatOpacity
        {
            get { return mMaxOppsToEnableStatOpacity; }
            set
            {
                mMaxOppsToEnableStatOpacity = value;
                RaisePropertyChanged();
            }
        }

        public bool IsOpportunitiesInScopes
        {
            get { return mIsOpportunitiesInScopes; }
            set
            {
                mIsOpportunitiesInScopes = value;
                RaisePropertyChanged();
            }
        }      
        #endregion

        public ConfigDataViewGeneralViewModel(ConfigDataViewGeneral model, bool setModel = true, Object parent = null) :
            base(model, setModel, parent)
        {
        }

        /// <summary>
        /// Pushes each stored setting into the bindable properties one at a time, so listeners
        /// receive one change notification per property rather than a single batched update.
        /// </summary>
        public override void SetModel(ConfigDataViewGeneral model)
        {
            MaxValueToDisplayOneDecimal = model.MaxValueToDisplayOneDecimal;
            DisplayDecimalOnlyForNonStandartStats = model.DisplayDecimalOnlyForNonStandartStats;
            Display99InsteadOf100 = model.Display99InsteadOf100;
            OppsFontSize = model.OppsFontSize;
            // A new picker is built on every call instead of updating the existing one, so the
            // picker seeded from the model replaces whatever color was being edited.
            OppsForegroundBrush = new ColorPickerViewModel(model.OppsForegroundBrush);
            MaxOppsToShowOpps = model.MaxOppsToShowOpps;
            StatOpacityInCaseOfSmallSample = model.StatOpacityInCaseOfSmallSample;
            IsOpportunitiesInScopes = model.IsOpportunitiesInScopes;
            MaxOppsToEnableStatOpacity = model.MaxOppsToEnableStatOpacity;
        }

        /// <summary>
        /// Mutates the model passed in rather than creating one, and returns that same reference;
        /// any model members not assigned here keep their current values.
        /// </summary>
        public override ConfigDataViewGeneral GetModel(ConfigDataViewGeneral model)
        {
            model.MaxValueToDisplayOneDecimal = MaxValueToDisplayOneDecimal;
            model.DisplayDecimalOnlyForNonStandartStats = DisplayDecimalOnlyForNonStandartStats;
            model.Display99InsteadOf100 = Display99InsteadOf100;
            model.OppsFontSize = OppsFontSize;
            model.OppsForegroundBrush = OppsForegroundBrush.SelectedColor;
            model.MaxOppsToShowOpps = MaxOppsToShowOpps;
            model.StatOpacityInCaseOfSmallSample = StatOpacityInCaseOfSmallSample;
            model.MaxOppsToEnableStatOpacity = MaxOppsToEnableStatOpacity;
            model.IsOpportunitiesInScopes = IsOpportunitiesInScopes;

            return model;
        }
    }
}
