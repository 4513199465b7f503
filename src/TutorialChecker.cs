/*
 * Runs the first-run tutorial by reacting to finished tutorial steps and by polling until the main
 * UI, the main room and the character carousel exist. Init hooks the tutorial manager's finish
 * callback and adds a global step watcher. As each of the three objects appears, that watcher
 * hooks button clicks, enable watchers and room-load callbacks, and these add further step
 * watchers. Each watcher callback sets isDone only once its condition holds, so the callbacks are
 * written to be polled repeatedly, and RemoveWatcher is chained onto every watcher's onEnd to drop
 * it from the registry. Button state goes through shared helpers that do nothing when the
 * requested state already holds.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class TutorialChecker : MonoBehaviour
{
	/// <summary>
	/// cat , proton
	/// </summary>
	public const int CHAR_ID_CAT = 107;
	/// <summary>
	/// Carousel id used in OnSetCharScroll once the minion step is done but the free gift is not,
	/// and in OnLockonTorbbit until the wake-up lesson has been taught.
	/// </summary>
	public const int CHAR_ID_MONKEY = 127;
	/// <summary>
	/// Animator trigger and state names. SetButtonStauts fires a trigger only when layer 0 is not
	/// already in the state of the same name, so each trigger and its state must share one of these
	/// names.
	/// </summary>
	private const string BUTTON_STAUTS_NORMAL = "Normal";
	private const string BUTTON_STAUTS_DISABLED = "Disabled";
	private const string BUTTON_STAUTS_FLASH = "Flash";

	private const string ROOM_BOXINGRING = "Boxing Brim";
	private const string ROOM_SLIMEROOM = "Slimy Sewers";
	private const string ROOM_BARRELBLAST = "Barrel Blast";

	/// <summary>
	/// PlayerPrefs key for the room gallery index that SetFirstGachaedRoom stores.
	/// CheckTutorialOnMainRoomReady reads it with -1 as the default when nothing was stored.
	/// </summary>
	private const string KEY_FIRST_GACHAED_ROOM = "k_first_gachaed_room";

	/// <summary>
	/// Assigned in Init, which runs from Start, so Instance is null before then; the static helpers
	/// below that use it check for null first.
	/// </summary>
	private static TutorialChecker m_instance;
	/// <summary>
	/// Counter built into every watcher id, so two watchers with the same name still get different
	/// dictionary keys. It only grows until Init resets it together with the dictionary.
	/// </summary>
	private int m_watcherId;

	public static TutorialChecker Instance
	{
		get
		{
			return m_instance;
		}
	}

	private UIMain m_uiMain;
	/// <summary>
	/// Looked up lazily and cached once non-null, so reading it before the UI exists just returns
	/// null; OnGlobalCheck uses that null to tell whether the UI is ready yet.
	/// </summary>
	public UIMain UIMain
	{
		get 
		{
			if (m_uiMain == null)
			{
				m_uiMain = UIManager.Instance().MainUI();
			}
			return m_uiMain;
		}	
	}

	private MainRoom m_mainRoom;
	public MainRoom MainRoom
	{
		get 
		{
			if (m_mainRoom == null)
			{
				m_mainRoom = RoomLoader.Instance().GetMainRoom();
			}
			return m_mainRoom;
		}	
	}

	private UIGameOver m_gameOver;
	public UIGameOver UIGameOver
	{
		get
		{
			if (m_gameOver == null)
			{
				m_gameOver = UIManager.Instance().GameOver();
			}
			return m_gameOver;
		}
	}

	/// <summary>
	/// Read through MainRoom on every access and null while the main room is not loaded, so callers
	/// must check it each time.
	/// </summary>
	public CharsScroll CharScroll
	{
		get
		{
			if (MainRoom != null)
			{
				return MainRoom.m_charsScroll;
			}
			return null;
		}
	}

	private bool m_IsLockCharScroll = false;

	/// <summary>
	/// A set while the carousel is missing leaves the field false and drops the request; it is not
	/// replayed later. OnSetCharScroll applies the lock again once the carousel has loaded.
	/// </summary>
	public bool IsLockCharacterScroll
	{
		get
		{
			return m_IsLockCharScroll;
		}
		set
		{
			if(CharScroll != null)
			{
				m_IsLockCharScroll = value;
				CharScroll.IsLockScroll = m_IsLockCharScroll;

			}
			else
			{
				m_IsLockCharScroll = false;
			}
		}
	}

	void Start()
	{
		Init();
	}

	//------------------------------------------------
	private Dictionary<TutorialManager.eEventSequence, bool> eventDic;

	//------------------------------------------------

	TutorialManager m_tm;

	/// <summary>
	/// Live step watchers keyed by id ("step_" + counter + "_" + name). AddStepWatcher adds entries
	/// and each watcher's onEnd removes its own entry.
	/// </summary>
	private Dictionary<string, TutorialStepWatcher> watcherDic;

	/// <summary>
	/// Order matters: watcherDic must exist before AddStepWatcher runs, and the ready flags are
	/// cleared so OnGlobalCheck detects each object again. Without a tutorial manager nothing is
	/// hooked and no watcher is created.
	/// </summary>
	public void Init()
	{
		m_instance = this;
		m_watcherId = 0;
		m_isFirstLoading = true;
		m_tm = TutorialManager.Instance();
		watcherDic = new Dictionary<string, TutorialStepWatcher>();
		m_isUIMainReady = false;
		m_isMainRoomReady = false;
		m_isCharScrollReady = false;
		if(m_tm != null)
		{
			InitEventDic();
			m_tm.onTutorialFinished = OnTutorialFinished;
			AddStepWatcher(OnGlobalCheck, "global");
		}
	}

	/// <summary>
	/// Records the current finished state of every sequence value. OnTutorialFinished can then
	/// react only to a change from false to true.
	/// </summary>
	private void InitEventDic()
	{
		eventDic = new Dictionary<TutorialManager.eEventSequence, bool>();
		foreach(TutorialManager.eEventSequence eventEnum in Enum.GetValues(typeof(TutorialManager.eEventSequence)))
		{
			bool isFinished = m_tm.IsTutorialFinished(eventEnum);
			eventDic.Add(eventEnum, isFinished);
		}
	}

	/// <summary>
	/// Acts once per sequence. A report with isFinished false, or one for a step already recorded
	/// as finished, is ignored, so repeated reports neither add watchers again nor resend analytics
	/// events.
	/// </summary>
	private void OnTutorialFinished(TutorialManager.eEventSequence eventSequence, bool isFinished)
	{
		if(isFinished == true && eventDic[eventSequence] == false)
		{
			eventDic[eventSequence] = isFinished;
			switch(eventSequence)
			{
			case TutorialManager.eEventSequence.COMIC_STRIP:
				// Hiding the HUD goes through a watcher because UIMain may not exist yet when the
				// comic ends.
				AddStepWatcher(OnHideHUD, eventSequence);
				break;
			case TutorialManager.eEventSequence.TAP_TO_START:
				StatisticsAnalytics.CustomEvent("Tutorial_BtnPlay");
				break;
			case TutorialManager.eEventSequence.INTRODUCE_SCIENTIST:
				// Centring needs a fully loaded carousel, so the watcher retries until
				// SetCharacterScrollGoto returns true.
				AddStepWatcher(OnCenteringOnFirstChar, eventSequence);
				break;
			case TutorialManager.eEventSequence.GETTING_FREE_GIFT:
				StatisticsAnalytics.CustomEvent("Tutorial_GetFreeGift");		
				// Finishing the free gift also marks the regular steps as ended unless they
				// already are.
				if(TutorialManager.IsRegularStepEnd == false)
				{
					TutorialManager.SetTutorial(TutorialManager.eEventSequence.REGULAR_STEP_END, true);
				}
				break;
			case TutorialManager.eEventSequence.GACHA_AFTER_GIFT:
				StatisticsAnalytics.CustomEvent("Tutorial_AfterGiftGacha");
				break;
			case TutorialManager.eEventSequence.TEACH_WAKEUP_CHARACTER:
				StatisticsAnalytics.CustomEvent("Tutorial_WakeUpCharacter");
				// The wake-up button sits on the character info panel. OnMainRoomReady hooks the
				// same handler when a session begins after this step but before the character is
				// woken.
				AddWakeupButtonEvent();
				break;
			case TutorialManager.eEventSequence.WAKEUP_CHARACTER:
				// Play comes back and flashes once the character is awake, after
				// HideButtonOnWakeUpCharacter hid it.
				SetButtonVisiable(UIMain.m_gamePlayButton, true);
				SetButtonFlash(UIMain.m_gamePlayButton);
				break;
			case TutorialManager.eEventSequence.MAKE_A_MINION:
				UIMain.ShiftHUDMain();
				StatisticsAnalytics.CustomEvent("Tutorial_Gacha");
				break;
			case TutorialManager.eEventSequence.TEACH_SKILL:
				StatisticsAnalytics.CustomEvent("Tutorial_Teach_Skill");
				// Once the skill lesson is done, the character-load handler that OnMainRoomReady
				// subscribed is removed.
				GameController.Instance().OnLoadCharacterInMainRoom -= OnLoadCharacterInMainRoom;
				break;
			case TutorialManager.eEventSequence.UNLOCK_NEW_ROOM:
				StatisticsAnalytics.CustomEvent("Tutorial_UnclockNewRoom");
				break;
			case TutorialManager.eEventSequence.TEACH_ROOM_GALLERY:
				break;
			case TutorialManager.eEventSequence.SELECT_NEW_ROOM:
				// When the current character is cooling down, the wake-up lesson is queued to
				// start on the next return to the main room. CheckTutorialOnMainRoomReady can
				// queue the same watcher name.
				CharacterManager.CharacterInfo charInfo = MainRoom.charStage.CurrentCharacterInfo;
				if(charInfo.IsColdDown())
				{
					AddStepWatcher(OnReturnToMainroomWaitForWakeupStep, "WaitForWakeupTutorial");
				}
				break;
			case TutorialManager.eEventSequence.UPGRADE_CHARACTER:
				StatisticsAnalytics.CustomEvent("Tutorial_UpgradeCharacter");
				break;
			case TutorialManager.eEventSequence.UPGRADE_ROOM:
				StatisticsAnalytics.CustomEvent("Tutorial_UpgradeRoom");
				break;
			case TutorialManager.eEventSequence.TEACH_TRANSITION_ROOM:
				StatisticsAnalytics.CustomEvent("Tutorial_Teach_TransitionRoom");
				break;
			case TutorialManager.eEventSequence.TEACH_RANDOM_CHARACTER:
			{
				GameObject randomCharBtn = UIMain.m_randomCharButton;
				if (randomCharBtn != null)
				{
					SetButtonFlash(randomCharBtn);
				}	
				break;
			}
			case TutorialManager.eEventSequence.USE_RANDOM_CHARACTER:
				// Using the random button enables again the three buttons that OnSetUpUIMain may
				// have disabled, such as the room gallery button when the camera was away from the
				// main room.
				SetButtonEnable(UIMain.m_randomCharButton, true);
				SetButtonEnable(UIMain.m_gamePlayButton, true);
				SetButtonEnable(UIMain.m_roomGalleryButton, true);
				StatisticsAnalytics.CustomEvent("Tutorial_RandomBtn");
				break;
			case TutorialManager.eEventSequence.TEACH_MISSION_INFO:
				// Hooks the mission switch button only while that step is unfinished.
				// OnMainRoomReady does the same for a session that starts between the two mission
				// steps.
				if(TutorialManager.IsSwitchMissionIcon == false)
				{
					GameObject switchBtn = MainRoom.m_charInfoPanel.m_switchButton;
					AddButtonClickEvent(switchBtn, OnSwitchMissionButtonClick);				
				}
				break;
			case TutorialManager.eEventSequence.SWITCH_MISSION_ICON:
				StatisticsAnalytics.CustomEvent("tutorial_mission_unlocked");
				PlayerPrefsX.SetBool("IsRecordButtonPlay", true);
				// End of the guided sequence: the carousel is unlocked and the main buttons are
				// shown again.
				IsLockCharacterScroll = false;
				SetButtonVisiable(UIMain.m_gamePlayButton, true);
				SetButtonVisiable(UIMain.m_roomGalleryButton, true);
				SetButtonVisiable(UIMain.m_characterGachaButton, true);
				break;
			}
		}
	}

	/// <summary>
	/// The watcher stays alive until UIMain exists, then hides the HUD and locks the carousel once.
	/// </summary>
	private void OnHideHUD(TutorialStepWatcher watcher)
	{
		if(UIMain != null)
		{
			UIMain.HideAllHUD();
			IsLockCharacterScroll = true;
			watcher.isDone = true;
		}
	}

	/// <summary>
	/// Like OnHideHUD but also hides play, and runs at once without waiting for UIMain.
	/// </summary>
	public void SetHUDHide()
	{
		UIMain.HideAllHUD();
		UIMain.ShowPlayButton(false);
		IsLockCharacterScroll = true;
	}

	private void OnCenteringOnFirstChar(TutorialStepWatcher watcher)
	{
		int charId = Singleton<CharacterManager>.Instance().GetSelectedCharacter();
		if(SetCharacterScrollGoto(charId) == true)
		{
			
			watcher.isDone = true;
		}
	}

	/// <summary>
	/// One-shot: it unsubscribes first, so a later room selection does not queue another lock-on
	/// watcher.
	/// </summary>
	private void OnNewRoomSelected()
	{
		MainRoom.onUIRoomSelectedHandler -= OnNewRoomSelected;
		AddStepWatcher(OnLockonTorbbit, TutorialManager.eEventSequence.TEACH_WAKEUP_CHARACTER);
	}

	/// <summary>
	/// Waits until the camera reaches the gallery while the gallery lesson is unfinished. The popup
	/// comes 0.8 seconds later through Invoke, but the watcher ends at once, so the next poll
	/// cannot queue a second popup.
	/// </summary>
	private void OnShowTeachRoomGallery(TutorialStepWatcher watcher)
	{
		if(GameCamera.Instance.Mover.IsAtRoomGallery() == true && TutorialManager.IsTeachRoomGallery == false)
		{
			Invoke("DelayShowTeachRoomGallery", 0.8f);
			watcher.isDone = true;
		}
	}

	/// <summary>
	/// Two-page popup. The first tap swaps TXT_ROOM_INTRO for the progress text, and the second tap
	/// destroys the popup and marks the gallery step done. Nulling the captured popup makes any
	/// later tap on it do nothing.
	/// </summary>
	private void DelayShowTeachRoomGallery()
	{
		UIScientistBottomMessage popup = UIManager.Instance().CreateUIPopup<UIScientistBottomMessage>("UIScientistBottomMessageBlackBG");
		if (popup != null)
		{
			popup.SetMessageKey("TXT_ROOM_INTRO");
			popup.OnClick = () =>
			{
				if (popup)
				{
					if(popup.m_textKeySetting.Key == "TXT_ROOM_INTRO")
					{
						popup.SetMessageKey("TXT_TUTORIAL_ROOMS_PROGRESS_C");
					}
					else
					{
						UIManager.Instance().DestroyUI(popup.gameObject, true);
						popup = null;
						TutorialManager.SetTutorial(TutorialManager.eEventSequence.TEACH_ROOM_GALLERY, true);
					}
				}
			};
		}
	}

	/// <summary>
	/// Unlocks the carousel, then centres it on the selected character, or on CHAR_ID_MONKEY while
	/// the wake-up lesson is not yet taught. It retries until every character has loaded.
	/// </summary>
	private void OnLockonTorbbit(TutorialStepWatcher watcher)
	{
		if(CharScroll != null && CharScroll.IsAllCharLoaded)
		{
			IsLockCharacterScroll = false;
			int charId = Singleton<CharacterManager>.Instance().GetSelectedCharacter();
			if(TutorialManager.IsTeachWakeUpCharacter == false)
			{
				charId = CHAR_ID_MONKEY;
			}
			if(SetCharacterScrollGoto(charId) == true)
			{
				watcher.isDone = true;
			}
		}
	}

	/// <summary>
	/// Runs only in the main room with more than two unlocked characters: three unlocked starts the
	/// lesson, two does not.
	/// </summary>
	private void OnShowTutorialRandChar()
	{
		if(IsAtMainRoom == true)
		{
			TutorialRandomCharacter tutorRandChar = MainRoom.GetComponent<TutorialRandomCharacter>();
			int unlockCharCount = Singleton<CharacterManager>.Instance().GetUnlockCharacterList().Count;
			if(tutorRandChar != null && unlockCharCount > 2)
			{
				tutorRandChar.RunTutorial();
			}
		}
	}

	/// <summary>
	/// Only the first click after the mission info lesson counts. The handler then removes itself,
	/// so later clicks are ordinary.
	/// </summary>
	void OnSwitchMissionButtonClick()
	{
		if(TutorialManager.IsSwitchMissionIcon == false && TutorialManager.IsTeachMissionInfo == true)
		{
			TutorialManager.SetTutorial(TutorialManager.eEventSequence.SWITCH_MISSION_ICON, true);
			GameObject switchBtn = MainRoom.m_charInfoPanel.m_switchButton;
			RemoveButtonClickEvent(switchBtn, OnSwitchMissionButtonClick);
			m_mainRoom.m_charInfoPanel.HideSpotLight();
		}
	}

	/// <summary>
	/// Same pattern for the random button: the first click after that lesson records the step, and
	/// the handler then unhooks itself and clears the spotlight.
	/// </summary>
	void OnRandCharButtonClick()
	{
		if (TutorialManager.IsUseRandomCharacter == false && TutorialManager.IsTeachRandomCharacter == true)
		{
			TutorialManager.SetTutorial(TutorialManager.eEventSequence.USE_RANDOM_CHARACTER, true);
			GameObject randomCharBtn = UIMain.m_randomCharButton;
			RemoveButtonClickEvent(randomCharBtn, OnRandCharButtonClick);
			UIMain.HideSpotLight();
		}
	}

	/// <summary>
	/// The first press records TAP_TO_START. Once the random character has been used, the next
	/// press unhooks this handler. Presses in between do nothing here.
	/// </summary>
	void OnClickPlayButton()
	{
		if(TutorialManager.IsTapToStart == false)
		{
			TutorialManager.SetTutorial(TutorialManager.eEventSequence.TAP_TO_START, true);
		}
		else if(TutorialManager.IsUseRandomCharacter == true)
		{
			GameObject playBtn = UIMain.m_gamePlayButton;
			RemoveButtonClickEvent(playBtn, OnClickPlayButton);
		}
	}

	/// <summary>
	/// Waits for the camera to be back in the main room, then starts the wake-up lesson half a
	/// second later and ends the watcher.
	/// </summary>
	private void OnReturnToMainroomWaitForWakeupStep(TutorialStepWatcher watcher)
	{
		if(IsAtMainRoom == true)
		{
			Invoke("DelayShowTutorialWakeup", 0.5f);
			watcher.isDone = true;
		}
	}

	/// <summary>
	/// The IsRunning check keeps a second run from starting when both the room-select path and the
	/// room-load path queued this call.
	/// </summary>
	private void DelayShowTutorialWakeup()
	{
		TutorialWakeUpCharacter tutorWakeUp = MainRoom.GetComponent<TutorialWakeUpCharacter>();
		if(tutorWakeUp != null && TutorialWakeUpCharacter.IsRunning == false)
		{
			tutorWakeUp.RunTutorial();
		}
	}

	private void OnCheckShowTutorialRandomChar(TutorialStepWatcher watcher)
	{
		if(IsAtMainRoom == true)
		{
			Invoke("OnShowTutorialRandChar", 0.5f);
			watcher.isDone = true;
		}
	}

	/// <summary>
	/// Plays the scientist animation and shows a one-page popup. The tap records the mission info
	/// step, activates missions and unlocks the panel's mission info, and these run even if the
	/// popup is already gone.
	/// </summary>
	private void OnShowTeachMissionInfo()
	{
		if(MainRoom != null)
		{
			MainRoom.ScientistPlay("scientist_crazy_wave", true);
			UIScientistBottomMessage popup = UIManager.Instance().CreateUIPopup<UIScientistBottomMessage>("UIScientistBottomMessageBlackBG");
			if (popup != null)
			{
				popup.SetMessageKey("TXT_TUTORIAL_TEACH_MISSION_INFO");
				popup.OnClick = () =>
				{
					if (popup)
					{
						UIManager.Instance().DestroyUI(popup.gameObject, true);
						popup = null;
					}
					TutorialManager.SetTutorial(TutorialManager.eEventSequence.TEACH_MISSION_INFO, true);
					MissionManager.ActiveMissions();
					MainRoom.OnUnlockMissionInfo();
				};
			}

		}
	}

	//--------------------------------------
	private bool SetCharacterScrollGoto(int charId)
	{
		if(CharScroll != null && CharScroll.IsAllCharLoaded == true)
		{
			CharScroll.SetToTube(charId);
			return true;
		}
		return false;
	}

	/// <summary>
	/// Skips buttons that are inactive themselves or under an inactive parent, so a flash asked for
	/// before the button is shown is lost.
	/// </summary>
	public void SetButtonFlash(GameObject btnObj)
	{
		if(btnObj != null && btnObj.activeInHierarchy == true)
		{
			SetButtonStauts(btnObj, BUTTON_STAUTS_FLASH);
		}
	}

	/// <summary>
	/// Checks only layer 0 and skips the trigger when the animator is already in the named state,
	/// so per-frame callers do not keep firing it. The btnObj must not be null; callers here check
	/// before the call.
	/// </summary>
	public void SetButtonStauts(GameObject btnObj, string name)
	{
		Animator anim = btnObj.GetComponent<Animator>();
		if(anim != null)
		{
			if(anim.GetCurrentAnimatorStateInfo(0).IsName(name) == false)
			{
				anim.SetTrigger(name);
			}
		}
	}

	/// <summary>
	/// Compares against activeInHierarchy, so under an inactive parent a true request still calls
	/// SetActive(true), which sets only the object's own flag.
	/// </summary>
	public void SetButtonVisiable(GameObject btnObj, bool flag)
	{
		if(btnObj != null)
		{
			if(btnObj.activeInHierarchy != flag)
			{
				btnObj.SetActive(flag);
			}
		}
	}

	/// <summary>
	/// Acts only when interactable actually changes, so the animator gets one trigger per change:
	/// Normal when enabling and Disabled when disabling, fired before interactable is set.
	/// </summary>
	public void SetButtonEnable(GameObject btnObj, bool flag)
	{
		if(btnObj != null)
		{
			UnityEngine.UI.Button btn = btnObj.GetComponent<UnityEngine.UI.Button>();
			if(btn != null)
			{
				if(btn.interactable != flag)
				{
					if(flag == true)
					{
						SetButtonStauts(btnObj, BUTTON_STAUTS_NORMAL);
					}
					else
					{
						SetButtonStauts(btnObj, BUTTON_STAUTS_DISABLED);
					}
					btn.interactable = flag;
				}
			}
		}
	}

	/// <summary>
	/// AddListener does not skip duplicates, so each call adds one more run of the handler per
	/// click.
	/// </summary>
	public void AddButtonClickEvent(GameObject btnObj, UnityEngine.Events.UnityAction handler)
	{
		if(btnObj != null)
		{
			UnityEngine.UI.Button btn = btnObj.GetComponent<UnityEngine.UI.Button>();
			if(btn != null)
			{
				btn.onClick.AddListener(handler);
			}
		}
	}

	/// <summary>
	/// A new delegate made from the same method group matches the stored one, because delegates
	/// compare by target and method.
	/// </summary>
	public void RemoveButtonClickEvent(GameObject btnObj, UnityEngine.Events.UnityAction handler)
	{
		if(btnObj != null)
		{
			UnityEngine.UI.Button btn = btnObj.GetComponent<UnityEngine.UI.Button>();
			if(btn != null)
			{
				btn.onClick.RemoveListener(handler);
			}
		}
	}
	//-------------------------------------
	bool m_isUIMainReady;
	/// <summary>
	/// Each flag turns true once its readiness hook has run, so OnGlobalCheck fires each hook at
	/// most once after every Init.
	/// </summary>
	bool m_isMainRoomReady;
	bool m_isCharScrollReady;
	/// <summary>
	/// Polled by the global watcher. The UIMain hook is deferred by one deltaTime through Invoke,
	/// and the other two hooks run at once. The carousel check goes through MainRoom, so it cannot
	/// fire before the main room appears. The watcher ends only after all three hooks have fired.
	/// </summary>
	private void OnGlobalCheck(TutorialStepWatcher watcher)
	{
		if(m_isUIMainReady == false && UIMain != null)
		{
			Invoke("OnUIMainReady", Time.deltaTime);
			m_isUIMainReady = true;
		}
		if(m_isMainRoomReady == false && MainRoom != null)
		{
			OnMainRoomReady();
			m_isMainRoomReady = true;
		}
		if(m_isCharScrollReady == false && MainRoom != null && MainRoom.m_charsScroll != null)
		{
			OnCharScrollReady();
			m_isCharScrollReady = true;
		}
		if(m_isUIMainReady == true && m_isMainRoomReady == true && m_isCharScrollReady == true)
		{
			watcher.isDone = true;
		}
	}

	TutorialStautsWatcher m_sw_mainRoom;
	TutorialStautsWatcher m_sw_charScroll;

	#region UIMain

	/// <summary>
	/// Does nothing once the random character has been used. Otherwise it hooks the button clicks,
	/// adds a watcher with a deltaTime stepInterval that sets button states again on each poll, and
	/// reacts whenever the UI is enabled again.
	/// </summary>
	private void OnUIMainReady()
	{
		if (!TutorialManager.IsUseRandomCharacter)
		{
			if(TutorialManager.IsTeachRoomGallery == false)
			{
				UIMain.HideAllHUD();
			}
			AddButtonEvents();
			TutorialStepWatcher watcher = AddStepWatcher(OnSetUpUIMain, "UIMain");
			watcher.stepInterval = Time.deltaTime;
			TutorialStautsWatcher sw = TutorialStautsWatcher.AddWatcher(UIMain.gameObject, "UIMain");
			sw.onEnable = OnUIMainEnable;
		}
	}

	/// <summary>
	/// While no new room has been selected, this re-hooks select-room on each enable and flashes
	/// either the gallery button or select-room, depending on whether the gallery lesson is done.
	/// </summary>
	private void OnUIMainEnable(TutorialStautsWatcher watcher)
	{
		if (TutorialManager.IsSelectNewRoom == false)
		{
			AddButtonClickEvent(UIMain.m_selectRoomButton, OnClickSelectRoomButton);
			if (TutorialManager.IsTeachRoomGallery == false)
			{
				SetButtonFlash(UIMain.m_roomGalleryButton);
				SetButtonVisiable(UIMain.m_selectRoomButton, false);
			}
			else
			{
				SetButtonVisiable(UIMain.m_selectRoomButton, true);
				SetButtonFlash(UIMain.m_selectRoomButton);
			}
		}
	}

	private void AddWakeupButtonEvent()
	{
		AddButtonClickEvent(MainRoom.m_charInfoPanel.m_cooldownInfo.m_Button.gameObject, OnClickWakeupButton);
	}

	/// <summary>
	/// One-shot: it unhooks itself, records the wake-up, frees the carousel and removes the
	/// cooldown spotlight.
	/// </summary>
	private void OnClickWakeupButton()
	{
		RemoveButtonClickEvent(MainRoom.m_charInfoPanel.m_cooldownInfo.m_Button.gameObject, OnClickWakeupButton);
		TutorialManager.SetTutorial(TutorialManager.eEventSequence.WAKEUP_CHARACTER, true);
		IsLockCharacterScroll = false;
		m_mainRoom.m_charInfoPanel.m_cooldownInfo.HideSpotLight();
	}

	/// <summary>
	/// Play can get two listeners: OnClickGameplayButton always, and OnClickPlayButton only until
	/// the regular steps end.
	/// </summary>
	private void AddButtonEvents()
	{
		AddButtonClickEvent(UIMain.m_gamePlayButton, OnClickGameplayButton);
		if(TutorialManager.IsUseRandomCharacter == false)
		{
			GameObject randomCharBtn = UIMain.m_randomCharButton;
			AddButtonClickEvent(randomCharBtn, OnRandCharButtonClick);
		}
		if(TutorialManager.IsRegularStepEnd == false)
		{
			GameObject playBtn = UIMain.m_gamePlayButton;
			AddButtonClickEvent(playBtn, OnClickPlayButton);
		}
	}

	public void HideButtonOnWakeUpCharacter()
	{
		SetButtonVisiable(UIMain.m_gamePlayButton, false);
		SetButtonVisiable(UIMain.m_roomGalleryButton, false);
	}

	/// <summary>
	/// Derives every main-menu button state from the tutorial flags on each poll, so the result
	/// depends only on progress and on where the camera is. The chain for play picks the first
	/// unfinished stage. For example, if the scientist is introduced but tap-to-start is not done,
	/// play is shown, flashed and spotlighted. Away from the main room, play is hidden.
	/// </summary>
	private void OnSetUpUIMain(TutorialStepWatcher watcher)
	{
		if(UIMain != null)
		{
			GameObject playBtn = UIMain.m_gamePlayButton;
			bool showPlayBtn = IsAtMainRoom;
			if(playBtn != null)
			{
				if(showPlayBtn == true)
				{
					if(TutorialManager.IsIntroduceScientist == false)
					{
						SetButtonVisiable(playBtn, false);
					}
					else if(TutorialManager.IsIntroduceScientist == true && TutorialManager.IsTapToStart == false)
					{
						SetButtonVisiable(playBtn, showPlayBtn);
						SetButtonFlash(playBtn);
						UIMain.ShowSpotLight(playBtn.transform.localPosition, 1.5f);
					}
					else if(TutorialManager.IsIntroduceScientist == true && TutorialManager.IsMakeMinion == false)
					{
						SetButtonVisiable(playBtn, showPlayBtn);
						SetButtonFlash(playBtn);
					}
					else if(TutorialManager.IsMakeMinion == true && TutorialManager.IsSelectCharacter == false)
					{						
						SetButtonVisiable(playBtn, showPlayBtn);
					}
					else if(TutorialManager.IsSelectCharacter == true && TutorialManager.IsUnlockNewRoom == false)
					{
						SetButtonVisiable(playBtn, showPlayBtn);
						SetButtonFlash(playBtn);
					}
					else if (TutorialManager.IsUnlockNewRoom == true && TutorialManager.IsTeachRoomGallery == false)
					{
						SetButtonVisiable(playBtn, showPlayBtn);
					}
					else if (TutorialManager.IsTeachRoomGallery == true && TutorialManager.IsSelectNewRoom == false)
					{
						SetButtonVisiable(playBtn, showPlayBtn);
					}
					else if (TutorialManager.IsTeachRoomGallery == true && TutorialManager.IsTeachWakeUpCharacter == false)
					{
						SetButtonVisiable(playBtn, showPlayBtn);
						IsLockCharacterScroll = true;
					}
					else if (TutorialManager.IsTeachWakeUpCharacter == true && TutorialManager.IsWakeUpCharacter == false)
					{

						m_mainRoom.m_charInfoPanel.m_cooldownInfo.ShowSpotLightAtPos();
						IsLockCharacterScroll = true;
						SetButtonVisiable(playBtn, false);
					}
					else if (TutorialManager.IsTeachMissionInfo == true && TutorialManager.IsSwitchMissionIcon == false)
					{
						m_mainRoom.m_charInfoPanel.ShowMissionBtnSpotLight();
						SetButtonVisiable(playBtn, false);
					}
					else if (TutorialManager.IsSwitchMissionIcon == true && TutorialManager.IsTeachRandomCharacter == false)
					{
						SetButtonVisiable(playBtn, showPlayBtn);
					}
					else if (TutorialManager.IsTeachRandomCharacter == true && TutorialManager.IsUseRandomCharacter == false && 
						     PlayerPrefsX.GetInt("SpotLightRandomChar", 0) == 0)
					{
						// Shown once per install: SpotLightRandomChar is set to 1 and saved at
						// once, so later polls and sessions skip this branch.
						UIMain.ShowSpotLight(UIMain.m_randomCharButton.transform.localPosition, 1f);
						UIMain.ShowSpotButton();
						PlayerPrefsX.SetInt("SpotLightRandomChar", 1);
						PlayerPrefsX.Save();
					}
				}
				else
				{
					SetButtonVisiable(playBtn, false);
				}

			}
			GameObject roomGalleryBtn = UIMain.m_roomGalleryButton;
			if(showPlayBtn == true)
			{
				// The gallery button shows only in the main room and only after the gallery
				// lesson. Away from the room it is left as it is.
				SetButtonVisiable(roomGalleryBtn, TutorialManager.IsTeachRoomGallery);
			}
			GameObject gachaBtn = UIMain.m_characterGachaButton;
			SetButtonVisiable(gachaBtn, TutorialManager.IsRegularStepEnd == true && showPlayBtn == true);
			GameObject randCharBtn = UIMain.m_randomCharButton;
			SetButtonVisiable(randCharBtn, TutorialManager.IsTeachRandomCharacter == true && showPlayBtn == true);
			// These rules come after the general ones and override them. For example, during the
			// wake-up lesson gallery and gacha are hidden even if the lines above just showed
			// them.
			if(TutorialManager.IsTeachWakeUpCharacter == true && TutorialManager.IsWakeUpCharacter == false)
			{
				SetButtonVisiable(roomGalleryBtn, false);
				SetButtonVisiable(gachaBtn, false);
			}
			else if(TutorialManager.IsWakeUpCharacter == true  && TutorialManager.IsTeachMissionInfo == false)
			{
				SetButtonEnable(roomGalleryBtn, showPlayBtn);
			}
			else if(TutorialManager.IsTeachMissionInfo == true  && TutorialManager.IsSwitchMissionIcon == false)
			{
				SetButtonVisiable(randCharBtn, false);
				SetButtonVisiable(roomGalleryBtn, false);
				SetButtonVisiable(gachaBtn, false);
			}
			else if(TutorialManager.IsSwitchMissionIcon == true  && TutorialManager.IsTeachRandomCharacter == false)
			{			
				SetButtonVisiable(randCharBtn, false);
			}
			else if(TutorialManager.IsTeachRandomCharacter == true && TutorialManager.IsUseRandomCharacter == false)
			{
				SetButtonVisiable(randCharBtn, showPlayBtn);
				SetButtonFlash(randCharBtn);
			}
			// Before the random-character lesson, the gallery scroll stays locked until the
			// wake-up lesson has been taught. m_isMainRoomReady ensures the main room has already
			// been seen.
			if(TutorialManager.IsTeachRandomCharacter == false && m_isMainRoomReady == true)
			{
				MainRoom.RoomGallery.IsLockScroll = !TutorialManager.IsTeachWakeUpCharacter;
			}
			SetRoomGalleryUI();
			// The watcher keeps polling through the whole guided sequence and ends only once the
			// random-character lesson has begun.
			if(TutorialManager.IsTeachRandomCharacter == true)
			{
				watcher.isDone = true;
			}
		} 
	}

	/// <summary>
	/// Hides select-room until the gallery lesson is done, then flashes and spotlights it until a
	/// new room is selected. After that the button is left alone.
	/// </summary>
	private void SetRoomGalleryUI()
	{
		if(TutorialManager.IsTeachRoomGallery == false)
		{
			SetButtonVisiable(UIMain.m_selectRoomButton, false);
		}
		else if(TutorialManager.IsTeachRoomGallery == true && TutorialManager.IsSelectNewRoom == false)
		{
			SetButtonVisiable(UIMain.m_selectRoomButton, true);
			SetButtonFlash(UIMain.m_selectRoomButton);
			UIMain.ShowSpotLight(UIMain.m_selectRoomButton.transform.localPosition, 0.5f);
		}
	}

	/// <summary>
	/// Records unlock before selection, so both steps finish in order even if unlocking was never
	/// recorded.
	/// </summary>
	private void OnClickSelectRoomButton()
	{
		if(TutorialManager.IsUnlockNewRoom == false)
		{
			TutorialManager.SetTutorial(TutorialManager.eEventSequence.UNLOCK_NEW_ROOM, true);
		}
		if(TutorialManager.IsSelectNewRoom == false)
		{
			TutorialManager.SetTutorial(TutorialManager.eEventSequence.SELECT_NEW_ROOM, true);
			UIMain.HideSpotLight();
		}
	}

	private bool m_isFirstLoading;
	private void OnClickGameplayButton()
	{
		m_isFirstLoading = false;
		UIMain.HideSpotLight();
	}

	#endregion UIMain

	#region MainRoom

	private void OnMainRoomReady()
	{
		// Assigns rather than adds the load-over callback, replacing any earlier one. Hooks for
		// steps that are already in progress are attached again here, so a session started
		// mid-step still sees them.
		MainRoom.onRoomLoadOver = OnMainRoomLoadOver;
		if(TutorialManager.IsTeachSkill == false)
		{
			GameController.Instance().OnLoadCharacterInMainRoom += OnLoadCharacterInMainRoom;
		}
		if(MainRoom.RoomGallery != null)
		{
			MainRoom.RoomGallery.m_scroll.onScrollMoveStop += OnRoomScrollMoveStop;
		}
		if(TutorialManager.IsSelectNewRoom == false)
		{
			MainRoom.onUIRoomSelectedHandler += OnNewRoomSelected;
		}
		if(TutorialManager.IsWakeUpCharacter == false && TutorialManager.IsTeachWakeUpCharacter == true)
		{
			AddWakeupButtonEvent();
		}
		if(TutorialManager.IsSwitchMissionIcon == false && TutorialManager.IsTeachMissionInfo == true)
		{
			GameObject switchBtn = MainRoom.m_charInfoPanel.m_switchButton;
			AddButtonClickEvent(switchBtn, OnSwitchMissionButtonClick);
		}
	}

	private void OnLoadCharacterInMainRoom(CharacterManager.CharacterInfo info)
	{
		// Unsubscribes itself once the wake-up lesson is taught or the new room is unlocked.
		if(TutorialManager.IsTeachWakeUpCharacter == true || TutorialManager.IsUnlockNewRoom == true)
		{
			GameController.Instance().OnLoadCharacterInMainRoom -= OnLoadCharacterInMainRoom;
		}
		else
		{
			if(info.IsColdDown())
			{
			}
		}
	}

	/// <summary>
	/// Restarts a one-frame timer, so a burst of scroll stops refreshes the select-room button only
	/// once.
	/// </summary>
	private void OnRoomScrollMoveStop()
	{
		CancelInvoke("SetRoomGalleryUI");
		Invoke("SetRoomGalleryUI", Time.deltaTime);
	}

	private void OnMainRoomLoadOver()
	{
		CheckTutorialOnMainRoomReady();
	}
	/// <summary>
	/// Runs each time the main room finishes loading. The gallery check stands alone, and the rest
	/// form one chain that queues the next pending lesson. The gallery opens at the stored index,
	/// or at -1 when none was stored.
	/// </summary>
	private void CheckTutorialOnMainRoomReady()
	{
		if(TutorialManager.IsUnlockNewRoom == true && TutorialManager.IsSelectNewRoom == false)
		{
			int roomIndex = PlayerPrefsX.GetInt(KEY_FIRST_GACHAED_ROOM, -1);
			MainRoom.ShowRoomGallery(roomIndex);
			AddStepWatcher(OnShowTeachRoomGallery, "ShowTechRoomGallery");
		}
		if(TutorialManager.IsSelectNewRoom == true && TutorialManager.IsTeachWakeUpCharacter == false)
		{
			CharacterManager.CharacterInfo charInfo = MainRoom.charStage.CurrentCharacterInfo;
			if(charInfo.IsColdDown())
			{
				AddStepWatcher(OnReturnToMainroomWaitForWakeupStep, "WaitForWakeupTutorial");
			}
		}	
		else if (TutorialManager.IsWakeUpCharacter == true && TutorialManager.IsTeachMissionInfo == false)
		{
			AddStepWatcher((TutorialStepWatcher watcher)=>
			{
				if(IsAtMainRoom == true)
				{
					Invoke("OnShowTeachMissionInfo", 0.3f);
					watcher.isDone = true;
				}
			}, "WaitForMissionTutorial");
		}	
		else if (TutorialManager.IsSwitchMissionIcon == true && TutorialManager.IsTeachRandomCharacter == false 
			     && Global.IsShowScientistBottom == false)
		{		
			string key = "WaitForRandomCharTutorial";
			TutorialStepWatcher logger = FindStepWatcherByName(key);
			if(logger == null)
			{
				CharacterManager.CharacterInfo charInfo = CharScroll.m_charStage.CurrentCharacterInfo;
				// Needs more than two unlocked characters, the same threshold
				// OnShowTutorialRandChar checks.
				if( Singleton<CharacterManager>.Instance().GetUnlockedCount() > 2)
				{
					AddStepWatcher(OnCheckShowTutorialRandomChar, "WaitForRandomCharTutorial");
				}
			}
		}
	}

	#endregion MainRoom

	/// <summary>
	/// Static, and depends only on the camera mover, so it works even when no checker instance
	/// exists.
	/// </summary>
	public static bool IsAtMainRoom
	{
		get
		{
			return GameCamera.Instance.Mover.IsAtMainRoom();
		}
	}
	//----------------------
	public static void SetFirstGachaedRoom(string roomName)
	{
		// Stores the gallery index for the room name and overwrites any earlier value. Nothing is
		// stored while the checker or the gallery is missing.
		if(Instance != null && Instance.MainRoom.RoomGallery != null)
		{
			int roomIndex = Instance.MainRoom.RoomGallery.GetRoomIndexByName(roomName);
			PlayerPrefsX.SetInt(KEY_FIRST_GACHAED_ROOM, roomIndex);
		}
	}

	#region ----------------------CharsScroll
	/// <summary>
	/// Watches the carousel object so that each enable queues a new positioning watcher.
	/// </summary>
	private void OnCharScrollReady()
	{
		m_sw_charScroll = TutorialStautsWatcher.AddWatcher(CharScroll.gameObject, "sw_charScroll");
		m_sw_charScroll.onEnable = OnCharScrollEnabled;
	}

	private void OnCharScrollEnabled(TutorialStautsWatcher watcher)
	{
		TutorialStepWatcher sw = AddStepWatcher(OnCharScrollLoaded, "CharScrollLockon");
	}

	/// <summary>
	/// Ends without acting once the regular steps are over or while the carousel is hidden.
	/// Otherwise it waits until loading is complete and then positions the carousel once.
	/// </summary>
	private void OnCharScrollLoaded(TutorialStepWatcher watcher)
	{
		if(TutorialManager.IsRegularStepEnd == true || CharScroll.gameObject.activeInHierarchy == false)
		{
			watcher.isDone = true;
			return;
		}
		else if(CharScroll.IsAllCharLoaded == true)
		{
			OnSetCharScroll();
			watcher.isDone = true;
		}
	}

	/// <summary>
	/// Before the free gift, the carousel is locked and centred: on CHAR_ID_CAT before the minion
	/// step, and on CHAR_ID_MONKEY after it.
	/// </summary>
	private void OnSetCharScroll()
	{
		if(TutorialManager.IsGetFreeGift == true)
		{
			return;
		}
		int charId = -1;
		if (TutorialManager.IsTeachWakeUpCharacter == false)
		{
			IsLockCharacterScroll = true;
			if(TutorialManager.IsMakeMinion == false)
			{
				charId = CHAR_ID_CAT;
				CharScroll.SetToTube(charId);
			}
			else if (TutorialManager.IsMakeMinion == true && 
				TutorialManager.IsGetFreeGift == false)
			{
				charId = CHAR_ID_MONKEY;
				CharScroll.SetToTube(charId);
			}
		}
	}

	#endregion CharsScroll

	/// <summary>
	/// The enum overload names the watcher after the sequence, and uses START when none is given.
	/// </summary>
	public TutorialStepWatcher AddStepWatcher(Action<TutorialStepWatcher> onRunning, 
		TutorialManager.eEventSequence evt = TutorialManager.eEventSequence.START, 
		Action<TutorialStepWatcher> onStart = null, Action<TutorialStepWatcher> onEnd = null)
	{
		return AddStepWatcher(onRunning, evt.ToString(), onStart, onEnd);
	}

	/// <summary>
	/// Extra onEnd handlers are combined before RemoveWatcher, so they run first. onStart replaces
	/// the watcher's own callback only when one is given. The counter in the id keeps Add from
	/// meeting a duplicate key within one Init.
	/// </summary>
	public TutorialStepWatcher AddStepWatcher(Action<TutorialStepWatcher> onRunning, 
		String name, Action<TutorialStepWatcher> onStart = null, Action<TutorialStepWatcher> onEnd = null)
	{
		TutorialStepWatcher watcher = gameObject.AddComponent<TutorialStepWatcher>();
		string id = "step_" + m_watcherId + "_" + name;
		watcher.id = id;
		watcher.onRunning = onRunning;
		if (onStart != null)
		{
			watcher.onStart = onStart;
		}
		if (onEnd != null)
		{
			watcher.onEnd = watcher.onEnd + onEnd;
		}
		watcher.onEnd = watcher.onEnd + RemoveWatcher;
		watcherDic.Add(id, watcher);
		m_watcherId++;
		return watcher;
	}

	/// <summary>
	/// Looks up by full id and returns null when the id is absent.
	/// </summary>
	public TutorialStepWatcher GetStepWatcher(string name)
	{
		if (watcherDic.ContainsKey(name))
		{
			return watcherDic[name];
		}
		return null;
	}

	private TutorialStepWatcher FindStepWatcherByName(string name)
	{
		foreach (TutorialStepWatcher w in watcherDic.Values)
		{
			if (w != null && w.id.EndsWith("_" + name))
			{
				return w;
			}
		}
		return null;
	}

	public void RemoveWatcher(TutorialStepWatcher watcher)
	{
		if (watcher != null && watcherDic.ContainsKey(watcher.id))
		{
			watcherDic.Remove(watcher.id);
		}
	}

	/// <summary>
	/// Sends "Tutorial_" + the room's English name + "_Fail" for the active room, and sends nothing
	/// when the room has no info.
	/// </summary>
	public static void OnUITeachInRoomShow()
	{
		Room room = RoomLoader.Instance().GetActiveRoom();
		RoomManager.RoomInfo roomInfo = Singleton<RoomManager>.Instance().GetRoomInfo(room.GetRoomID());
		if(roomInfo != null)
		{
			String trackString = roomInfo.m_enName;
			StatisticsAnalytics.CustomEvent("Tutorial_" + trackString + "_Fail");
		}
	}

	public static void OnShowSpeechPopup(string key)
	{
		if(Instance != null)
		{
			Instance.OnSpeechPopup(key);
		}
	}

	/// <summary>
	/// Maps popup text keys to analytics events. TXT_TUTORIAL_TRANSITION_INTRO and any unlisted key
	/// send nothing.
	/// </summary>
	public void OnSpeechPopup(string key)
	{
		switch(key)
		{
		case "TXT_COOLDOWN_INTRO":
			StatisticsAnalytics.CustomEvent("Tutorial_CoolDown");
			break;
		case "TXT_TUTORIAL_PASSED_3_ROOMS":
			StatisticsAnalytics.CustomEvent("Tutorial_NoFreeReset");
			break;
		case "TXT_TUTORIAL_TRANSITION_INTRO":
			break;
		case "TXT_TUTORIAL_RANDOM_CHARACTER":
			StatisticsAnalytics.CustomEvent("Tutorial_RandomChar");
			break;
		}
	}
}
