/*
 * A combo skill that, once started, enlarges the host, sets its trigger radius from the active
 * room's difficulty, briefly slows time and shows the uses left, taken from "NumberRange". While
 * it is active and uses remain, a ghost trap entering the trigger makes EmitWave call Escape on
 * every ghost killer in range. EmitWave also plays a blast effect and sound, logs a player event
 * and adds gold equal to the "BonusScore" attribute. PostEmitWave then spends one use. On the last
 * use it plays the deactivate effect and schedules EndActive, which restores the host and turns
 * the "Equip_vacuum" object back on. Update reapplies the replacement shader and its fade value on
 * every frame while active.
 */
using UnityEngine;
using Random = UnityEngine.Random;

public class SkillRepelGhost : SkillCombo 
{

    public float m_scaleRatio = 1.5f;
    public float m_slowTimeRatio = 0.3f;
    public float m_slowTimeRatioUseSkill = 0.5f;
    public Shader m_newShader;
    public AudioClip m_activeSound;
    public AudioClip m_blastSound;
    public AudioClip m_destroyBulletSound;
    public AudioClip m_inactiveSound;
    public GameObject m_vfxPowerUp;
    public GameObject m_vfxActivate;
    public GameObject m_vfxBlast;
    public GameObject m_vfxDeactivate;
    public GameObject m_vfxPowerUpUse;

	/// <summary>
	/// Set to true in StartActive and cleared in EndVfx.
	/// </summary>
	public bool m_startActive = false;

    [SerializeField]
    protected bool m_enable = false;
    protected Shader m_originalShader;
    protected CharacterBase m_host;
    protected GameObject m_vfx;
    /// <summary>
    /// Holds the "BonusScore" attribute; PostEmitWave adds it as gold after truncating to int, so
    /// 12.8 gives 12.
    /// </summary>
    protected float m_repelDistance;

	/// <summary>
	/// Trigger radius for each difficulty; a difficulty other than these three leaves the collider
	/// radius as it was.
	/// </summary>
	public float m_skillRadiusEasy = 8;
	public float m_skillRadiusMedium = 8;
	public float m_skillRadiusHard = 16;

    protected bool m_performNormal = true;

	private bool isSlowingTimeForSkillUse = false;

    protected override void Start() 
    {
        base.Start();
        
        m_host = GetComponentInParent<CharacterBase>();
        // The renderer comes from the host, so the shader changes apply to the host character and
        // not to this object.
        m_render = m_host.GetComponent<Renderer>();
        m_originalShader = m_render.material.shader;
        m_skillNumbers = GetSkillAttributes("NumberRange");
        m_repelDistance = GetSkillAttributes("BonusScore");
    }
    
