/*
 * Gives the host a stone look while the skill is active by driving the shader's _FillAlpha through
 * a MaterialPropertyBlock. It is set to 1 at launch and to 0 when the visual effect ends. Update
 * puts the replacement shader and fill back if the material's shader changes during the effect.
 */
using DG.Tweening;
using UnityEngine;

public class SkillStoneSkin : SkillEffectKiller
{
    protected override void OnLaunch()
    {
        base.OnLaunch();
        // A host that is jumping is put straight into the running state when the skill starts.
        if (m_host.GetState() == CharacterBase.eCharacterState.STATE_JUMPING)
        {
            m_host.SetState(CharacterBase.eCharacterState.STATE_RUNNING);
        }

        MaterialPropertyBlock _propertyBlock = new MaterialPropertyBlock();
        int fillPhaseId = Shader.PropertyToID("_FillAlpha");
        _propertyBlock.SetFloat(fillPhaseId, 1);
        m_render.SetPropertyBlock(_propertyBlock);
    }

    protected override void EndVfx()
    {
        base.EndVfx();

        MaterialPropertyBlock _propertyBlock = new MaterialPropertyBlock();
        int fillPhaseId = Shader.PropertyToID("_FillAlpha");
        _propertyBlock.SetFloat(fillPhaseId, 0);
        m_render.SetPropertyBlock(_propertyBlock);
    }
    protected override void BlinkAnimation()
    {
        // Assigns m_newShader directly instead of running the inherited blink.
        m_render.material.shader = m_newShader;
    }

    protected override void Update()
    {
        base.Update();
        // While the effect is active, any other shader on the material is replaced again and the
        // fill is reset to fully opaque.
        if(m_isLaunch && m_render.material.shader != m_newShader)
        {
            m_render.material.shader = m_newShader;
            MaterialPropertyBlock _propertyBlock = new MaterialPropertyBlock();
            int fillPhaseId = Shader.PropertyToID("_FillAlpha");
            _propertyBlock.SetFloat(fillPhaseId, 1);
            m_render.SetPropertyBlock(_propertyBlock);
        }
    }

    protected override void OnEffect(GameObject food)
    {
        base.OnEffect(food);
        // The consumed food object is hidden and the effect sound plays at this object's position.
        food.SetActive(false);
        SingletonBehaviour<AudioManager>.Instance().Play(m_audioEffect, gameObject.transform);
    }
}
