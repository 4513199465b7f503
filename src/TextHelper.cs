/*
 * Wraps the I2 localization manager so the rest of the game fetches translated strings by term
 * key, reads or switches the current language, and lists the languages of the first localization
 * source. The constants are term keys meant to be passed to Text. Text turns an empty translation
 * into a visible placeholder and the marker "###" into an empty string, while the overload that
 * takes a language returns the translation unchanged. Join concatenates pieces, reversing their
 * order when the current language is Arabic.
 */
using System.Collections.Generic;
using I2.Loc;
using System.Text;

public static class TextHelper
{
	public const string KEY_1			= "TXT_UNTIL_NEXT_ROOM";

	public const string KEY_BOXING_EASY 	= "TXT_BOXING_EASY";
	public const string KEY_BOXING_MEDI 	= "TXT_BOXING_MID";
	public const string KEY_BOXING_HARD 	= "TXT_BOXING_HARD";

	public const string KEY_COINS		= "TXT_COINS";
	public const string KEY_CHAR_LOCKED	= "TXT_CHAR_LOCKED";

	public const string KEY_TAP_START		= "TXT_TAP_ANYWHERE";

	public const string KEY_ROOM_TUTORIAL_MESSAGE = "TXT_ROOM_MESSAGE";
	
	public const string KEY_TUTORIAL_NEW_MINION_A = "TXT_TUTORIAL_NEW_MINION_A";
	public const string KEY_TUTORIAL_NEW_MINION_B = "TXT_TUTORIAL_NEW_MINION_B";

	public const string KEY_ROOM_INTRO = "TXT_ROOM_INTRO";
	public const string KEY_TUTORIAL_WAKE_UP = "TXT_COOLDOWN_INTRO";
	public const string KEY_TUTORIAL_BUBBLE_WAKE_UP = "TXT_TUTORIAL_SCIENTIST_WAKE_UP";
	public const string KEY_TUTORIAL_TEACH_SKILL = "TXT_TURBIT_SKILL_INTRO";
	public const string KEY_TUTORIAL_TEACH_TRANSITION_ROOM = "TXT_TUTORIAL_TRANSITION_INTRO";
	public const string KEY_TUTORIAL_TEACH_RANDOM_CHARACTER = "TXT_TUTORIAL_RANDOM_CHARACTER";	
	public const string KEY_TUTORIAL_TEACH_MISSION_INFO = "TXT_TUTORIAL_TEACH_MISSION_INFO";
	public const string KEY_TUTORIAL_MISSION_COMPLETE = "TXT_TUTORIAL_MISSION_COMPLETE";
	public const string KEY_TUTORIAL_MISSION_RUN = "TXT_TUTORIAL_MISSION_RUN";
	public const string KEY_TUTORIAL_MISSION_MORE = "TXT_TUTORIAL_MISSION_MORE";
	public const string KEY_TUTORIAL_MISSION_TOGGLE = "TXT_TUTORIAL_MISSION_TOGGLE";

	public const string KEY_REMINDER_COOLDOWN = "TXT_REMINDER_COOLDOWN"; 
	public const string KEY_TUTORIAL_FREE_REVIVE = "TXT_TUTORIAL_PASSED_3_ROOMS";

	public const string KEY_WAKEUP_FREE	= "TXT_WAKEUP_FREE";
	public const string KEY_WAKEUP_ADS	= "TXT_WAKEUP_ADS";

	public const string KEY_AMOUNT_LEFT = "TXT_AMOUNT_LEFT";
	public const string KEY_TRANSITION_DOOR_WAITING = "TXT_TRANSITION_DOOR_WAITING";
	public const string KEY_TRANSITION_DOOR_TEXT = "TXT_TRANSITION_DOOR_TEXT";
	
