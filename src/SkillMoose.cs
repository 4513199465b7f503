/*
 * A combo skill that StartActive starts only when the active room's ID is 10, after
 * m_skillActivateDelay. On start it enlarges the object, attaches a power-up effect, briefly slows
 * time and shows the number of uses left, taken from the "NumberRange" attribute. While the skill
 * is active, CanEffect catches deaths caused by ice cracks and passes the killer's object to
 * Effect. Effect spends one use, disables that object's collider, marks the character as eating
 * for a short delay, and plays effects and a delayed sound. When the uses run out, EndActive is
 * scheduled; it restores the scale, shader and background effects and ends the UI countdown. Each
 * time slowdown is undone later by dividing by the same ratio.
 */
using UnityEngine;
using Random = UnityEngine.Random;

public class SkillMoose : SkillCombo 
{
    /// <summary>
    /// Multiplied into localScale on activation and divided out in EndVfx; for example a scale of 1
    /// becomes 1.5 and returns to 1.
    /// </summary>
    public	float	m_scaleRatio	 	= 1.5f;
    /// <summary>
    /// Slowdown factor used on activation and on the final use; it is undone after a 0.3 second
    /// Invoke.
    /// </summary>
    public	float	m_slowTimeRatio 	= 0.3f;
    /// <summary>
    /// Slowdown factor for each non-final use; it is undone after a 0.15 second Invoke.
    /// </summary>
    public	float	m_slowTimeRatioUseSkill 	= 0.3f;
    public Shader 		m_newShader;
    public AudioClip	m_activeSound;
    public AudioClip	m_inactiveSound;
    public GameObject	m_vfxPowerUp;
    public GameObject	m_vfxActivate;
    public GameObject	m_vfxDeactivate;
    public GameObject	m_vfxUse;
	public GameObject   m_vfxEatFish;

    [SerializeField] protected AudioClip m_audioEffect;

    /// <summary>
    /// Gates Update and CanEffect; it is set only in OnStartActive and cleared only in EndActive.
    /// </summary>
    protected bool		m_enable			= false;
    
    /// <summary>
    /// True while scale and shader are at their original values. EndVfx restores them only when
    /// this is false, so a second restore does nothing.
    /// </summary>
    protected bool  m_scaleNormal = true;
    protected Shader	m_originalShader;
    protected CharacterBase m_host;
    protected GameObject m_vfx;
    protected float m_defaultRadius;

	public const string EAT_ANIMATION = "swim_eat";
    /// <summary>
    /// One delay shared by the eating flag, the particle start delays and the eat sound, so all
    /// three line up.
    /// </summary>
    private const float DELAY_UNTIL_FISH_EATEN = 0.2f;

    private bool flagEating = false;
    /// <summary>
    /// Set while an Invoke that undoes a slowdown is pending, so a second slowdown is not stacked
    /// on top of it.
    /// </summary>
    private bool isSlowingTimeForSkillUse = false;
    
    public bool IsLaunch
    {
        get { return m_enable; }
    }

    protected override void Start() 
    {
        base.Start();
        
        m_host = GetComponentInParent<CharacterBase>();
        // StartActive refuses to run when this count is zero or below.
        m_skillNumbers = GetSkillAttributes("NumberRange");
		
		if( m_host == null ) {
            Debug.LogError( "not found character !!!" );
        }
    }

    protected override void Update()
    {
        // The base Update runs only while the skill is active, and the host's death ends the
        // skill.
        if( m_enable )
        {
            base.Update();
			
			if( m_host && m_host.IsDead() )
			{
				EndActive();
			}
        }
    }

    public void StartActive()
    {
        if( m_enable ) return;
        if (m_skillNumbers <= 0) return;

        Room room = Helper.GetGameController().GetActiveRoom();
        if (room != null)
        {
			int roomID = room.GetRoomID();
			// Any other room, or no active room, leaves the skill inactive and schedules nothing.
			if(roomID == 10)
			{
	            // Invoke looks the method up by its name string, so renaming OnStartActive breaks
	            // this call without a compile error.
	            Invoke("OnStartActive", m_skillActivateDelay); 
			}
        }
    }

