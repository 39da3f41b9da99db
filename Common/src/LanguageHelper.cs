using System.Globalization;

namespace Common
{
    public static partial class LanguageHelper
    {
        /// <summary>
        /// The language that suits the system's own: Russian on a Russian system, otherwise
        /// English.
        /// </summary>
        public static LanguageEnum GetDefaultLanguage()
        {
            return CultureInfo.InstalledUICulture.TwoLetterISOLanguageName == "ru" ? LanguageEnum.Ru : LanguageEnum.En;
        }
    }
}
