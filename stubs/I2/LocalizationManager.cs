// Stand-in for I2.Loc.LocalizationManager (I2 Localization): the current language and the translation of terms.
// No translations ship: the one source knows the default language only, and a term with no translation answers
// itself.
using System.Collections.Generic;

namespace I2.Loc
{
    public static class LocalizationManager
    {
        public static List<LanguageSource> Sources = new List<LanguageSource> { new LanguageSource() };

        static string s_currentLanguage;

        public static string CurrentLanguage
        {
            get
            {
                if (s_currentLanguage == null) SetLanguageAndCode(Sources[0].GetLanguages()[0], Sources[0].GetLanguagesCode()[0]);
                return s_currentLanguage;
            }
            set
            {
                int index = Sources[0].GetLanguageIndex(value);
                if (index >= 0) SetLanguageAndCode(value, Sources[0].GetLanguagesCode()[index]);
            }
        }

        public static void SetLanguageAndCode(string LanguageName, string LanguageCode)
        {
            s_currentLanguage = LanguageName;
        }

        // in the current language, or in overrideLanguage where it is given
        public static string GetTermTranslation(string Term, string overrideLanguage = null)
        {
            foreach (LanguageSource source in Sources)
            {
                string translation = source.GetTranslation(Term, overrideLanguage ?? CurrentLanguage);
                if (!string.IsNullOrEmpty(translation)) return translation;
            }
            return Term;
        }
    }
}
