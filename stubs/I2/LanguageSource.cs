// Stand-in for I2.Loc.LanguageSource (I2 Localization): a source of languages and term translations. The one
// shipped holds the default language, English, and no terms.
using System.Collections.Generic;

namespace I2.Loc
{
    public class LanguageSource
    {
        readonly List<string> m_languages = new List<string> { "English" };
        readonly List<string> m_codes = new List<string> { "en" };

        public List<string> GetLanguages() { return new List<string>(m_languages); }

        public List<string> GetLanguagesCode() { return new List<string>(m_codes); }

        public int GetLanguageIndex(string language) { return m_languages.IndexOf(language); }

        // The term's translation in the language; no terms ship, so there is none.
        public string GetTranslation(string term, string language) { return null; }
    }
}
