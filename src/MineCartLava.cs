/*
 * Handles two kinds of objects falling into lava: the player and mine carts. When the player
 * enters, the base Killer handling runs first, and the rest runs only if the character is then
 * dead. In that case it spawns a slowly sinking clone that plays the death animation and hides the
 * real character. Unless the character was riding something, it also raises the background cover
 * sprites and spawns smoke and splash effects. A mine cart that enters is crashed, sinks slowly
 * and gets the same cover and effect treatment. Reset destroys the spawned effects and restores
 * the collider and sorting state recorded earlier.
 */
using UnityEngine;
using System.Collections.Generic;

public class MineCartLava : Killer, Resettable
{
    /// <summary>
    /// Roots whose child SpriteRenderers move to the "FGObjects" layer with their sorting order
    /// raised by 1000 on a crash, so they draw over the sinking object.
    /// </summary>
    [SerializeField]
    private GameObject[] m_lavaBGCoverRoot;
    /// <summary>
    /// Resolved on the first trigger contact. It is the parent for clones and effects.
    /// </summary>
    private RoomBase m_roomBase;
    /// <summary>
    /// Every MineCartLava under the same room, this one included. SetLavaBGCoverLayer walks it to
    /// resize their colliders.
    /// </summary>
    private MineCartLava[] m_lavas;

    /// <summary>
    /// Gravity scale given to the sinking clone or cart. A value as small as 0.01 makes it drift
    /// down instead of falling.
    /// </summary>
    [SerializeField]
    private float kGravityScale = 0.01f;
    /// <summary>
    /// Seconds the death clone lives before Unity destroys it.
    /// </summary>
    [SerializeField]
    private float kDestroyTime = 8.0f;
    /// <summary>
    /// Collider height used instead of the current one when the crashing cart carries a character.
    /// </summary>
    private const float kColliderNewSize = 4.0f;

    /// <summary>
    /// Effect objects spawned by CreateVFX, destroyed and cleared in Reset.
    /// </summary>
    private List<GameObject> m_hazardGameObjects = new List<GameObject>();
    /// <summary>
    /// World Y of the collider's top edge, computed in SetLavaBGCoverLayer before the resize. If
    /// that method returned early, this keeps its previous value, which is zero at start.
    /// </summary>
    private float m_lavaPositionY;
    private Vector3 m_colliderInitPosition = Vector3.zero;
    /// <summary>
    /// Recorded in Awake together with the position above so Reset can undo the move and resize
    /// done in SetLavaBGCoverLayer.
    /// </summary>
    private Vector2 m_colliderInitSize = Vector3.zero;
    private BoxCollider2D m_collider;
    /// <summary>
    /// Holds one entry per renderer ever raised. The original sorting is captured before the first
    /// change and is not overwritten by raised values on later crashes.
    /// </summary>
    private List<LavaBGCoverInfo> m_lavaBGCoverInfos = new List<LavaBGCoverInfo>();


    private void Awake()
    {
        // Requires a BoxCollider2D on this object, because the next two lines dereference it.
        m_collider = GetComponent<BoxCollider2D>();
        m_colliderInitPosition = m_collider.gameObject.transform.localPosition;
        m_colliderInitSize = m_collider.size;
    }

