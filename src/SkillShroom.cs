/*
 * Shows a particle skill on m_skillRoot and passes food to the inherited TakeEffect, but only
 * while m_skillNumbers is positive. EndSkill stops the particles and hides the root again.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Rendering;

public class SkillShroom : SkillEffectKiller
{
    public ParticleSystem skillParticle;
    public GameObject mSkillRoot;
    public float m_vfxScaleTime = 1.0f;
    public float m_rotateTime = 0.5f;

    protected override void Start()
    {
        base.Start();
        mSkillRoot.SetActive(false);
    }

    public void StartSkill(GameObject food)
    {
        // With no skill uses left the call does nothing: the root stays hidden and no effect runs.
        if (m_skillNumbers <= 0)
        {
            return;
        }
        mSkillRoot.SetActive(true);
        skillParticle.Emit(1);
        TakeEffect(food);
    }

    public void EndSkill()
    {
        skillParticle.Stop();
        mSkillRoot.SetActive(false);
    }

    protected override void OnLaunch()
    {
        base.OnLaunch();
    }

    protected override void OnEffect(GameObject food)
    {
        base.OnEffect(food);
    }

    protected override void EndVfx()
    {
        // The inherited teardown is skipped while m_scaleNormal is set.
        if (!m_scaleNormal)
        {
            base.EndVfx();
        }
    }
    
    protected override void CreateVfxBG(float scaleRatio, Transform trans = null)
    {
        base.CreateVfxBG(scaleRatio, trans);
        if (m_emotionIcon != null)
        {
            // Moves the emotion icon that the base created by half a unit right and 1.5 units down
            // in world space.
            Vector3 pos = m_emotionIcon.gameObject.transform.position;
            pos.x += 0.5f;
            pos.y -= 1.5f;
            m_emotionIcon.gameObject.transform.position = pos;
        }
    }
    
    protected override void Update()
    {
        base.Update();
    }
}
