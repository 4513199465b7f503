/*
 * A SlimePillar variant whose bubbles are scattered randomly on Init. When repelled, each bubble
 * stops its Moving2D script and tweens up or down by the repel distance depending on its height
 * relative to the character, and the pillar's sprite color is flashed.
 */
using UnityEngine;

public class SlimePillarBubbles : SlimePillar {
    [SerializeField]
    private GameObject[] m_bubbles = null;

    [SerializeField]
    private float m_minOffsetY = 0f;

    [SerializeField]
    private float m_maxOffsetY = 0f;

    [SerializeField]
    private float m_minOffsetX = 0f;

    [SerializeField]
    private float m_maxOffsetX = 0f;
    
	/// <summary>
	/// Each bubble gets its own independent x and y offset, drawn from the configured ranges.
	/// </summary>
	public override void Init () {
        //Random scatter
        for(int i = 0; i < m_bubbles.Length; i++)
        {
            Vector3 position = m_bubbles[i].transform.position;
            position.x += Random.Range(m_minOffsetX, m_maxOffsetX);
            position.y += Random.Range(m_minOffsetY, m_maxOffsetY);
            m_bubbles[i].transform.position = position;
        }
    }

    /// <summary>
    /// Sets the base-class repel flags, moves every bubble, then starts a 0.3-second color tween
    /// from transparent white to white that calls SetSpriteColor and ends with ReverseFlash.
    /// </summary>
    public override void Repel(float repelDistance, float givenDelay)
    {
        m_repelDelay = givenDelay;

        m_isAlreadyAffectedBySkill = true;
        m_isRepelling = true;

        CharacterBase character = SingletonBehaviour<GameController>.Instance().GetCharacter();

        for(int i = 0; i < m_bubbles.Length; i++)
        {
            // Stop Moving
            Moving2D moving2D = m_bubbles[i].GetComponent<Moving2D>();
            // Disabled so its own motion does not compete with the tween.
            if (moving2D != null)
            {
                // disable moving2d script
                moving2D.enabled = false;
            }

            Collider2D collider = m_bubbles[i].GetComponentInChildren<Collider2D>();

            Vector3 position = m_bubbles[i].transform.position;
            Debug.Log("buble "+i+" y is "+ m_bubbles[i].transform.position.y + " vs char y "+character.transform.position.y);
            // Compares the bubble's first child collider with the character's collider, not the
            // roots; for example, a collider at y 3 against the character at y 2 moves the bubble
            // up by repelDistance.
            if (collider.gameObject.transform.position.y > character.CCollider.gameObject.transform.position.y) //Move up if bubbles are already beyond or close to character
            {
                Debug.Log("repel up");
                position.y += repelDistance;
            }
            else
            {
                Debug.Log("repel down");
                position.y -= repelDistance;
            }

            // Each bubble reaches its target in 0.7 seconds after a 0.2-second delay.
            iTween.MoveTo(m_bubbles[i], iTween.Hash("position", position, "delay", 0.2f, "time", 0.7f));
        }

        // Spriteの色フラッシュ
        iTween.ValueTo(this.gameObject, iTween.Hash(
            "time", 0.3f,
            "looptype", iTween.LoopType.none,
            "from", new Color(1f, 1f, 1f, 0f),
            "to", Color.white,
            "onupdate", "SetSpriteColor",
            "onupdatetarget", this.gameObject,
            "oncomplete", "ReverseFlash",
            "oncompletetarget", this.gameObject
            ));

    }
}
