/*
 * Runs one play session as a singleton state machine. Begin or PlayAgain loads room assets, then
 * GameBegin shows the main room and spawns a character. SetGameState routes each state change
 * through OnGameStateChanged, which handles pause time scale, menus and start/resume events. Every
 * frame, Update turns character movement into score, picks which AudioListener is on, advances the
 * revive steps and runs the death slow motion. Entering a room runs the EnterRoom coroutine, which
 * pauses scoring while the next room streams in. The ReviveGame* methods rebuild the character and
 * set a REVIVE_* state that UpdateRevive finishes over later frames.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using CnControls;
using AudioControl;

public class GameController : SingletonBehaviour<GameController> {
	public static bool OnceGame = false;
	
	public bool IsCameraPositionSyncWithCharacter = false;
	public bool IsCharacterInvincible = false;

	protected Transform m_cameraVfx;

	public bool revivedUseCoinOrAD = false;

	public int GachaCharIndex;
	public bool IsNewGachaChar = false;
	public GachaResultType gachaCharResult;
	public int GachaRoomIndex;
	public bool IsNewGachaRoom = false;
	public bool m_isInTransformRoom = false;

	/// <summary>
	/// Sessions start at INIT, go to PLAYING, and end at GAMEOVER. PAUSE is the player's pause and
	/// stops time; COMMON_PAUSE is used for tutorial popups and keeps time running. The REVIVE_*
	/// and REWIND_* values are steps that UpdateRevive reads and advances each frame.
	/// </summary>
	public enum eGameState {
		INVALID = 0,
		INIT,
		PLAYING,
		PAUSE,
		COMMON_PAUSE,
		REVIVE_FOR_NORMAL,
		REVIVE_FOR_NORMAL_WAITING,
		REVIVE_FOR_NORMAL_FINISHED,
		REVIVE_FOR_TUTORIAL,
		REVIVE_FOR__TUTORIAL_WAITING,
		REWIND_FOR_TUTORIAL_FINISHED,
		REVIVE_FOR_SKILL,
		REVIVE_FOR_REAPER,
		GAMEOVER
	};

	/// <summary>
	/// Holds the state before the last real change, because SetGameState skips same-state calls.
	/// GameResume returns to this state, and OnGameStateChanged uses it to spot the INIT→PLAYING
	/// and PAUSE→PLAYING edges.
	/// </summary>
	private eGameState m_lastGameState;
	private eGameState m_currentGameState;

	private Camera m_mainCamera;
	private Vector3 m_cameraInitPoisition = Vector3.zero;

	/// <summary>
	/// m_character is the live, controlled character. m_oldCharacter holds the previous body during
	/// a revive, parked at the tail room, and is destroyed once the new one starts running.
	/// </summary>
	private CharacterBase m_character;
	private CharacterBase m_oldCharacter;

	public delegate void LoadCharacterInMainRoomDelegate(CharacterManager.CharacterInfo info);
	public event LoadCharacterInMainRoomDelegate OnLoadCharacterInMainRoom;

	private KAI _kai;

	/// <summary>
	/// Scores are whole metres. m_distanceOnEnterRoom is captured when a room is entered.
	/// m_distanceLastReset is the point that a repeat tutorial revive rolls back to.
	/// </summary>
	private int m_distance = 0;
	private int m_distanceOnEnterRoom = 0;
	private int m_distanceLastReset = 0;
	private int m_scoreMultiple = 0;
	private int m_levelCoinCount = 0;
	/// <summary>
	/// The last position where at least a full metre was counted, on X for runners and Y for
	/// flyers. m_deltaCharacterDistance keeps the fractional remainder between counts.
	/// </summary>
	private float m_lastCharacterPositionX = 0;
	private float m_deltaCharacterDistance = 0f;

	private float m_lastCharacterPositionY = 0;

	/// <summary>
	/// Counts rooms entered this run. It is not cleared by Init, so Init can add the finished run's
	/// count to the saved totals. OnLoadMainRoomComplete sets it back to zero.
	/// </summary>
	private int m_enteredRoomCount = 0;

	private LoadingSubject m_loadingSubject;
	private LoadingCompletedSubject m_loadingCompletedSubject;
	/// <summary>
	/// Balances StartLoading and StopLoading calls. The loading UI is shown only when this goes
	/// above zero and hidden only when it drops back to zero or below.
	/// </summary>
	private int m_loadingMuteCount = 0;
	private Subject m_scoreChangedSubject;

	public delegate void DelegateOnGameResume();
	public event DelegateOnGameResume EventGameResume;

	public delegate void DelegateOnGameStart();
	public event DelegateOnGameStart EventGameStart;

	public delegate void DelegateOnMainroomLoaded();
	public event DelegateOnGameResume EventMainroomLoaded;

	/// <summary>
	/// Objects passed to RecycleBin wait here until Reset destroys them all at the next Init.
	/// </summary>
	protected List<GameObject> m_hazardGameObjects = new List<GameObject>();

	private cfgDeathEffects.sDeathEffectParams _deathEffectParams;
	/// <summary>
	/// Death slow-motion state. A positive delay timer counts down in unscaled time. A value of -1
	/// marks a zero delay as already applied. The length timer counts down once the slowdown is
	/// active.
	/// </summary>
	private bool _slowmo = false;
	private float _slowmodelayTimer = 0f;
	private float _slowmolengthTimer = 0f;

	private GameObject m_speedTrailVFX;

	public float SlowDelayTime {
		get {
			return _slowmodelayTimer;
		}
	}

	/// <summary>
	/// Time.timeScale saved when entering PAUSE, which sets the scale to 0. It is restored when
	/// leaving PAUSE, so a room's speed-up survives a pause.
	/// </summary>
	private float m_lastTimeScale;
	private UIScientistBottomMessage m_uiScientistMessageForRewindTutorial = null;
	private UITeachInRoom m_uiTeachInRoom = null;
	/// <summary>
	/// When false, moving to PLAYING keeps the current music and does not pick a random speed
	/// track. It is turned off while the three-room tutorial message is shown.
	/// </summary>
	private bool m_isUseRandomBGM;

	public System.Action onRoomLoadStart;
	public System.Action onRoomLoadOver;

	/// <summary>
	/// Prepares a fresh session: clears hazards and the camera, sets both states to INVALID, zeroes
	/// distance and coins, saves room statistics, connects the loading subjects to the UILoading
	/// screen, and sets time scale and music pitch back to 1. Always returns true.
	/// </summary>
	public bool Init() {
		SortingLayerName.ResetSortingLayerNameParallax();

		Reset();

		m_lastGameState = eGameState.INVALID;
		m_currentGameState = eGameState.INVALID;

		m_character = null;

		m_distance = 0;
		m_distanceLastReset = 0;
		m_distanceOnEnterRoom = 0;
		m_levelCoinCount = 0;

		m_isInTransformRoom = false;
		m_lastTimeScale = Time.timeScale;

		// m_enteredRoomCount still holds the previous run's count here. For example, a saved total
		// of 40 plus 7 rooms gives 47 for the leaderboard. The single-run best changes only when 7
		// beats it, and only then are room achievements checked.
		int totalRoom = PlayerPrefsX.GetInt("data_enter_rooms", 0) + m_enteredRoomCount;
		PlayerPrefsX.SetInt("data_enter_rooms", totalRoom);
		if (PlayerPrefsX.GetInt("data_enter_rooms_single", 0) < m_enteredRoomCount)
		{
            PlayerPrefsX.SetInt("data_enter_rooms_single", m_enteredRoomCount);
			Singleton<AchievementManager> .Instance().CheckEnteredRooms();
		}

		Yodo1SDK.UpdateScore(Yodo1SDK.LeaderBoardType.TOTAL_ROOMS, totalRoom);

		revivedUseCoinOrAD = false;

		m_isUseRandomBGM = true;

		// StartLoading and StopLoading notify these subjects instead of calling the UI directly,
		// so these handlers are what create and destroy the UILoading screen.
		m_loadingSubject = SingletonBehaviour<SubjectManager>.Instance().GetSubject<LoadingSubject>();
		m_loadingSubject.OnNotify += () => {
			SingletonBehaviour<UIManager>.Instance().LoadUI("UILoading");
		};
		m_loadingCompletedSubject = SingletonBehaviour<SubjectManager>.Instance().GetSubject<LoadingCompletedSubject>();
		m_loadingCompletedSubject.OnNotify += () => {
			SingletonBehaviour<UIManager>.Instance().DestroyUI("UILoading");
		};
		m_loadingMuteCount = 0;
		m_scoreChangedSubject = SingletonBehaviour<SubjectManager>.Instance().GetSubject<ScoreChangedSubject>();


		// Called with no arguments, this sets Time.timeScale and the music pitch back to 1. That
		// clears any speed-up or slow motion left from the last run.
		SetGameSpeedUp();

		HideScientistMessageForRewindTutorial();

		return true;
	}

	/// <summary>
	/// Clamped at zero, so a negative count can never drive the total below zero.
	/// </summary>
	public void AddLevelCoinCount(int count) {
		m_levelCoinCount += count;
		if (m_levelCoinCount < 0) {
			m_levelCoinCount = 0;
		}
	}

	/// <summary>
	/// Reads the in-game gold count from Helper, not the m_levelCoinCount field that
	/// AddLevelCoinCount changes.
	/// </summary>
	public int GetLevelCoinCount() {
		return Helper.GetGoldCoinsInGame();
	}

	/// <summary>
	/// Rolls coins back to what CoinsInGame recorded when EnterRoom began. A tutorial revive uses
	/// this to undo coins picked up in the failed room.
	/// </summary>
	public void ResetCoinsEnterRoom(){
		CoinsInGame cic = Singleton<CoinsInGame> .Instance();
		if( cic != null){
			cic.ResetCoinsToEnterRoom();
		}
	}

	// 重置当前局为进房间状态
	public void ResetScoresEnterRoom() {
		// Also moves the last-reset mark to the room-entry score, so later ResetScoresLastReset
		// calls return here too. AddScores(0) only re-sends the notification and score event.
		m_distance = m_distanceOnEnterRoom;
		m_distanceLastReset = m_distance;
		AddScores(0);
	}

	// 重置当前局为上次重置点
	public void ResetScoresLastReset() {
		m_distance = m_distanceLastReset;
		AddScores(0);
	}

	// 用这个函数加减距离
	public void AddScores(int distance) {
		// Every change to the score goes through here. The total is clamped at zero, then
		// ScoreChangedSubject observers and a PE_SCORE player event receive the new value.
		m_distance += distance;
		if (m_distance < 0) {
			m_distance = 0;
		}
		m_scoreChangedSubject.Notify();

		PlayerEventParam param = new PlayerEventParam();
		param.pe = RoDPlayerEvent.PE_SCORE;
		param.paramN = m_distance;
		Singleton<PlayerEventMgr>.Instance().SendEvent(param);
	}

	public int GetDistance() {
		return m_distance;
	}

	/// <summary>
	/// The multiplier equals the number of unlocked rooms, plus the AppendMultiple of a
	/// SkillScoreMultiple component if the character has one. It is recalculated whenever a
	/// main-room character is loaded.
	/// </summary>
	private void RefreshScoreMultiple() {
		m_scoreMultiple = Helper.GetRoomManager().GetUnlockedCount();

		if (m_character != null) {
			SkillScoreMultiple skill = m_character.GetComponent<SkillScoreMultiple>();
			if (skill != null) {
				m_scoreMultiple += skill.AppendMultiple;
			}
		}
	}

	public int GetScoreMultiple() {
		return m_scoreMultiple;
	}

	/// <summary>
	/// Scores only while PLAYING and when no room is loading. The character's travel since the last
	/// counted position turns into whole points, and the fraction is kept for later.
	/// </summary>
	private void CalculateDistance() {
		if (m_currentGameState != eGameState.PLAYING) {
			return;
		}

		if (m_character.pauseToLoadingRoom) {
			return;
		}

		// 飞行类角色, 只按y坐标计算分数
		if (m_character != null && !m_character.IsDead()) {
			// A body with horizontal velocity exactly 0 and any vertical velocity is treated as
			// flying, and it scores on the absolute Y value. Every other body scores on X.
			bool flyingCharacter = false;
			Rigidbody2D rigidbody = m_character.CRigidbody;
			if (rigidbody != null && rigidbody.velocity.x.Equals(0f) && !rigidbody.velocity.y.Equals(0f)) {
				flyingCharacter = true;
			}

			float currentPosition = 0f;
			float deltaDistance = 0f;
			if (flyingCharacter) {
				currentPosition = m_character.transform.position.y;

				if (currentPosition < 0f) {
					currentPosition = -currentPosition;
				}

				deltaDistance = currentPosition - m_lastCharacterPositionY;
			} else {
				currentPosition = m_character.transform.position.x;

				deltaDistance = currentPosition - m_lastCharacterPositionX;
			}

			// The distance is taken as absolute, so moving backwards or downwards also earns
			// points.
			if (deltaDistance < 0 ) {
				deltaDistance = -deltaDistance;
			}

			// Nothing counts until the character moves at least a full unit. Example: last X 9.3
			// and current X 10.5 gives delta 1.2. The saved position becomes 10.5, the total goes
			// to 1.2, 1 point is scored and 0.2 is carried. If the next delta is 1.9, the total is
			// 2.1, so 2 points are scored and 0.1 is kept.
			if (deltaDistance >= 1) {		// 按1米来计算距离
				if (flyingCharacter) {
					m_lastCharacterPositionY = currentPosition;
				} else {
					m_lastCharacterPositionX = currentPosition;
				}

				m_deltaCharacterDistance += deltaDistance;

				int scores = (int)m_deltaCharacterDistance;
				m_deltaCharacterDistance -= scores;

				AddScores(scores);
			}
		}
	}

	public void Update() {
		// Before the first state change the camera is held at its saved starting point, so nothing
		// can move it while the session loads.
		if (m_currentGameState == eGameState.INVALID && m_mainCamera) {
			m_mainCamera.transform.position = m_cameraInitPoisition;
		}

		CalculateDistance();
		UpdateAudioListener();
		UpdateRevive();
		UpdateDeathEffect();
	}

	AudioListener m_cameraAudioListener;
	/// <summary>
	/// Keeps exactly one listener on. The camera listens when there is no character, or it is dead
	/// or inactive. Otherwise the character listens, so positional sound follows the player.
	/// </summary>
	private void UpdateAudioListener() {
		if (m_character == null || m_character.IsDead() || !m_character.gameObject.activeInHierarchy) {
			EnableCameraAudioListener(true);
			EnableCharacterAudioListener(false);
		} else {
			EnableCameraAudioListener(false);
			EnableCharacterAudioListener(true);
		}
	}

	/// <summary>
	/// Looks up the main camera's listener the first time and caches it in m_cameraAudioListener.
	/// </summary>
	private void EnableCameraAudioListener(bool enabled) {
		if (m_cameraAudioListener == null) {
			m_cameraAudioListener = Camera.main.GetComponent<AudioListener>();
		}

		m_cameraAudioListener.enabled = enabled;
	}

	private void EnableCharacterAudioListener(bool enabled) {
		if (m_character == null) {
			return;
		}

		AudioListener cAudioListener = m_character.GetComponent<AudioListener>();
		if (cAudioListener != null) {
			cAudioListener.enabled = enabled;
		}
	}

	/// <summary>
	/// lastNormalReviveTime is when the normal revive wait began. startReviveAnimation makes sure
	/// the room's revive animation starts only once during that wait.
	/// </summary>
	private float lastNormalReviveTime;
	private bool startReviveAnimation = false;
	public  bool isActivityGame = false;

	/// <summary>
	/// Each frame this moves the current revive state forward. REVIVE_FOR_NORMAL sets up the next
	/// room, waits 2.5 s, then goes to FINISHED. REVIVE_FOR_TUTORIAL reloads the room and jumps to
	/// FINISHED. FINISHED brings the character back and returns to PLAYING. REVIVE_FOR_SKILL glides
	/// to the room, then reloads. REVIVE_FOR_REAPER reloads at once. REWIND_FOR_TUTORIAL_FINISHED
	/// keeps the character floating at the tail room.
	/// </summary>
	private void UpdateRevive() {
		// Runs only once, because the state moves to WAITING right away. The revived body goes one
		// unit above the next room, and the camera takes that room's Y limits and scroll.
		if (m_currentGameState == eGameState.REVIVE_FOR_NORMAL) {
			m_currentGameState = eGameState.REVIVE_FOR_NORMAL_WAITING;

			GetActiveRoom().OnExitRoom();
			Room nextRoom = GetNextRoom();

			Vector3 newPosition = nextRoom.transform.position + Vector3.up * 1f;
			m_character.transform.position = newPosition;

			lastNormalReviveTime = Time.time;
			startReviveAnimation = false;

			Vector3 minPosition = nextRoom.GetCameraMinPosition();
			Vector3 maxPosition = nextRoom.GetCameraMaxPosition();

			CameraFollow camerafollow = Camera.main.GetComponent<CameraFollow>();
			if (camerafollow != null) {
				camerafollow.SetMinYAndMaxY(minPosition.y, maxPosition.y);
				camerafollow.SetScrollY(nextRoom.GetScrollY());
			}
		}

		// Game time is used here, so the 2.5 s wait is scaled by Time.timeScale. The WAITING
		// branch is separate from the else-if chain below, so reaching FINISHED here waits for the
		// next frame before it is handled.
		if (m_currentGameState == eGameState.REVIVE_FOR_NORMAL_WAITING) {
			if (!startReviveAnimation) {
				//使Next房间播放复活动画
				Room nextRoom = GetNextRoom();
				TransformRoom transformRoom = nextRoom.GetComponentInChildren<TransformRoom>();
				if (transformRoom != null) {
					transformRoom.StartReviveAnimation();
					transformRoom.SetStatus(TransformRoom.RoomStatus.Revive);
				}

				startReviveAnimation = true;
				CameraFollow.Shake(CameraFollow.eShakeType.SHAKE_REVIVE);
			}

			if (Time.time > lastNormalReviveTime + 2.5f) {
				Room nextRoom = GetNextRoom();
				TransformRoom transformRoom = nextRoom.GetComponentInChildren<TransformRoom>();
				if (transformRoom != null) {
					transformRoom.PlayReviveVFX();
				}

				m_currentGameState = eGameState.REVIVE_FOR_NORMAL_FINISHED;
			}
		} else if (m_currentGameState == eGameState.REVIVE_FOR_NORMAL_FINISHED) {
			m_currentGameState = eGameState.PLAYING;

			ShowCharacter(true);
			SetCharacterKinematicAndEnableCollider(m_character, false, true);
			m_character.SetState(CharacterBase.eCharacterState.STATE_RUNNING);
			m_character.PlayHappySound();

			if (m_oldCharacter != null) {
				Destroy(m_oldCharacter.gameObject);
				m_oldCharacter = null;
			}

			UIInfo infoUI = SingletonBehaviour<UIManager>.Instance().InfoUI();
			if (infoUI != null) {
				infoUI.EnablePause(true);
			}

		} else if (m_currentGameState == eGameState.REVIVE_FOR_TUTORIAL) {
			// 教学关复活角色到下个房间
			Global.CreateRoomCount -= 2;
			// Lowers the room-creation count by 2 and the entered-room count by 1 before reloading
			// the active room. The tutorial revive restarts the same room, and its character
			// appears one unit above it.
			m_enteredRoomCount--;
			SingletonBehaviour<RoomLoader>.Instance().ReloadActiveRoom();

			Room activeRoom = GetActiveRoom();

			Vector3 newPosition = activeRoom.transform.position + Vector3.up * 1f;
			m_character.transform.position = newPosition;

			ShowCharacter(true);
			
			TransformRoom transformRoom = activeRoom.transform.Find("TransformRoom").GetComponent<TransformRoom>();
			if(transformRoom){
				transformRoom.ShowBlackBG();
			}

			// Links the popup's click to the FINISHED state too, but the line below moves there
			// straight away, so the revive finishes on the next frame whether or not the popup is
			// clicked.
			if (m_uiScientistMessageForRewindTutorial) {
				m_uiScientistMessageForRewindTutorial.OnClick = () => {
					HideScientistMessageForRewindTutorial();
                    m_currentGameState = eGameState.REVIVE_FOR_NORMAL_FINISHED;
				};
			}

			m_currentGameState = eGameState.REVIVE_FOR_NORMAL_FINISHED;
		}


		else if (m_currentGameState == eGameState.REWIND_FOR_TUTORIAL_FINISHED) {
			m_character.SetState(CharacterBase.eCharacterState.STATE_IDLE);
			m_character.SetAnimation("float", true);
			m_character.CRigidbody.velocity = Vector2.zero;

			SetCharacterHeadToPosition(m_character, GetTailRoom().transform.position);
		} else if (m_currentGameState == eGameState.REVIVE_FOR_SKILL) {
			// The revived body glides toward the active room at 20 units per second, and any
			// speed-trail effect follows the camera. Once it is within 0.01 units, the rest of
			// this branch runs one time.
			Vector3 charPos = GetActiveRoom().transform.position;
			if (Vector3.Distance(m_character.transform.position, charPos) > 0.01f) {
				m_character.transform.position = Vector3.MoveTowards(m_character.transform.position, charPos, 20f * Time.deltaTime);
				if (m_speedTrailVFX) {
                    m_speedTrailVFX.transform.position = Camera.main.transform.position;
				}
			} else {
				m_currentGameState = eGameState.PLAYING;

				// 复活角色
				Global.CreateRoomCount -= 2;
				// Same counter adjustment and room reload as the tutorial revive, then the body is
				// placed one unit above the reloaded room.
				m_enteredRoomCount--;
				SingletonBehaviour<RoomLoader>.Instance().ReloadActiveRoom();

				charPos = GetActiveRoom().transform.position;
				m_character.transform.position = charPos + Vector3.up * 1f;

				ShowCharacter(true);
				SetCharacterKinematicAndEnableCollider(m_character, false, true);

				SkillRevive charRevive = m_character.GetComponent<SkillRevive>();
				SkillRevive oldCharRevive = m_oldCharacter == null ? null : m_oldCharacter.GetComponent<SkillRevive>();
				// A revive skill carries over only if the old body's SkillRevive was still
				// reviving. Otherwise the character just starts running again.
				if (charRevive && oldCharRevive && oldCharRevive.IsReveving()) {
					m_character.SetState(CharacterBase.eCharacterState.STATE_REVIVE);
					charRevive.RewindFinish();

					// An extra revive from the old body is spent by clearing the flag on the new
					// one. Otherwise the new body's normal revive is marked as used.
					if (oldCharRevive.m_extraRevive) {
						charRevive.m_extraRevive = false;
					} else {
						charRevive.SetUsed();
					}

					UIInfo infoUI = SingletonBehaviour<UIManager>.Instance().InfoUI();
					if (infoUI != null) {
						infoUI.EnablePause(true);
					}
				} else {
					m_character.SetState(CharacterBase.eCharacterState.STATE_RUNNING);
				}

				if (m_speedTrailVFX) {
					Destroy(m_speedTrailVFX, 1f);
					m_speedTrailVFX.GetComponent<ParticleSystem>().Stop();
                    m_speedTrailVFX = null;
				}

				if (m_oldCharacter != null) {
					Destroy(m_oldCharacter.gameObject);
					m_oldCharacter = null;
				}

				RoomBase r = (RoomBase)GetActiveRoom();
				if( r ){
					r.ResetParallaxMove();
				}
			}
		} else if (m_currentGameState == eGameState.REVIVE_FOR_REAPER) {
			// The reaper revive happens at once: it changes to PLAYING, reloads the active room,
			// and places the character 3.2 units right of the room's origin instead of above it.
			Global.CreateRoomCount -= 2;

			m_currentGameState = eGameState.PLAYING;

			m_enteredRoomCount--;
			SingletonBehaviour<RoomLoader>.Instance().ReloadActiveRoom();
			
			Vector3 charPos;
			Room r = SingletonBehaviour<GameController>.Instance().GetActiveRoom();

			RoomBase rr = (RoomBase)GetActiveRoom();
			if( rr ){
				rr.ResetParallaxMove();
			}

			charPos = r.transform.position + Vector3.right * 3.2f;
			m_character.transform.position = charPos ;

			ShowCharacter(true);
			SetCharacterKinematicAndEnableCollider(m_character, false, true);

			// This reads m_oldCharacter with no null check, unlike the revive check a few lines
			// below it.
			Skill72ChangeFake skillChange = m_oldCharacter.GetComponent<Skill72ChangeFake>();
			if (skillChange) {
				skillChange.TransferFakeSign(m_character);
			}

			SkillRevive charRevive = m_character.GetComponent<SkillRevive>();
			if (charRevive) {
				m_character.SetState(CharacterBase.eCharacterState.STATE_REVIVE);
				charRevive.RewindFinish();

				SkillRevive oldCharRevive = m_oldCharacter == null ? null : m_oldCharacter.GetComponent<SkillRevive>();
				if (charRevive && oldCharRevive && oldCharRevive.IsReveving() && oldCharRevive.m_currentRatio > 0f) {
					// The -= lowers the old body's ratio in place, and the Max keeps the new ratio
					// from going below the base revive ratio. Example: old 0.8, attenuation 0.2
					// and base 0.3 gives 0.6. A second reaper revive would start from that lower
					// value.
					charRevive.m_currentRatio = Mathf.Max(oldCharRevive.m_currentRatio -= oldCharRevive.m_attenuationRatio, charRevive.m_reviveRatio);
				}
			}

			if (m_oldCharacter != null) {
				Destroy(m_oldCharacter.gameObject);
				m_oldCharacter = null;
			}
		}
	}

	/// <summary>
	/// Applies the slow motion chosen by StartCharacterDyingEffect in two phases: a delay, then a
	/// slowdown for a set length. Both phases stop while PAUSE has time frozen.
	/// </summary>
	private void UpdateDeathEffect() {
		if (_slowmo && m_currentGameState != eGameState.PAUSE) {
			// The delay is counted in unscaled time, so any speed-up or slowdown in place does not
			// stretch it. Time.timeScale is multiplied by slowmoRatio only when the delay runs out
			// and both length and ratio are positive.
			if (_deathEffectParams.slowmoDelay > 0) {
				if (_slowmodelayTimer > 0) {
					_slowmodelayTimer -= Time.unscaledDeltaTime;
					if (!(_slowmodelayTimer > 0)) {
						// slowmodelayTimer reach zero
						if (_deathEffectParams.slowmoLength > 0 && _deathEffectParams.slowmoRatio > 0) {
							Time.timeScale *= _deathEffectParams.slowmoRatio;
							_slowmolengthTimer = _deathEffectParams.slowmoLength;
						}
					}
				}
			} else {
				// With no delay, the slowdown is applied on the first update. Setting the delay
				// timer to -1 keeps this branch from applying it again on later frames.
				if (_slowmodelayTimer == 0) {

					// no delay: slow down once, the delay timer then marked as passed
					if (_deathEffectParams.slowmoLength > 0 && _deathEffectParams.slowmoRatio > 0) {
						Time.timeScale *= _deathEffectParams.slowmoRatio;
						_slowmolengthTimer = _deathEffectParams.slowmoLength;
						Debug.Log("GameController, Update-2, Set Time Scale: " + Time.timeScale);
					}
					_slowmodelayTimer = -1f;
				}
			}

			// Runs only after the delay has passed. Dividing deltaTime by timeScale turns it back
			// into real time. Example: a ratio of 0.25 and a length of 2 make about 2 real seconds
			// of quarter-speed play.
			if (_deathEffectParams.slowmoLength > 0 && !(_slowmodelayTimer > 0) && _slowmolengthTimer > 0) {
				_slowmolengthTimer -= Time.deltaTime / Time.timeScale;
				if (!(_slowmolengthTimer > 0)) {

					// slowmolengthTimer reach zero
					if (_deathEffectParams.slowmoRatio > 0) {
						Time.timeScale /= _deathEffectParams.slowmoRatio;
					}

					_slowmo = false;
					// After the ratio is divided back out, SetGameSpeedUp() sets the scale to a
					// flat 1 and the pitch to 1. Any room speed-up therefore stays off until the
					// next room or revive sets it again.
					SetGameSpeedUp();
				}
			}
		}
	}

	// 保持设计分辨率960x640,防止出现48场景变小
	private int scaleWidth = 0;
	/// <summary>
	/// The fitted resolution is worked out once while both values are zero. A screen that is not
	/// smaller than the result leaves them at zero, and then SetResolution is never called.
	/// </summary>
	private int scaleHeight = 0;
	public void SetDesignContentScale() {
		// Keeps the 640 height when the screen is wider than 3:2, or the 960 width when it is
		// narrower. Example: a 2436×1125 screen has ratio 2.165, so width = ceil(640 × 2.165) =
		// 1386. Then 1386/2436 < 1, so 1386×640 is saved.
		if (scaleWidth==0 && scaleHeight == 0)
		{
			// 注意屏幕旋转时，这里的width会变化，Landscape时是宽，Portrait时是高。这里这个判断就是特意这样判断从而完成变化时重新获取屏幕比例的。
			// Landscape <==> Portrait -- need resize scale
			int screenWidth = Screen.currentResolution.width;
			int screenHeight = Screen.currentResolution.height;
			
			int designWidth = 960;
			int designheight = 640;
			
			float desginRatio = (float) designWidth / (float) designheight;
			float screenRatio = (float) screenWidth / (float) screenHeight;
			if (desginRatio < screenRatio) {
				designWidth = (int)(Mathf.CeilToInt(designheight * screenRatio));
			}else if(desginRatio > screenRatio){
				designheight = (int)(Mathf.FloorToInt(designWidth/screenRatio));
			}
			
			float videoScale = (float) designWidth / screenWidth;
			if (videoScale < 1) {
				scaleWidth = designWidth;
				scaleHeight = designheight;
			}
		}

		// Moves the width by one pixel to the other parity before every SetResolution call. The
		// saved width flips between the two values on each call, for example 1386 becomes 1387 and
		// then 1386 again.
		if (scaleWidth > 0 && scaleHeight > 0)
		{
			if (scaleWidth % 2 == 0) {
				scaleWidth += 1;
			}else{
				scaleWidth -= 1;
			}
		Screen.SetResolution(scaleWidth, scaleHeight, true);
	}
	}

	/// <summary>
	/// The first launch with the tutorial on shows the comic, and its completion callback comes
	/// back here. Otherwise it shows the intro and loading screens and loads room assets, and
	/// GameBegin runs when they are ready.
	/// </summary>
	public void Begin() {
		Singleton<AchievementManager>.Instance().Init();

		// The comic is marked finished before Begin is called again, so the second pass takes the
		// normal branch and cannot loop.
		if (SingletonBehaviour<TutorialManager>.Instance().IsActive() == true
			&& SingletonBehaviour<TutorialManager>.Instance().IsTutorialFinished(TutorialManager.eEventSequence.COMIC_STRIP) == false) {
			GameObject ui = SingletonBehaviour<UIManager>.Instance().LoadUI("UIComic");
			if (ui) {
				UIComic uiComic = ui.GetComponent<UIComic>();
				if (uiComic) {
					uiComic.onComplete = OnComicComplete;
				}
			}
		} else {
			SingletonBehaviour<UIManager>.Instance().LoadUI("UI/UIIntroScreen");
			SingletonBehaviour<UIManager>.Instance().LoadUI("UI/UILoading");

			SingletonBehaviour<RoomLoader>.Instance().LoadRoomAssets(() => {
				GameBegin();
			});
		}
	}

	private void OnComicComplete() {
		SingletonBehaviour<TutorialManager>.Instance().SetTutorialFinished(TutorialManager.eEventSequence.COMIC_STRIP, true);

		Begin();
	}

	/// <summary>
	/// Fits the resolution, loads the main menus and starts the async main-room load, whose
	/// callback is OnLoadMainRoomComplete. It then clears the run's coins and stops the camera's
	/// audio source.
	/// </summary>
	private void GameBegin() {
		SetDesignContentScale();

		SingletonBehaviour<UIManager>.Instance().LoadUI("UIMain");
		SingletonBehaviour<UIManager>.Instance().LoadUI("UIInfo");
		SingletonBehaviour<UIManager>.Instance().LoadUI("UILoading");

		SingletonBehaviour<RoomLoader>.Instance().LoadMainRoomAsync(OnLoadMainRoomComplete);

		Helper.ResetCoinsInGame();

		InitAudio();
	}

	private void InitAudio(){
		Camera cam = Camera.main;
		if( cam ){
			AudioSource source = cam.GetComponent<AudioSource>();
			if(source != null){
				source.clip = null;
				source.Stop();
			}
		}
	}

	/// <summary>
	/// Called once the main room is loaded. It makes it the active and entered room, spawns the
	/// last chosen character (or a random available one when the saved index is 0), and sets INIT.
	/// It then starts the main music, fires the load events, and loads the first room ahead of
	/// time.
	/// </summary>
	private void OnLoadMainRoomComplete() {
		MainRoom mainRoom = SingletonBehaviour<RoomLoader>.Instance().GetMainRoom();

		mainRoom.m_charsScroll.ScrollMoveIn();

		SingletonBehaviour<RoomLoader>.Instance().SetActiveRoom(mainRoom);

		SingletonBehaviour<RoomLoader>.Instance().AddEnteredRoom(mainRoom);

		SetCameraFollow();

		int charId = CharacterManager.LastSelectedCharIndex;
		if (charId == 0) {
			charId = Singleton<CharacterManager>.Instance().GetRandomAvailableCharacter().m_index;
		}

		LoadCharacterInMainRoom(false, charId);

		SetGameState(eGameState.INIT);


		PlaySound(cfgSounds.SoundID.BGM_MAIN, true, 0);


		if(null != onRoomLoadStart){
			onRoomLoadStart();
		}

		// 触发事件
		if (EventMainroomLoaded != null) {
			EventMainroomLoaded();
		}

		if(null != onRoomLoadOver){
			onRoomLoadOver();
		}


		// 预加载第一间房间 | load first room
		SingletonBehaviour<RoomLoader>.Instance().LoadNextRoom(1);
		// Cleared here rather than in Init, because Init needs the previous run's count for its
		// statistics.
		m_enteredRoomCount = 0;
	}

	/// <summary>
	/// Ends the current run in order: it stops the room coroutine, destroys both character bodies,
	/// clears camera effects, caches, rooms and every UI, and resets the room loader. Once assets
	/// reload, Init and GameBegin build a new session in the main room.
	/// </summary>
	public void PlayAgain() {
		Global.PassRoomCount = 0;

		// The coroutine is stopped by name, which only works because OnEnterRoom started EnterRoom
		// by name too.
		StopCoroutine("EnterRoom");
		CancelInvoke("SyncEnterActionZone");

        if (m_character && m_character.GetComponent<Skill72ChangeFake>() != null)
        {
            m_character.GetComponent<Skill72ChangeFake>().OnDie();
        }
		if (m_character) {
			Destroy(m_character.gameObject);
		}
		m_character = null;
		if (m_oldCharacter) {
			Destroy(m_oldCharacter.gameObject);
		}
		m_oldCharacter = null;

		EndCameraVfx();

		CameraFollow cf = Camera.main.GetComponent<CameraFollow>();
		if (cf != null) {
			cf.ResetShake();
		}

		SingletonBehaviour<RoomLoader>.Instance().DeleteAllCache();
		Singleton<RoomManager>.Instance().RefreshCurRooms();

		SingletonBehaviour<UIManager>.Instance().DestroyAllUI();
		SingletonBehaviour<RoomLoader>.Instance().DestroyLoadedRoom();
		SingletonBehaviour<RoomLoader>.Instance().DestroyMainRoom();
		SingletonBehaviour<RoomLoader>.Instance().Init();

		SingletonBehaviour<RoomLoader>.Instance().LoadRoomAssets(() => {
			LeaveBatterySaving();
			Init();
			
			GameBegin();
			
			SingletonBehaviour<RoomLoader>.Instance().GetMainRoom().OnBackToRoom();
			SingletonBehaviour<RoomLoader>.Instance().GetMainRoom().ShowCake();
		});

		if (AudioListener.pause) {
			AudioListener.pause = false;
		}

		Global.VideoRecording = false;
		ReplayKitROD.StopRecording();
		ReplayKitROD.Discard();
	}

	/// <summary>
	/// Spawns the selected character while the current one plays its select-out state, then opens
	/// the capsule-bottom Spine animation if that object exists.
	/// </summary>
	private void FallInMainCapsule() {
		LoadCharacterInMainRoom(true);

		GameObject capsuleBottom = GameObject.Find("CapsuleBottom");
		if (capsuleBottom != null) {
			Spine.Unity.SkeletonAnimation cbAni = capsuleBottom.GetComponent<Spine.Unity.SkeletonAnimation>();
			if (cbAni != null) {
				cbAni.state.SetAnimation(0, "capsule_open", false);
			}
		}
	}

	/// <summary>
	/// A charid above 0 overrides the selected character. An existing character is either sent to
	/// STATE_SELECTOUT and kept, or destroyed. The new one is pushed down with a force of 1000.
	/// After that, the distance baseline and score multiplier are reset, and listeners receive the
	/// character info, which may be null.
	/// </summary>
	public void LoadCharacterInMainRoom(bool DontDestroyOldCharacter = false, int charid = 0) {
		int characterId = Singleton<CharacterManager>.Instance().GetSelectedCharacter();
		if (charid>0) {
			characterId = charid;
		}
		
		string characterResourcePath =Singleton<CharacterManager>.Instance().GetCharacterResourcePathPrefix();
		CharacterManager.CharacterInfo charInfo = Singleton<CharacterManager>.Instance().GetCharacterInfo(characterId);
		if (charInfo != null) {
			characterResourcePath +=  charInfo.m_prefabName;
		}

		Vector3 characterSpawnPosition = SingletonBehaviour<RoomLoader>.Instance().GetMainRoom().GetCharacterSpawnPosition();
		GameObject characterGameObject = Instantiate(Resources.Load(characterResourcePath), characterSpawnPosition, Quaternion.identity) as GameObject;
		if (characterGameObject) {
			if (m_character != null) {
				if (DontDestroyOldCharacter) {
					m_character.SetState(CharacterBase.eCharacterState.STATE_SELECTOUT);
				} else {
					Destroy(m_character.gameObject);
				}
			}
			
			m_character = characterGameObject.GetComponent<CharacterBase>();
			m_character.InitCharacter(characterId);
			m_character.SetState(CharacterBase.eCharacterState.STATE_INIT);

			Rigidbody2D rb = characterGameObject.GetComponent<Rigidbody2D>();
			if (rb) {
				rb.AddForce(Vector2.down * 1000f);
			}
		}

		// Resets the scoring baseline to the spawn point, so moving from the old character's
		// position does not count as distance.
		m_lastCharacterPositionX = m_character.transform.position.x;
		m_deltaCharacterDistance = 0f;

		RefreshScoreMultiple();

		if (OnLoadCharacterInMainRoom != null) {
			OnLoadCharacterInMainRoom(charInfo);
		}
	}

	public void DestroyCharacterInMainRoom() {
		Destroy(m_character.gameObject);
	}

	/// <summary>
	/// Adds a CameraFollow if the main camera has none, points it at the current character, and
	/// applies the active room's camera Y limits and scroll. It then sets the offset, using
	/// positive infinity as the last argument.
	/// </summary>
	public void SetCameraFollow(float offsetX = 0.125f, float offsetY = 0f, float smoothXTime = 0.2f, float smoothYTime = 0.2f) {
		Camera kCamera = Camera.main;
		if (kCamera) {
			CameraFollow cameraFollow = kCamera.gameObject.GetComponent<CameraFollow>();
			if (cameraFollow == null) {
				cameraFollow = kCamera.gameObject.AddComponent<CameraFollow>();
			}
			
			if (cameraFollow) {
				cameraFollow.SetSmoothTime(smoothXTime, smoothYTime);

				CharacterBase kCharacter = GetCharacter();
				if (kCharacter) {
					cameraFollow.m_trackTarget = kCharacter.transform;
				}

				Room kRoom = GetActiveRoom();
				if (kRoom)
				{
					Vector3 minPosition = kRoom.GetCameraMinPosition();
					Vector3 maxPosition = kRoom.GetCameraMaxPosition();
					cameraFollow.SetMinYAndMaxY(minPosition.y, maxPosition.y);
					cameraFollow.SetScrollY(kRoom.GetScrollY());
				}

				CameraFollow.SetOffset(offsetX, offsetY, smoothXTime, float.PositiveInfinity);
			}
		}
	}

	/// <summary>
	/// Ignored during COMMON_PAUSE. During the rewind tutorial revive it does nothing, so neither
	/// audio nor time stops.
	/// </summary>
	public void GamePause() {
		if (SingletonBehaviour<GameController>.Instance().GetGameState() == eGameState.COMMON_PAUSE) {
			return;
		}

		// 倒带教学关禁止通过低体验的方式暂停
		if (SingletonBehaviour<GameController>.Instance().GetGameState() != eGameState.REVIVE_FOR_TUTORIAL) {
			// AudioListener.pause stops all listener-routed sound, and moving to PAUSE sets the
			// time scale to 0 in OnGameStateChanged.
			AudioListener.pause = true;
			SetGameState(eGameState.PAUSE);
		}
	}

	/// <summary>
	/// Restores whatever state was current before PAUSE. SetGameState makes this a no-op if nothing
	/// changed.
	/// </summary>
	public void GameResume() {
		AudioListener.pause = false;
		SetGameState(m_lastGameState);
	}

	/// <summary>
	/// When the tutorial is active in a room not yet passed, the death becomes a tutorial revive
	/// instead of a game over. Otherwise it sets GAMEOVER, silences the room, logs the death room
	/// with its difficulty, and drops to 30 fps.
	/// </summary>
	public void GameOver() {
		RoomManager.RoomInfo roomInfo = Singleton<RoomManager>.Instance().GetRoomInfo(GetActiveRoom().GetRoomID());
		if (SingletonBehaviour<TutorialManager>.Instance().IsActive() && roomInfo != null && !roomInfo.IsPassed) {
			ReviveGameForTutorial(roomInfo);

			// This flag is set after ReviveGameForTutorial runs, so the first death in a room goes
			// back to the score at room entry, and later deaths go back to the last reset point.
			if (!roomInfo.IsRevivedTutorial) {
				roomInfo.IsRevivedTutorial = true;
			}
		} else {
			SetGameState(eGameState.GAMEOVER);
			RoomBase curRoom = GetActiveRoom() as RoomBase;
			if( curRoom != null ){
				curRoom.StopAllRoomSounds();
			}

			DifficultyCurve.Data data = SingletonBehaviour<DifficultyCurve>.Instance().Get (SingletonBehaviour<RoomLoader>.Instance ().m_difficultyCurveNextIndex);

			StatisticsAnalytics.CustomEvent("Death_Room_"+ (roomInfo != null ? roomInfo.m_enName : GetActiveRoom().name)+"_"+ data.Difficulty); 

			EnterBatterySaving();
		}
	}

	public void OnCharacterDead() {
	}

	/// <summary>
	/// Turns off the pause button as soon as the death begins, so the player cannot pause in the
	/// middle of the death effect.
	/// </summary>
	public void OnCharacterDeathTrigger() {
		UIInfo infoUI = SingletonBehaviour<UIManager>.Instance().InfoUI();
		if (infoUI != null) {
			infoUI.EnablePause(false);
		}
	}

	/// <summary>
	/// Reads the death-effect settings for the cause and stops if the returned entry is for a
	/// different cause. It arms slow motion or sets speed back to 1, then zooms in on the
	/// character, or on pos when it is given and followCharacter is off.
	/// </summary>
	public void StartCharacterDyingEffect(CharacterBase.eCharacterDeathCause cause, Transform pos = null) {
		GameObject configsCenter = Singleton<GameManager>.Instance().GetConfigsCenter();
		if (configsCenter == null) {
			return;
		}

		cfgDeathEffects deathEffects = configsCenter.GetComponent<cfgDeathEffects>();
		if (deathEffects == null) {
			return;
		}

		cfgDeathEffects.sDeathEffectParams deathEffectParams = deathEffects.GetDeathEffectParams(cause);
		if (deathEffectParams.death != cause) {
			return;
		}

		_deathEffectParams = deathEffectParams;

		// check slowmo
		if (_deathEffectParams.slowmo) {
			// The timers are loaded here, and UpdateDeathEffect counts them down on the following
			// frames.
			_slowmo = true;
			_slowmodelayTimer = _deathEffectParams.slowmoDelay;
			_slowmolengthTimer = _deathEffectParams.slowmoLength;
		} else {
			_slowmo = false;
			SetGameSpeedUp();
		}

		// zoomin
		CameraZoom czoom = Camera.main.GetComponent<CameraZoom>();
		if (czoom) {
			czoom.DoZoomIn = _deathEffectParams.zoomin;
			czoom.ZoomInDelay = _deathEffectParams.zoominDelay;
			czoom.ZoomInLength = _deathEffectParams.zoominLength;
			czoom.ZoomInRatio = _deathEffectParams.zoominRatio;
			czoom.ZoomInSpeed = _deathEffectParams.zoominSpeed;

			czoom.ScreenshotDelay = _deathEffectParams.screenshotDelay;

			if (_deathEffectParams.followCharacter) {
				CharacterBase kCharacter = GetCharacter();
				if (kCharacter != null) {
					czoom.ZoomIn(kCharacter.transform.position);
				}
			} else {
				if (pos != null) {
					czoom.ZoomIn(pos.position);
				} else {
					CharacterBase kCharacter = GetCharacter();
					if (kCharacter != null) {
						czoom.ZoomIn(kCharacter.transform.position);
					}
				}
			}
		}
	}

	public CharacterBase GetCharacter() {
		return m_character;
	}

	/// <summary>
	/// Null and the current character are ignored, so this can only switch to a different, non-null
	/// character.
	/// </summary>
	public void SetCharacter(CharacterBase kCharacter) {
		if (kCharacter != null && kCharacter != m_character) {
			m_character = kCharacter;
		}
	}

	public KAI GetKai() {
		return _kai;
	}

	/// <summary>
	/// Does nothing when the state is unchanged, so m_lastGameState always holds the state before a
	/// real change. PAUSE and COMMON_PAUSE drop to 30 fps. PLAYING goes back to the normal frame
	/// rate.
	/// </summary>
	public void SetGameState(eGameState gameState) {
		if (m_currentGameState != gameState) {
			m_lastGameState = m_currentGameState;
			m_currentGameState = gameState;
			OnGameStateChanged(m_lastGameState, m_currentGameState);

			if (m_currentGameState == eGameState.PAUSE || m_currentGameState == eGameState.COMMON_PAUSE) {
				EnterBatterySaving();
			} else if (m_currentGameState == eGameState.PLAYING) {
				// Picks one of three speed tracks, offset from BGM_SPEED_1A. A new track is not
				// started when resuming from either pause or while random music is turned off.
				int gameBGMRandomCount = UnityEngine.Random.Range(0, 3);
				if (m_isUseRandomBGM && m_lastGameState != eGameState.PAUSE && m_lastGameState != eGameState.COMMON_PAUSE) {
					PlaySound((cfgSounds.SoundID)(cfgSounds.SoundID.BGM_SPEED_1A + gameBGMRandomCount), true, 0);
				}
				LeaveBatterySaving();
			}
		}
	}

	public eGameState GetGameState() {
		return m_currentGameState;
	}

	public eGameState GetLastGameState() {
		return m_lastGameState;
	}

	public eGameState GetCurrentGameState() {
		return m_currentGameState;
	}

	/// <summary>
	/// Runs before the frame rate and music changes in SetGameState. Any mission screen is closed,
	/// then the screen for the new state is shown. GAMEOVER goes to the revive ad when
	/// Global.HasVideoInEndPanel is set, and to OnGameOver when it is not.
	/// </summary>
	private void OnGameStateChanged(eGameState lastGameState, eGameState currentGameState) {
		UIMissions.DestoryPresentScreen();

		if (currentGameState == eGameState.INIT) {
			UIMissions.ShowStartScreen();

			// 触发事件
			Singleton<GameEventMgr>.Instance().SendEvent(GameEvent.GE_RESTART, default(GameEventParam));
		} else if (currentGameState == eGameState.PAUSE) {
			UIMissions.ShowPauseScreen();
			PauseSound();
		} else if (currentGameState == eGameState.GAMEOVER) {
			if (Global.HasVideoInEndPanel) {
				ShowReviveAds();
			} else {
				OnGameOver();
			}
		}

		// start game
		if (lastGameState == eGameState.INIT && currentGameState == eGameState.PLAYING) {
			// INIT→PLAYING is the moment the run starts: the main menu is removed, the camera is
			// set back on the character, and EventGameStart fires.
			SingletonBehaviour<UIManager>.Instance().DestroyUI("UIMain");

			// 保证镜头回归角色, 避免屏幕抖动
			SetCameraFollow();

			if (EventGameStart != null) {
				EventGameStart();
			}
		}

		// 从暂停中恢复
		if (lastGameState == eGameState.PAUSE && currentGameState == eGameState.PLAYING) {
			if (EventGameResume != null) {
				EventGameResume();
			}
		}

		// 根据游戏状态判断是否暂停时间
		if (currentGameState == eGameState.PAUSE) {
			// The game's own time scale, for example a room speed-up of 1.3, is saved before
			// freezing. Leaving PAUSE for any state sets it back and resumes the paused audio
			// sources.
			m_lastTimeScale = Time.timeScale;
			Time.timeScale = 0f;
		} else if (lastGameState == eGameState.PAUSE) {
			Time.timeScale = m_lastTimeScale;
			ResumeSound();
		}
	}

	bool isShowAds = false;
	/// <summary>
	/// While the ad plays, the listener volume is set to 0 and the old volume is kept in
	/// preAdSfxVolume. If no ad is ready, it goes straight to OnGameOver.
	/// </summary>
	public void ShowReviveAds() {
		if (Singleton<ADManager> .Instance().HasVideoAd()) {
			preAdSfxVolume = AudioListener.volume;
			AudioListener.volume = 0;
			isShowAds = true;
			Singleton<ADManager>.Instance().ShowVideoAd(this, OnReviveADDone);
			StatisticsAnalytics.CustomEvent("ReviveScreen_WatchAD");
		} else {
			OnGameOver();
		}
	}
	float preAdSfxVolume = 0.5f;
	/// <summary>
	/// The ad can be shown only once per end panel. The listener volume is set back whether or not
	/// the ad finished, but only a finished ad moves on to OnGameOver. The global music volume
	/// follows the mute setting.
	/// </summary>
	private void OnReviveADDone(bool isFinish) {
		Global.HasVideoInEndPanel = false;
		AudioListener.volume = preAdSfxVolume;
		if (isFinish) {
			Debug.Log("ReviveScreen, show video is success!");
			OnGameOver();
			StatisticsAnalytics.CustomEvent("ReviveScreen_WatchAD_Successful");
			isShowAds = false;
		} else {
			isShowAds = false;
			Debug.LogError("ReviveScreen, show video is fail");
		}

		Singleton<GameManager>.Instance().GetGlobal().GetComponent<AudioSource>().volume = (Global.IsMuteMusic ? 0 : 1);
	}

	/// <summary>
	/// A first death above 100 metres shows the revive screen when the free-gift flag is set, or
	/// the game-over screen when it is not. Any other case reports score, bonus and coin missions,
	/// uses up a trial run, and checks rewards.
	/// </summary>
	public void OnGameOver() {
		if (!revivedUseCoinOrAD && m_distance > 100) {
			UIInfo infoUI = SingletonBehaviour<UIManager>.Instance().GetComponentInChildren<UIInfo>();
			if (TutorialManager.IsGetFreeGift ) {
				SingletonBehaviour<UIManager>.Instance().LoadUI("UIReviveScreen");
				if (infoUI != null) {
					infoUI.ShiftHUDGameRevive();
				}
			} else {
				SingletonBehaviour<UIManager>.Instance().LoadUI("UIGameOver");
				if (infoUI != null) {
					infoUI.ShiftHUDGamePlay();
				}
			}
		} else {
		
			MissionManager.OnEvent(MissionEvent.GetScore, GetDistance());

			CharacterManager.CharacterInfo charInfo = Singleton<CharacterManager>.Instance().GetCharacterInfo(SingletonBehaviour<GameController>.Instance().GetCharacter().GetCharacterID());
			float bonus = charInfo.GetBonusNumber();
			// The bonus is a percentage of the distance. Example: distance 250 with a bonus of 12
			// gives ceil(250 × 0.12) = 30.
			int distance = Mathf.CeilToInt(SingletonBehaviour<GameController>.Instance().GetDistance() * (bonus * 0.01f));
			MissionManager.OnEvent(MissionEvent.GetBonusScore, distance);

			MissionManager.OnEvent(MissionEvent.GetCoinGoldOneRun, Helper.GetGoldInGame());
			MissionManager.OnEvent(MissionEvent.GetCoinSilverOneRun, Helper.GetSliverInGame());
			MissionManager.OnEvent(MissionEvent.GetCoinCopperOneRun, Helper.GetCoinInGame());


			// OnceGame allows one count per run for the trial character. When the remaining trial
			// runs reach 0, the character is locked and the purchase offer is enabled.
			if (charInfo.m_index == Global.TRIAL_CHARID && OnceGame) {
				OnceGame = false;
				Global.TRIAL_CHAR_TIME --;
				if (Global.TRIAL_CHAR_TIME <= 0) {
					Debug.Log("-----------试用结束---------------");
					Singleton<CharacterManager>.Instance().Lock (Global.TRIAL_CHARID);
					Global.TRIAL_SHOW_PURCHASE = true;
					Global.TRIAL_EVENT_EVERY_PLAY_TIMES = 0;
				} 
			}

			UIMissionRewardsScreen.CheckRewards ();
		}

		EndCameraVfx();
	}

	public void OnEnterRoom(Room room) {
		StartCoroutine("EnterRoom", room);
	}

	public bool IsInTransformRoom(){
		return m_isInTransformRoom;
	}

	/// <summary>
	/// Runs on its own time across frames. It saves score and coins at room entry, then handles
	/// room types: a RoomBase pauses scoring while the next room streams in, and a TransformRoom
	/// only goes back to waiting. Tutorial rooms not yet passed end in a COMMON_PAUSE popup.
	/// </summary>
	private IEnumerator EnterRoom(Room room) {
		m_distanceOnEnterRoom = m_distance;
		CoinsInGame cic = Singleton<CoinsInGame> .Instance();
		if( cic != null){
			cic.RecordCoinsOnEnterRoom();
		}

		if (room is RoomBase) {

			// record
			MissionManager.OnEvent(MissionEvent.EnterRoom, room);

			// Pauses CalculateDistance until the room is ready, so the load time does not count as
			// distance.
			m_character.pauseToLoadingRoom = true;
			
			// A character less than 2 units past the room origin is snapped to the origin before
			// the stand pose.
			if (m_character.transform.position.x < room.transform.position.x + 2f) {
				m_character.transform.position = room.transform.position;
			}
			
			m_character.SetAnimation("stand", true);
			
			if (m_character.transform.position.x < room.transform.position.x) {
				m_character.transform.position = room.transform.position;
			}
			
			TransformRoom transformRoom = room.transform.Find("TransformRoom").GetComponent<TransformRoom>();
			transformRoom.SetStatus(TransformRoom.RoomStatus.InRoom);
			m_isInTransformRoom = true;

			SingletonBehaviour<RoomLoader>.Instance().SetActiveRoom(room);
			RoomBase bRoom = (RoomBase)room;
			// The camera moves with 0.25 s smoothing, or 0.2 s on Android. A room may set its own
			// offset, and otherwise the default (0.125, 0) is used.
			float smoothTime = 0.25f;
			if (Application.platform == RuntimePlatform.Android) {
				smoothTime = 0.2f;
			}
			if (bRoom.m_setCameraOffsetOnRoomEnter) {
				SetCameraFollow(bRoom.m_cameraOffsetX, bRoom.m_cameraOffsetY, smoothTime, smoothTime);
			} else {
                SetCameraFollow(0.125f, 0f, smoothTime, smoothTime);
			}
			yield return new WaitForSeconds(0.5f);

			(room as RoomBase).OnEnterRoomLoad();
			m_character.ResetVelocity();


			if (room is TransitionRoom) {
				PlayerEventParam param = new PlayerEventParam();
				param.pe = RoDPlayerEvent.PE_SPEEDUPGAME;
				Singleton<PlayerEventMgr>.Instance().SendEvent(param);
			} else if (room is RewardRoom) {
                // Reward rooms only load the next room. They do not count as entered rooms, do not
                // send room events, and do not change the speed.
                yield return StartCoroutine(SingletonBehaviour<RoomLoader>.Instance().InnerLoadNextRoom(1));
            } else {
				// Only normal rooms add to the room count, send GE_ENTERROOM, and set the game
				// speed and music pitch from their difficulty data.
				m_enteredRoomCount++;

				SingletonBehaviour<RoomOrderLogic>.Instance().OnEnterRoom((RoomBase)room);

				GameEventParam gep = new GameEventParam ();
				gep._nParam = (room.GetRoomID ());
				Singleton<GameEventMgr> .Instance().SendEvent (GameEvent.GE_ENTERROOM, gep);

				RoomManager.RoomInfo roomInfo = Singleton<RoomManager>.Instance().GetRoomInfo(GetActiveRoom().GetRoomID());
				DifficultyCurve.Data data = (room as RoomBase).GetDifficultyCurveData();

				SetGameSpeedUp(data);

				if(roomInfo!= null)
					StatisticsAnalytics.CustomEvent ("Enter_Room_" + roomInfo.m_enName+"_"+ data.Difficulty);

				yield return StartCoroutine(SingletonBehaviour<RoomLoader>.Instance().InnerLoadNextRoom(1));
			}

			// 及时释放资源
			SingletonBehaviour<ResourceManager>.Instance().UnloadUnusedAssets();

			SingletonBehaviour<UIManager> .Instance ().InfoUI ().HideVideoStatus (false);

			// Stays in the room for up to 3 s while the frame rate is below 90% of the average, so
			// play resumes only once the load has settled.
			float recordTime = Time.time;
			while (Time.time - recordTime < 3f && Global.FPS < 0.9f * Global.AVE_FPS) {
				yield return null;
			}

			transformRoom.SetStatus(TransformRoom.RoomStatus.OutRoom);
			m_isInTransformRoom = false;
			// After the room opens, the character waits 0.3 s before scoring starts again and the
			// run animation plays.
			yield return new WaitForSeconds(0.3f);

			if (m_character != null) {
				m_character.pauseToLoadingRoom = false;
			}
			m_character.SetAnimation("run", true);

			room.OnEnterDoorOpen();

		} else if (room is TransformRoom) {
			((TransformRoom)room).SetStatus(TransformRoom.RoomStatus.Wait);
			m_isInTransformRoom = false;
		}
		//教学关进入RoomBase需要跳出UITeachInRoom 入房间出来
		if (room is RoomBase && HasTutorialRevive()) {
		
			// HasTutorialRevive also marks activity rooms as passed, so those rooms show this
			// popup once only.
			SkillGodMode skillGodMode = m_character.GetComponent<SkillGodMode>();
			RoomBase curRoom = (RoomBase)room;
			
			if (curRoom) {
				curRoom.ResetParallaxMove();
				curRoom.StartParallaxMove();
			}
			
			if (skillGodMode == null || (skillGodMode != null && skillGodMode.IsGod == false )) {
				// The popup is skipped only when the active room ID is 11 and the character ID is
				// 111, or when god mode is on. In every other case the game goes to COMMON_PAUSE
				// until HideUITeachInRoom brings it back to PLAYING.
				if (GetActiveRoom().GetRoomID() != 11|| m_character.GetCharacterID() != 111) {
					ShowUITeachInRoom();
					
					if (m_uiTeachInRoom) {
						RoomManager.RoomInfo roomInfo = Singleton<RoomManager>.Instance().GetRoomInfo(GetActiveRoom().GetRoomID());
						if (roomInfo != null) {
							m_uiTeachInRoom.SetMessageKey(roomInfo.TutorialMessageKey);
							m_uiTeachInRoom.SetTeachAnim(roomInfo.TeachAniName);
						}
					}
					
					SetGameState(eGameState.COMMON_PAUSE);
				}
			}
		}
	}

	/// <summary>
	/// Null data changes nothing. With a SkillSpeedUp the room speed gets the skill's acceleration
	/// added, capped at the skill's maximum. Example: 1.2 + 0.3 = 1.5, capped at 1.4 if that is the
	/// maximum.
	/// </summary>
	public void SetGameSpeedUp(DifficultyCurve.Data data){
		if( data == null ){
			return;
		}

		if( SingletonBehaviour<GameController>.Instance().GetCharacter() != null 
			&& SingletonBehaviour<GameController>.Instance().GetCharacter().GetComponent<SkillSpeedUp>() != null ){

			float temp = (data.GameSpeed + SingletonBehaviour<GameController>.Instance().GetCharacter().GetComponent<SkillSpeedUp>(). m_Acceleration) ;
			if( temp > SingletonBehaviour<GameController>.Instance().GetCharacter().GetComponent<SkillSpeedUp>().m_MaxSpeed ){
				temp = SingletonBehaviour<GameController>.Instance().GetCharacter().GetComponent<SkillSpeedUp>().m_MaxSpeed;
			}

			SetGameSpeedUp (temp, data.BackgroundMusicPitch);

		} else {
			SetGameSpeedUp (data.GameSpeed, data.BackgroundMusicPitch);
		}
	}

	/// <summary>
	/// Sets the global time scale directly, which also changes physics and game-time timers. The
	/// music pitch is set only when both the Global and ConfigsCenter objects exist.
	/// </summary>
	private void SetGameSpeedUp(float gameTimeScale = 1f, float backgroundMusicPitch = 1f) {
		Time.timeScale = gameTimeScale;

		GameObject ConfigsCenter = Singleton<GameManager>.Instance().GetConfigsCenter();
		GameObject Global = Singleton<GameManager>.Instance().GetGlobal();

		if (Global && ConfigsCenter) {
			Global.GetComponent<AudioSource>().pitch = backgroundMusicPitch;
		}
	}

	/// <summary>
	/// Entering or leaving an action zone frees rooms that were already passed. Both calls go to
	/// the same loader cleanup.
	/// </summary>
	public void OnEnterActionZone(Room room) {
		SingletonBehaviour<RoomLoader>.Instance().DestroyEnteredRoom();
	}

	public void OnExitActionZone(Room room) {
		SingletonBehaviour<RoomLoader>.Instance().DestroyEnteredRoom();
	}

	public void OnExitRoom(Room room) {
		// Only normal rooms, not transition or reward rooms, report to the room-order logic and
		// count toward the three-room tutorial check. Every exited room is still added to the
		// loader's entered list.
		if ( room is RoomBase && !(room is TransitionRoom) && !(room is RewardRoom)) {
			SingletonBehaviour<RoomOrderLogic>.Instance().OnExitRoom((RoomBase)room);

			CheckToShowTutorialInitRoomsPaused();
        }

		SingletonBehaviour<RoomLoader>.Instance().AddEnteredRoom(room);
	}

	private void CheckToShowTutorialInitRoomsPaused() {
		TutorialManager tfm = SingletonBehaviour<TutorialManager>.Instance();
		if (!tfm) {
			return;
		}

		// Used as a block with early exits and runs its body at most once. The popup shows only
		// when that tutorial step is not finished and the room manager reports that the starting
		// rooms are paused.
		while (true) {
			if (tfm.IsTutorialFinished(TutorialManager.eEventSequence.INIT_ROOMS_PAUSED)) {
				break;
			}

			RoomManager rm = Singleton<RoomManager>.Instance();
			if (rm == null) {
				break;
			}

			if (!rm.IsPausedInitRooms()) {
				break;
			}

			m_isUseRandomBGM = false;
			SetGameState(eGameState.COMMON_PAUSE);

			ShowScientistMessageForRewindTutorial();
			if (m_uiScientistMessageForRewindTutorial) {
				m_uiScientistMessageForRewindTutorial.SetMessageKey("TXT_TUTORIAL_PASSED_3_ROOMS");
				// Clicking hides the popup, goes back to PLAYING, and turns random music back on.
				// Random music is off at that moment, so the current track keeps playing.
				m_uiScientistMessageForRewindTutorial.OnClick = () => {
					HideScientistMessageForRewindTutorial();

					SetGameState(eGameState.PLAYING);
					m_isUseRandomBGM = true;
				};
			}

			// Marked finished right away, before any click, so the popup never shows a second
			// time.
			tfm.SetTutorialFinished(TutorialManager.eEventSequence.INIT_ROOMS_PAUSED, true);

			break;
		}
	}

	public Room GetActiveRoom() {
		return SingletonBehaviour<RoomLoader>.Instance().GetActiveRoom();
	}

	public Room GetNextRoom() {
		return SingletonBehaviour<RoomLoader>.Instance().GetNextRoom();
	}

	public Room GetTailRoom() {
		return SingletonBehaviour<RoomLoader>.Instance().GetTailRoom();
	}

	public void NormalFollow() {
		SetCameraFollow();
	}

	/// <summary>
	/// Sets speed back to 1, clears the loader, sets the difficulty index, and reloads rooms once
	/// the assets are ready.
	/// </summary>
	public void SetDifficulty(int kDifficulty) {
		SetGameSpeedUp();
		SingletonBehaviour<RoomLoader>.Instance().Init();
		SingletonBehaviour<RoomLoader>.Instance().SetDifficultyCurveIndex(kDifficulty);
		if(null != onRoomLoadStart){
			onRoomLoadStart();
		}

		SingletonBehaviour<RoomLoader>.Instance().LoadRoomAssets(() => {
			SingletonBehaviour<RoomLoader>.Instance().Reload();
		});
	}

	/// <summary>
	/// A given room is inserted into the current room list and its prefab name becomes the loader's
	/// next target. Null leaves the target empty.
	/// </summary>
	public void ReloadNextRoomInMainRoom(RoomManager.RoomInfo roomInfo) {
		SetGameSpeedUp();
		SingletonBehaviour<RoomLoader>.Instance().Init();
		if(null != onRoomLoadStart){
			onRoomLoadStart();
		}

        if (roomInfo != null)
        {
            Singleton<RoomManager>.Instance().InsertCurRooms(roomInfo);
        }

		SingletonBehaviour<RoomLoader>.Instance().LoadRoomAssets(() => {
			SingletonBehaviour<RoomLoader>.Instance().nextTargetRoom = (roomInfo != null) ? roomInfo.m_prefabName : string.Empty;
			SingletonBehaviour<RoomLoader>.Instance().Reload();
		});
	}

	public bool isRevivedRun(){
		return revivedUseCoinOrAD;
	}

	public int GetEnteredRoom() {
		return m_enteredRoomCount;
	}

	/// <summary>
	/// Vertical velocity is zeroed first so every jump has the same height. The force is scaled by
	/// mass, so jumpForce works as an acceleration.
	/// </summary>
	public void CharacterJump(Vector2 jumpForce) {
		if (m_character && !m_character.IsNotControl()) {
			Rigidbody2D rb = m_character.GetComponent<Rigidbody2D>();

			if (rb) {
				rb.velocity = new Vector2(rb.velocity.x, 0f);
				rb.AddForce(jumpForce * rb.mass, ForceMode2D.Force);
			}
		}
	}

	#region Sound

	/// <summary>
	/// Plays on the Global object's AudioSource and returns early when the same clip is already
	/// playing, so repeated calls do not restart the music. ignoreListenerVolume keeps it at full
	/// level during the ad mute.
	/// </summary>
	public void PlaySound(cfgSounds.SoundID soundID, bool loop, int priority)  {
		GameObject Global = Singleton<GameManager>.Instance().GetGlobal();
		if (Global != null) {
			AudioSource audioSource = Global.GetComponent<AudioSource>();
			if (audioSource != null) {
				if (audioSource.isPlaying && audioSource.clip == cfgSounds.GetAudioClip(soundID)) {
					return;
				}

				audioSource.outputAudioMixerGroup = null;
				audioSource.clip = cfgSounds.GetAudioClip(soundID);
				audioSource.ignoreListenerVolume = true;
				audioSource.priority = priority;
				audioSource.loop = loop;


				audioSource.Play();
			}
		}
	}

	/// <summary>
	/// Pauses the global music and the camera's audio source. ResumeSound undoes this when PAUSE
	/// ends.
	/// </summary>
	private void PauseSound() {
		GameObject Global = Singleton<GameManager>.Instance().GetGlobal();
		if (Global != null) {
			AudioSource audioSource = Global.GetComponent<AudioSource>();
			if (audioSource != null && audioSource.isPlaying) {
				audioSource.Pause();
			}
		}

		Camera cam = Camera.main;
		if (cam) {
			AudioSource audioSource = cam.GetComponent<AudioSource>();
			if  (audioSource != null && audioSource.isPlaying) {
				audioSource.Pause();
			}
		}
	}

	private void ResumeSound() {
		GameObject Global = Singleton<GameManager>.Instance().GetGlobal();
		if (Global != null) {
			AudioSource audioSource = Global.GetComponent<AudioSource>();
			if (audioSource != null) {
				audioSource.UnPause();
			}
		}

		Camera cam = Camera.main;
		if (cam) {
			AudioSource audioSource = cam.GetComponent<AudioSource>();
			if (audioSource != null && audioSource.isPlaying) {
				audioSource.UnPause();
			}
		}
	}

	#endregion

	#region VFX.

	/// <summary>
	/// Only one camera effect exists at a time. The previous one is destroyed, and the new copy is
	/// parented to the camera at local zero with unit scale.
	/// </summary>
	public void PlayCameraVfx(GameObject vfx) {
		if (vfx == null) {
			return;
		}

		Transform cameraTransform = Camera.main.transform;
		if (cameraTransform) {
			if (m_cameraVfx) {
				Destroy(m_cameraVfx.gameObject);
			}

			GameObject prefab = (GameObject)Instantiate(vfx);
			if (prefab) {
				m_cameraVfx = prefab.transform;
				prefab.transform.SetParent(cameraTransform);
				prefab.transform.localScale = Vector3.one;
				prefab.transform.localPosition = Vector3.zero;
			}
		}
	}

	public void EndCameraVfx() {
		if (m_cameraVfx) {
			Destroy(m_cameraVfx.gameObject);
		}
	}

	#endregion

	public void RecycleBin(GameObject trash) {
		m_hazardGameObjects.Add(trash);
	}

	/// <summary>
	/// Called from Init. It destroys and forgets every object collected through RecycleBin, then
	/// puts the camera back to its starting state.
	/// </summary>
	private void Reset() {
		for (int i = 0; i < m_hazardGameObjects.Count; i++) {
			Destroy(m_hazardGameObjects[i]);
		}
		m_hazardGameObjects.Clear();

		ResetCamera();
	}

	/// <summary>
	/// The starting position is saved the first time the camera is seen, while it is still the zero
	/// vector. A revive passes false so the camera stays where it is.
	/// </summary>
	private void ResetCamera(bool resetPostion = true) {
		m_mainCamera = Camera.main;
		if (m_mainCamera) {
			if (m_cameraInitPoisition == Vector3.zero) {
				m_cameraInitPoisition = m_mainCamera.transform.position;
			}

			CameraZoom cz = m_mainCamera.GetComponent<CameraZoom>();
			if (cz) {
				cz.Reset();
			}

			CameraFollow cf = m_mainCamera.GetComponent<CameraFollow>();
			if (cf) {
				cf.ResetZoom();
				cf.ResetFollowPolicy();
				m_mainCamera.orthographicSize = cf.InitOrthographicSize;
			}

			if (resetPostion) {
				m_mainCamera.transform.position = m_cameraInitPoisition;
			}
		}
	}

	/// <summary>
	/// The current body becomes m_oldCharacter, and a new body of the same character is spawned at
	/// the given point. Returns false if there is no character, no info, or the spawn fails.
	/// Cooldowns are cleared on success.
	/// </summary>
	private bool ReviveCharacter(Vector3 position) {
		m_oldCharacter = m_character;
		m_character = null;

		if (m_oldCharacter == null) {
			Debug.LogError("GameController, ReviveCharacter, m_character is null");
			return false;
		}

		// The _Old suffix tells the parked body apart from the new one in the scene hierarchy.
		m_oldCharacter.name = m_oldCharacter.name + "_Old";

		int characterId = m_oldCharacter.GetCharacterID();
		CharacterManager.CharacterInfo characterInfo = Singleton<CharacterManager>.Instance().GetCharacterInfo(characterId);
		if (characterInfo == null) {
			Debug.LogError("GameController, ReviveCharacter, characterInfo is null");
			return false;
		}

		string characterResourcePath = Singleton<CharacterManager>.Instance().GetCharacterResourcePathPrefix();
		characterResourcePath += characterInfo.m_prefabName;
		GameObject characterGameObject = Instantiate(Resources.Load(characterResourcePath), position, Quaternion.identity) as GameObject;
		if (characterGameObject == null) {
			Debug.LogError("GameController, ReviveCharacter, Instantiated character is null");
			return false;
		}
			
		m_character = characterGameObject.GetComponent<CharacterBase>();
		m_character.InitCharacter(characterId);
		characterInfo.ClearColdDown();

		return true;
	}

	/// <summary>
	/// Kinematic bodies turn interpolation off, and dynamic bodies turn it on. All colliders,
	/// inactive ones included, are switched together.
	/// </summary>
	private void SetCharacterKinematicAndEnableCollider(CharacterBase character, bool isKinematic, bool enableCollider) {
		if (character.CRigidbody) {
			character.CRigidbody.isKinematic = isKinematic;
			if (isKinematic) {
				character.CRigidbody.interpolation = RigidbodyInterpolation2D.None;
			} else {
				character.CRigidbody.interpolation = RigidbodyInterpolation2D.Interpolate;
			}
		}

		Collider2D[] colliders = character.GetComponentsInChildren<Collider2D>(true);
		for (int i = 0; i < colliders.Length; i++) {
			colliders[i].enabled = enableCollider;
		}
	}

	/// <summary>
	/// Hiding puts the character under a new inactive parent, so its own active flag stays on.
	/// Showing takes it out, turns it on, and destroys whatever parent it had.
	/// </summary>
	private void ShowCharacter(bool isShow) {
		if (!isShow) {
			GameObject parentGameObject = new GameObject("CharacterParent");
			if (parentGameObject) {
				parentGameObject.SetActive(false);
				m_character.transform.SetParent(parentGameObject.transform);
			}
		} else {
			Transform parentTransform = m_character.transform.parent;
			m_character.transform.SetParent(null);

			m_character.gameObject.SetActive(true);

			if (parentTransform) {
				Destroy(parentTransform.gameObject);
			}
		}
	}

	/// <summary>
	/// Runs only when the old body's SkillRevive is still reviving and the new body has one too. It
	/// moves any fake-sign state to the new body and plays the revive effect.
	/// </summary>
	private void AddReviveVFX() {
		SkillRevive charRevive = m_character.GetComponent<SkillRevive>();
		SkillRevive oldCharRevive = m_oldCharacter == null ? null : m_oldCharacter.GetComponent<SkillRevive>();
		if (charRevive && oldCharRevive && oldCharRevive.IsReveving()) {
			Skill72ChangeFake skillChange = m_oldCharacter.GetComponent<Skill72ChangeFake>();
			if (skillChange) {
				skillChange.TransferFakeSign(m_character);
			}

			m_character.SetState(CharacterBase.eCharacterState.STATE_REVIVE);
			charRevive.ReviveVfx();
		}
	}

	/// <summary>
	/// Shared setup for every revive. It restarts the music and the room speed, clears slow motion,
	/// spawns a hidden frozen body at the death point, and parks the old body floating at the tail
	/// room. A REVIVE_* state set afterwards decides how the character comes back.
	/// </summary>
	private void ReviveGame() {
		ResetCamera(false);

		GameObject Global = Singleton<GameManager>.Instance().GetGlobal();
		if (Global) {
			AudioSource audioSource = Global.GetComponent<AudioSource>();
			if (audioSource) {
				audioSource.outputAudioMixerGroup = null;
				audioSource.Play();
			}
		}

		RoomBase curCity = GetActiveRoom() as RoomBase;
		if (curCity) {
			DifficultyCurve.Data data = curCity.GetDifficultyCurveData();
			SetGameSpeedUp(data);
		}

		// Remove Revive Effect if Exists
		if( TriggerToAddVFXR.VFXParent ){
			Destroy(TriggerToAddVFXR.VFXParent);
		}

		_slowmo = false;

		// m_character changes here. After this call it is the new hidden body, and m_oldCharacter
		// is the dead one.
		ReviveCharacter(m_character.DiedPosition);
		ShowCharacter(false);
		SetCharacterKinematicAndEnableCollider(m_character, true, false);

		m_oldCharacter.gameObject.SetActive(false);
		m_oldCharacter.transform.rotation = Quaternion.identity;
		m_oldCharacter.transform.localScale = m_character.transform.localScale;
		m_oldCharacter.transform.position = GetTailRoom().transform.position;
		m_oldCharacter.SetState(CharacterBase.eCharacterState.STATE_IDLE);
		m_oldCharacter.SetAnimation("float", true);
		SetCharacterKinematicAndEnableCollider(m_oldCharacter, true, false);

		SetCameraFollow();
		CameraFollow.SetOffset(0.5f, 0.5f, 0.15f);

		PlayerEventParam param = new PlayerEventParam();
		param.pe = RoDPlayerEvent.PE_REVIVEGAME;
		Singleton<PlayerEventMgr>.Instance().SendEvent(param);
		LeaveBatterySaving();
		SingletonBehaviour<UIManager>.Instance().InfoUI().ShowLetterBox();
	}

	/// <summary>
	/// UpdateRevive takes over on the next frame and places the character in the next room.
	/// </summary>
	public void ReviveGameForNormal() {
		ReviveGame();

		SetGameState(eGameState.REVIVE_FOR_NORMAL);
	}

	/// <summary>
	/// A tutorial room that is not passed gets a tutorial revive instead. Otherwise the revive
	/// waits for the ghost effect's particle length, then the body is shown and glides in under
	/// REVIVE_FOR_SKILL.
	/// </summary>
	public void ReviveGameForSkill() {
		if (SingletonBehaviour<TutorialManager>.Instance().IsActive() == true) {
			RoomManager.RoomInfo roomInfo = Singleton<RoomManager>.Instance().GetRoomInfo(GetActiveRoom().GetRoomID());
			if (roomInfo != null && !roomInfo.IsPassed) {
				ReviveGameForTutorial(roomInfo);

				if (!roomInfo.IsRevivedTutorial) {
					roomInfo.IsRevivedTutorial = true;
				}

				return;
			}
		}

		float vfxLength = 0f;
		GameObject vfx = Helper.LoadVFX("VFX/ghost_vfx", m_character.DiedPosition);
		if (vfx) {
			vfxLength = Helper.ParticleSystemLength(vfx.transform);
		}

		
		StartCoroutine(DelayToInvoke.DelayToInvokeDo(
			delegate {
				ReviveGame();
				ShowCharacter(true);
				AddReviveVFX();

				SetGameState(eGameState.REVIVE_FOR_SKILL);
			}
		, vfxLength));
		

		SingletonBehaviour<UIManager>.Instance().InfoUI().ShowLetterBox();
	}

	/// <summary>
	/// True while the tutorial is on and the active room is not passed. As a side effect it marks
	/// activity rooms as passed.
	/// </summary>
	public bool HasTutorialRevive(){
		if (SingletonBehaviour<TutorialManager>.Instance().IsActive() == true) {
			RoomManager.RoomInfo roomInfo = Singleton<RoomManager>.Instance().GetRoomInfo(GetActiveRoom().GetRoomID());
			if (roomInfo != null && !roomInfo.IsPassed) {
				if (roomInfo.isActivity) {
					roomInfo.IsPassed = true;
				}
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Follows the same tutorial redirect as the skill revive. Otherwise it revives at once and
	/// moves to REVIVE_FOR_REAPER.
	/// </summary>
	public void ReviveGameForReaper() {
		if (SingletonBehaviour<TutorialManager>.Instance().IsActive() == true) {
			RoomManager.RoomInfo roomInfo = Singleton<RoomManager>.Instance().GetRoomInfo(GetActiveRoom().GetRoomID());
			if (roomInfo != null && !roomInfo.IsPassed) {
				ReviveGameForTutorial(roomInfo);

				if (!roomInfo.IsRevivedTutorial) {
					roomInfo.IsRevivedTutorial = true;
				}

				return;
			}
		}

		ReviveGame();
		AddReviveVFX();

		SetGameState(eGameState.REVIVE_FOR_REAPER);
		SingletonBehaviour<UIManager>.Instance().InfoUI().ShowLetterBox();
	}

	/// <summary>
	/// Rolls coins back to room entry, then revives. The first death in a room sets the score back
	/// to room entry, and later deaths set it back to the last reset point.
	/// </summary>
	public void ReviveGameForTutorial(RoomManager.RoomInfo roomInfo) {
		SortingLayerName.ResetSortingLayerNameParallax();

		ResetCoinsEnterRoom();
		ReviveGame();

		SetGameState(eGameState.REVIVE_FOR_TUTORIAL);

		if (roomInfo.IsRevivedTutorial) {
			ResetScoresLastReset();
		} else {
			ResetScoresEnterRoom();
		}
		SingletonBehaviour<UIManager>.Instance().InfoUI().ShowLetterBox();
	}

	/// <summary>
	/// The popup is created only once and reused. Showing it lowers the frame rate to 30.
	/// </summary>
	private void ShowScientistMessageForRewindTutorial() {
		EnterBatterySaving();

		if (m_uiScientistMessageForRewindTutorial == null) {
			m_uiScientistMessageForRewindTutorial = SingletonBehaviour<UIManager>.Instance().CreateUIPopup<UIScientistBottomMessage>("UIScientistBottomMessageBlackBG");
		}
	}

	private void HideScientistMessageForRewindTutorial() {
		if (m_uiScientistMessageForRewindTutorial) {
			SingletonBehaviour<UIManager>.Instance().DestroyUI(m_uiScientistMessageForRewindTutorial.gameObject, true);
		}

		LeaveBatterySaving();
	}

	/// <summary>
	/// The popup is created once and reused. The frame rate drops to 30 while it is on screen.
	/// </summary>
	private void ShowUITeachInRoom() {
		EnterBatterySaving();

		if (m_uiTeachInRoom == null) {
			m_uiTeachInRoom = SingletonBehaviour<UIManager>.Instance().CreateUIPopup<UITeachInRoom>("UITeachInRoom");
		}

		TutorialChecker.OnUITeachInRoomShow();
	}

	/// <summary>
	/// Closes the popup, brings the frame rate back, and resumes play when the game is in
	/// COMMON_PAUSE.
	/// </summary>
	public void HideUITeachInRoom() {
		if (m_uiTeachInRoom) {
			SingletonBehaviour<UIManager>.Instance().DestroyUI(m_uiTeachInRoom.gameObject, true);
		}

		LeaveBatterySaving();
		// 把COMMON_PAUSE改为PLAYING, 游戏状态切换机制为游戏结束以及通用暂停游戏后不能直接切换状态为PLAYING
		if (m_currentGameState == eGameState.COMMON_PAUSE) {
			// Changing from COMMON_PAUSE to PLAYING is how play continues after a tutorial popup.
			// GameResume does not handle this.
			SetGameState(eGameState.PLAYING);
		}
	}

	/// <summary>
	/// Moves the character so its hat, not its pivot, lands on the position. Example: pivot (0,0)
	/// and hat (0.2,1.5) give an offset of (-0.2,-1.5), so target (10,5) puts the pivot at
	/// (9.8,3.5).
	/// </summary>
	private void SetCharacterHeadToPosition(CharacterBase character, Vector3 position) {
		if (character == null) {
			return;
		}

		Vector2 charHatPosition = character.GetHatPosition();
		float deltaX = character.transform.position.x - charHatPosition.x;
		float deltaY = character.transform.position.y - charHatPosition.y;

		Vector3 newPosition = position;
		newPosition.x += deltaX;
		newPosition.y += deltaY;

		character.transform.position = newPosition;
	}

	/// <summary>
	/// The first caller shows UILoading through the loading subject. The counter goes up only after
	/// the UI is found, so a call that returns null needs no matching StopLoading.
	/// </summary>
	public UILoading StartLoading() {
		if (m_loadingMuteCount <= 0) {
			m_loadingSubject.Notify();
		}

		GameObject uiLoading = SingletonBehaviour<UIManager>.Instance().FindUI("UILoading");
		if (uiLoading == null) {
			Debug.LogError("GameController, StartLoading, Loaded UILoading is null");
			return null;
		}

		UILoading ui = uiLoading.GetComponent<UILoading>();
		if (ui == null) {
			Debug.LogError("GameController, StartLoading, UILoading is null");
			return null;
		}

		m_loadingMuteCount++;

		return ui;
	}

	/// <summary>
	/// The completed subject hides UILoading only when the last StopLoading brings the counter to
	/// zero or below.
	/// </summary>
	public void StopLoading() {
		m_loadingMuteCount--;

		if (m_loadingMuteCount <= 0) {
			m_loadingCompletedSubject.Notify();
		}
	}

	/// <summary>
	/// Sets the target frame rate to 30 during pauses, game over and tutorial popups.
	/// </summary>
	public static void EnterBatterySaving() {
		Main.SetApplicationTargetFrameRate(30);
	}

	/// <summary>
	/// Brings the frame rate back to 60, or 30 when the app is in battery-saving mode.
	/// </summary>
	public static void LeaveBatterySaving() {
		Main.SetApplicationTargetFrameRate(Main.IsBatterySaving ? 30 : 60);
	}
}
