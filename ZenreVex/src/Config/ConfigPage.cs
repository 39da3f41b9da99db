using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows;
using Common;

namespace ZenreVex.Config
{
    /// <summary>
    /// One tab of the settings window: a settings class marked [Config], edited by the view model
    /// it names with [ViewModel] and shown by the view named after that view model
    /// (ConfigNotesViewModel by ConfigNotesView), or by an AutoConfigView when it is marked
    /// [AutoView] or has no view.
    /// </summary>
    public class ConfigPage
    {
        private ConfigPage(string title, IConfigPageViewModel viewModel, FrameworkElement view)
        {
            Title = title;
            ViewModel = viewModel;
            View = view;
        }

        public string Title { get; }

        public IConfigPageViewModel ViewModel { get; }

        public FrameworkElement View { get; }

        /// <summary>
        /// The pages of all settings classes of the program, in the order of their titles.
        /// </summary>
        public static List<ConfigPage> CreateAll()
        {
            return typeof(ConfigPage).Assembly.GetTypes()
                .Where(x => x.IsDefined(typeof(ConfigAttribute), false) && ViewModelAttribute.GetViewModelType(x) != null)
                .Select(Create)
                .OrderBy(x => x.Title, StringComparer.CurrentCulture)
                .ToList();
        }

        public static ConfigPage Create(Type settingsType)
        {
            Type viewModelType = ViewModelAttribute.GetViewModelType(settingsType);
            object settings = settingsType.GetProperty("I", BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy).GetValue(null);

            var viewModel = (IConfigPageViewModel)(viewModelType.GetConstructor(new[] { settingsType, typeof(bool), typeof(object) }) != null
                ? Activator.CreateInstance(viewModelType, settings, true, null)
                : Activator.CreateInstance(viewModelType));

            Type viewType = settingsType.IsDefined(typeof(AutoViewAttribute), false)
                ? null
                : viewModelType.Assembly.GetType(viewModelType.FullName.Substring(0, viewModelType.FullName.Length - "Model".Length));

            FrameworkElement view = viewType != null
                ? (FrameworkElement)Activator.CreateInstance(viewType)
                : new AutoConfigView(viewModelType);
            view.DataContext = viewModel;

            return new ConfigPage(ToWords(settingsType.Name.StartsWith("Config") ? settingsType.Name.Substring("Config".Length) : settingsType.Name), viewModel, view);
        }

        /// <summary>
        /// "HudDataView" gives "Hud data view".
        /// </summary>
        public static string ToWords(string name)
        {
            string words = Regex.Replace(name, "(?<=[a-z0-9])(?=[A-Z])|(?<=[A-Z])(?=[A-Z][a-z])", " ");
            return words.Length > 1 ? words.Substring(0, 1) + words.Substring(1).ToLower() : words;
        }
    }
}
