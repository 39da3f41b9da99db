using System;
using System.Reflection;
using System.Windows.Input;
using Common;

namespace ZenreVex.Config
{
    /// <summary>
    /// Base of the settings pages. A page edits a copy of its settings (ConfigX.I unless another
    /// instance is given): SetModel shows them, Save writes the edits back into them and saves
    /// them to their file, ResetToDefaultCommand shows the default settings until the next save.
    /// </summary>
    public class ConfigViewModelBase<T> : ViewModelBase<T>, IConfigPageViewModel where T : SingleFileObject<T>, new()
    {
        /// <summary>
        /// Edits the settings in use, ConfigX.I.
        /// </summary>
        public ConfigViewModelBase() : this(GetSettingsInUse(), true, null)
        {
        }

        public ConfigViewModelBase(T model, bool setModel, object parent) : base(model, setModel, parent)
        {
        }

        public ICommand ResetToDefaultCommand => new RelayCommand(ResetToDefault);

        /// <summary>
        /// Shows the settings again as they are stored, dropping unsaved edits.
        /// </summary>
        public void Load()
        {
            SetModel(Model);
        }

        /// <summary>
        /// Writes the edits into the settings and saves them to their file.
        /// </summary>
        public void Save()
        {
            GetModel(Model).Save();
        }

        public void ResetToDefault()
        {
            SetModel(new T());
        }

        private static T GetSettingsInUse()
        {
            PropertyInfo instance = typeof(T).GetProperty("I", BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy);
            if (instance == null)
                throw new InvalidOperationException(typeof(T).Name + " has no static I.");

            return (T)instance.GetValue(null);
        }
    }
}
