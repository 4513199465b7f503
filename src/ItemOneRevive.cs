/*
 * Pickup heart that, on the first player trigger contact, removes its drop entry from the room
 * manager, plays a pickup effect and sound, and attaches itself above the player's character. A
 * non-null m_host marks it as claimed, so later contacts are ignored. Other code then calls
 * DestroySelf to remove it, Revive to resume play, or IsEffective to check a death cause.
 */
using UnityEngine;

public class ItemOneRevive : MonoBehaviour
{
	public GameObject m_vfxDisappear;
    public ParticleSystem m_vfxInit;
    public ParticleSystem m_vfxAttach;

	[SerializeField]
	private AudioClip m_audioPickHeart;

	public DropItem.DropItemID m_itemID = DropItem.DropItemID.DropItemHeart;
    protected CharacterBase m_host;

    private void Start()
    {
    
    }

    private void OnTriggerEnter2D(Collider2D other) 
    {
        // If no CharacterBase is found in the player's parents, m_host stays null, so a later
        // contact repeats these pickup steps.
        if (other.CompareTag("Player") && m_host == null)
        {
            RoomManager _room = Helper.GetRoomManager();
            if (_room != null)
                _room.DeleteDropItem(m_itemID);
            
            CreateVfx();

            // bind the heart item to character
            m_host = other.GetComponentInParent<CharacterBase>();
            if (m_host)
            {
                // SetParent keeps world scale by default, which rewrites localScale, so the old
                // local scale is restored to follow the host's scale.
                Vector3 localScale = transform.localScale;
                transform.SetParent(m_host.transform);
                transform.localScale = localScale;
                
                Bounds hostBounds = m_host.GetComponent<Renderer>().bounds;
                Bounds myBounds = GetComponent<Collider2D>().bounds;
                // Centres the heart horizontally on the host's renderer, with its bottom edge on
                // the host's top.
                transform.position = new Vector3(hostBounds.center.x, hostBounds.max.y + myBounds.extents.y, 0);
                
                m_vfxInit.Stop();
                m_vfxAttach.Play();
            }
        }
    }

	private void CreateVfx()
	{
		GameObject _vfx = Instantiate(m_vfxDisappear);

		if (_vfx != null)
		{
			_vfx.transform.position = transform.position;
			// The spawned effect lives for one particle duration.
			Destroy(_vfx, _vfx.GetComponent<ParticleSystem>().duration);
			
			AudioManager.Instance().Play(m_audioPickHeart, transform);
		}
	}


	//Destroy self and play a VFX
	public void DestroySelf()
	{
        Room _room = Helper.GetGameController().GetActiveRoom();
        Killer[] _killers = _room.GetComponentsInChildren<Killer>();

        foreach(Killer killer in _killers)
        {
            // Killer objects closer than 3 world units to the heart are removed before it is
            // destroyed.
            if (Vector2.Distance(killer.transform.position, this.transform.position) < 3)
            {
                Destroy(killer.gameObject);
            }
        }

        CreateVfx();
        Destroy(this.gameObject);
	}


    //for other script calling
    public void Revive()
    {
        Helper.GetGameController().ReviveGameForNormal();
    }


    //Determine whether can be revived by the death cause
    public bool IsEffective(CharacterBase.eCharacterDeathCause deathCause)
    {
        // Crocodile, chaser and giant deaths return false; every other cause returns true.
        if (deathCause == CharacterBase.eCharacterDeathCause.DEATH_CAUSE_CROCODILE || deathCause == CharacterBase.eCharacterDeathCause.DEATH_CAUSE_CHASER 
            || deathCause == CharacterBase.eCharacterDeathCause.DEATH_CAUSE_GIANT)
            return false;
        else
            return true;
    }
}
