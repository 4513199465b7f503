/*
 * A skill that, while active with charges left, enlarges its host and watches a circular trigger
 * sized by room difficulty. When a slime pillar or slime projectile enters the trigger, it emits a
 * wave that repels pillars and destroys projectiles within the radius, spending one charge.
 * StartActive and EndActive bracket the active period through m_enable, applying and undoing
 * scale, VFX and short slow-motion. Each slow-down multiplies Time.timeScale and later divides by
 * the same ratio through Invoke. The skill counts as effective only in slime rooms.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkillRepelSlime : SkillCombo
{
    public float m_scaleRatio = 1.5f;
    public float m_slowTimeRatio = 0.3f;
    public float m_slowTimeRatioUseSkill = 0.5f;
    /// <summary>
    /// Trigger radius for each difficulty; a difficulty not listed leaves the collider's radius
    /// unchanged.
    /// </summary>
    public float m_skillRadiusEasy = 8;
    public float m_skillRadiusMedium = 8;
    public float m_skillRadiusHard = 16;

    public Shader m_newShader;
    public AudioClip m_activeSound;
    public AudioClip m_blastSound;
    public AudioClip m_destroyBulletSound;
    public AudioClip m_inactiveSound;
    public GameObject m_vfxPowerUp;
    public GameObject m_vfxActivate;
    public GameObject m_vfxBlast;
    public GameObject m_vfxDeactivate;
    public GameObject m_vfxPowerUpUse;

    /// <summary>
    /// Set while a slow-down started in PostEmitWave is pending, so those slow-downs do not stack.
    /// </summary>
    private bool isSlowingTimeForSkillUse = false;
    /// <summary>
    /// True between StartActive and EndActive; Update and trigger handling act only while it is
    /// set.
    /// </summary>
    protected bool m_enable;
    protected Shader m_originalShader;
    protected CharacterBase m_host;
    protected GameObject m_vfx;
    protected float m_repelDistance;

    /// <summary>
    /// True while the host has its normal look; EndVfx restores the look only when this is false.
    /// </summary>
    protected bool m_performNormal = true;

    // Use this for initialization
    protected override void Start()
    {
        base.Start();

        // The host's renderer and shader are cached so EndVfx can restore them.
        m_host = GetComponentInParent<CharacterBase>();
        m_render = m_host.GetComponent<Renderer>();
        m_originalShader = m_render.material.shader;

        // Charge count and repel distance come from the skill's configured attributes.
        m_skillNumbers = GetSkillAttributes("NumberRange");
        m_repelDistance = GetSkillAttributes("Distance");
    }

    protected override void Update()
    {
        // Base updates run only while active, and the host dying ends the skill.
        if (m_enable)
        {
            base.Update();
            if (m_host && m_host.IsDead())
            {
                EndActive();
            }
        }
    }

    public void StartActive()
    {
        // Activation is ignored while already active or when no charges remain.
        if (m_enable)
        {
            return;
        }
        
        if (m_skillNumbers <= 0)
        {
            return;
        }
        m_enable = true;
        m_performNormal = true;


        RoomBase room = SingletonBehaviour<GameController>.Instance().GetActiveRoom() as RoomBase;
        DifficultyCurve.Data data = room.GetDifficultyCurveData();
        CircleCollider2D collider = GetComponent<CircleCollider2D>();
        if (data.Difficulty == eDifficulty.EASY)
        {
            collider.radius = m_skillRadiusEasy;
        }
        else if (data.Difficulty == eDifficulty.MEDIUM)
        {
            collider.radius = m_skillRadiusMedium;
        }
        else if (data.Difficulty == eDifficulty.HARD)
        {
            collider.radius = m_skillRadiusHard;
        }

        if (m_performNormal)
        {
            m_performNormal = false;
            // Scaling by 1.5 is undone exactly when EndVfx divides by the same ratio.
            m_host.transform.localScale *= m_scaleRatio;
            if (m_vfx == null)
            {
                m_vfx = (GameObject)Instantiate(m_vfxPowerUp);
                if (m_vfx != null)
                {
                    m_vfx.transform.SetParent(transform);
                    m_vfx.transform.localScale = Vector3.one;
                    m_vfx.transform.localPosition = Vector3.up;
                }
            }
            GetComponent<AudioSource>().PlayOneShot(m_activeSound);
            // Invoke follows scaled time, so with timeScale going from 1 to 0.3 the 0.3 s delay
            // lasts about 1 s in real time.
            Time.timeScale *= m_slowTimeRatio;
            Invoke("ResetTimeScaleOnly", 0.3f);

            // One-shot activation burst, removed after 1 s.
            GameObject e = (GameObject)Instantiate(m_vfxActivate);
            if (e != null)
            {
                e.transform.SetParent(transform);
                e.transform.localScale = Vector3.one;
                e.transform.localPosition = Vector3.one * 0.5f;
                Destroy(e, 1);
            }

            CreateVfxBGNum(m_scaleRatio);
            m_showEmotion = true;

            if (m_emotionIcon.m_textSkillNum != null)
            {
                m_emotionIcon.m_textSkillNum.text = m_skillNumbers + string.Empty;
            }
        }
    }

    private void ResetTimeScaleOnly()
    {
        // Dividing instead of assigning lets overlapping slow-downs unwind correctly. Example: 1 ×
        // 0.3 × 0.5 = 0.15, and dividing by each ratio returns to 1.
        Time.timeScale /= m_slowTimeRatio;
        isSlowingTimeForSkillUse = false;
    }

    private void ResetTimeScaleUseSkillOnly()
    {
        Time.timeScale /= m_slowTimeRatioUseSkill;
        isSlowingTimeForSkillUse = false;
    }

    void EndVfx()
    {
        // Runs only after StartActive has applied the powered-up look, so scale is never divided
        // twice.
        if (!m_performNormal)
        {
            m_performNormal = true;
            m_host.transform.localScale /= m_scaleRatio;
            m_render.material.shader = m_originalShader;
            m_host.SetAnimation("run", true);

            m_textShow.gameObject.SetActive(false);
            if (m_vfx != null)
            {
                Destroy(m_vfx);
                m_vfx = null;
            }
            EndVfxBG();
        }
    }

    public void EndActive()
    {
        if (m_enable)
        {
            EndVfx();
            m_enable = false;
        }
    }

    private void EmitWave()
    {
        CircleCollider2D collider = GetComponent<CircleCollider2D>();
        // Uses the collider's current radius, set by difficulty in StartActive, and hits every
        // slime within it, including the one that triggered the wave.
        Collider2D[] others = Physics2D.OverlapCircleAll(transform.position, collider.radius);
        for (int i = 0; i < others.Length; ++i)
        {
            if (others[i].gameObject.layer == 19)
            {
                Killer killer = others[i].gameObject.GetComponent<Killer>();
                if (killer != null && killer.DeathCause == CharacterBase.eCharacterDeathCause.DEATH_CAUSE_SLIME)
                {
                    // The pillar component sits two levels above the collider's object.
                    SlimePillar pillar = others[i].transform.parent.parent.GetComponent<SlimePillar>();
                    if (pillar != null && !pillar.IsAlreadyAffectedBySkill)
                    {
                        pillar.Repel(m_repelDistance, 0.2f);
                    }
                }
                else
                {
                    SlimeProjectile projectile = others[i].gameObject.GetComponent<SlimeProjectile>();
                    if (projectile != null && !projectile.IsAffectedBySkill)
                    {
                        // Projectile destruction runs as a coroutine on this component, with a 0.2
                        // s delay argument.
                        StartCoroutine(projectile.DestroyByWave(0.2f, m_destroyBulletSound));
                    }
                }
            }
        }
        GameObject blast = (GameObject)Instantiate(m_vfxBlast);
        if (blast != null)
        {
            blast.transform.SetParent(transform);
            blast.transform.localScale = Vector3.one;
            blast.transform.localPosition = new Vector3(-0.1f, 1f, 1f);
            // The blast is removed after its particle system's duration.
            Destroy(blast, blast.GetComponent<ParticleSystem>().duration);
        }
        OnCombo();

        // play sfx
        AudioSource audioSource = GetComponent<AudioSource>();
        audioSource.clip = m_blastSound;
        audioSource.Play();

        // ui event
        PlayerEventParam peParam = new PlayerEventParam();
        peParam.pe = RoDPlayerEvent.PE_REPELSLIME;
        if(m_host != null)
            peParam.chaid = m_host.GetCharacterID();
        Singleton<PlayerEventMgr>.Instance().SendEvent(peParam);

        // Charges are spent only after the wave and its feedback have been issued.
        PostEmitWave();
    }

    private void PostEmitWave()
    {
        // Clamped so the count never goes negative.
        m_skillNumbers--;
        if (m_skillNumbers < 0)
        {
            m_skillNumbers = 0;
        }

        if (m_emotionIcon.m_textSkillNum != null)
        {
            m_emotionIcon.m_textSkillNum.text = m_skillNumbers + string.Empty;
        }

        if (m_showEmotion)
        {
            // Last charge: plays the deactivation effect, turns the icon red, adds a slow-down
            // unless one is pending, and ends the skill 0.5 s later in scaled time.
            if (m_skillNumbers <= 0)
            {
                GameObject g = (GameObject)Instantiate(m_vfxDeactivate);
                if (g != null)
                {
                    g.transform.position = transform.position;
                    g.GetComponent<ParticleSystem>().Play();
                    Destroy(g, 1);
                }
                m_showEmotion = false;
                m_emotionIcon.m_fadeInOut.GetComponent<SpriteRenderer>().color = Color.red;
                m_emotionIcon.m_fadeInOut.ResetRenderColor();

                GetComponent<AudioSource>().PlayOneShot(m_inactiveSound);
                if (!isSlowingTimeForSkillUse)
                {
                    Time.timeScale *= m_slowTimeRatio;
                    Invoke("ResetTimeScaleOnly", 0.3f);
                    isSlowingTimeForSkillUse = true;
                }
                Invoke("EndActive", 0.5f);
            }
            else
            {
                // Other charges get a short 0.5× slow-down, limited to NUM_TIMES_USE_SKILL_SLOW_MO
                // uses through the counter.
                if (!isSlowingTimeForSkillUse && m_counterUseSkillSlowMo < NUM_TIMES_USE_SKILL_SLOW_MO)
                {
                    Time.timeScale *= m_slowTimeRatioUseSkill;
                    Invoke("ResetTimeScaleUseSkillOnly", 0.15f);
                    isSlowingTimeForSkillUse = true;
                    m_counterUseSkillSlowMo += 1;
                }
            }
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        // A trigger only starts a wave while active with charges, and only for layer-19 objects
        // that have not already been affected.
        if (m_enable && m_skillNumbers > 0 && other.gameObject.layer == 19)
        {
            Killer killer = other.gameObject.GetComponent<Killer>();
            Debug.Log("hit " + other.gameObject.name + " killer is " + killer);
            if (killer != null && killer.DeathCause == CharacterBase.eCharacterDeathCause.DEATH_CAUSE_SLIME)
            {
                SlimePillar pillar = other.gameObject.transform.parent.parent.GetComponent<SlimePillar>();
                if (pillar != null && !pillar.IsAlreadyAffectedBySkill)
                {
                    EmitWave();
                }
            }
            else
            {
                SlimeProjectile projectile = other.gameObject.GetComponent<SlimeProjectile>();
                if (projectile != null && !projectile.IsAffectedBySkill)
                {
                    EmitWave();
                }
            }
        }
    }

    public override bool IsEffectiveNextRoom(RoomManager.RoomType roomType)
    {
        // Only slime rooms make this skill effective.
        if (roomType == RoomManager.RoomType.SLIME_ROOM)
        {
            return true;
        }
        return false;
    }
}
