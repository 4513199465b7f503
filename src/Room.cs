using UnityEngine;
using UnityEngine.EventSystems;

// 所有房间的基类(主房间, 门, 关卡房间)
// The run's triggers (TriggerEnterRoom, TriggerEnterActionZone, TriggerExitActionZone, TriggerExitRoom,
// DeadLineTrigger) report here, and the room passes them on to GameController.
// The active room also receives the player's touches: pressed -> OnTouch, held -> OnHold, released -> OnRelease.
public class Room : MonoBehaviour
{
    [SerializeField]
    protected int m_roomID = 0;

    // 下一个房间的起点 (room prefab child); without it the next room starts where this one stands
    [SerializeField]
    protected Transform m_nextRoomPosition;

    // 摄像机限制 (room prefab children)
    [SerializeField]
    protected Transform m_cameraMinPosition;
    [SerializeField]
    protected Transform m_cameraMaxPosition;

    // 竖直滚动的房间 (falling rooms): the camera follows the character in y
    [SerializeField]
    protected bool m_scrollY = false;

    // 房间音乐
    [SerializeField]
    protected AudioSource m_musicSource;
    private AudioClip m_originMusic;

    protected virtual void Awake()
    {
        if (m_musicSource == null)
        {
            m_musicSource = GetComponent<AudioSource>();
        }
        if (m_musicSource != null)
        {
            m_originMusic = m_musicSource.clip;
        }
    }

    #region id and layout

    public virtual int GetRoomID()
    {
        return m_roomID;
    }

    public void SetRoomID(int roomID)
    {
        m_roomID = roomID;
    }

    public Vector2 GetNextRoomPosition()
    {
        if (m_nextRoomPosition != null)
        {
            return m_nextRoomPosition.position;
        }
        return transform.position;
    }

    public Vector3 GetCameraMinPosition()
    {
        if (m_cameraMinPosition != null)
        {
            return m_cameraMinPosition.position;
        }
        return new Vector3(float.NegativeInfinity, float.NegativeInfinity, 0f);
    }

    public Vector3 GetCameraMaxPosition()
    {
        if (m_cameraMaxPosition != null)
        {
            return m_cameraMaxPosition.position;
        }
        return new Vector3(float.PositiveInfinity, float.PositiveInfinity, 0f);
    }

    public bool GetScrollY()
    {
        return m_scrollY;
    }

    #endregion

    #region run events

    public virtual void OnEnterRoom()
    {
        SingletonBehaviour<GameController>.Instance().OnEnterRoom(this);
    }

    public virtual void OnExitRoom()
    {
        SingletonBehaviour<GameController>.Instance().OnExitRoom(this);
    }

    public virtual void OnEnterActionZone()
    {
        SingletonBehaviour<GameController>.Instance().OnEnterActionZone(this);
    }

    public virtual void OnExitActionZone()
    {
        SingletonBehaviour<GameController>.Instance().OnExitActionZone(this);
    }

    // 门打开后, 角色继续跑
    public virtual void OnEnterDoorOpen()
    {
    }

    // 角色掉出房间(死亡线): the run ends as after a death
    public virtual void OnCrossDeadLine(Collider2D other)
    {
        CharacterBase character = other.GetComponentInParent<CharacterBase>();
        if (character != null && character == SingletonBehaviour<GameController>.Instance().GetCharacter() && !character.IsDead())
        {
            character.FinishDying();
        }
    }

    // 回收房间时调用
    public virtual void Reset()
    {
        StopAllRoomSounds();
    }

    // 复活后重新开始本房间
    public virtual void Restart()
    {
    }

    #endregion

    #region music

    public void ChangeMusic(AudioClip music)
    {
        if (m_musicSource == null)
        {
            m_musicSource = gameObject.AddComponent<AudioSource>();
        }
        m_musicSource.clip = music;
        m_musicSource.loop = true;
        m_musicSource.Play();
    }

    // 恢复房间原来的音乐
    public void PlayMusic()
    {
        if (m_musicSource == null)
        {
            return;
        }
        m_musicSource.clip = m_originMusic;
        if (m_originMusic != null)
        {
            m_musicSource.Play();
        }
        else
        {
            m_musicSource.Stop();
        }
    }

    public void PauseMusic()
    {
        if (m_musicSource != null && m_musicSource.isPlaying)
        {
            m_musicSource.Pause();
        }
    }

    public void StopAllRoomSounds()
    {
        AudioSource[] sources = GetComponentsInChildren<AudioSource>(true);
        for (int i = 0; i < sources.Length; i++)
        {
            sources[i].Stop();
        }
    }

    #endregion

    #region touch

    public virtual void OnTouch(Vector3 position)
    {
    }

    public virtual void OnHold(Vector3 position)
    {
    }

    public virtual void OnRelease(Vector3 position)
    {
    }

    // 触摸分发: only the active room, only while playing past its door, not a touch on the UI.
    // Several rooms declare their own Update, which hides a base Update; LateUpdate is the room base's alone.
    protected virtual void LateUpdate()
    {
        GameController gameController = SingletonBehaviour<GameController>.Instance();
        if (gameController.GetActiveRoom() != this)
        {
            return;
        }
        // 门关着: the room loads its hazards before touches arrive
        if (gameController.GetGameState() != GameController.eGameState.PLAYING || gameController.GetCharacter().pauseToLoadingRoom)
        {
            return;
        }

        bool pressed = Input.GetMouseButtonDown(0);
        bool held = Input.GetMouseButton(0);
        bool released = Input.GetMouseButtonUp(0);
        if (!pressed && !held && !released)
        {
            return;
        }
        // 手指触控到UI物体 (a button's touch is the button's, as InputMonitor tells them apart)
        if (EventSystem.current.IsPointerOverGameObject())
        {
            return;
        }

        Vector3 position = Input.mousePosition;
        Camera camera = Camera.main;
        if (camera != null)
        {
            position = camera.ScreenToWorldPoint(position);
            position.z = 0f;
        }

        if (pressed)
        {
            OnTouch(position);
        }
        if (held)
        {
            OnHold(position);
        }
        if (released)
        {
            OnRelease(position);
        }
    }

    #endregion
}
