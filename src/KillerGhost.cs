/*
 * A ghost enemy waits frozen until it is on screen, then moves along its local x axis and dashes
 * at the player once they are close horizontally. Laser or vacuum contact wears its health down
 * until it is pulled into the vacuum. Start turns a character rig under the ghost into a
 * visual-only puppet. SetState is the single entry for state changes, and OnStateChanged applies
 * each state's animation and side effects before Update moves the ghost for the current state.
 * Touching the player ends the ghost's activity, and if the player is dead it runs a sequence that
 * leaves a rising ghostly copy of the player's body.
 */
using UnityEngine;
using System;

public class KillerGhost : Killer
{
    /// <summary>
    /// States handled by Update and OnStateChanged; STOP has no behaviour of its own, so it only
    /// halts movement and chasing.
    /// </summary>
    private enum eGhostState
    {
        STATE_IDLE,
        STATE_MOVE,
        STATE_CHASE,
        STATE_STOP,
        STATE_DEATH,
        STATE_OVER
    }

    /// <summary>
    /// Found on demand in IsNearPlayer; on entering death it is replaced by the player's vacuum
    /// object, which becomes the ghost's parent.
    /// </summary>
    private GameObject m_Target;

    /// <summary>
    /// Each Hurt takes one point, and death starts at zero or below, so with the defaults three
    /// hurts are needed.
    /// </summary>
    public int m_healthPoint = 3;
    public float m_speed = 3f;
    public float m_chaseDistance = 3f;
    public float m_smoothTime = 0.2f;
    public float m_chaseSpeed = 10f;

	[SerializeField] private GameObject kPrefabGhostVFX = null;
	[SerializeField] private Transform kGhostVFXRoot = null;

    [SerializeField] private AudioClip kAudioSuckedIntoVacuum;

    [SerializeField] private AudioClip kAudioFlashRed;

    [SerializeField] private AudioClip m_soundDashTowardsPlayer;
        
    /// <summary>
    /// Starts as OVER rather than IDLE, so the SetState(IDLE) call in Start counts as a real change
    /// and runs OnStateChanged.
    /// </summary>
    private eGhostState m_state = eGhostState.STATE_OVER;
    private Spine.Unity.SkeletonAnimation m_skeletonAnimation;
    private MeshRenderer m_skaMeshRenderer;

    public string ATTAC_KANIMATION = "attack";
    public string HURT_KANIMATION = "hurt";
    public string WALKING_ANIMATION = "walking";
    public string IDLE_ANIMATION = "idle";

    private string m_currentAnimation = string.Empty;
    public float m_hurtInterval = 0.3f;
    /// <summary>
    /// Seconds of unbroken laser or vacuum contact. With the default 0.3 s interval and 3 health
    /// points, steady contact kills the ghost after a little over 0.9 s.
    /// </summary>
    private float m_holdTimer;

    public float m_angleVeclocity = 2f;

    private float m_angle;

    public bool m_canMoveY;

    private AudioSource m_audioSource;

    /// <summary>
    /// Shared by every ghost: entering chase consumes it, so one ghost can dash per grant, and this
    /// class only ever clears it.
    /// </summary>
    public static bool CanAttack;

    [SerializeField] private float m_speedMoveDeath = 30f;
    [SerializeField] private float m_ratioRotateDeath = 100f;
    [SerializeField] private float m_minScalseDeath = 0.5f;
    [SerializeField] private Vector2 m_localPositionDeath = new Vector2(0.69f, 0f);
    [SerializeField] private float m_pingPongRadius = 1f;
    
    /// <summary>
    /// Slope from remaining local x distance to scale during death, fixed once when death begins so
    /// that scale shrinks in step with travel.
    /// </summary>
    private float m_ratioScale2LocalPositionX;

    private Vector2 m_chaseDirection  ;


    private bool m_isCatched ;
    private Vacuum m_vacuum;
    

    private SetTargetImageProcess m_stip;
    private CharacterBase m_killedCharacterGhost;
    private Vector3 m_ghostPos = Vector3.zero;
    float M_OUT_OFF_CAMERA;

    // use this for initialization
    void Awake()
    {
        
        M_OUT_OFF_CAMERA = (Camera.main.orthographicSize * 2);
		
		// The VFX is spawned only when both references are assigned and is parented to the root so
		// it follows the ghost.
		if (kPrefabGhostVFX != null && kGhostVFXRoot != null)
		{
			GameObject ghostVFX = Helper.LoadVFX(kPrefabGhostVFX, kGhostVFXRoot.position);
			if (ghostVFX != null)
			{
				ghostVFX.transform.SetParent(kGhostVFXRoot);
			}
		}
    }

