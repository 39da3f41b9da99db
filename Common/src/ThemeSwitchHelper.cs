/*
 * Changes the primary color, the accent color, or light or dark mode by swapping resource
 * dictionaries inside the application's first merged dictionary; each change adds new dictionaries
 * and drops old ones whose source matches a substring test.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Microsoft.Practices.Prism;
using System.Runtime.CompilerServices;

namespace Common
{
    public class ThemeSwitchHelper
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ResourceDictionary GetThemeDictionary()
        {
            return Application.Current.Resources.MergedDictionaries[0];
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SwitchTheme(List<string> dicsToAdd, Func<string, bool> dicToRemoveFunc)
        {
            var themeDic = GetThemeDictionary();
            // The removal list is fixed with ToList before adding, so a new dictionary whose
            // source also matches the test, such as BluePrimaryTheme, is not removed with the old
            // ones.
            var dicsToRemove = themeDic.MergedDictionaries.Where(x => dicToRemoveFunc(x.Source.OriginalString)).ToList();
            themeDic.MergedDictionaries.AddRange(dicsToAdd.Select(x => new ResourceDictionary
            {
                Source = new Uri(x, UriKind.RelativeOrAbsolute)
            }));

            // Old dictionaries go only after the new ones are merged; while both are present, the
            // later-added dictionary wins key lookups.
            foreach (var dic in dicsToRemove)
                themeDic.MergedDictionaries.Remove(dic);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SwitchPrimary(string primaryColor)
        {
            SwitchTheme(
                new List<string> {
                    string.Format("Resources\\Themes\\Accents\\{0}PrimaryTheme.xaml", primaryColor )
                }, x => x.Contains("PrimaryTheme"));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SwitchAccent(string accentColor)
        {
            SwitchTheme(
                new List<string> {
                    string.Format("Resources\\Themes\\Accents\\{0}AccentTheme.xaml", accentColor )
                }, x => x.Contains("AccentTheme"));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SwitchWorkflowTheme(bool isLight)
        {
            // For true this adds LightTheme.xaml and removes every source containing both "Theme"
            // and "Dark".
            var mode = isLight ? "Light" :  "Dark";
            var toRemove = isLight ? "Dark" : "Light";
            SwitchTheme(new List<string>() { string.Format("pack://application:,,,/ObteTia;component/Resources/Themes/{0}Theme.xaml", mode) }, x => x.Contains("Theme") && x.Contains(toRemove));
        }
    }
}