    public override void OnTriggerEnter2D(Collider2D other)
    {
        // The room and sibling list are looked up on first contact. The sibling array is fetched
        // only if it is not already filled.
        if (m_roomBase == null)
        {
            m_roomBase = transform.GetComponentInParent<RoomBase>();

            if (m_lavas == null || m_lavas.Length <= 0)
            {
                m_lavas = m_roomBase.GetComponentsInChildren<MineCartLava>();
            }
        }

        if (other.gameObject.CompareTag("Player"))
        {
            Debug.Log("MineCartLava, OnTriggerEnter2D, Character");
            // The Killer base handling runs before the dead check, so everything below relies on
            // what it did to the character.
            base.OnTriggerEnter2D(other);

            CharacterBase character = GameController.Instance().GetCharacter();

            if (!character.IsDead())
            {
                return;
            }

            // Read before the character is detached further down. A parent means it was riding
            // something, and then the cover and effect steps at the end are skipped.
            bool movingObjectExist = character.transform.parent != null;

            // The clone is a full copy of the character. Below, it is set idle, loops "death" and
            // has its collider disabled so it cannot trigger this lava again.
            GameObject cloneChar = GameObject.Instantiate(original: character.gameObject, position: character.transform.position, rotation: character.transform.rotation);
            cloneChar.transform.SetParent(m_roomBase.transform);

            CharacterBase charAnimation = cloneChar.GetComponent<CharacterBase>();
            charAnimation.SetState(CharacterBase.eCharacterState.STATE_IDLE);
            charAnimation.SetAnimation("death", true);
            charAnimation.CCollider.enabled = false;

            Rigidbody2D charRigidBody2D = charAnimation.GetComponent<Rigidbody2D>();

            // If present, the clone's body becomes dynamic with the low gravity scale and zero
            // velocity, so it starts from rest and sinks slowly.
            if (charRigidBody2D)
            {
                charRigidBody2D.isKinematic = false;
                charRigidBody2D.interpolation = RigidbodyInterpolation2D.Interpolate;
                charRigidBody2D.gravityScale = kGravityScale;
                charRigidBody2D.velocity = Vector2.zero;
            }

            GameObject.Destroy(cloneChar, kDestroyTime);

            // The real character is frozen, loses its collider, is detached and is scaled to zero.
            // It stays invisible and inert while the clone plays.
            character.GetComponent<Rigidbody2D>().isKinematic = true;
            character.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
            character.CCollider.enabled = false;
            character.transform.SetParent(null);
            character.transform.localScale = Vector2.zero;

            if (!movingObjectExist)
            {
                SetLavaBGCoverLayer();
                CreateVFX(cloneChar.transform.position);
            }

        }
        else
        {
            // Non-player objects react only if they carry a MineCart. Anything else is ignored.
            var mineCart = other.gameObject.GetComponent<MineCart>();

            if (mineCart)
            {
                mineCart.CrashLava();
                // Disabling the cart's collider stops further contacts while it sinks.
                mineCart.GetComponent<Collider2D>().enabled = false;
                Rigidbody2D rigidBody2D = mineCart.GetComponent<Rigidbody2D>();

                if (rigidBody2D)
                {
                    // Mass is reset to 1 and the body becomes dynamic with the same slow gravity,
                    // starting from rest.
                    rigidBody2D.mass = 1.0f;
                    rigidBody2D.isKinematic = false;
                    rigidBody2D.interpolation = RigidbodyInterpolation2D.Interpolate;
                    rigidBody2D.gravityScale = kGravityScale;
                    rigidBody2D.velocity = Vector2.zero;
                }

                // The cart is passed so SetLavaBGCoverLayer can check whether a character rides in
                // it.
                SetLavaBGCoverLayer(mineCart);
                CreateVFX(mineCart.transform.position);
            }
        }
    }

    /// <summary>
    /// Keeps the entrant's X and Z but snaps Y to the lava surface from m_lavaPositionY. It then
    /// spawns three effects under the room and tracks each one for Reset.
    /// </summary>
    private void CreateVFX(Vector3 position)
    {
        position.y = m_lavaPositionY;

        GameObject go = Helper.LoadVFX("VFX/mine_lava_smoke", position, true);
        go.transform.SetParent(m_roomBase.transform);
        m_hazardGameObjects.Add(go);

        GameObject goFront = Helper.LoadVFX("VFX/mine_lava_smoke_front", position, true);
        goFront.transform.SetParent(m_roomBase.transform);
        m_hazardGameObjects.Add(goFront);

        GameObject goSplash = Helper.LoadVFX("VFX/VFXLavaSplash", position, false);
        goSplash.transform.SetParent(m_roomBase.transform);
        m_hazardGameObjects.Add(goSplash);
    }

    /// <summary>
    /// The original sorting layer and order of one cover renderer, so they can be restored later.
    /// </summary>
    private class LavaBGCoverInfo
    {
        public SpriteRenderer m_renderer;
        public string m_initSortingLayerName = string.Empty;
        public int m_initSortingOrder;
    }

    /// <summary>
    /// Linear search by renderer reference. It returns null when the renderer has not been recorded
    /// yet.
    /// </summary>
    private LavaBGCoverInfo FindLavaBGCoverInfo(SpriteRenderer render)
    {
        for (int i = 0; i < m_lavaBGCoverInfos.Count; i++)
        {
            if (m_lavaBGCoverInfos[i].m_renderer == render)
            {
                return m_lavaBGCoverInfos[i];
            }
        }

        return null;
    }

