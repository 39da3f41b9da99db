/*
 * Holds the general HUD settings as bindable properties. SetModel copies each model value in, and
 * GetModel writes it back, raising the minimum of the two gaps between stats as it does so.
 * MinScaleRatio maps to the model's MinHudScaleRatio. AvailableMinScaleRatios is not touched by
 * either method.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZenreVex.Config
{
    public class ConfigHudGeneralViewModel
        : ConfigViewModelBase<ConfigHudGeneral>
    {
        /// <summary>
        /// Neither SetModel nor GetModel sets this list, so it has to be assigned from outside the
        /// class.
        /// </summary>
        private List<double> _availableMinScaleRatios;
        private double _hudAreaGapX;
        private double _hudAreaGapY;
        private bool _hideHudIfFolded;
        private bool _isHudLocked;
        private bool _customGapBetweenStats;
        private double _gapBetweenStatsX;
        private double _gapBetweenStatsY;
        private bool _hideHudIfHeroFolded;
        private bool _enableHudScaling;
        private bool _enableHudBasedOnConvertedHh;
        private bool _updateHudOnlyOnHerosAction;
        private double _minScaleRatio;
        private bool _showLastShowdown;

        #region Revert Functions
        public override void SetModel(ConfigHudGeneral model)
        {
            IsHudLocked = model.IsHudLocked;
            GapBetweenStatsX = model.GapBetweenStatsX;
            GapBetweenStatsY = model.GapBetweenStatsY;
            HudAreaGapX = model.HudAreaGapX;
            HudAreaGapY = model.HudAreaGapY;
            HideHudIfFolded = model.HideHudIfFolded;
            CustomGapBetweenStats = model.CustomGapBetweenStats;
            HideHudIfHeroFolded = model.HideHudIfHeroFolded;
            EnableHudScaling = model.EnableHudScaling;
            EnableHudBasedOnConvertedHh = model.EnableHudBasedOnConvertedHh;
            UpdateHudOnlyOnHerosAction = model.UpdateHudOnlyOnHerosAction;
            // The model calls this value MinHudScaleRatio; both names hold the same setting.
            MinScaleRatio = model.MinHudScaleRatio;
            ShowLastShowdown = model.ShowLastShowdown;
        }
        public override ConfigHudGeneral GetModel(ConfigHudGeneral model)
        {
            model.CustomGapBetweenStats = CustomGapBetweenStats;
            // The clamp applies only to the saved model; the view model keeps the entered value
            // until SetModel runs again. Example: an entered Y of 0 is saved as 3 and a Y of 5
            // stays 5. An X of -2 is saved as 1. The clamp applies whether or not
            // CustomGapBetweenStats is set.
            model.GapBetweenStatsY = Math.Max(GapBetweenStatsY, 3);
            model.GapBetweenStatsX = Math.Max(GapBetweenStatsX, 1);
            model.HideHudIfHeroFolded = HideHudIfHeroFolded;
            model.EnableHudScaling = EnableHudScaling;
            model.EnableHudBasedOnConvertedHh = EnableHudBasedOnConvertedHh;
            model.UpdateHudOnlyOnHerosAction = UpdateHudOnlyOnHerosAction;
            model.HudAreaGapX = HudAreaGapX;
            model.HudAreaGapY = HudAreaGapY;
            model.HideHudIfFolded = HideHudIfFolded;
            model.IsHudLocked = IsHudLocked;
            model.MinHudScaleRatio = MinScaleRatio;
            model.ShowLastShowdown = ShowLastShowdown;

            return model;
        }
        #endregion

        #region Properties        
        /// <summary>
        /// Unlike the other properties, this setter raises no PropertyChanged, so a list assigned
        /// after binding is not shown.
        /// </summary>
        public List<double> AvailableMinScaleRatios
        {
            get { return _availableMinScaleRatios; }
            set { _availableMinScaleRatios = value; }
        }
        public double HudAreaGapX
        {
            get { return _hudAreaGapX; }
            set { _hudAreaGapX = value; RaisePropertyChanged("HudAreaGapX"); }
        }
        public double HudAreaGapY
        {
            get { return _hudAreaGapY; }
            set { _hudAreaGapY = value; RaisePropertyChanged("HudAreaGapY"); }
        }
        public bool HideHudIfFolded
        {
            get { return _hideHudIfFolded; }
            set { _hideHudIfFolded = value; RaisePropertyChanged("HideHudIfFolded"); }
        }
        public bool IsHudLocked
        {
            get { return _isHudLocked; }
            set { _isHudLocked = value; RaisePropertyChanged("IsHudLocked"); }
        }
        /// <summary>
        /// Stored independently of the gap values, which are saved whatever this flag holds.
        /// </summary>
        public bool CustomGapBetweenStats
        {
            get { return _customGapBetweenStats; }
            set { _customGapBetweenStats = value; RaisePropertyChanged("CustomGapBetweenStats"); }
        }
        public double GapBetweenStatsX
        {
            get { return _gapBetweenStatsX; }
            set { _gapBetweenStatsX = value; RaisePropertyChanged("GapBetweenStatsX"); }
        }
        public double GapBetweenStatsY
        {
            get { return _gapBetweenStatsY; }
            set { _gapBetweenStatsY = value; RaisePropertyChanged("GapBetweenStatsY"); }
        }       
        public bool HideHudIfHeroFolded
        {
            get { return _hideHudIfHeroFolded; }
            set { _hideHudIfHeroFolded = value; RaisePropertyChanged("HideHudIfHeroFolded"); }
        }
        public bool EnableHudScaling
        {
            get { return _enableHudScaling; }
            set { _enableHudScaling = value; RaisePropertyChanged("EnableHudScaling"); }
        }
        public bool EnableHudBasedOnConvertedHh
        {
            get { return _enableHudBasedOnConvertedHh; }
            set { _enableHudBasedOnConvertedHh = value; RaisePropertyChanged("EnableHudBasedOnConvertedHh"); }
        }
        public bool UpdateHudOnlyOnHerosAction
        {
            get { return _updateHudOnlyOnHerosAction; }
            set { _updateHudOnlyOnHerosAction = value; RaisePropertyChanged("UpdateHudOnlyOnHerosAction"); }
        }
        /// <summary>
        /// Nothing here checks that the value is one of AvailableMinScaleRatios; whatever is set is
        /// saved.
        /// </summary>
        public double MinScaleRatio
        {
            get { return _minScaleRatio; }
            set { _minScaleRatio = value; RaisePropertyChanged("MinScaleRatio"); }
        }
        public bool ShowLastShowdown
        {
            get { return _showLastShowdown; }
            set { _showLastShowdown = value; RaisePropertyChanged("ShowLastShowdown"); }
        }
        #endregion
    }
}
