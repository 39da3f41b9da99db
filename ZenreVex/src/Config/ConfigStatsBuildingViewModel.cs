namespace ZenreVex.Config
{
    /// <summary>
    /// Settings page of how stats are built from the hands.
    /// </summary>
    public class ConfigStatsBuildingViewModel : ConfigViewModelBase<ConfigStatsBuilding>
    {
        private bool _autoHeroIsFishOr1RegLeft;
        private int _maxBreakDuringSessionMin;
        private bool _excludePlayMoneyHandsFromStats;

        public ConfigStatsBuildingViewModel(ConfigStatsBuilding model, bool setModel = true, object parent = null)
            : base(model, setModel, parent)
        {
        }

        public bool AutoHeroIsFishOr1RegLeft
        {
            get => _autoHeroIsFishOr1RegLeft;
            set
            {
                _autoHeroIsFishOr1RegLeft = value;
                RaisePropertyChanged();
            }
        }

        public int MaxBreakDuringSessionMin
        {
            get => _maxBreakDuringSessionMin;
            set
            {
                _maxBreakDuringSessionMin = value;
                RaisePropertyChanged();
            }
        }

        public bool ExcludePlayMoneyHandsFromStats
        {
            get => _excludePlayMoneyHandsFromStats;
            set
            {
                _excludePlayMoneyHandsFromStats = value;
                RaisePropertyChanged();
            }
        }

        public override void SetModel(ConfigStatsBuilding model)
        {
            AutoHeroIsFishOr1RegLeft = model.AutoHeroIsFishOr1RegLeft;
            MaxBreakDuringSessionMin = model.MaxBreakDuringSessionMin;
            ExcludePlayMoneyHandsFromStats = model.ExcludePlayMoneyHandsFromStats;
        }

        public override ConfigStatsBuilding GetModel(ConfigStatsBuilding model)
        {
            model.AutoHeroIsFishOr1RegLeft = AutoHeroIsFishOr1RegLeft;
            model.MaxBreakDuringSessionMin = MaxBreakDuringSessionMin;
            model.ExcludePlayMoneyHandsFromStats = ExcludePlayMoneyHandsFromStats;
            return model;
        }
    }
}
