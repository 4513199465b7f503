/*
 * Kills a player character that touches this object's 2D collider or trigger, unless one of the
 * character's skills or items absorbs the hit first. Both Unity contact callbacks feed Check,
 * which ignores the same object touching again within 0.2 seconds. It then walks a fixed chain of
 * protections in which the first one that applies consumes the hit and returns. Skill-tagged
 * objects go through a shorter chain and are ignored unless their character has SkillEatFish. A
 * hit that gets past every protection kills the character and sends a message up the hierarchy,
 * and an attached AudioSource plays until ResetAudio stops it two seconds later.
 */
using UnityEngine;

[RequireComponent(typeof(Collider2D))]
public class Killer : MonoBehaviour
{
	/// <summary>
	/// Method name used by SendMessageUpwards after a kill; any ancestor with a method of this name
	/// receives this Killer as its argument.
	/// </summary>
	const string MESSAGE_KILLED_CHARACTER = "KilledTheCharacter";

	// killers told apart by their death cause
	public enum KillerType
	{
		/// <summary>
		/// Each member's value is cast from a death cause, so a member can be cast back to
		/// eCharacterDeathCause; both members here take the bee cause's value.
		/// </summary>
		BEE_NEST = (int)CharacterBase.eCharacterDeathCause.DEATH_CAUSE_BEE,
		BEE_COUPLE = (int)CharacterBase.eCharacterDeathCause.DEATH_CAUSE_BEE,
	}

	/// <summary>
	/// Passed to the shield and the one-revive item, which use it to decide whether they cover this
	/// kind of death.
	/// </summary>
	[SerializeField]
	protected CharacterBase.eCharacterDeathCause deathCause;

	[SerializeField]
	protected GameObject m_host;

	/// <summary>
	/// Only ever set to true in the code shown, through SetScaled; nothing here resets it.
	/// </summary>
	protected bool m_isScaled;

	/// <summary>
	/// Falls back to this component's own GameObject when no host was assigned in the inspector, so
	/// callers get this object when m_host is empty.
	/// </summary>
	public GameObject Host
	{
		get
		{
			if (m_host != null)
			{
				return m_host;
			}
			return this.gameObject;
		}
	}

	Vector2 m_killedPoint;
	public Vector2 KilledPoint
	{
		get { return m_killedPoint; }
	}

	public CharacterBase.eCharacterDeathCause DeathCause
    {
		get { return deathCause; }
    }

	/// <summary>
	/// Collision and trigger contacts both go through the same Check; ZiplineHook overrides the
	/// trigger path.
	/// </summary>
	public virtual void OnCollisionEnter2D(Collision2D other)
	{
		Check(other.gameObject);
	}

	public virtual void OnTriggerEnter2D(Collider2D other)
	{
		Check(other.gameObject);
	}