    // Use this for initialization
    void Start()
    {
        
        m_isCatched = false;
        m_vacuum = null;
        // Without a skeleton the setup stops here, so the state stays OVER and the ghost never
        // moves.
        m_skeletonAnimation = GetComponentInChildren<Spine.Unity.SkeletonAnimation>();
        if (m_skeletonAnimation == null)
        {
            Debug.LogError("skeleton is miss!!!");
            return;
        }

        // The rig carries gameplay components (character, physics, sorting, listener, skill) that
        // are removed so only its visuals remain; the tag and shadow are changed first, while the
        // character component is still there.
        CharacterBase character = m_skeletonAnimation.GetComponent<CharacterBase>();
        character.HideShadow();
        character.CCollider.tag = "Untagged";
        Destroy(character);
        Destroy(m_skeletonAnimation.GetComponent<Rigidbody2D>());
        Destroy(m_skeletonAnimation.GetComponent<SortingLayerYUpdate>());
        Destroy(m_skeletonAnimation.GetComponent<AudioListener>());
        Destroy(m_skeletonAnimation.GetComponentInChildren<SkillBase>());

        SetLayer(m_skeletonAnimation.transform, true);

        // Mirrors the rig horizontally and centres it on the ghost root.
        Vector2 localScale = m_skeletonAnimation.transform.localScale;
        localScale.x *= -1f;
        m_skeletonAnimation.transform.localScale = localScale;
        m_skeletonAnimation.transform.localPosition = Vector2.zero;

        // Making every collider a trigger lets contacts arrive through the OnTrigger callbacks
        // without physical pushing.
        foreach (Collider2D col in m_skeletonAnimation.GetComponentsInChildren<Collider2D>())
        {
            col.isTrigger = true;
        }
        m_skaMeshRenderer = m_skeletonAnimation.GetComponent<MeshRenderer>();
        SetState(eGhostState.STATE_IDLE);
    }

