
/*
 * Runs a time-limited protective state that the first qualifying hazard starts and that then
 * absorbs hazards until its timer runs out. CanEffect only answers. TakeEffect is the call that
 * changes state: it spends a use if the skill is not yet launched, calls OnLaunch, and then calls
 * OnEffect. Update counts the launch down and, near the end, swaps the shader every 0.1 s.
 * EndLaunch then undoes the scale, shader and vfx through EndVfx. Subclasses can override
 * OnLaunch, OnEffect, EndLaunch, EndVfx and BlinkAnimation, and m_scaleNormal keeps the scale
 * change paired so it is applied and undone once per launch.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of the skills that neutralise hazards (stone skin, shell, shroom, eat robot, eat dust,
/// befriend bee, eat fire). Killer.Check asks CanEffect; TakeEffect launches the skill on the first hazard,
/// which spends one of its uses (skill attribute "NumberRange"), and then every hazard met while it
/// lasts is handled by OnEffect instead of killing. The launch slows time for a moment
/// (onTimeScaleOver fires when time is back), and blinks for its last second.
/// </summary>
public class SkillEffectKiller : SkillBase
{
    [SerializeField]
    protected float m_launchTime = 3f;
    [SerializeField]
    protected float m_blinkTime = 1f;
    [SerializeField]
    protected float m_scaleRatio = 1f;
    [SerializeField]
    protected float m_slowTimeRatio = 0.3f;
    [SerializeField]
    protected float m_defaultSkillNumbers = 1f;
    [SerializeField]
    protected GameObject m_vfxPrefab;
    [SerializeField]
    protected AudioClip m_audioLaunch;
    [SerializeField]
    protected AudioClip m_audioEffect;
    [SerializeField]
    protected Shader m_newShader;
    /// <summary>Death causes the skill handles; empty handles all but the unbeatable ones.</summary>
    [SerializeField]
    protected List<CharacterBase.eCharacterDeathCause> m_killerTypes = new List<CharacterBase.eCharacterDeathCause>();

    /// <summary>
    /// Raised from ResetTimeScale after the launch's slow-down has been divided back out of the
    /// time scale.
    /// </summary>
    public event System.Action onTimeScaleOver;

    protected CharacterBase m_host;
    protected Renderer m_render;
    protected Shader m_originalShader;
    protected GameObject m_vfxInstance;
    protected float m_skillNumbers;
    protected bool m_isLaunch = false;
    /// <summary>
    /// True while the host has its normal scale. It pairs the multiply in OnLaunch with the divide
    /// in EndVfx, so the host is never scaled twice without being restored in between.
    /// </summary>
    protected bool m_scaleNormal = true;
    protected float m_launchTimer = 0f;
    protected float m_blinkTimer = 0f;
    /// <summary>
    /// Stops a second launch during the slow-down from multiplying the time scale again, which the
    /// single division in ResetTimeScale would not undo.
    /// </summary>
    protected bool m_isSlowingTime = false;

    public bool IsLaunch
    {
        get { return m_isLaunch; }
    }

    protected override void Start()
    {
        base.Start();
        m_host = GetComponentInParent<CharacterBase>();
        if (m_host != null)
        {
            // The renderer is looked up on the host object itself. If the host has none, shader
            // swapping and blinking are skipped.
            m_render = m_host.GetComponent<Renderer>();
        }

        m_skillNumbers = GetSkillAttributes("NumberRange");
        if (m_skillNumbers < 0f)
        {
            m_skillNumbers = m_defaultSkillNumbers;
        }
    }

    public bool CanEffect(Killer killer)
    {
        if (m_host == null || m_host.IsDead() || killer == null)
        {
            return false;
        }

        CharacterBase.eCharacterDeathCause cause = killer.DeathCause;
        if (m_killerTypes.Count > 0)
        {
            if (!m_killerTypes.Contains(cause))
            {
                return false;
            }
        }
        else if (cause == CharacterBase.eCharacterDeathCause.DEATH_CAUSE_CROCODILE
            || cause == CharacterBase.eCharacterDeathCause.DEATH_CAUSE_CHASER
            || cause == CharacterBase.eCharacterDeathCause.DEATH_CAUSE_GIANT)
        {
            return false;
        }

        // Once launched, hazards pass even with no uses left. With one use, the launch takes the
        // count to 0, and the rest of that launch still protects the character.
        return m_isLaunch || m_skillNumbers > 0f;
    }

    public void TakeEffect(GameObject food)
    {
        if (!m_isLaunch)
        {
            // Guards callers that skip CanEffect: without a use and without a running launch, the
            // hazard is not handled.
            if (m_skillNumbers <= 0f)
            {
                return;
            }
            m_skillNumbers -= 1f;
            OnLaunch();
        }
        OnEffect(food);
    }

    protected virtual void OnLaunch()
    {
        m_isLaunch = true;
        // Each launch starts the full duration. A blink timer of 0 makes the first blink happen on
        // the first frame inside the blink window.
        m_launchTimer = m_launchTime;
        m_blinkTimer = 0f;

        if (m_scaleNormal)
        {
            m_scaleNormal = false;
            if (m_host != null)
            {
                m_host.transform.localScale *= m_scaleRatio;
            }
            if (m_render != null)
            {
                // The shader is captured before any blinking, so BlinkAnimation and EndVfx can
                // return to it. m_newShader is applied only by blinking.
                m_originalShader = m_render.material.shader;
            }
        }

        if (m_vfxPrefab != null && m_vfxInstance == null)
        {
            m_vfxInstance = Instantiate(m_vfxPrefab) as GameObject;
            if (m_vfxInstance != null)
            {
                m_vfxInstance.transform.SetParent(transform);
                m_vfxInstance.transform.localPosition = Vector3.up;
                m_vfxInstance.transform.localScale = Vector3.one;
            }
        }

        CreateVfxBG(m_scaleRatio);

        if (m_audioLaunch != null)
        {
            SingletonBehaviour<AudioManager>.Instance().Play(m_audioLaunch, transform);
        }

        if (!m_isSlowingTime && m_slowTimeRatio > 0f)
        {
            m_isSlowingTime = true;
            // The time scale is multiplied rather than set, so it composes with the current value:
            // 1 × 0.3 gives 0.3. Invoke counts scaled time, so at 0.3 the 0.3 s wait lasts about 1
            // s of real time.
            Time.timeScale *= m_slowTimeRatio;
            Invoke("ResetTimeScale", 0.3f);
        }

        MissionManager.OnEvent(MissionEvent.TriggerSkill, 1);

        // the skill lesson, where the character holds one, starts at the first launch
        TutorialTeachSkill tutorial = GetComponentInParent<TutorialTeachSkill>();
        if (tutorial != null)
        {
            tutorial.CheckTutorial();
        }
    }

    void ResetTimeScale()
    {
        m_isSlowingTime = false;
        // This restores the earlier scale only if m_slowTimeRatio is unchanged since the launch
        // and nothing else changed the time scale meanwhile.
        Time.timeScale /= m_slowTimeRatio;
        if (onTimeScaleOver != null)
        {
            onTimeScaleOver();
        }
    }

    /// <summary>The hazard stops being one.</summary>
    protected virtual void OnEffect(GameObject food)
    {
        Collider2D collider = food.GetComponent<Collider2D>();
        if (collider != null)
        {
            // Only the collider is switched off. The hazard object stays active and visible.
            collider.enabled = false;
        }
    }

    public virtual void EndLaunch()
    {
        if (!m_isLaunch)
        {
            return;
        }
        m_isLaunch = false;
        EndVfx();
    }

    protected virtual void EndVfx()
    {
        if (m_scaleNormal)
        {
            return;
        }
        m_scaleNormal = true;

        if (m_host != null)
        {
            // Dividing by the same ratio undoes OnLaunch's multiply. A ratio of 1 leaves the scale
            // unchanged both ways.
            m_host.transform.localScale /= m_scaleRatio;
        }
        if (m_render != null && m_originalShader != null)
        {
            m_render.material.shader = m_originalShader;
            m_render.enabled = true;
        }
        if (m_vfxInstance != null)
        {
            Destroy(m_vfxInstance);
            m_vfxInstance = null;
        }
        EndVfxBG();
    }

    /// <summary>Flashes the new look on and off while the skill runs out.</summary>
    protected virtual void BlinkAnimation()
    {
        if (m_render == null || m_newShader == null)
        {
            return;
        }
        // Each call toggles between the two shaders, so the look left on screen depends on the
        // number of blinks until EndVfx restores the original.
        m_render.material.shader = m_render.material.shader == m_newShader ? m_originalShader : m_newShader;
    }

    protected virtual void Update()
    {
        if (!m_isLaunch)
        {
            return;
        }

        // A dead or missing host ends the launch at once, which also restores the scale and look.
        if (m_host == null || m_host.IsDead())
        {
            EndLaunch();
            return;
        }

        m_launchTimer -= Time.deltaTime;
        if (m_launchTimer <= 0f)
        {
            EndLaunch();
            return;
        }

        // With a launch of 3 and a blink time of 1, the first 2 seconds are steady. The last
        // second swaps the shader about every 0.1 s, which is roughly ten swaps.
        if (m_launchTimer <= m_blinkTime)
        {
            m_blinkTimer -= Time.deltaTime;
            if (m_blinkTimer <= 0f)
            {
                m_blinkTimer = 0.1f;
                BlinkAnimation();
            }
        }
    }
}