    /// <summary>
    /// Restores every recorded renderer and skips those that have since been destroyed. Entries are
    /// kept, so later crashes reuse the stored originals.
    /// </summary>
    private void RevertLavaBGCoverLayer()
    {
        for (int i = 0; i < m_lavaBGCoverInfos.Count; i++)
        {
            if (m_lavaBGCoverInfos[i].m_renderer == null)
            {
                continue;
            }

            m_lavaBGCoverInfos[i].m_renderer.sortingLayerName = m_lavaBGCoverInfos[i].m_initSortingLayerName;
            m_lavaBGCoverInfos[i].m_renderer.sortingOrder = m_lavaBGCoverInfos[i].m_initSortingOrder;
        }
    }

    /// <summary>
    /// Raises the cover sprites, then stretches this lava's collider and collapses the colliders of
    /// sibling lavas in the same room.
    /// </summary>
    private void SetLavaBGCoverLayer(MineCart mineCart = null)
    {
        // With no cover roots set, the collider resizing below is skipped as well.
        if (m_lavaBGCoverRoot == null)
        {
            return;
        }

        for (int i = 0; i < m_lavaBGCoverRoot.Length; i++)
        {
            SpriteRenderer[] sr = m_lavaBGCoverRoot[i].GetComponentsInChildren<SpriteRenderer>();

            for (int j = 0; j < sr.Length; j++)
            {
                // Records the original sorting only on first sight, before any change is applied.
                if (FindLavaBGCoverInfo(sr[j]) == null)
                {
                    LavaBGCoverInfo info = new LavaBGCoverInfo();
                    info.m_renderer = sr[j];
                    info.m_initSortingLayerName = sr[j].sortingLayerName;
                    info.m_initSortingOrder = sr[j].sortingOrder;
                    m_lavaBGCoverInfos.Add(info);
                }

                sr[j].sortingLayerName = "FGObjects";
                // The raise is relative. Two calls before Reset give +2000, and Reset returns the
                // order to the recorded value.
                sr[j].sortingOrder += 1000;
            }
        }

        if (m_roomBase)
        {
            for (int i = 0; i < m_lavas.Length; i++)
            {
                BoxCollider2D box = m_lavas[i].GetComponent<BoxCollider2D>();

                if (box == null)
                {
                    continue;
                }

                // Only this lava's own collider is moved and stretched. The siblings' colliders
                // take the else branch.
                if (box == m_collider)
                {
                    // Recentres the collider on the character's X, whether or not a cart triggered
                    // this.
                    Vector3 pos = box.gameObject.transform.position;
                    pos.x = GameController.Instance().GetCharacter().transform.position.x;
                    box.gameObject.transform.position = pos;
                    // By default the height stays at box.size.y. Only a cart carrying a character
                    // switches it to kColliderNewSize (4).
                    float newSizeY = 1.0f;
                    float lavaOffsetY = box.size.y;

                    if(mineCart != null)
                    {
                        if(mineCart.GetComponentInChildren<CharacterBase>())
                        {
                            newSizeY = kColliderNewSize;
                            lavaOffsetY = newSizeY;
                        }
                    }

                    // Computed from the size before the resize below. For example, a position Y of
                    // -5, an offset Y of 0.5 and a size Y of 2 give -5 + 0.5 + 1 = -3.5.
                    m_lavaPositionY = base.transform.position.y + box.offset.y + box.size.y / 2.0f;
                    // Widens the collider to 90 units at the chosen height.
                    box.size = new Vector2(90.0f, lavaOffsetY);
                }
                else
                {
                    // Sibling lava colliders shrink to zero size. Each lava's own Reset restores
                    // its recorded size.
                    box.size = Vector2.zero;
                }
            }
        }
    }

    /// <summary>
    /// Restores this lava to its state before any crash. The Resettable interface requires this
    /// method.
    /// </summary>
    public void Reset()
    {
        for (int i = 0; i < m_hazardGameObjects.Count; ++i)
        {
            GameObject.Destroy(m_hazardGameObjects[i]);
        }

        m_hazardGameObjects.Clear();
        // Undoes the X recentring and the resize from SetLavaBGCoverLayer, using the values
        // captured in Awake.
        m_collider.gameObject.transform.localPosition = m_colliderInitPosition;
        m_collider.size = m_colliderInitSize;

        RevertLavaBGCoverLayer();
    }
}