    /// <summary>
    /// Walks the hierarchy depth-first: objects tagged Skill are destroyed along with their
    /// subtree, and every other object is untagged and moved to the Enemy layer.
    /// </summary>
    private void SetLayer(Transform t, bool usedChildren)
    {
        if (t)
        {
            if (t.gameObject.CompareTag("Skill"))
            {
                Destroy(t.gameObject);
            }
            else
            {
                t.gameObject.tag = "Untagged";
                t.gameObject.layer = LayerMask.NameToLayer("Enemy");
                if (usedChildren)
                {
                    foreach (Transform child in t)
                    {
                        SetLayer(child, usedChildren);
                    }
                }
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Checks the shader name every frame and calls Shader.Find only when the name differs.
        if(m_skaMeshRenderer && !m_skaMeshRenderer.material.shader.name.Equals("Mobile/Particles/AdditiveGhost"))
        {
            m_skaMeshRenderer.material.shader = Shader.Find("Mobile/Particles/AdditiveGhost");
        }

        CheckVisible();

        if (m_state == eGhostState.STATE_MOVE)
        {
            // The horizontal chase check runs only while the ghost is larger than half scale.
            if (gameObject.transform.localScale.x > 0.5f)
            {
                IsNearPlayer();
            }
            if(m_canMoveY)
            {
                // Sine bob, where x advances at 40% of m_speed and y is set outright, not added.
                // With the defaults y swings between -1 and 1 with a period of π ≈ 3.14 s.
                m_angle += (m_angleVeclocity * Time.deltaTime);

                Vector2 localPosition = transform.localPosition;
                localPosition.x += m_speed * Time.deltaTime*0.4f;
                localPosition.y = Mathf.Sin(m_angle) * m_pingPongRadius;
                transform.localPosition = localPosition;
            }
            else
            {
                transform.Translate(Vector3.right * m_speed * Time.deltaTime);
            }
        }
        else if (m_state == eGhostState.STATE_CHASE)
        {
            if (m_Target != null)
            {
                // Stores the unit direction of this frame's step toward the target.
                Vector2 prePosition = transform.position;
                transform.position = Vector3.MoveTowards(transform.position, m_Target.transform.position, m_chaseSpeed * Time.deltaTime);
                m_chaseDirection = (Vector2)transform.position - prePosition ;
                m_chaseDirection.Normalize();
            }
        }
        else if (m_state == eGhostState.STATE_DEATH)
        {
            // Local position is relative to the vacuum parent set on entering death. Example: from
            // scale 1 at local x 3.69 toward x 0.69 with a minimum scale of 0.5, the slope is
            // 0.5/3 ≈ 0.167, so at x 2.19 the scale is 0.5 + 0.167 × 1.5 = 0.75.
            transform.localPosition = Vector2.MoveTowards(transform.localPosition, m_localPositionDeath, m_speedMoveDeath * Time.deltaTime);
            if(transform.localScale.x > m_minScalseDeath)
            {
                transform.localScale = Vector2.one* (m_minScalseDeath + m_ratioScale2LocalPositionX * (transform.localPosition.x - m_localPositionDeath.x));
                if(transform.localScale.x < m_minScalseDeath)
                {
                    transform.localScale = new Vector2(m_minScalseDeath, m_minScalseDeath);
                }
            }

            // With the defaults the spin is 30 × 100 = 3000 degrees per second.
            transform.Rotate(Vector3.forward, m_speedMoveDeath * Time.deltaTime* m_ratioRotateDeath);

            // Arrival is judged on x alone. A vacuum that still holds the ghost is told it fled
            // and then that it ate it, before the ghost is destroyed, which runs OnDestroy.
            if (Mathf.Abs(transform.localPosition.x - m_localPositionDeath.x) < 0.0001f)
            {
                if(m_isCatched && m_vacuum)
                {
                    m_isCatched = false;
                    m_vacuum.GhostFlee();
                    m_vacuum.EatGhost();
                }
                Destroy(gameObject);
            }
            
        }
        else if (m_state == eGhostState.STATE_OVER)
        {
            // After the player's death this raises the copied body toward m_ghostPos.
            GhostAnimation();
        }
    }

    void SetState(eGhostState state)
    {
        // Repeating the current state does nothing, so animations and side effects run only on a
        // real change.
        if (state == m_state)
        {
            return;
        }

        // If CanAttack is unset, a chase request is dropped and the state stays unchanged.
        if (state == eGhostState.STATE_CHASE)
        {
            if (!CanAttack)
            {
                return;
            }
            CanAttack = false;
        }

        var preState = m_state;
        m_state = state;
        OnStateChanged(preState);
    }

    void OnStateChanged(eGhostState preState)
    {
        // IDLE freezes the skeleton, so any change away from IDLE resumes its animation.
        if(preState == eGhostState.STATE_IDLE)
        {
            m_skeletonAnimation.enabled = true;
        }
        switch (m_state)
        {
            case eGhostState.STATE_IDLE:
                SetAnimation(IDLE_ANIMATION, true);
                m_skeletonAnimation.enabled = false;
                break;
            case eGhostState.STATE_MOVE:
                SetAnimation(WALKING_ANIMATION, true);
                break;
            case eGhostState.STATE_CHASE:
                {
                    SetAnimation(ATTAC_KANIMATION, true);

                    SingletonBehaviour<AudioManager>.Instance().Play(m_soundDashTowardsPlayer, transform);
                }
                break;
            case eGhostState.STATE_STOP:
                break;
            case eGhostState.STATE_DEATH:
                {
                    // Removing physics and disabling every collider stops further trigger
                    // callbacks.
                    Destroy(GetComponent<Rigidbody2D>());

                    Collider2D[] colliders = GetComponentsInChildren<Collider2D>();
                    for (int i = 0; i < colliders.Length; ++i)
                    {
                        colliders[i].enabled = false;
                    }

                    CharacterBase playerCharacter = SingletonBehaviour<GameController>.Instance().GetCharacter();
                    if (playerCharacter)
                    {
                        Vacuum playerVacuum = playerCharacter.GetComponentInChildren<Vacuum>();
                        if (playerVacuum)
                        {
                            m_Target = playerVacuum.gameObject;
                            // Reparenting to the vacuum makes the death motion relative to it; the
                            // ratio below is computed after this, from the new local position.
                            transform.SetParentE(m_Target.transform);
                        }
                    }
                    m_ratioScale2LocalPositionX = (transform.localScale.x - m_minScalseDeath) / (transform.localPosition.x - m_localPositionDeath.x);
                }
                break;
            default:
                break;
        }
    }

    private void SetAnimation(string anim, bool loop)
    {
        // Skipping an animation that is already set keeps looping clips from restarting on each
        // call.
        if (m_skeletonAnimation != null && m_currentAnimation != anim)
        {
            m_skeletonAnimation.state.SetAnimation(0, anim, loop);
            m_currentAnimation = anim;
        }
    }

    private void IsNearPlayer()
    {
        // The first call only looks up the player, so the distance check begins on the next frame.
        if (m_Target != null)
        {
            SkillGhostForm skillGhostForm = m_Target.GetComponent<SkillGhostForm>();
            // A player in ghost form is not chased.
            if (skillGhostForm && skillGhostForm.IsInGhostForm())
                return;

            // Example: player at x 10 and ghost at x 7.5 give a distance of 2.5, which is below
            // the default 3, so a chase is requested.
            float distance = Mathf.Abs(m_Target.transform.position.x - transform.position.x);
            if (distance < m_chaseDistance)
            {
                SetState(eGhostState.STATE_CHASE);
            }
        }
        else
        {
            m_Target = SingletonBehaviour<GameController>.Instance().GetCharacter().gameObject;
        }
    }

    void CheckVisible()
    {
        if (m_state == eGhostState.STATE_IDLE)
        {
            // A viewport x below 1 means the ghost has passed the right edge of the screen; this
            // check applies only while idle.
            if (Camera.main.WorldToViewportPoint(transform.position).x < 1f /* on farthest right box of x=1 */)
            {
                SetState(eGhostState.STATE_MOVE);
            }
        }
    }

    public override void OnTriggerEnter2D(Collider2D other)
    {
        base.OnTriggerEnter2D(other);

        if (other.name.Equals("TriggerActionZoneStop"))
        {
            SetState(eGhostState.STATE_STOP);

        }

        if (other.CompareTag("Player"))
        {
            // Disabling the ghost's own collider before entering OVER keeps this contact from
            // being handled again.
            GetComponent<Collider2D>().enabled = false;
            SetState(eGhostState.STATE_OVER);

            CharacterBase playerCharacter = other.GetComponentInParent<CharacterBase>();
            // The death sequence runs only if the player is already dead at the moment of contact.
            if (playerCharacter && playerCharacter.IsDead())
            {
                OnDeathGhost(playerCharacter);
            }
        }

        if (other.name.Equals("laser") || other.CompareTag("Vacuum"))
        {
            m_holdTimer = 0;
            // The hurt clip is set directly, leaving m_currentAnimation unchanged so
            // OnTriggerExit2D can restore it.
            m_skeletonAnimation.state.SetAnimation(0, HURT_KANIMATION, true);
            if(other.CompareTag("Vacuum"))
            {
                // A vacuum registers the catch once per hold, and the flag is cleared on exit or
                // at the end of death.
                if(!m_isCatched)
                {
                    if(m_vacuum == null)
                    {
                        m_vacuum = other.GetComponent<Vacuum>();
                    }
                    if(m_vacuum)
                    {
                        m_isCatched = true;
                        m_vacuum.CatchGhost();
                    }
                }
                
                // A looping flash sound is started only when no earlier one is still playing.
                if(m_audioSource == null || !m_audioSource.isPlaying)
                {
                    m_audioSource = SingletonBehaviour<AudioManager>.Instance().Play(kAudioFlashRed, transform, true);
                }
            }
        }
    }

    void OnTriggerStay2D(Collider2D other)
    {
        if (other.name.Equals("laser") || other.CompareTag("Vacuum") )
        {
            // After OVER, contact no longer hurts the ghost.
            if (m_state == eGhostState.STATE_OVER)
            {
                return;
            }
            
            m_holdTimer += Time.deltaTime;
            if (m_holdTimer > m_hurtInterval)
            {
                Hurt();
                m_holdTimer = 0;
            }
        }
    }

    void OnTriggerExit2D(Collider2D other)
    {
        if (other.name.Equals("laser") || other.CompareTag("Vacuum"))
        {
            // Restores the animation that was playing before the hurt clip.
            m_skeletonAnimation.state.SetAnimation(0, m_currentAnimation, true);
            if(other.CompareTag("Vacuum"))
            {
                // Releasing the vacuum's catch here keeps it in step with CatchGhost in
                // OnTriggerEnter2D.
                if(m_isCatched && m_vacuum)
                {
                    m_vacuum.GhostFlee();
                    m_isCatched = false;
                }
                
                if(m_audioSource != null)
                {
                    m_audioSource.Stop();
                }
            }
        }
    }

    public void Hurt()
    {
        m_healthPoint--;
        if (m_healthPoint <= 0)
        {
            SetState(eGhostState.STATE_DEATH);
            SingletonBehaviour<AudioManager>.Instance().Play(kAudioSuckedIntoVacuum, transform);
        }
    }

    public void Escape()
    {
        // Turns the ghost 180° about y, and the delayed Hurt costs it one health point.
        transform.localRotation = Quaternion.Euler(0f, 180f, 0f);
        SetAnimation(ATTAC_KANIMATION, true);
        Invoke("Hurt", 0.3f);
    }

    public void BackToIdle()
    {
        // Returns to the frozen state, which CheckVisible leaves again once the ghost is on
        // screen.
        SetState(eGhostState.STATE_IDLE);
    }


    #region deal control when player was dead
    void OnDeathGhost(CharacterBase character)
    {
        // Waits for the dead player to land before the second half of the sequence in
        // OnDeathGhostFloor.
        character.OnDeadOnFloor += OnDeathGhostFloor;

        character.DropVacuum();
        character.StopFly();
        // Moves the dead player's collider to the HazardNoKill layer.
        character.CCollider.gameObject.layer = LayerMask.NameToLayer("HazardNoKill");

        GameObject ghostFireVfx = TriggerToAddVFXR.CreateAndPlayVFX("vfx/GhostRoom_ghostfire", false);
        if (ghostFireVfx)
        {
            ghostFireVfx.transform.position = character.transform.position;
        }

        HideTheGhost();
    }

    void HideTheGhost()
    {
        // Only direct children are deactivated; the root stays active so Update keeps running
        // GhostAnimation.
        Transform t = this.transform, child;
        for (int i = 0; i < t.childCount; ++i)
        {
            child = t.GetChild(i);
            if (child)
            {
                child.gameObject.SetActive(false);
            }
        }
    }


    //continue to deal control after player fall on floor
    void OnDeathGhostFloor(CharacterBase character)
    {
        // Unsubscribing first makes this handler run once per death.
        character.OnDeadOnFloor -= OnDeathGhostFloor;

        character.CCollider.enabled = false;
        character.CRigidbody.isKinematic = true;
        character.CRigidbody.velocity = Vector2.zero;

        // Copies the landed body and gives the copy an additive ghost shader and the death pose;
        // the copy's listener is removed.
        GameObject kGhostDie = Instantiate(character.gameObject, character.transform.position, Quaternion.identity);
        if (kGhostDie)
        {
            SetTargetShader setTargetShader = kGhostDie.AddComponent<SetTargetShader>();
            if (setTargetShader)
            {
                setTargetShader.TargetShader = "Mobile/Particles/AdditiveGhost";
            }

            m_killedCharacterGhost = kGhostDie.GetComponent<CharacterBase>();
            if (m_killedCharacterGhost != null)
            {
                m_killedCharacterGhost.CCollider.gameObject.layer = LayerMask.NameToLayer("HazardNoKill");
                m_killedCharacterGhost.SetAnimation("death", true);
                AudioListener al = kGhostDie.GetComponent<AudioListener>();
                Destroy(al);
            }
        }

        character.SetAnimation("death", true);       
        // The copy rises to 2 units above the body.
        m_ghostPos = character.transform.position + Vector3.up * 2.0f;


        CharacterBase mainCharacter = Helper.GetGameController().GetCharacter();
        // The camera zooms in only if the main character is missing or dead.
        if (mainCharacter && !mainCharacter.IsDead())
            return;


        CameraZoom zoomCam = Camera.main.GetComponent<CameraZoom>();
        if (zoomCam)
        {
            zoomCam.ZoomIn(m_ghostPos);
        }
    }

    private void GhostAnimation()
    {
        if (m_killedCharacterGhost)
        {
            // Moves at 3 units per second, so the 2-unit rise takes about 0.67 s.
            m_killedCharacterGhost.transform.position = Vector3.MoveTowards(m_killedCharacterGhost.transform.position, m_ghostPos, 3 * Time.deltaTime);
        }
    }

    void OnDestroy()
    {
        // The copy belongs to this ghost and is destroyed with it.
        if (m_killedCharacterGhost)
        {
            Destroy(m_killedCharacterGhost.gameObject);
            m_killedCharacterGhost = null;
        }
    }
    #endregion
}
