/*
 * Catches characters whose ZiplineHook enters its trigger, snaps the hook onto the line and moves
 * it toward the tail. AutoHook decides who may attach. AttachHook places and locks the hook and
 * starts the move, with EndZipline passed to Move. DetachHook releases a character and throws it
 * off using the line's speeds.
 */
using UnityEngine;

[RequireComponent(typeof(Collider2D))]
public class Zipline : MonoBehaviour
{
    [SerializeField]
    private Transform m_head;
    [SerializeField]
    private Transform m_tail;
    [SerializeField]
    private float m_speedX = 1.0f;
    [SerializeField]
    private float m_speedY = 1.0f;
    [SerializeField]
    private GameObject prefabFirework;

    private void OnTriggerEnter2D(Collider2D other)
    {
        //hook
        AutoHook(other.gameObject as GameObject);

        //Characters
        CharacterBase character = other.GetComponentInParent<CharacterBase>();
    }

    private void AutoHook(GameObject other)
    {
        ZiplineHook hook = other.GetComponent<ZiplineHook>();
        if (hook == null)
        {
            return;
        }

        CharacterBase character = other.GetComponentInParent<CharacterBase>();
        if (!character)
        {
            return;
        }
        // The player character is hooked only after ZiplineTourRoom has started and only while it
        // is under control; other characters skip both checks.
        if(character == GameController.Instance().GetCharacter() && !ZiplineTourRoom.IsStarted())
        {
            return;
        }
        if(character == GameController.Instance().GetCharacter() && character.IsNotControl())
        {
            return;
        }
        if(character.transform.position.x >= GetTailPosition().x)
        {
            return;
        }
        // The state is set before AttachHook runs, so it still applies when AttachHook turns the
        // hook away.
        ZiplineTourRoom.SetStateOnZipline(character);
        if(AttachHook(hook, m_speedX))
        {
            hook.OnAutoHookOnZipLine();
            if(character == GameController.Instance().GetCharacter()){
                hook.ShowDirectionIndicator();
            }
        }
    }

    public Vector3 GetHeadPosition()
    {
        return m_head.position;
    }

    public Vector3 GetTailPosition()
    {
        return m_tail.position;
    }

    public bool AttachHook(ZiplineHook hook, float speedX)
    {
        CharacterBase character = hook.GetComponentInParent<CharacterBase>();
        if (character == null)
        {
            return false;
        }

        // A hook is never attached again to the zipline it last rode.
        if (hook.GetLastZipline() == this)
            return false;

        hook.transform.SetParent(transform);
        hook.transform.position = transform.position;
        // The hook is first moved to this object's position plus its head offset; its x is then
        // replaced by the character's x, clamped to the head–tail span.
        hook.transform.position = new Vector3(hook.transform.position.x + hook.GetHeadOffsetX(), hook.transform.position.y + hook.GetHeadOffsetY(), hook.transform.position.z);

        Vector3 pos = GetHookPosition(hook.transform, character.transform);
        hook.transform.position = pos;

        hook.Lock(character.gameObject, this);

        if (character == GameController.Instance().GetCharacter())
        {
            hook.SetPlayer(character, true);
            hook.SetSpeed(speedX);
        }

        hook.Move(pos, m_tail.transform.position, EndZipline);

        return true;
    }

    public void EndZipline(ZiplineHook hook, GameObject target)
    {
        CharacterBase character = target.GetComponent<CharacterBase>();
        if (character)
        {
            // Both the hook and the character are deactivated here, and nothing is unlocked.
            hook.gameObject.SetActive(false);
            character.gameObject.SetActive(false);
        }
    }

    public void DetachHook(ZiplineHook hook, GameObject target, bool isGoingDown)
    {
        CharacterBase character = target.GetComponent<CharacterBase>();
        if (character)
        {
            CharacterBase currentCharacter = GameController.Instance().GetCharacter();
            hook.HideDirectionIndicator();
            hook.Unlock(false);
            // Going down throws the character with (m_speedX, m_speedY); otherwise the vertical
            // speed is doubled and negated, so the defaults give (1, 1) against (1, -2).
            if (isGoingDown)
            {
                character.SetGravityScale(1f);
                character.Thrown(new Vector2(m_speedX, m_speedY));
            }else
            {
                character.SetGravityScale(1f);
                character.Thrown(new Vector2(m_speedX, -m_speedY * 2));
            }
            
            PlayerEventParam param;
            param = new PlayerEventParam();
            param.pe = RoDPlayerEvent.PE_SWITCHZIPLINELANE;
            // A lane-switch player event is sent on every detach of a character.
            Singleton<PlayerEventMgr>.Instance().SendEvent(param);
            hook.OnDetachZipline();
        }
    }

    private Vector3 GetHookPosition(Transform hook, Transform target)
    {
        // For example, with the head at x 0, the tail at x 10 and the target at x 12, the result
        // is x 10; y and z stay the hook's own.
        float x = Mathf.Clamp(target.position.x, m_head.position.x, m_tail.position.x);
        return new Vector3(x, hook.position.y, hook.position.z);
    }
}