    /**
     * 스킬 발동 동작을 실제로 한다 
     */
    private void OnStartActive()
    {
        m_enable = true;
        // m_scaleNormal is set to true just before the check below, so that block runs on each
        // activation.
        m_scaleNormal = true;

        // Resetting the counter lets each activation again allow up to NUM_TIMES_USE_SKILL_SLOW_MO
        // slowdowns from uses.
        m_counterUseSkillSlowMo = 0; //Resets counter

        if ( m_scaleNormal )
        {
            m_scaleNormal = false;
            transform.localScale *= m_scaleRatio;
            // Saved so that EndVfx can put this shader back.
            m_originalShader = m_render.material.shader;

            // Only one power-up effect is kept; if one still exists from an earlier activation it
            // is reused.
            if( m_vfx == null )
            {
                m_vfx = (GameObject)Instantiate( m_vfxPowerUp );
                if( m_vfx != null )
                {
                    m_vfx.transform.SetParent( this.transform );
                    m_vfx.transform.localScale = Vector3.one;
                    m_vfx.transform.localPosition = Vector3.up;
                }
            }
            
            AudioSource audio = GetComponent<AudioSource>();
            audio.PlayOneShot( m_activeSound );
            
            // slow time
            Time.timeScale *= m_slowTimeRatio;
            // ResetTimeScale divides by the same ratio, so 1.0 becomes 0.3 and then 1.0 again.
            // Invoke delays run in scaled time, so at 0.3 this 0.3 second wait lasts about one
            // real second.
            Invoke("ResetTimeScale", 0.3f);
            
            // vfx
            GameObject vfx = (GameObject)Instantiate( m_vfxActivate );
            if( vfx != null )
            {
                vfx.transform.SetParent( this.transform );
                vfx.transform.localScale = Vector3.one;
                vfx.transform.localPosition = Vector3.one * 0.5f;
                Destroy( vfx, 1.0f );
            }

            CreateVfxBGNum(m_scaleRatio);
			// While this is true, Effect counts down the shown uses and plays use and deactivate
			// effects.
			m_showEmotion = true;
 
	        if (m_emotionIcon.m_textSkillNum != null)
	        {
	            m_emotionIcon.m_textSkillNum.text = m_skillNumbers + string.Empty;
	        }
        }
    }
    
    private void ResetTimeScale()
    {
        // Dividing rather than setting the scale to 1 keeps other slowdowns intact. For example,
        // 0.3 from activation times 0.3 from a use gives 0.09, and undoing each one in turn
        // returns to 1.
        Time.timeScale /= m_slowTimeRatio;
        
        FadeInOut fadeInOut = m_vfxBg.GetComponent<FadeInOut>();
        if( fadeInOut )
            fadeInOut.Hide();
    }
    
    private void ResetTimeScaleOnly()
    {
        Time.timeScale /= m_slowTimeRatio;
        // Clearing the flag allows the next use to slow time again.
        isSlowingTimeForSkillUse = false;
    }
    
    private void ResetTimeScaleUseSkillOnly()
    {
        Time.timeScale /= m_slowTimeRatioUseSkill;
        isSlowingTimeForSkillUse = false;
    }

    private void EndVfx()
    {
        if (m_scaleNormal == false)
        {
            m_scaleNormal = true;
            transform.localScale /= m_scaleRatio;
            m_render.material.shader = m_originalShader;
            if( m_vfx != null )
            {
                Destroy( m_vfx );
                m_vfx = null;
            }
            EndVfxBG();

            // The countdown in UIInfo ends only if the UI manager, the UI object and its component
            // all exist; a missing link skips it quietly.
            UIManager uiMgr = Helper.GetUIManager();
            if (uiMgr != null)
            {
                GameObject ui = uiMgr.FindUI("UIInfo");
                if (ui != null)
                {
                    UIInfo component = ui.GetComponent<UIInfo>();
                    if (component != null)
                    {
                        component.EndCountDown();
                    }
                }
            }
        }
    }

    public void EndActive()
    {
        // When the skill is not active, only EndGoldAnim runs.
        if( m_enable )
        {
            EndVfx();
            m_enable = false;
        }
		EndGoldAnim ();
    }

    
    public bool CanEffect(Killer killer)
    {
        // Only deaths caused by ice cracks are caught, and only while the skill is active; the
        // caller gets true when the death was turned into a meal.
        if( m_enable && killer.DeathCause == CharacterBase.eCharacterDeathCause.DEATH_CAUSE_ICE_CRACK )
        {
            Effect( killer.gameObject );
            return true;
        }
        return false;
    }