    protected override void Update()
    {
        if (m_enable)
        {
            base.Update();
            // The shader and a new property block with _TextureFade set to 0.75 are assigned again
            // on every frame while the skill is active.
            m_render.material.shader = m_newShader;
            MaterialPropertyBlock material = new MaterialPropertyBlock();
            int id = Shader.PropertyToID( "_TextureFade" );
            material.SetFloat(id, 0.75f);
            m_render.SetPropertyBlock( material );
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

        // Activation happens at once, with no room check and no delay.
        m_enable = true;
        m_performNormal = true;

		m_startActive = true;

		RoomBase roomBaseInfo =  SingletonBehaviour<GameController>.Instance().GetActiveRoom() as RoomBase;
		DifficultyCurve.Data difficultyCurveData = roomBaseInfo.GetDifficultyCurveData();

		CircleCollider2D cirCollider = this.GetComponent<CircleCollider2D>();
		if(difficultyCurveData.Difficulty == eDifficulty.EASY)
		{
			cirCollider.radius = m_skillRadiusEasy;
		}
		else if(difficultyCurveData.Difficulty == eDifficulty.MEDIUM)
		{
			cirCollider.radius = m_skillRadiusMedium;
		}
		else if(difficultyCurveData.Difficulty == eDifficulty.HARD)
		{
			cirCollider.radius = m_skillRadiusHard;
		}

        // m_performNormal was set to true just above, so this block runs on each activation.
        if ( m_performNormal )
        {
            m_performNormal = false;
            // Here the host's transform is scaled, and EndVfx divides the same transform by the
            // same ratio.
            m_host.transform.localScale *= m_scaleRatio;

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
            // This callback also clears isSlowingTimeForSkillUse, although this slowdown never set
            // it.
            Invoke("ResetTimeScaleOnly", 0.3f);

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
            m_showEmotion = true;
            if (m_emotionIcon.m_textSkillNum != null)
            {
                m_emotionIcon.m_textSkillNum.text = m_skillNumbers + string.Empty;
            }
        }
    }

    private void ResetTimeScaleOnly()
    {
        Time.timeScale /= m_slowTimeRatio;

		isSlowingTimeForSkillUse = false;
    }
	
	/// <summary>
	/// Undoes one slowdown from a use and allows the next one.
	/// </summary>
	private void ResetTimeScaleUseSkillOnly()
    {
        Time.timeScale /= m_slowTimeRatioUseSkill;

		isSlowingTimeForSkillUse = false;
    }

	private void EndVfx()
	{
        if (m_performNormal == false)
        {
            m_performNormal = true;

            m_startActive = false;
            
            m_host.transform.localScale /= m_scaleRatio;
            m_render.material.shader = m_originalShader;
            // Puts the host back into its looping "run" animation.
            m_host.SetAnimation("run", true);
			m_textShow.gameObject.SetActive(false);
            if( ! (m_vfx == null) )
            {
                Destroy( m_vfx );
                m_vfx = null;
            }

            EndVfxBG();
		}
	}

	public void EndActive()
	{
		if( m_enable )
        {
			EndVfx();

            m_enable = false;

            // Looks for a child named "Equip_vacuum" under this object's parent and turns it on
            // when the skill ends.
            GameObject suctionArm = base.transform.parent.Find("Equip_vacuum").gameObject;
            if (suctionArm != null)
            {
                suctionArm.SetActive(true);
            }
		}
	}

    private void EmitWave()
    {
		CircleCollider2D collider = GetComponent<CircleCollider2D>();
        
        // The collider's radius value, set per difficulty in StartActive, is used directly as the
        // search radius around this object.
        Collider2D[] cols = Physics2D.OverlapCircleAll(transform.position, collider.radius);
        for( int i = 0; i < cols.Length; ++i )
        {
            // Only objects on the TRAP layer that have a ghost killer with the ghost death cause
            // are repelled.
            if( cols[i].gameObject.layer == (int) LAYER.TRAP )
            {
                KillerGhost killer = cols[i].gameObject.GetComponent<KillerGhost>();
                if( killer != null && killer.DeathCause == CharacterBase.eCharacterDeathCause.DEATH_CAUSE_GHOST )
                {
                    killer.Escape();
                }
            }
        }
        
        GameObject vfx = (GameObject)Instantiate( m_vfxBlast );
        if( vfx != null )
        {
            vfx.transform.SetParent( this.transform );
            vfx.transform.localScale = Vector3.one;
            vfx.transform.localPosition = new Vector3( -0.1f, 1.0f, 1.0f );
            Destroy( vfx, vfx.GetComponent<ParticleSystem>().duration );
        }
        
        OnCombo();
        
        AudioSource audio = GetComponent<AudioSource>();
        // Assigning the clip and calling Play replaces whatever this source is playing, unlike the
        // PlayOneShot calls elsewhere.
        audio.clip = m_blastSound;
        audio.Play();

		// WISE LOG
		PlayerEventParam param;
		param = new PlayerEventParam();
		// The character ID is filled in only when a host exists; the event is sent either way.
		param.pe = RoDPlayerEvent.PE_REPELSLIME;
		if( m_host != null )
        {
			param.chaid = m_host.GetCharacterID();
        }
		Singleton<PlayerEventMgr>.Instance().SendEvent(param);
        
        PostEmitWave();
    }
    
    private void PostEmitWave()
    {
        // Each wave adds the BonusScore gold before the use is spent.
        Helper.AddGold( (int)m_repelDistance );
        m_skillNumbers -= 1;
        // The count is clamped at zero.
        if(  m_skillNumbers < 0 )
        {
            m_skillNumbers = 0;
        }

        if (m_emotionIcon.m_textSkillNum != null)
        {
            m_emotionIcon.m_textSkillNum.text = m_skillNumbers + string.Empty;
        }


		if (m_showEmotion)
		{
			// On the last use the uses shown are retired, the icon turns red, and EndActive
			// follows 0.5 scaled seconds later.
			if (m_skillNumbers <= 0)
			{
				GameObject vfxDeactivate = (GameObject)Instantiate( m_vfxDeactivate );
				if( vfxDeactivate != null )
			    {
			        vfxDeactivate.transform.position = this.transform.position;
			        vfxDeactivate.GetComponent<ParticleSystem>().Play();
			        Destroy( vfxDeactivate, 1.0f );
			    }

				m_showEmotion = false;

				m_emotionIcon.m_fadeInOut.GetComponent<SpriteRenderer>().color = Color.red;
				m_emotionIcon.m_fadeInOut.ResetRenderColor();
				
				AudioSource audio = GetComponent<AudioSource>();
				audio.PlayOneShot( m_inactiveSound );

				if(isSlowingTimeForSkillUse == false)
				{
					Time.timeScale *= m_slowTimeRatio;
					Invoke( "ResetTimeScaleOnly", 0.3f );
					isSlowingTimeForSkillUse = true;
				}

				Invoke( "EndActive", 0.5f );
			}
			else
			{
				// For a use that is not the last, the short slowdown happens only when none is
				// pending and the per-activation limit has not been reached.
				if(isSlowingTimeForSkillUse == false && m_counterUseSkillSlowMo < NUM_TIMES_USE_SKILL_SLOW_MO)
				{
					Time.timeScale *= m_slowTimeRatioUseSkill;

					Invoke( "ResetTimeScaleUseSkillOnly", 0.15f );
					isSlowingTimeForSkillUse = true;

					m_counterUseSkillSlowMo += 1;
				}
			}
		}
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        // With no uses left, a trap entering the trigger is ignored, even before the scheduled
        // EndActive runs.
        if ( m_enable && m_skillNumbers > 0 && other.gameObject.layer == (int) LAYER.TRAP )
        {
            KillerGhost killer = other.gameObject.GetComponent<KillerGhost>();
            Debug.Log( "hit " + other.gameObject.name + " killer is " + killer );
            if( killer != null && killer.DeathCause == CharacterBase.eCharacterDeathCause.DEATH_CAUSE_GHOST )
            {
                EmitWave();
            }
            
        }
    }
	/// <summary>
	/// Only the ghost room type is accepted.
	/// </summary>
	public override bool IsEffectiveNextRoom(RoomManager.RoomType roomType)
	{
		if(roomType == RoomManager.RoomType.GHOST_ROOM)
		{
			return true;
		}
		
		return false;
	}
}
