/*
 * Builds one tube per character from the tube prefab, in a row under a content transform, and
 * shifts that content so the chosen tube sits at the carousel's origin in front of the stage. Taps
 * and drag releases start a scroll that Update runs at a fixed speed. When the scroll arrives,
 * when SetToTube jumps there, or when the stage tube's trigger reports a tube, Select stages it,
 * saves an unlocked character as selected and reloads the main-room character in the INIT state.
 * The lock flag blocks taps, trigger reports and drags, but not SetToTube or GoToTube.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

// 角色胶囊转盘 (MainRoom.m_charsScroll): one glass tube a character in a row. A tapped tube scrolls
// to the stage in front; the tube that reaches the stage (or that the stage tube's trigger meets) is
// staged, and an unlocked character on it becomes the selected one and is loaded into the main
// room. A swipe on the tubes moves them; let go, the nearest tube scrolls to the stage. The tutorial
// locks the scroll and sets it to a given character.
public class CharsScroll : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public CharStage m_charStage;

    [SerializeField]
    private Transform m_content;
    [SerializeField]
    private float m_tubeSpacing = 2.5f;
    [SerializeField]
    private float m_scrollSpeed = 20f;
    [SerializeField]
    private Vector3 m_moveInOffset = new Vector3(0f, -5f, 0f);
    [SerializeField]
    private float m_moveInTime = 0.5f;

    /// <summary>
    /// Kept in scroll order. Each tube's IndexInScroll equals its place here, which GetTubeContentX
    /// and OnEndDrag rely on.
    /// </summary>
    private List<UICharTube> m_tubes = new List<UICharTube>();
    /// <summary>
    /// Counts LoadedACharacter calls; with no tubes, IsAllCharLoaded stays false.
    /// </summary>
    private int m_loadedCount;
    private bool m_isLockScroll;

    private UICharTube m_targetTube;
    private bool m_isScrolling;

    /// <summary>
    /// The resting local position, read in Awake before any move-in offset is applied.
    /// </summary>
    private Vector3 m_homePosition;
    private bool m_isMovingIn;
    private float m_moveInTimer;
    /// <summary>
    /// Content x minus pointer x at drag start, so the content keeps the same distance from the
    /// pointer while dragging.
    /// </summary>
    private float m_dragOffset;

    public bool IsAllCharLoaded
    {
        get { return m_tubes.Count > 0 && m_loadedCount >= m_tubes.Count; }
    }

    public bool IsLockScroll
    {
        get { return m_isLockScroll; }
        set { m_isLockScroll = value; }
    }

    void Awake()
    {
        m_homePosition = transform.localPosition;
        if (m_content == null)
        {
            m_content = new GameObject("Content").transform;
            m_content.SetParent(transform, false);
        }
        CreateTubes();
        if (m_charStage != null && m_charStage.StageTube != null)
        {
            // Routes trigger hits on the stage tube to OnSelectTube.
            m_charStage.StageTube.onSelectTube = OnSelectTube;
        }
    }

    private void CreateTubes()
    {
        GameObject prefab = Resources.Load(UICharTube.CHAR_TUBE_SRC_PATH) as GameObject;
        CharacterManager characterManager = Singleton<CharacterManager>.Instance();
        string pathPrefix = characterManager.GetCharacterResourcePathPrefix();
        List<CharacterManager.CharacterInfo> characters = characterManager.GetCharacterList();
        for (int i = 0; i < characters.Count; i++)
        {
            GameObject go = Instantiate(prefab) as GameObject;
            UICharTube tube = go != null ? go.GetComponent<UICharTube>() : null;
            if (tube == null)
            {
                // An instance without UICharTube is destroyed and skipped. Positions and indexes
                // use m_tubes.Count, so a skip leaves no gap.
                Destroy(go);
                continue;
            }
            go.transform.SetParent(m_content, false);
            go.transform.localPosition = new Vector3(m_tubes.Count * m_tubeSpacing, 0f, 0f);
            tube.SetController(this);
            tube.IndexInScroll = m_tubes.Count;
            tube.SetCharID(characters[i].m_index);
            tube.SetResReq(pathPrefix + characters[i].m_prefabName);
            tube.onClickTube = OnClickTube;
            tube.Init();
            m_tubes.Add(tube);
        }
    }

    // a tube has put its character in
    public void LoadedACharacter(UICharTube tube)
    {
        m_loadedCount++;
    }

    // 进入主房间: the carousel slides in and shows the selected character on the stage
    public void ScrollMoveIn()
    {
        gameObject.SetActive(true);
        transform.localPosition = m_homePosition + m_moveInOffset;
        m_moveInTimer = 0f;
        m_isMovingIn = true;
        // Jumps straight to the selected character, so the stage is set while the slide-in plays.
        SetToTube(Singleton<CharacterManager>.Instance().GetSelectedCharacter());
    }

    // at once
    public void SetToTube(int charId)
    {
        UICharTube tube = FindTube(charId);
        if (tube == null)
        {
            return;
        }
        // Stops any running scroll so Update does not pull the content back toward an older
        // target.
        m_isScrolling = false;
        SetContentX(GetTubeContentX(tube));
        Select(tube);
    }

    public void GoToTube(int charId, bool isImmediately)
    {
        if (isImmediately)
        {
            SetToTube(charId);
            return;
        }
        UICharTube tube = FindTube(charId);
        if (tube == null)
        {
            return;
        }
        m_targetTube = tube;
        m_isScrolling = true;
    }

    private void OnClickTube(UICharTube tube)
    {
        if (m_isLockScroll || tube == null)
        {
            return;
        }
        GoToTube(tube.GetCharID(), false);
    }

    // the stage tube's trigger met a tube
    private void OnSelectTube(UICharTube tube)
    {
        if (m_isLockScroll)
        {
            return;
        }
        Select(tube);
    }

    private void Select(UICharTube tube)
    {
        if (tube == null)
        {
            return;
        }
        if (m_charStage != null)
        {
            m_charStage.Stage(tube);
        }

        CharacterManager.CharacterInfo info = tube.CharacterInfo;
        // A locked tube is still staged, but it is neither selected nor loaded.
        if (info == null || !info.m_isUnlocked)
        {
            return;
        }
        Singleton<CharacterManager>.Instance().SetSelectedCharacter(info.m_index);

        // in the main room before the run the capsule gets the character
        GameController gameController = SingletonBehaviour<GameController>.Instance();
        // Loads only in INIT, and only when the capsule does not already hold this character.
        if (gameController.GetGameState() == GameController.eGameState.INIT)
        {
            CharacterBase character = gameController.GetCharacter();
            if (character == null || character.GetCharacterID() != info.m_index)
            {
                gameController.LoadCharacterInMainRoom(false, info.m_index);
            }
        }
    }

    void Update()
    {
        if (m_isMovingIn)
        {
            m_moveInTimer += Time.deltaTime;
            // A move-in time of 0 finishes in one frame instead of dividing by zero. With 0.5
            // seconds, at 0.25 seconds the carousel is halfway between offset and home.
            float t = m_moveInTime > 0f ? Mathf.Clamp01(m_moveInTimer / m_moveInTime) : 1f;
            transform.localPosition = Vector3.Lerp(m_homePosition + m_moveInOffset, m_homePosition, t);
            if (t >= 1f)
            {
                m_isMovingIn = false;
            }
        }

        if (m_isScrolling && m_targetTube != null)
        {
            float targetX = GetTubeContentX(m_targetTube);
            // MoveTowards does not overshoot, so the content lands exactly on target. At 20 units
            // a second and 60 frames a second, it moves about 0.33 units per frame.
            float x = Mathf.MoveTowards(m_content.localPosition.x, targetX, m_scrollSpeed * Time.deltaTime);
            SetContentX(x);
            if (Mathf.Approximately(x, targetX))
            {
                m_isScrolling = false;
                Select(m_targetTube);
            }
        }
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        if (m_isLockScroll)
        {
            return;
        }
        m_isScrolling = false;
        m_dragOffset = m_content.localPosition.x - PointerX(eventData);
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (!m_isLockScroll)
        {
            SetContentX(m_dragOffset + PointerX(eventData));
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (m_isLockScroll || m_tubes.Count == 0)
        {
            return;
        }
        // Example: with a spacing of 2.5 and content at x -6, 6 / 2.5 = 2.4 rounds to tube 2.
        // Content dragged to +3 gives -1.2, which rounds to -1 and is clamped to 0.
        int index = Mathf.Clamp(Mathf.RoundToInt(-m_content.localPosition.x / m_tubeSpacing), 0, m_tubes.Count - 1);
        GoToTube(m_tubes[index].GetCharID(), false);
    }

    // the pointer's x in the carousel, through the camera of the tubes' canvas
    private float PointerX(PointerEventData eventData)
    {
        // Needs the event's press camera: the screen point goes through it into the world, then
        // into the carousel's local space.
        return transform.InverseTransformPoint(eventData.pressEventCamera.ScreenToWorldPoint(eventData.position)).x;
    }

    private UICharTube FindTube(int charId)
    {
        for (int i = 0; i < m_tubes.Count; i++)
        {
            if (m_tubes[i] != null && m_tubes[i].GetCharID() == charId)
            {
                return m_tubes[i];
            }
        }
        return null;
    }

    // the content's x that puts the tube in front of the stage
    private float GetTubeContentX(UICharTube tube)
    {
        // Example: index 3 at a spacing of 2.5 gives -7.5, which cancels the tube's local x of 7.5
        // and puts it at the carousel's origin.
        return -tube.IndexInScroll * m_tubeSpacing;
    }

    private void SetContentX(float x)
    {
        Vector3 position = m_content.localPosition;
        position.x = x;
        m_content.localPosition = position;
    }
}
