/*
 * Gives the player a zipline hook. On entry it plays a sound and spawns the hook at the
 * character's hat position, under its collider's parent. The pickup then deactivates itself until
 * Reset reactivates it.
 */
using UnityEngine;

[RequireComponent(typeof(Collider2D))]
public class ZiplineHookTrigger : MonoBehaviour, Resettable
{
    [SerializeField]
    private GameObject prefabHook;

    [SerializeField]
    private AudioClip pickupSound;

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
        {
			AudioManager.Instance().Play(pickupSound, other.gameObject.transform);
            // The sound plays for any Player-tagged object, even one with no character that gets
            // no hook.
            AttachHook(other.gameObject);
        }
    }

    private void AttachHook(GameObject target)
    {
        CharacterBase characterBase = target.GetComponentInParent<CharacterBase>();
        if (characterBase == null)
        {
            return;
        }

        GameObject go = Instantiate(prefabHook);
        go.transform.SetParent(characterBase.CCollider.transform.parent);
        go.transform.position = characterBase.GetHatPosition();
        // Tagged Player so triggers such as ZiplineBoost react to the hook itself.
        go.tag = "Player";
        ZiplineHook h = go.GetComponent<ZiplineHook>();
        h.SetIsGoingDownOnDetach(true);

        go.GetComponent<SpriteRenderer>().sortingLayerName = "Player";
        gameObject.SetActive(false);
		UIManager.Instance().InfoUI().HideLetterBox();
    }

    public void Reset()
    {
        this.gameObject.SetActive(true);
    }
}
