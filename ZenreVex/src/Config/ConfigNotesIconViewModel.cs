/*
 * Mirrors two notes-icon settings, a showdown-only flag and a minimum pot size, as bindable
 * properties. SetModel copies them in from the model and GetModel copies them back unchanged.
 */
namespace ZenreVex.Config
{
    public class ConfigNotesIconViewModel
        : ConfigViewModelBase<ConfigNotesIcon>
    {

        #region Constructors
        public ConfigNotesIconViewModel(ConfigNotesIcon model, bool setModel = true, object parent = null)
            :base (model, setModel, parent)
        {            
        }
        #endregion

        #region Revert Functions
        public override void SetModel(ConfigNotesIcon model)
        {
            ToShowOnlyWithShowdown = model.ToShowOnlyWithShowdown;
            MinPotSizeToShowInBB = model.MinPotSizeToShowInBB;            
        }
        /// <summary>
        /// Both values are written with no range check, so a zero or negative pot size is saved as
        /// entered. The same model instance that was passed in is returned.
        /// </summary>
        public override ConfigNotesIcon GetModel(ConfigNotesIcon model)
        {
            model.ToShowOnlyWithShowdown = ToShowOnlyWithShowdown;
            model.MinPotSizeToShowInBB = MinPotSizeToShowInBB;

            return model;
        }
        #endregion

        #region Private Fields
        private bool _toShowOnlyWithShowdown;
        private double _minPotSizeToShowInBB;        
        #endregion

        #region Properties
        public bool ToShowOnlyWithShowdown
        {
            get { return _toShowOnlyWithShowdown; }
            set { _toShowOnlyWithShowdown = value; RaisePropertyChanged("ToShowOnlyWithShowdown"); }
        }
        public double MinPotSizeToShowInBB
        {
            get { return _minPotSizeToShowInBB; }
            set { _minPotSizeToShowInBB = value; RaisePropertyChanged("MinPotSizeToShowInBB"); }
        }
        #endregion
    }
}
