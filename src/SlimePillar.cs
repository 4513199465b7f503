/*
 * Describes a pillar that remembers its starting local position, can be pushed away once with an
 * iTween move, and is put back by Reset. Repel marks it as affected and as repelling, and Update
 * clears the repelling flag once the given delay has run out. Init is empty here and is called
 * from Start.
 */
using UnityEngine;

// 史莱姆柱 (slime room): the pillar hanging from the top (m_up) and/or growing from the bottom (m_down).
// Subclasses place, move or drip; the slime-repelling skill pushes it away once.
public class SlimePillar : MonoBehaviour, Resettable
{
    [SerializeField]
    protected Transform m_up;
    [SerializeField]
    protected Transform m_down;
    // 水面特效 (follows the pillar's water line)
    [SerializeField]
    protected Transform m_vfxWaterSurface;
    [SerializeField]
    protected float m_vfxWaterSurfacePosY;

    protected bool m_isAlreadyAffectedBySkill = false;
    protected bool m_isRepelling = false;
    protected float m_repelDelay = 0f;

    private SpriteRenderer[] m_sprites;
    private Vector3 m_initPosition;

    public bool IsAlreadyAffectedBySkill
    {
        get { return m_isAlreadyAffectedBySkill; }
    }

    void Awake()
    {
        // Captured in Awake, before Start calls Init, so Reset returns the pillar to its placed
        // position.
        m_initPosition = transform.localPosition;
        // Inactive children are included, so the flash colour also reaches sprites that are hidden
        // at this moment.
        m_sprites = GetComponentsInChildren<SpriteRenderer>(true);
    }

    void Start()
    {
        Init();
    }

    public virtual void Init()
    {
    }

    // 默认: 整根柱子被推开, 从下长的往下, 挂着的往上 (SlimePillarBubbles moves its bubbles instead)
    public virtual void Repel(float repelDistance, float givenDelay)
    {
        m_repelDelay = givenDelay;
        m_isAlreadyAffectedBySkill = true;
        m_isRepelling = true;
        Vector3 position = transform.position;
        // With an active bottom part, the pillar moves down by repelDistance; otherwise it moves
        // up. A pillar with both parts active counts as one growing from the bottom.
        position.y += m_down != null && m_down.gameObject.activeSelf ? -repelDistance : repelDistance;
        // The move starts after givenDelay and takes 0.7 s, and its target is in world space.
        iTween.MoveTo(gameObject, iTween.Hash("position", position, "delay", givenDelay, "time", 0.7f));
    }

    public virtual void Reset()
    {
        transform.localPosition = m_initPosition;
        m_isAlreadyAffectedBySkill = false;
        m_isRepelling = false;
        m_repelDelay = 0f;
        SetSpriteColor(Color.white);
    }

    protected virtual void Update()
    {
        // With a delay of zero, the flag is never cleared here, so m_isRepelling stays true until
        // Reset.
        if (m_isRepelling && m_repelDelay > 0f)
        {
            m_repelDelay -= Time.deltaTime;
            if (m_repelDelay <= 0f)
            {
                m_isRepelling = false;
            }
        }
    }

    public void SetVFXWaterSurfacePosY(float posY)
    {
        m_vfxWaterSurfacePosY = posY;
        if (m_vfxWaterSurface != null)
        {
            Vector3 position = m_vfxWaterSurface.position;
            position.y = posY;
            m_vfxWaterSurface.position = position;
        }
    }

    // iTween callbacks of the repel flash
    void SetSpriteColor(Color color)
    {
        if (m_sprites == null)
        {
            return;
        }
        for (int i = 0; i < m_sprites.Length; i++)
        {
            if (m_sprites[i] != null)
            {
                m_sprites[i].color = color;
            }
        }
    }

    void ReverseFlash()
    {
        SetSpriteColor(Color.white);
    }
}
