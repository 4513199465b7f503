/*
 * Stores tutorial progress in PlayerPrefsX, with one key per step built from the step's enum name
 * and one key for whether the tutorial runs. Every setter saves at once. SetTutorialFinished also
 * raises onTutorialFinished with the step and its new value, while Reset writes all steps without
 * raising it. The static members reach single steps through the singleton instance.
 */
using System;
using UnityEngine;

// Holds the tutorial's steps: which are finished (kept in PlayerPrefsX, one bool a step) and
// whether the tutorial is active at all (the rewind lessons in rooms not yet passed). Each change of
// a step is reported through onTutorialFinished (TutorialChecker reacts to it).
public class TutorialManager : SingletonBehaviour<TutorialManager>
{
    public enum eEventSequence
    {
        START,
        COMIC_STRIP,
        INTRODUCE_SCIENTIST,
        TAP_TO_START,
        MAKE_A_MINION,
        SELECT_CHARACTER,
        GETTING_FREE_GIFT,
        GACHA_AFTER_GIFT,
        REGULAR_STEP_END,
        UNLOCK_NEW_ROOM,
        TEACH_ROOM_GALLERY,
        SELECT_NEW_ROOM,
        TEACH_WAKEUP_CHARACTER,
        WAKEUP_CHARACTER,
        TEACH_SKILL,
        TEACH_TRANSITION_ROOM,
        UPGRADE_CHARACTER,
        UPGRADE_ROOM,
        TEACH_MISSION_INFO,
        SWITCH_MISSION_ICON,
        TEACH_RANDOM_CHARACTER,
        USE_RANDOM_CHARACTER,
        INIT_ROOMS_PAUSED,
    }

    const string kKeyActive = "Tutorial_Active";
    /// <summary>
    /// Step keys append the enum member's name, for example Tutorial_Step_TEACH_SKILL. Renaming a
    /// member loses its saved state; reordering the members does not.
    /// </summary>
    const string kKeyStep = "Tutorial_Step_";

    public Action<eEventSequence, bool> onTutorialFinished;

    public bool IsActive()
    {
        // Defaults to true, so a player with nothing saved starts with the tutorial active.
        return PlayerPrefsX.GetBool(kKeyActive, true);
    }

    public void SetActive(bool isActive)
    {
        PlayerPrefsX.SetBool(kKeyActive, isActive);
        PlayerPrefsX.Save();
    }

    public bool IsTutorialFinished(eEventSequence step)
    {
        // A step never saved reads as not finished.
        return PlayerPrefsX.GetBool(kKeyStep + step, false);
    }

    public void SetTutorialFinished(eEventSequence step, bool isFinished)
    {
        PlayerPrefsX.SetBool(kKeyStep + step, isFinished);
        PlayerPrefsX.Save();

        // Raised after saving, so a listener that reads the step back sees the new value. It is
        // raised even when the value did not change.
        if (onTutorialFinished != null)
        {
            onTutorialFinished(step, isFinished);
        }
    }

    // every step finished (true), as for a player whose progress comes back from the cloud, or none
    public void Reset(bool isFinished)
    {
        // Covers every member, including those with no static property below, such as START,
        // COMIC_STRIP and INIT_ROOMS_PAUSED. It leaves the active flag unchanged.
        foreach (eEventSequence step in Enum.GetValues(typeof(eEventSequence)))
        {
            PlayerPrefsX.SetBool(kKeyStep + step, isFinished);
        }
        PlayerPrefsX.Save();
    }

    public static void SetTutorial(eEventSequence step, bool isFinished)
    {
        // This static shortcut goes through SetTutorialFinished, so the change is saved and the
        // event is raised.
        Instance().SetTutorialFinished(step, isFinished);
    }

    static bool IsFinished(eEventSequence step)
    {
        return Instance().IsTutorialFinished(step);
    }

    /// <summary>
    /// Each property reads storage on every access, because nothing is cached here.
    /// </summary>
    public static bool IsIntroduceScientist { get { return IsFinished(eEventSequence.INTRODUCE_SCIENTIST); } }
    public static bool IsTapToStart { get { return IsFinished(eEventSequence.TAP_TO_START); } }
    public static bool IsMakeMinion { get { return IsFinished(eEventSequence.MAKE_A_MINION); } }
    public static bool IsSelectCharacter { get { return IsFinished(eEventSequence.SELECT_CHARACTER); } }
    public static bool IsGetFreeGift { get { return IsFinished(eEventSequence.GETTING_FREE_GIFT); } }
    public static bool IsGachaAfterGift { get { return IsFinished(eEventSequence.GACHA_AFTER_GIFT); } }
    public static bool IsRegularStepEnd { get { return IsFinished(eEventSequence.REGULAR_STEP_END); } }
    public static bool IsUnlockNewRoom { get { return IsFinished(eEventSequence.UNLOCK_NEW_ROOM); } }
    public static bool IsTeachRoomGallery { get { return IsFinished(eEventSequence.TEACH_ROOM_GALLERY); } }
    public static bool IsSelectNewRoom { get { return IsFinished(eEventSequence.SELECT_NEW_ROOM); } }
    public static bool IsTeachWakeUpCharacter { get { return IsFinished(eEventSequence.TEACH_WAKEUP_CHARACTER); } }
    public static bool IsWakeUpCharacter { get { return IsFinished(eEventSequence.WAKEUP_CHARACTER); } }
    public static bool IsTeachSkill { get { return IsFinished(eEventSequence.TEACH_SKILL); } }
    public static bool IsTeachTransitionRoom { get { return IsFinished(eEventSequence.TEACH_TRANSITION_ROOM); } }
    public static bool IsTeachMissionInfo { get { return IsFinished(eEventSequence.TEACH_MISSION_INFO); } }
    public static bool IsSwitchMissionIcon { get { return IsFinished(eEventSequence.SWITCH_MISSION_ICON); } }
    public static bool IsTeachRandomCharacter { get { return IsFinished(eEventSequence.TEACH_RANDOM_CHARACTER); } }
    public static bool IsUseRandomCharacter { get { return IsFinished(eEventSequence.USE_RANDOM_CHARACTER); } }
}
