using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Mr Matchstick eats fire: fireballs do not kill him, they light him up (SkillEffectKiller with
/// the fire death cause). While lit, his float and fall clips are his own (CharacterBase swaps them
/// in), and a fast fall turns him on his head (Handstand) until he slows again (Stand).
/// </summary>
public class SkillEatFire : SkillEffectKiller
{
    [SerializeField]
    private string m_floatAnimation = "skill1";
    [SerializeField]
    private string m_fallAnimation = "skill2";

    protected bool m_handstand = false;

    public string FloatAnimation
    {
        get { return m_floatAnimation; }
    }

    public string FallAnimation
    {
        get { return m_fallAnimation; }
    }

    protected override void Start()
    {
        if (m_killerTypes.Count == 0)
        {
            m_killerTypes = new List<CharacterBase.eCharacterDeathCause>() { CharacterBase.eCharacterDeathCause.DEATH_CAUSE_FIRE };
        }
        base.Start();
    }

    protected override void OnEffect(GameObject food)
    {
        base.OnEffect(food);
        food.SetActive(false);
        if (m_audioEffect != null)
        {
            SingletonBehaviour<AudioManager>.Instance().Play(m_audioEffect, transform);
        }
    }

    public void Handstand()
    {
        if (!m_isLaunch || m_handstand)
        {
            return;
        }
        m_handstand = true;
        m_host.SetAnimation(m_fallAnimation, true);
    }

    public void Stand()
    {
        if (!m_isLaunch || !m_handstand)
        {
            return;
        }
        m_handstand = false;
        m_host.SetAnimation(m_floatAnimation, true);
    }

    protected override void EndVfx()
    {
        m_handstand = false;
        base.EndVfx();
    }
}