	/// <summary>
	/// Debounce state: the time and the object of the last contact that Check accepted.
	/// </summary>
	private float lastEffectTime = 0;
	private GameObject lastEffectObject = null;
	void Check(GameObject other)
	{
		// 時間內只會觸發一次, 因為曼波的關系
		if (Time.time - lastEffectTime < 0.2f && other == lastEffectObject)
		{
			return;
		}
		// The stamp is taken before the tag test, so any object, even one tagged neither Player
		// nor Skill, becomes the new last object. Example: the player touches at 1.00 and again at
		// 1.15, and the second touch is dropped; if another object touches at 1.10 in between, the
		// 1.15 touch passes.
		lastEffectTime = Time.time;
		lastEffectObject = other;

		if (other.CompareTag("Player"))
		{
			// Protections are tried in this order, and the first that applies returns without
			// killing; reordering changes which skill is spent when several could apply.
			CharacterBase c = other.GetComponentInParent<CharacterBase>();
			if (c)
            {
				SkillMoose skillMoose = c.GetComponent<SkillMoose>();
				if(skillMoose!=null && skillMoose.CanEffect(this))
                {
					return;
                }

				SkillEatFish skillEatFish = c.GetComponent<SkillEatFish>();
				if(skillEatFish != null && skillEatFish.CanEat(this))
				{
					return;
				}
				
				SkillEatKiller skillEatKiller = c.GetComponent<SkillEatKiller>();
				if (skillEatKiller != null && skillEatKiller.CanEat(this))
				{
					return;
				}
				
				SkillEffectKiller sek = c.GetComponentInChildren<SkillEffectKiller>();
                if (sek!=null && sek.CanEffect(this))
                {
					sek.TakeEffect(this.gameObject);
					return;
                }

				// A spent shield also disables this killer's collider, so it cannot hit again.
				SkillShield skillShield = c.GetComponent<SkillShield>();
				if (skillShield != null && skillShield.IsEffective(deathCause))
				{
					skillShield.LoseEffect();
					this.GetComponent<Collider2D>().enabled = false;
					return;
				}

				SkillHoleUp skillHoleUp = c.GetComponent<SkillHoleUp>();
				if (skillHoleUp != null && skillHoleUp.IsEffect(this))
				{
					skillHoleUp.TakeEffect();
					return;
				}

				SkillCactus skillCactus = c.GetComponent<SkillCactus>();
				if (skillCactus && skillCactus.IsEffective(this))
				{
					skillCactus.SetEaten();
					return;
				}

				{
					SkillBirdNana skillBirdNana = c.GetComponent<SkillBirdNana>();
					// Not used while the game controller reports a tutorial revive.
					if (skillBirdNana && skillBirdNana.IsEffective(this) && !Helper.GetGameController().HasTutorialRevive())
					{
						skillBirdNana.SetEaten();
						return;
					}
				}

				SkillKid skillKid = c.GetComponent<SkillKid>();
				if (skillKid && skillKid.IsGod())
				{
					return;
				}

				ItemOneRevive sir = c.GetComponentInChildren<ItemOneRevive>();
				if (sir != null && sir.IsEffective(deathCause))
				{
					sir.DestroySelf();
					return;
				}

				// consider we make the character can not be killed when it is moving right
				// due to the hook is move relate to the character
				// And that will cause the collider detection
				if (c.GetState() == CharacterBase.eCharacterState.STATE_GOD)
				{
					return;
				}
				// After Die, the character is fetched again from the game controller, and the kill
				// message is sent only if that character reports being dead.
				c.Die(this, null);
				c = Helper.GetGameController().GetCharacter();

				// Not during onweb and this is killed by onweb
				if (c && c.IsDead())
				{
					SendMessageUpwards(MESSAGE_KILLED_CHARACTER, this, SendMessageOptions.DontRequireReceiver);
				}

			}
			// 剛好播放完, 檢查到的話, 代表應該要重置
			if (this.GetComponent<AudioSource>() != null && !this.GetComponent<AudioSource>().isPlaying)
			{
			    // This audio is reached only when no protection returned early, meaning either no
			    // CharacterBase was found above the contact or the kill path ran. A sound that is
			    // already playing is not restarted.
			    this.GetComponent<AudioSource>().Play();
				// ResetAudio stops the clip two seconds later if it is still playing.
				Invoke("ResetAudio", 2f);
			}
		}
		else if (other.CompareTag("Skill"))
		{
			// The character is searched for from the skill object's parent upward.
			CharacterBase c = other.transform.parent.GetComponentInParent<CharacterBase>();
			if (c)
			{
				SkillEatFish skillEatFish = c.GetComponent<SkillEatFish>();
				// Skill contacts only matter for characters carrying SkillEatFish; the chain below
				// repeats the player chain without the SkillMoose and SkillHoleUp steps.
				if (skillEatFish == null)
                {
					return;
                }
				if (skillEatFish != null && skillEatFish.CanEat(this))
				{
					return;
				}
				
				SkillEatKiller skillEatKiller = c.GetComponent<SkillEatKiller>();
				if (skillEatKiller != null && skillEatKiller.CanEat(this))
				{
					return;
				}
				
				SkillEffectKiller sek = c.GetComponentInChildren<SkillEffectKiller>();
				if (sek != null && sek.CanEffect(this))
				{
					sek.TakeEffect(this.gameObject);
					return;
				}

				SkillShield skillShield = c.GetComponent<SkillShield>();
				if (skillShield != null && skillShield.IsEffective(deathCause))
				{
					skillShield.LoseEffect();
					this.GetComponent<Collider2D>().enabled = false;
					return;
				}

				SkillCactus skillCactus = c.GetComponent<SkillCactus>();
				if (skillCactus && skillCactus.IsEffective(this))
				{
					skillCactus.SetEaten();
					return;
				}

				SkillBirdNana skillBirdNana = c.GetComponent<SkillBirdNana>();
				if (skillBirdNana && skillBirdNana.IsEffective(this) && !Helper.GetGameController().HasTutorialRevive())
				{
					skillBirdNana.SetEaten();
					return;
				}

				SkillKid skillKid = c.GetComponent<SkillKid>();
				if (skillKid && skillKid.IsGod())
				{
					return;
				}

				ItemOneRevive sir = c.GetComponentInChildren<ItemOneRevive>();
				if (sir != null && sir.IsEffective(deathCause))
				{
					sir.DestroySelf();
					return;
				}

				// consider we make the character can not be killed when it is moving right
				// due to the hook is move relate to the character
				// And that will cause the collider detection
				if (c.GetState() == CharacterBase.eCharacterState.STATE_GOD)
				{
					return;
				}
				c.Die(this, null);
				c = Helper.GetGameController().GetCharacter();

				// Not during onweb and this is killed by onweb
				if (c && c.IsDead())
				{
					SendMessageUpwards(MESSAGE_KILLED_CHARACTER, this, SendMessageOptions.DontRequireReceiver);
				}
			}
			// 剛好播放完, 檢查到的話, 代表應該要重置
			if (this.GetComponent<AudioSource>() != null && !this.GetComponent<AudioSource>().isPlaying)
			{
				this.GetComponent<AudioSource>().Play();
				Invoke("ResetAudio", 2f);
			}
		}
	}

	/// <summary>
	/// Scheduled by Check through Invoke; stops the clip only if it is still playing.
	/// </summary>
	void ResetAudio()
	{
		if (this.GetComponent<AudioSource>() != null && this.GetComponent<AudioSource>().isPlaying)
		{
			this.GetComponent<AudioSource>().Stop();
		}
	}

	public bool IsScaled()
	{
		return m_isScaled;
	}

	public void SetScaled()
	{
		m_isScaled = true;
	}

}
