/*
 * Serves as a holder for a Smasher. The public fields are tuning values, and Warning, Smash and
 * Retract each play the animator state of that name when an animator is assigned. Two helpers act
 * on everything beneath the fist: one switches off its 2D colliders, the other raises its
 * renderers' sorting order.
 */
using UnityEngine;

// 拳头 (boxing ring): the fist a Smasher swings. Holds the fist's tuning and plays its animations.
public class BoxingFist : MonoBehaviour
{
    public Smasher.eFistType m_fistType = Smasher.eFistType.NORMAL;

    public float m_moveSpeed = 2f;
    public float m_movingWarningPeriod = 1f;
    public float m_smashSpeed = 20f;
    public float m_retractSpeed = -6f;
    public float m_stuckTimer = 0.5f;
    public float m_movingPeriodMin = 1f;
    public float m_movingPeriodMax = 3f;
    public int m_numConsecutiveHits = 1;
    public float m_colliderWidthX = 2f;
    public float m_shadowScaleX = 1f;

    public Transform m_posBottom;
    // 被打中的角色变成的东西 (WIDE fist)
    public GameObject m_hitBecomeObject;

    [SerializeField]
    private Animator m_animator;

    public void SetSmasher(Smasher smasher) { }

    public void Warning()
    {
        Play("Warning");
    }

    public void Smash()
    {
        Play("Smash");
    }

    public void Retract()
    {
        Play("Retract");
    }

    public void DisableAllColliders()
    {
        // Without includeInactive, colliders on inactive children are not found and keep their
        // state.
        Collider2D[] colliders = GetComponentsInChildren<Collider2D>();
        for (int i = 0; i < colliders.Length; i++)
        {
            colliders[i].enabled = false;
        }
    }

    // 后来的拳头画在前面
    public void IncreaseRenderingOrder(int renderingOrder)
    {
        // Inactive renderers are included. The value is added to each renderer's own order, so
        // calls add up: an order of 3 becomes 7 after IncreaseRenderingOrder(2) twice.
        Renderer[] renderers = GetComponentsInChildren<Renderer>(true);
        for (int i = 0; i < renderers.Length; i++)
        {
            renderers[i].sortingOrder += renderingOrder;
        }
    }

    private void Play(string animationName)
    {
        // With no animator assigned, the call does nothing.
        if (m_animator != null)
        {
            m_animator.Play(animationName);
        }
    }
}
