/*
 * Gives the host a revival through god mode after a bee-nest or bee-couple death in a mine-cart or
 * circus room. SetEaten shrinks the host and rolls for an extra revive. It then settles the revive
 * chance and either revives at once or shows a roulette. The roulette reports back through
 * RouletteOnStop, which revives or lets the host finish dying. SetGodMode restores the host and
 * plays the vomit effect and sound. EndGodMode restores scale, physics and sorting layers, and
 * Update eases the scale during god mode.
 */
using UnityEngine;
using System.Collections.Generic;

public class SkillBirdNana : GodModeBase
{
    /// <summary>
    /// ResetTimeScale divides the time scale by this ratio. With the default of 0.3, a time scale
    /// of 0.3 becomes 1.0.
    /// </summary>
    [SerializeField]
    float m_slowTimeRatio = 0.3f;
    [SerializeField]
    private GameObject m_vfxVomit;
    [SerializeField]
    private AudioClip m_audioEffect;

    List<Renderer> m_skillOthers = new List<Renderer>();

    Vector3 m_origScale;

    public bool m_extraRevive;
    [HideInInspector]
    public float m_currentRatio = 0;
    public float m_reviveRatio = 1.0f;

    /// <summary>
    /// Chooses between rolling the revive and showing the roulette (true), or reviving straight
    /// away (false).
    /// </summary>
    [SerializeField]
    bool m_random;

    protected bool m_result = false;

    protected List<int> m_killerTypeList = new List<int>()
    {
        (int)Killer.KillerType.BEE_NEST,
        (int)Killer.KillerType.BEE_COUPLE
    };

    protected List<RoomManager.RoomType> m_effectiveRooms = new List<RoomManager.RoomType>()
    {
        RoomManager.RoomType.MINE_CART_ROOM,
        RoomManager.RoomType.CIRCUS_ROOM
    };

    public override void Init()
    {
        base.Init();
        m_animationSprint = "fly4";
    }

    /// <summary>
    /// Succeeds when the attribute is greater than a roll in 0 to 1. For example, 0.25 against a
    /// roll of 0.1 sets the flag. Nothing here clears it again.
    /// </summary>
    void CheckExtraRevive()
    {
        float extraReviveRatio = GetSkillAttributes("RatioExtraRevive");
        if (extraReviveRatio > 0)
        {
            float rnd = UnityEngine.Random.Range(0.0f, 1.0f);
            if (extraReviveRatio > rnd)
            {
                m_extraRevive = true;
            }
        }
    }

    /// <summary>
    /// Uses the RatioRevive skill attribute when it is positive, and the serialized m_reviveRatio
    /// (1.0 by default) otherwise.
    /// </summary>
    void CheckReviveRatio()
    {
        if (m_currentRatio == 0)
        {
            float ratio = GetSkillAttributes("RatioRevive");
            if (ratio > 0)
            {
                m_currentRatio = ratio;
            }
            else
            {
                m_currentRatio = m_reviveRatio;
            }
        }
    }

    /// <summary>
    /// Random.Range with floats can return 1, so a chance of 1.0 always succeeds. The roulette is
    /// shown whatever the result, and the result is acted on only in RouletteOnStop.
    /// </summary>
    void CheckRevive()
    {
        if (m_random)
        {
            float rnd = UnityEngine.Random.Range(0.0f, 1.0f);
            if (m_currentRatio >= rnd)
            {
                m_result = true;
            }
            else
            {
                m_result = false;
            }

            PlayRoulette();
        }
        else
        {
            OnRevive();
        }
    }

    /// <summary>
    /// Roulette receives this skill through Init, and this callback acts on the result rolled
    /// earlier in CheckRevive.
    /// </summary>
    public void RouletteOnStop()
    {
       if (m_result)
        {
            OnRevive();
        }
        else
        {
            this.m_host.FinishDying();
        }
    }

    /// <summary>
    /// When a UIInfo UI exists, the roulette prefab is placed under it at the local origin, scaled
    /// up 50 times. It is given the result and the chance so it can show the outcome already
    /// decided.
    /// </summary>
    void PlayRoulette()
    {
        GameObject roulette = Instantiate(Resources.Load("SceneObjects/Skills/Roulette")) as GameObject;
        if (roulette != null)
        {
            UIManager uiManager = Helper.GetUIManager();
            if (uiManager != null)
            {
                GameObject uiGO = uiManager.FindUI("UIInfo");
                if (uiGO != null)
                {
                    roulette.transform.SetParent(uiGO.transform);
                    roulette.transform.localPosition = Vector3.zero;
                    roulette.transform.localScale = Vector3.one * 50.0f;
                }
            }

            Roulette rouletteComponent = roulette.GetComponent<Roulette>();
            if (rouletteComponent)
            {
                rouletteComponent.Init(m_result, this, this.m_currentRatio);
            }
        }
    }

	void OnRevive()
	{
		this.SetGodMode ();
	}