    public void Effect( GameObject food )
    {
        OnCombo();
        Collider2D collider = food.GetComponent<Collider2D>();
        // Turning off the eaten object's collider stops it from colliding again while it is being
        // eaten.
        collider.enabled = false;

        flagEating = true;
        // IsEating reports true until this callback runs DELAY_UNTIL_FISH_EATEN seconds later.
        Invoke ("FalsifyEatingFlag", DELAY_UNTIL_FISH_EATEN);

        m_skillNumbers -= 1;
        // The count is clamped at zero, so extra calls after the last use never make it negative.
        if (m_skillNumbers < 0)
        {
            m_skillNumbers = 0;
        }

        if (m_emotionIcon.m_textSkillNum != null)
        {
            m_emotionIcon.m_textSkillNum.text = m_skillNumbers + string.Empty;
        }

		// After the final use m_showEmotion is false, so any later call only updates the counter
		// text and plays the delayed sound.
		if (m_showEmotion)
		{
			if (m_skillNumbers <= 0)
		    {
				GameObject vfxDeactivate = (GameObject)Instantiate( m_vfxDeactivate );
				if( vfxDeactivate != null )
			    {
			        vfxDeactivate.transform.position = this.transform.position;

            // Effect delayed until the fish is mostly eaten
            vfxDeactivate.GetComponent<ParticleSystem>().startDelay = DELAY_UNTIL_FISH_EATEN;
            vfxDeactivate.GetComponent<ParticleSystem>().Play();
				    Destroy( vfxDeactivate, 1.0f );
			    }

				m_showEmotion = false;

				m_emotionIcon.m_fadeInOut.GetComponent<SpriteRenderer>().color = Color.red;
				m_emotionIcon.m_fadeInOut.ResetRenderColor();
				
				// The final-use slowdown is skipped if the slowdown from a use is still pending,
				// so the two never stack.
				if(isSlowingTimeForSkillUse == false)
				{
					Time.timeScale *= m_slowTimeRatio;
					Invoke( "ResetTimeScaleOnly", 0.3f );
					isSlowingTimeForSkillUse = true;
				}

				// Gives the deactivate effect and the slowdown time to play before EndActive
				// restores the object.
				Invoke("EndActive", 0.5f);
				
	            AudioSource audio = GetComponent<AudioSource>();
	            audio.PlayOneShot( m_inactiveSound );
			}
			else
			{

                // For a use that is not the last, the fish and sprite splashes appear where the
                // eaten object is.
                GameObject vfxFishSplash = (GameObject)Instantiate(m_vfxEatFish);
                GameObject vfxSpriteSplash = (GameObject)Instantiate(m_vfxUse);

                if (vfxFishSplash != null)
                {
                    vfxFishSplash.transform.position = food.transform.position;
                    
                    // Effect delayed until the fish is mostly eaten
                    vfxFishSplash.GetComponent<ParticleSystem>().startDelay = DELAY_UNTIL_FISH_EATEN;
                    vfxFishSplash.GetComponent<ParticleSystem>().Play();
                    Destroy(vfxFishSplash, 1.2f);
                }

                if (vfxSpriteSplash != null)
                {
                    vfxSpriteSplash.transform.position = food.transform.position;

                    // Effect delayed until the fish is mostly eaten
                    vfxSpriteSplash.GetComponent<ParticleSystem>().startDelay = DELAY_UNTIL_FISH_EATEN;
                    vfxSpriteSplash.GetComponent<ParticleSystem>().Play();
				    Destroy( vfxSpriteSplash, 1.2f );
			    }
				
				// slow time
				if(isSlowingTimeForSkillUse == false && m_counterUseSkillSlowMo < NUM_TIMES_USE_SKILL_SLOW_MO)
				{
					// At most NUM_TIMES_USE_SKILL_SLOW_MO of these short slowdowns happen per
					// activation; for example at 0.3 the time scale goes from 1 to 0.3 for 0.15
					// scaled seconds.
					Time.timeScale *= m_slowTimeRatioUseSkill;
					Invoke( "ResetTimeScaleUseSkillOnly", 0.15f );
					isSlowingTimeForSkillUse = true;
					m_counterUseSkillSlowMo += 1;
				}
			}
		}
		// Sound delayed until the fish is mostly eaten
		Invoke("DelayedEatSound", DELAY_UNTIL_FISH_EATEN);
    }
    
    private void DelayedEatSound()
    {
        // The bool conversion uses Unity's object check, so a missing or destroyed clip plays
        // nothing.
        if( (bool) m_audioEffect )
        {
            AudioManager.Instance().Play( m_audioEffect, transform );
        }
    }
    
    private void FalsifyEatingFlag()
    {
        flagEating = false;
    }
    
    public bool IsEating()
    {
        return flagEating;
    }


    /// <summary>
    /// Only the ice room type is accepted.
    /// </summary>
    public override bool IsEffectiveNextRoom(RoomManager.RoomType roomType)
    {
        if (roomType == RoomManager.RoomType.ICE_ROOM)
        {
            return true;
        }

        return false;
    }
}