	public const string KEY_POPUP_COOLDOWN_TITLE = "TXT_POPUP_COOLDOWN_TITLE";
	public const string KEY_POPUP_COOLDOWN_FREE = "TXT_POPUP_COOLDOWN_FREE";
	public const string KEY_POPUP_COOLDOWN_ADS = "TXT_POPUP_COOLDOWN_ADS";	
	public const string KEY_POPUP_COOLDOWN_NOADS = "TXT_POPUP_COOLDOWN_NOADS";	

	public const string KEY_MISSION_ALL_COMPLETE = "TXT_MISSION_ALL_COMPLETE";
	
	public const string KEY_GET_REWARDS_COINS = "TXT_GET_REWARDS_COINS";
	
	public const string KEY_NEWPACK_TIP = "TXT_TUTORIAL_TRY_MINION";
	/// <summary>
	/// Setting this property changes the global I2 language for every later lookup, since both
	/// accessors forward to the CurrentLanguage methods.
	/// </summary>
	public static string language {
		get{
			return CurrentLanguage();
		}
		set {
			CurrentLanguage(value);
		}
	}
	
	/// <summary>
	/// Returns the translation of key in the current language; a null or empty key returns an empty
	/// string without a lookup.
	/// </summary>
	public static string Text(string key)
	{
		string ret = string.Empty;
		if (string.IsNullOrEmpty(key)) {
            return string.Empty;
        }

		if (CurrentLanguage() == "Arabic") {
			ret = LocalizationManager.GetTermTranslation(key);
		} else {
			ret =  LocalizationManager.GetTermTranslation(key);
		}

		// An empty translation yields the placeholder "XXXXXX"; a translation of exactly "###"
		// yields an empty string, so a term can be defined as deliberately blank.
		if (ret != string.Empty) {
			if (ret == "###") {
				return string.Empty;
			}
			return ret;
		}
		return "XXXXXX";
	}

	/// <summary>
	/// Unlike Text(key), this overload does no placeholder or "###" mapping and returns whatever
	/// GetTermTranslation gives for the requested language.
	/// </summary>
	public static string Text(string key, string language)
    {
        if (string.IsNullOrEmpty(key)) {
            return string.Empty;
        }
		string ret;
		if (CurrentLanguage() == "Arabic") {
			ret = LocalizationManager.GetTermTranslation(key, overrideLanguage: language);
		} else {
			ret =  LocalizationManager.GetTermTranslation(key, overrideLanguage: language);
		}
		return ret;
    }

	public static string CurrentLanguage()
	{
		return LocalizationManager.CurrentLanguage;
	}

	public static void CurrentLanguage( string language ) {
		LocalizationManager.CurrentLanguage = language;
	}

	/// <summary>
	/// Only Sources[0] is read, so languages held by any other source are not listed.
	/// </summary>
	public static List<string> LanguageList() 
	{
		return LocalizationManager.Sources[0].GetLanguages();
	}

	public static List<string> LanguageListCode() 
	{
		return LocalizationManager.Sources[0].GetLanguagesCode();
	}

	/// <summary>
	/// Pairs index 0 of the name list with index 0 of the code list, so both lists must share the
	/// same order and hold at least one entry, or the indexing throws ArgumentOutOfRangeException.
	/// </summary>
	public static void SetDefaultLanguage() 
	{
		LocalizationManager.SetLanguageAndCode(LanguageList()[0], LanguageListCode()[0]);
	}

	/// <summary>
	/// Example: Join("a", "b", "c") gives "cba" when the language is Arabic and "abc" otherwise; no
	/// arguments gives an empty string.
	/// </summary>
	public static string Join(params string[] sources)
	{
		StringBuilder resultSTR = new StringBuilder();
		if (CurrentLanguage() == "Arabic") {
			for (int i = sources.Length-1 ; i >= 0; i--) {
				resultSTR.Append (sources[i]);
			}
		} else {
			for (int i = 0; i < sources.Length; i++) {
				resultSTR.Append (sources[i]);
			}
		}
		return resultSTR.ToString();
	}
}