    /// <summary>
    /// The skill applies only when it is not already active or used, the death cause is a listed
    /// bee killer, and the active room's id is a listed room type.
    /// </summary>
    public bool IsEffective(Killer kKiller)
    {
        if (kKiller && !m_isEffective && !m_isUsed && m_killerTypeList.Contains((int)kKiller.DeathCause)
            && m_effectiveRooms.Contains((RoomManager.RoomType)kGameController.GetActiveRoom().GetRoomID()))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Nothing happens if the host is inactive. The original scale is saved for Update to ease back
    /// to. In a circus room the host is hidden until SetGodMode reactivates it.
    /// </summary>
    public void SetEaten()
    {
        if (this.m_host.gameObject.activeInHierarchy)
        {
            m_origScale = this.m_host.gameObject.transform.localScale;
            this.m_host.gameObject.transform.localScale = new Vector3(0.55f, 0.55f, 0.55f);
            if (kGameController.GetActiveRoom() as CircusRoom != null)
            {
                this.m_host.gameObject.SetActive(false);
            }

            CheckExtraRevive();
            CheckReviveRatio();
            CheckRevive();
        }
    }

    /// <summary>
    /// The host is restored only on the first use. That means reactivating it, detaching it from
    /// any parent, clearing rotation, setting a scale of 0.55 and making its body dynamic. The
    /// vomit effect is destroyed after 1.2 seconds.
    /// </summary>
    public override void SetGodMode()
	{
        if (m_isEffective == false && m_isUsed == false)
        {
            this.m_host.gameObject.SetActive(true);
            this.m_host.gameObject.transform.SetParent(null);
            this.m_host.gameObject.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
            this.m_host.gameObject.transform.localScale = new Vector3(0.55f, 0.55f, 0.55f);
            this.m_host.GetComponent<Rigidbody2D>().isKinematic = false;
        }

        base.SetGodMode ();
        if (m_vfxVomit)
        {
            var go = Instantiate(m_vfxVomit);
            if (go)
            {
                go.transform.position = this.transform.position;
                Destroy(go, 1.2f);
            }
        }

        SingletonBehaviour<AudioManager>.Instance().Play(m_audioEffect, this.transform);

        OnCombo();
    }

    /// <summary>
    /// m_isUsed is cleared after the base call, so the skill can fire again. The host ends with
    /// rotation frozen and a scale of 0.55.
    /// </summary>
    protected override void EndGodMode()
    {
        this.m_host.gameObject.transform.localScale = m_origScale;
        base.EndGodMode();
        m_isUsed = false;
        this.RevertLayer();
        this.m_host.GetComponent<Rigidbody2D>().isKinematic = false;
        this.m_host.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeRotation;
        this.m_host.gameObject.transform.localScale = new Vector3(0.55f, 0.55f, 0.55f);
    }

	void ResetTimeScale()
	{
		Time.timeScale /= m_slowTimeRatio;
		FadeInOut fadeInOut = m_vfxBg.GetComponent<FadeInOut>();
		if (fadeInOut) 
		{
			fadeInOut.Hide ();
		}
	}

	/// <summary>
	/// A barrel room's crocodile renderer is collected here and raised to the SkillOther layer with
	/// the host. RevertLayer puts these renderers back on FGObjects and empties the list, so each
	/// activation starts with an empty list.
	/// </summary>
	protected override void ModifyLayer()
	{
		m_host.Render.sortingLayerName = "SkillPlayer";
		m_vfxBg.GetComponent<Renderer> ().sortingLayerName = "SkillBG";

        if (m_curRoom)
        {
            BarrelRoom barrelRoom = m_curRoom as BarrelRoom;
            if (barrelRoom && barrelRoom.MCrocodile)
            {
                Renderer renderer = barrelRoom.MCrocodile.GetComponent<Renderer>();
                if (renderer)
                {
                    m_skillOthers.Add(renderer);
                }
            }
        }

        for(int i = 0; i < m_skillOthers.Count; ++i)
        {
            Renderer renderer = m_skillOthers[i];
            if (renderer)
            {
                renderer.sortingLayerName = "SkillOther";
            }
        }
	}

	protected override void RevertLayer()
	{
        m_host.Render.sortingLayerName = "Player";

        for (int i = 0; i < m_skillOthers.Count; ++i)
        {
            Renderer renderer = m_skillOthers[i];
            if (renderer)
            {
                renderer.sortingLayerName = "FGObjects";
            }
        }

        m_skillOthers.Clear();
    }

    public override bool IsEffectiveNextRoom(RoomManager.RoomType roomType)
    {
        if (m_effectiveRooms.Contains(roomType))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// MoveTowards limits the whole vector's step to 0.04 per frame. Going from 0.55 to 1.0 on all
    /// three axes covers about 0.78 units, which takes about 20 frames.
    /// </summary>
    protected override void Update()
    {
        base.Update();

        if (IsGod() && this.m_host.gameObject.transform.localScale != this.m_origScale)
        {
            Vector3 origScale = this.m_host.gameObject.transform.localScale;
            Vector3 newScale = Vector3.MoveTowards(origScale, m_origScale, 0.04f);
            this.m_host.gameObject.transform.localScale = newScale;
        }
    }
}
