/*
 * Plays a looping Spine animation chosen by the enclosing room's difficulty and switches to
 * another one when that difficulty changes.
 */
using UnityEngine;
using Spine.Unity;

public class SpineAniViaDifficulty : MonoBehaviour {
    private RoomBase m_room = null;
    private SkeletonAnimation m_skelectonAni;
    [SerializeField]
    private string m_aniNameEasy;
    [SerializeField]
    private string m_aniNameMedium;
    [SerializeField]
    private string m_aniNameHard;
    private eDifficulty m_current = eDifficulty.EASY;

    // Use this for initialization
    void Start () {
        m_skelectonAni = GetComponent<SkeletonAnimation>();
        // With no RoomBase among the parents, UpdateAni and Update do nothing, so no animation is
        // ever set.
        m_room = GetComponentInParent<RoomBase>();
        m_current = eDifficulty.EASY;
        // The easy animation is applied at once, before any difficulty has been read.
        UpdateAni();
    }

    void UpdateAni()
    {
        if (m_room == null || m_skelectonAni== null)
            return;
        switch(m_current)
        {
            case eDifficulty.EASY:
                // Track 0 with looping on, so each call replaces the animation playing before.
                m_skelectonAni.state.SetAnimation(0, m_aniNameEasy, true);
                break;
            case eDifficulty.MEDIUM:
                m_skelectonAni.state.SetAnimation(0, m_aniNameMedium, true);
                break;
            case eDifficulty.HARD:
                m_skelectonAni.state.SetAnimation(0, m_aniNameHard, true);
                break;
        }
    }
	
	// Update is called once per frame
	void Update () {
	    // The difficulty is polled every frame, but UpdateAni runs only when it differs from the
	    // last value applied.
	    if (m_room && m_skelectonAni)
        {
            eDifficulty diffculty = m_room.GetDifficulty();
            if (diffculty != m_current)
            {
                m_current = diffculty;
                UpdateAni();
            }
        }
	}
}
