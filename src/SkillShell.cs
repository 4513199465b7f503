/*
 * Skill that plays a hide animation on its host at launch, returns the host to running when it
 * ends, and hits any enabled Smasher it touches.
 */
using UnityEngine;
using Spine.Unity;

public class SkillShell : SkillEffectKiller
{
    const string HIDEANIMATION = "run_fall";
    const string HIDEUPANIMATION = "run_up";
    const string HIDEINANIMATION = "death_meat";

    #region Overrides

    protected override void OnLaunch()
    {
        base.OnLaunch();

        SkeletonAnimation animation = m_host.GetComponent<SkeletonAnimation>();
        if (animation)
        {
            // A zero mix time makes the switch from the fall clip to the hide clip instant rather
            // than blended.
            animation.state.Data.SetMix(HIDEANIMATION, HIDEINANIMATION, 0f);
        }

        // A jumping host is forced to running before the skill animations start.
        if (m_host.GetState() == CharacterBase.eCharacterState.STATE_JUMPING)
            m_host.SetState(CharacterBase.eCharacterState.STATE_RUNNING);

        m_host.ClearAnimationPriority(CharacterBase.eAnimationPriority.PRIORITY_DEFAULT);
        // The fall clip plays once, then the hide clip loops on the skill priority until EndVfx.
        m_host.SetAnimation(CharacterBase.eAnimationPriority.PRIORITY_SKILL, HIDEANIMATION, false);
        m_host.AddAnimation(CharacterBase.eAnimationPriority.PRIORITY_SKILL, HIDEINANIMATION, true, 0);


        
    }

    protected override void EndVfx()
    {
        base.EndVfx();

        m_host.SetAnimation(CharacterBase.eAnimationPriority.PRIORITY_SKILL, HIDEUPANIMATION, false);
        // The skill priority is cleared after the up clip is set, and the looping run is queued on
        // the default priority.
        m_host.ClearAnimationPriority(CharacterBase.eAnimationPriority.PRIORITY_SKILL);
        m_host.AddAnimation(CharacterBase.eAnimationPriority.PRIORITY_DEFAULT, "run", true, 0);
    }

    protected override void OnEffect(GameObject food)
    {
        base.OnEffect(food);

        Smasher smasher = food.GetComponentInParent<Smasher>();
        // A disabled Smasher gets no hit and plays no sound.
        if (smasher && smasher.enabled)
        {
            smasher.HitTurbit();
            SingletonBehaviour<AudioManager>.Instance().Play(m_audioEffect, this.gameObject.transform);
        }
    }

    #endregion // Overrides
}
