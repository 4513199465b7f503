/*
 * Drives one character capsule, either as an entry in a scrolling character list or as the tube
 * shown on a stage. Each refresh reads the character's state from the CharacterManager singleton
 * and recolors the glass, cover, star background and character to match. Update watches for
 * cooldown changes and runs the scale animation when the tube is staged or unstaged. It also
 * attaches the character model once, on the first frame, and pulses the tint of locked characters.
 * Callers should set the character ID and the resource (SetResReq/SetResObj) before the first
 * Update, because that frame uses them to build the model.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UICharTube : MonoBehaviour
{
	[SerializeField]
	private Sprite NormalCylinderCover;

	[SerializeField]
	private Sprite NormalFrontGlass;

	[SerializeField]
	private Sprite NormalBackGlass;

	[SerializeField]
	private Sprite TrialCylinderCover;

	[SerializeField]
	private Sprite HighlightCylinderCover;

	[SerializeField]
	private Sprite HighlightFrontGlass;

	[SerializeField]
	private Sprite HighlightBackGlass;

	[SerializeField]
	public BoxCollider m_collider;

	[SerializeField]
	public SpriteRenderer m_skin_starBG;

	[SerializeField]
	public Transform m_levelNode;

	[SerializeField]
	public Transform m_clawNode;

	[SerializeField]
	public Transform m_coverNode;

	[SerializeField]
	public Transform m_backGlassNode;

	[SerializeField]
	public SpriteRenderer m_backGlassSR;

	[SerializeField]
	public SpriteRenderer m_frontGlassSR;

	[SerializeField]
	private Button m_button;

	[SerializeField]
	private SpriteRenderer m_cylinderCoverRenderer;

	[SerializeField]
	private SpriteRenderer m_cylinderCoverItemRenderer;

	/// <summary>
	/// Indexed by RarityLevel - 1, so rarity 1 picks element 0; it is used for the cover sprite in
	/// RefreshTube.
	/// </summary>
	[SerializeField]
	private Sprite[] m_cylinderCoverByRarity;

	[SerializeField]
	private Text m_cooldownText;

	/// <summary>
	/// Per-character horizontal nudges added to the CharPos position by GetCharacterLocalPosition;
	/// the first entry whose ID matches wins.
	/// </summary>
	[SerializeField]
	private UICharTube.OffsetPosXCharacter[] m_offsetXCharacter;

    /// <summary>
    /// The only particle system under the tube that AttachChar keeps; OnAnimSkin plays it while the
    /// locked-character flash runs.
    /// </summary>
    [SerializeField]
    private ParticleSystem m_vfxSparks;

	public const string CHAR_TUBE_SRC_PATH = "SceneObjects/CharCylinder";

	public const string CHAR_HEAD_SRC_PATH = "SceneObjects/CharacterHead";

	public GameObject m_char_tk2dSprite;

	private int m_charid;

	private CharacterManager.CharacterInfo m_charInfo;

	private bool m_isStageTube;
	[SerializeField]
	private float CapsuleScaleSpeedMultiplier = 0.4f;

	public Sprite[] StarBG;

	public SpriteRenderer starbackground;

	public ParticleSystem particle;

	private bool _flagCooldown;

	/// <summary>
	/// Local positions of the cooldown/level text for list tubes and for the stage tube;
	/// RefreshCDText picks one by m_isStageTube.
	/// </summary>
	private Vector3 m_cooldownText_pos_list = new Vector3(-0.35f, 2.5f, 0f);

	private Vector3 m_cooldownText_pos_stage = new Vector3(-0.4f, 0.95f, 0f);

	private float m_cooldownText_scale_stage = 2f;

	/// <summary>
	/// Canvas on the cooldown text, fetched lazily by CoolDownTextSortorder.
	/// </summary>
	private Canvas m_cdTextCanvas;

	private bool m_isVisible = true;

	private int m_indexInScroll;

	/// <summary>
	/// Set by Stage and Unstage, which turn on at most one of the two; OnAnimScaling clears each
	/// when its target scale is reached.
	/// </summary>
	private bool _animScaleOn;

	private bool _animScaleOff;

	private float _curScale = 1f;

	/// <summary>
	/// True between Stage and Unstage; while set, RefreshLevel does nothing and the countdown is
	/// not shown.
	/// </summary>
	private bool _onStage;

	private CharStage m_stageTube;

	/// <summary>
	/// Resource path and preloaded asset used to build the model; the path is loaded from Resources
	/// only when the object is null.
	/// </summary>
	private string _req;

	private UnityEngine.Object _reObj;

	/// <summary>
	/// False until the first Update attaches the model; the flag is set even if loading produced
	/// nothing.
	/// </summary>
	private bool _flagHasChar;

	private CharsScroll m_controller;

	public GameObject charObject;

	private CharacterBase m_char;

	private Spine.Unity.SkeletonAnimation m_charAnim;

	public Action<UICharTube> onSelectTube;

	public Action<UICharTube> onClickTube;

	/// <summary>
	/// Locked-character flash state: it runs until the tint has returned to dim twice, counted in
	/// lockCharAnimCount.
	/// </summary>
	private bool lockCharRand;

	private int lockCharAnimCount;

	[HideInInspector]
	public bool isInfrontTube;

	/// <summary>
	/// Direction of the tint pulse in OnAnimSkin: toward full brightness when true, toward the dim
	/// level when false.
	/// </summary>
	private bool _animSkinUp;

	/// <summary>
	/// Fetches lazily; if the manager has no info for the ID the field stays null, so the lookup is
	/// retried on every access.
	/// </summary>
	public CharacterManager.CharacterInfo CharacterInfo
	{
		get
		{
			if (this.m_charInfo == null)
			{
				this.m_charInfo = Singleton<CharacterManager>.Instance().GetCharacterInfo(this.m_charid);
			}
			return this.m_charInfo;
		}
	}

	public bool IsStageTube
	{
		get
		{
			return this.m_isStageTube;
		}
		set
		{
			this.m_isStageTube = value;
			// Only entering stage mode hides the button; setting false does not show it again.
			if (this.m_isStageTube)
			{
				this.m_button.gameObject.SetActive(false);
			}
		}
	}

	public bool IsColliderEnable
	{
		get
		{
			// A missing collider reads as disabled, and writes to it are ignored.
			return !(this.m_collider == null) && this.m_collider.enabled;
		}
		set
		{
			if (this.m_collider != null)
			{
				this.m_collider.enabled = value;
			}
		}
	}

	/// <summary>
	/// Sorting order of a Canvas on the cooldown text; with no Canvas, reads give 0 and writes are
	/// ignored.
	/// </summary>
	public int CoolDownTextSortorder
	{
		get
		{
			if (this.m_cdTextCanvas == null)
			{
				this.m_cdTextCanvas = this.m_cooldownText.GetComponent<Canvas>();
			}
			if (this.m_cdTextCanvas != null)
			{
				return this.m_cdTextCanvas.sortingOrder;
			}
			return 0;
		}
		set
		{
			if (this.m_cdTextCanvas == null)
			{
				this.m_cdTextCanvas = this.m_cooldownText.GetComponent<Canvas>();
			}
			if (this.m_cdTextCanvas != null)
			{
				this.m_cdTextCanvas.sortingOrder = value;
			}
		}
	}

	public int IndexInScroll
	{
		get
		{
			return this.m_indexInScroll;
		}
		set
		{
			this.m_indexInScroll = value;
		}
	}

	/// <summary>
	/// Resets the tube to list mode with no cooldown text, then redraws it from the current
	/// character info.
	/// </summary>
	public void Init()
	{
		this.IsStageTube = false;
		this._flagCooldown = false;
		this.IsColliderEnable = true;
		if (this.m_cooldownText != null)
		{
			this.m_cooldownText.text = string.Empty;
		}
		this.RefreshTube();
	}

	private void OnEnable()
	{
		this.RefreshTube();
	}

	/// <summary>
	/// Countdown callback; the remaining seconds are truncated to a whole number before formatting,
	/// so 12.9 shows as 12.
	/// </summary>
	private void OnCoolDownTextUpdate(float remainingTime)
	{
		this.m_cooldownText.color = Color.red;
		this.m_cooldownText.text = Utility.ConvertTime((long)remainingTime);
	}

	private void RefreshCDText()
	{
		this.m_cooldownText.text = string.Empty;
		if (this.m_charInfo == null)
		{
			return;
		}
		// Unsubscribing first keeps repeated calls from stacking handlers; in C# removing a
		// handler that is not present does nothing.
		this.m_charInfo.OnCoolDownUpdate -= new CharacterManager.CharacterInfo.CoolDownDelegate(this.OnCoolDownTextUpdate);
		if (this.m_charInfo.m_isColdDown)
		{
			// A staged tube shows no countdown, so its text stays empty even during cooldown.
			if (!this._onStage)
			{
				this.m_charInfo.OnCoolDownUpdate += new CharacterManager.CharacterInfo.CoolDownDelegate(this.OnCoolDownTextUpdate);
				this.OnCoolDownTextUpdate(this.m_charInfo.GetColdDownRemainingTime());
			}
		}
		if (this.m_isStageTube)
		{
			this.m_cooldownText.transform.localPosition = this.m_cooldownText_pos_stage;
		}
		else
		{
			this.m_cooldownText.transform.localPosition = this.m_cooldownText_pos_list;
		}
	}

	public void SetController(CharsScroll controller)
	{
		if (this.m_controller != controller)
		{
			this.m_controller = controller;
		}
	}

	/// <summary>
	/// A tube counts as loaded when its model is attached or when no info exists for its ID, so IDs
	/// with no info never hold up loading.
	/// </summary>
	public bool IsLoaded()
	{
		return this._flagHasChar || Singleton<CharacterManager>.Instance().GetCharacterInfo(this.m_charid) == null;
	}

	public int GetCharID()
	{
		return this.m_charid;
	}

	public void SetCharID(int charid)
	{
		this.m_charid = charid;
		this.m_charInfo = Singleton<CharacterManager>.Instance().GetCharacterInfo(this.m_charid);
		// The "Char_" prefix is what OnTriggerEnter on a stage tube looks for; stage tubes are
		// renamed "Stage_" and redrawn at once.
		base.gameObject.name = "Char_" + charid;
		if (this.IsStageTube)
		{
			base.gameObject.name = "Stage_" + charid;
			this.RefreshTube();
			this.RefreshCDText();
		}
	}

	public void SetResReq(string req)
	{
		this._req = req;
	}

	public void SetResObj(UnityEngine.Object reObj)
	{
		this._reObj = reObj;
	}

	/// <summary>
	/// Glass renderers are found by child name "BackGlass"/"FrontGlass". For unlocked characters
	/// cooldown takes priority over max level, which takes priority over the normal look; locked
	/// characters get their own dim look.
	/// </summary>
	public void RefreshTube()
	{
		if (Singleton<CharacterManager>.Instance() == null)
		{
			return;
		}
		if (this.CharacterInfo != null)
		{
			// Includes every child sprite renderer, so the white reset below also clears earlier
			// tints on the cover and star background.
			SpriteRenderer[] componentsInChildren = base.transform.GetComponentsInChildren<SpriteRenderer>();
			if (componentsInChildren.Length > 0)
			{
				if (this.CharacterInfo.m_isUnlocked)
				{
					foreach (SpriteRenderer spriteRenderer in componentsInChildren)
					{
						spriteRenderer.color = Color.white;
					}
					if (this.CharacterInfo.IsColdDown())
					{
						// Cooldown only tints both glasses red and leaves their current sprites in
						// place.
						foreach (SpriteRenderer spriteRenderer in componentsInChildren)
						{
							if (spriteRenderer.gameObject.name.Equals("BackGlass"))
							{
								spriteRenderer.color = Color.red;
							}
							if (spriteRenderer.gameObject.name.Equals("FrontGlass"))
							{
								spriteRenderer.color = Color.red;
							}
						}
					}
					else if (this.CharacterInfo.IsMaxLevel())
					{
						// Max level swaps in the highlight glass sprites when they are assigned
						// and makes both glasses half transparent.
						foreach (SpriteRenderer spriteRenderer in componentsInChildren)
						{
							if (spriteRenderer.gameObject.name.Equals("BackGlass"))
							{
								if (this.HighlightBackGlass != null)
								{
									spriteRenderer.sprite = this.HighlightBackGlass;
								}
								spriteRenderer.color = new Color(1f, 1f, 1f, 0.5f);
							}
							if (spriteRenderer.gameObject.name.Equals("FrontGlass"))
							{
								if (this.HighlightFrontGlass != null)
								{
									spriteRenderer.sprite = this.HighlightFrontGlass;
								}
								spriteRenderer.color = new Color(1f, 1f, 1f, 0.5f);
							}
						}
					}
					else
					{
						// Normal look: back glass keeps the white set above, front glass is half
						// transparent.
						foreach (SpriteRenderer spriteRenderer in componentsInChildren)
						{
							if (spriteRenderer.gameObject.name.Equals("BackGlass") && this.NormalBackGlass != null)
							{
								spriteRenderer.sprite = this.NormalBackGlass;
							}
							if (spriteRenderer.gameObject.name.Equals("FrontGlass"))
							{
								if (this.NormalFrontGlass != null)
								{
									spriteRenderer.sprite = this.NormalFrontGlass;
								}
								spriteRenderer.color = new Color(1f, 1f, 1f, 0.5f);
							}
						}
					}
				}
				else
				{
					// Locked: back glass keeps its RGB at half alpha, front glass turns grey but
					// keeps its alpha, and both get the normal sprites.
					foreach (SpriteRenderer spriteRenderer in componentsInChildren)
					{
						if (spriteRenderer.gameObject.name.Equals("BackGlass"))
						{
							Color color = spriteRenderer.color;
							color.a = 0.5f;
							spriteRenderer.color = color;
						}
						if (spriteRenderer.gameObject.name.Equals("FrontGlass"))
						{
							float a = spriteRenderer.color.a;
							Color color = Color.grey;
							color.a = a;
							spriteRenderer.color = color;
						}
						if (spriteRenderer.gameObject.name.Equals("BackGlass") && this.NormalBackGlass != null)
						{
							spriteRenderer.sprite = this.NormalBackGlass;
						}
						if (spriteRenderer.gameObject.name.Equals("FrontGlass") && this.NormalFrontGlass != null)
						{
							spriteRenderer.sprite = this.NormalFrontGlass;
						}
					}
				}
			}
			if (this.m_cylinderCoverByRarity != null)
			{
				// Rarity 3 selects element 2; a rarity beyond the array length leaves the cover
				// sprite unchanged.
				if (this.CharacterInfo.RarityLevel - 1 < this.m_cylinderCoverByRarity.Length)
				{
					this.m_cylinderCoverRenderer.sprite = this.m_cylinderCoverByRarity[this.CharacterInfo.RarityLevel - 1];
					if ((bool)this.m_cylinderCoverItemRenderer)
					{
						this.m_cylinderCoverItemRenderer.sortingOrder = 0;
					}
				}
			}
			// Unlocked Spine models get full color and play normally; locked ones are darkened to
			// 0.1 and frozen with TimeScale 0.
			if (this.charObject != null && this.m_charAnim != null)
			{
				if (this.CharacterInfo.m_isUnlocked)
				{
					this.m_charAnim.skeleton.r = 1f;
					this.m_charAnim.skeleton.g = 1f;
					this.m_charAnim.skeleton.b = 1f;
					this.m_charAnim.state.TimeScale = 1f;
				}
				else
				{
					this.m_charAnim.skeleton.r = 0.1f;
					this.m_charAnim.skeleton.g = 0.1f;
					this.m_charAnim.skeleton.b = 0.1f;
					this.m_charAnim.state.TimeScale = 0f;
				}
			}
		}
		// Level text and back glass are refreshed even when no character info exists.
		this.RefreshLevel();
		this.ShowBackGlass();
	}

	private void Update()
	{
		// Refreshes only when the cooldown state changes, not every frame.
		if (this.m_charInfo != null && this.m_charInfo.IsColdDown() != this._flagCooldown)
		{
			if (this.m_charInfo.IsColdDown())
			{
				this._flagCooldown = true;
			}
			else
			{
				this._flagCooldown = false;
			}
			this.RefreshCDText();
			this.RefreshTube();
		}
		this.OnAnimScaling();
		// Runs once, on the first Update, with whatever SetResObj/SetResReq supplied; the
		// controller is told after the model exists.
		if (!this._flagHasChar)
		{
			this.AttachChar(this._reObj, this._req);
			this._flagHasChar = true;
			if (this.m_controller)
			{
				this.m_controller.LoadedACharacter(this);
			}
			// A tube that is already staged hides the renderers of the newly attached model.
			if (this._onStage)
			{
				this.SetRenderers(false);
			}
			this.RefreshTube();
		}
		this.OnAnimSkin();
	}

	/// <summary>
	/// Adopts an existing model instead of building one; a non-null tk2d object takes precedence
	/// and givenChar is then ignored, otherwise givenChar must be non-null.
	/// </summary>
	public void LinkCharReference(CharacterBase givenChar, GameObject tk2d)
	{
		if (tk2d != null)
		{
			this.m_char_tk2dSprite = tk2d;
		}
		else
		{
			this.m_char = givenChar;
			this.charObject = givenChar.gameObject;
			this.m_charAnim = this.charObject.GetComponent<Spine.Unity.SkeletonAnimation>();
		}
	}

	public void AttachChar()
	{
		this.AttachChar(this._reObj, this._req);
	}

	/// <summary>
	/// Locked characters get only a tk2d head sprite from CHAR_HEAD_SRC_PATH; unlocked characters
	/// get a copy of the full prefab.
	/// </summary>
	private void AttachChar(UnityEngine.Object charAsset, string charURL)
	{
		if (this.CharacterInfo != null && !this.CharacterInfo.m_isUnlocked)
		{
			this.m_char_tk2dSprite = (UnityEngine.Object.Instantiate(Resources.Load(UICharTube.CHAR_HEAD_SRC_PATH)) as GameObject);
			this.m_char_tk2dSprite.transform.SetParent(base.transform);
			this.m_char_tk2dSprite.transform.localScale = Vector3.one;
			// The sprite is looked up by the ID written as decimal text, for example ID 12 looks
			// up "12".
			this.m_char_tk2dSprite.GetComponent<tk2dSprite>().SetSprite(this.m_char_tk2dSprite.GetComponent<tk2dSprite>().GetSpriteIdByName(this.m_charid + string.Empty));
			this.m_char_tk2dSprite.transform.localPosition = new Vector3(0.05f, 1.3f, 0f);
			this.m_char_tk2dSprite.GetComponent<tk2dSprite>().scale = new Vector3(0.6f, 0.6f, 0.6f);
			return;
		}
		// If the asset and the path both yield nothing, an empty GameObject is used so the
		// placement code below still has an object.
		if (charAsset == null)
		{
			charAsset = Resources.Load(charURL);
		}
		if (charAsset != null)
		{
			this.charObject = (UnityEngine.Object.Instantiate(charAsset) as GameObject);
		}
		else
		{
			this.charObject = new GameObject();
		}
		if (this.charObject)
		{
			this.charObject.transform.SetParent(base.transform);
			this.charObject.transform.localPosition = Vector3.zero;
			this.charObject.transform.localScale = Vector3.one * 0.6f;
			this.m_char = this.charObject.GetComponent<CharacterBase>();
			// Physics and the audio listener are removed so the display copy neither collides nor
			// listens.
			Rigidbody2D rigidbody = this.charObject.GetComponent<Rigidbody2D>();
			if (rigidbody)
			{
				UnityEngine.Object.Destroy(rigidbody);
			}
			Collider2D collider2D = this.charObject.GetComponent<Collider2D>();
			if (collider2D)
			{
				UnityEngine.Object.Destroy(collider2D);
			}
			Collider2D[] colliders = this.charObject.GetComponentsInChildren<Collider2D>();
			if (colliders != null && colliders.Length > 0)
			{
				for (int i = 0; i < colliders.Length; i++)
				{
					collider2D = colliders[i];
					UnityEngine.Object.Destroy(collider2D);
				}
			}
			AudioListener audioListener = this.charObject.GetComponent<AudioListener>();
			if (audioListener)
			{
				UnityEngine.Object.Destroy(audioListener);
			}
			MeshRenderer meshRenderer = this.charObject.GetComponent<MeshRenderer>();
			if (meshRenderer != null)
			{
				meshRenderer.sortingLayerName = "FGObjects";
				meshRenderer.sortingOrder = 1;
			}
			// This searches the whole tube, not just the model, and destroys every particle system
			// under it except m_vfxSparks.
			ParticleSystem[] particleSystems = base.GetComponentsInChildren<ParticleSystem>();
			for (int j = 0; j < particleSystems.Length; j++)
			{
                if (particleSystems[j] != null && particleSystems[j] != m_vfxSparks)
					UnityEngine.Object.Destroy(particleSystems[j].gameObject);
			}
			// Only SkeletonAnimation, TransformSkins and CharacterBase scripts survive; every
			// other script on the model root is destroyed.
			MonoBehaviour[] components = this.charObject.GetComponents<MonoBehaviour>();
			for (int k = 0; k < components.Length; k++)
			{
				MonoBehaviour monoBehaviour = components[k];
				if (!(monoBehaviour as Spine.Unity.SkeletonAnimation))
				{
					if (!(monoBehaviour as TransformSkins))
					{
						if (!(monoBehaviour as CharacterBase))
						{
							UnityEngine.Object.Destroy(monoBehaviour);
						}
					}
				}
			}
			this.charObject.transform.localPosition = this.GetCharacterLocalPosition();
			this.m_charAnim = this.charObject.GetComponent<Spine.Unity.SkeletonAnimation>();
		}
		this.RefreshTube();
		// The final local position is fixed at (-0.2, 0.6), replacing the CharPos-based position
		// set earlier.
		this.charObject.transform.localPosition = new Vector3(-0.2f, 0.6f, 0f);
	}

	/// <summary>
	/// Puts an existing head sprite or model back under this tube and restores its scale, sorting
	/// and position; locked heads are darkened to 0.2 grey, and active affects only the full model.
	/// </summary>
	public void ReAttachChar(bool active = true)
	{
		if (this.m_char_tk2dSprite != null && !this.CharacterInfo.m_isUnlocked)
		{
			this.m_char_tk2dSprite.transform.SetParent(base.transform);
			this.m_char_tk2dSprite.transform.localScale = Vector3.one;
			this.m_char_tk2dSprite.GetComponent<tk2dSprite>().color = new Color(0.2f, 0.2f, 0.2f);
			this.m_char_tk2dSprite.transform.localPosition = new Vector3(0.05f, 1.3f, 0f);
			this.m_char_tk2dSprite.GetComponent<tk2dSprite>().scale = new Vector3(0.6f, 0.6f, 0.6f);
			return;
		}
		if (this.charObject != null)
		{
			this.charObject.transform.SetParent(base.transform);
			this.charObject.transform.localScale = Vector3.one * 0.6f;
			MeshRenderer meshRenderer = this.charObject.GetComponent<MeshRenderer>();
			if (meshRenderer != null)
			{
				meshRenderer.sortingLayerName = "FGObjects";
				meshRenderer.sortingOrder = 1;
			}
			this.RefreshTube();
			this.charObject.transform.localPosition = new Vector3(-0.2f, 0.6f, 0f);
			this.charObject.SetActive(active);
		}
	}

	/// <summary>
	/// Example: CharPos at (0, 0.5) with an offset of 0.1 for this ID gives (0.1, 0.5); with no
	/// CharPos child the result starts from zero, and z is dropped.
	/// </summary>
	public UnityEngine.Vector2 GetCharacterLocalPosition()
	{
		Vector2 position = Vector2.zero;
		Transform charPos = base.transform.Find("CharPos");
		if (charPos)
		{
			position = charPos.localPosition;
		}
		for (int i = 0; i < this.m_offsetXCharacter.Length; i++)
		{
			if (this.m_offsetXCharacter[i].characterID == this.m_charid)
			{
				position.x += this.m_offsetXCharacter[i].offsetX;
				break;
			}
		}
		return position;
	}

	/// <summary>
	/// Skipped while staged. The star background uses StarBG[rarity - 1]; the text shows the level
	/// prefix and level for unlocked characters and "?" for locked ones.
	/// </summary>
	public void RefreshLevel()
	{
		if (this._onStage)
		{
			return;
		}
		CharacterManager.CharacterInfo characterInfo = Singleton<CharacterManager>.Instance().GetCharacterInfo(this.m_charid);
		if (characterInfo != null)
		{
			this.starbackground.sprite = this.StarBG[characterInfo.RarityLevel - 1];
			this.m_cooldownText.color = Color.white;
			if (characterInfo.m_isUnlocked)
			{
				this.m_cooldownText.text = TextHelper.Text("TXT_LEVEL_SHORT") + characterInfo.m_level;
			}
			else
			{
				this.m_cooldownText.text = "?";
			}
			this.m_cooldownText.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Only renderers on active objects are found, since GetComponentsInChildren skips inactive
	/// children by default.
	/// </summary>
	private void SetRenderers(bool flag)
	{
		foreach (Renderer renderer in base.transform.GetComponentsInChildren<Renderer>())
		{
			renderer.enabled = flag;
		}
	}

	/// <summary>
	/// Repeated calls only replace the CharStage reference and do not restart the scale animation.
	/// </summary>
	public void Stage(CharStage stage)
	{
		this.m_stageTube = stage;
		if (!this._onStage)
		{
			this.m_button.gameObject.SetActive(false);
			this._onStage = true;
			this._animScaleOn = true;
			this._animScaleOff = false;
			this.OnStage();
		}
	}

	/// <summary>
	/// OffStage calls CleanStageTube on the stage passed to Stage, so Stage must have been called
	/// first.
	/// </summary>
	public void Unstage()
	{
		if (this._onStage)
		{
			this.m_button.gameObject.SetActive(true);
			this._onStage = false;
			this._animScaleOn = false;
			this._animScaleOff = true;
			this.OffStage();
		}
	}

	private void OnStage()
	{
		this.IsColliderEnable = false;
		this.RefreshCDText();
		this.RefreshLevel();
	}

	private void OffStage()
	{
		this.RefreshCDText();
		// The stage is cleaned before the reference is dropped, then the tube becomes clickable
		// and visible again.
		this.m_stageTube.CleanStageTube();
		this.m_stageTube = null;
		this.IsColliderEnable = true;
		this.SetRenderers(true);
		this.RefreshLevel();
	}

	/// <summary>
	/// Unhooks the countdown and drops references only when character info is held; the objects
	/// themselves are not destroyed.
	/// </summary>
	public void ClearStage()
	{
		if (this.m_charInfo != null)
		{
			this.m_charInfo.OnCoolDownUpdate -= new CharacterManager.CharacterInfo.CoolDownDelegate(this.OnCoolDownTextUpdate);
			this.m_charInfo = null;
			this.m_char = null;
			this.charObject = null;
			this.m_charAnim = null;
		}
	}

	/// <summary>
	/// Paused while the game state is PLAYING. Scaling down moves 0.4 per frame, so 1.5 goes to 1.1
	/// and then 1.0, and the exact equality check then stops it.
	/// </summary>
	private void OnAnimScaling()
	{
		if (SingletonBehaviour<GameController>.Instance().GetGameState() == GameController.eGameState.PLAYING)
		{
			return;
		}
		if (this._animScaleOn)
		{
			Vector3 one = Vector3.one * 1.5f;
			one = Vector3.MoveTowards(base.transform.localScale, one, CapsuleScaleSpeedMultiplier);
			base.transform.localScale = one;
			if (base.transform.localScale.x >= 1.5f)
			{
				this._animScaleOn = false;
				this.OnScaleOnAnimDone();
			}
		}
		else if (this._animScaleOff)
		{
			Vector3 one2 = Vector3.one;
			one2 = Vector3.MoveTowards(base.transform.localScale, one2, 0.4f);
			base.transform.localScale = one2;
			if (base.transform.localScale.Equals(Vector3.one))
			{
				this._animScaleOff = false;
			}
		}
	}

	/// <summary>
	/// Hides the tube's renderers and lets the stage redraw itself once the tube has grown.
	/// </summary>
	private void OnScaleOnAnimDone()
	{
		this.SetRenderers(false);
		if (this.m_stageTube != null)
		{
			this.m_stageTube.RefreshStageTube();
		}
	}

	/// <summary>
	/// Starts a fast bright-dim flash with sparks that ends after the tint returns to dim twice.
	/// </summary>
	public void SetLockCharRand()
	{
		this.lockCharRand = true;
		this._animSkinUp = true;
		this.lockCharAnimCount = 0;
	}

	/// <summary>
	/// Unlocked characters are skipped. The current tint is read back from the head sprite or the
	/// skeleton, moved one step and written back. Steps are vector distances, so from 0.2 toward 1
	/// a 0.2 step moves each channel about 0.115, which takes seven frames.
	/// </summary>
	private void OnAnimSkin()
	{
		if (this.m_charInfo != null && this.m_charInfo.m_isUnlocked)
		{
			return;
		}
		Vector3 dim = new Vector3(0.2f, 0.2f, 0.2f);
		Vector3 tint = Vector3.zero;
		Vector3 target = default(Vector3);
		if (this.m_char_tk2dSprite != null)
		{
			Color color = this.m_char_tk2dSprite.GetComponent<tk2dSprite>().color;
			tint = new Vector3(color.r, color.g, color.b);
		}
		else if (this.m_charAnim)
		{
			tint = new Vector3(this.m_charAnim.skeleton.r, this.m_charAnim.skeleton.g, this.m_charAnim.skeleton.b);
		}
		// Stage tubes pulse slowly, 0.04 per frame, between 0.2 and full brightness for as long as
		// they stay locked.
		if (this.IsStageTube)
		{
			if (this._animSkinUp)
			{
				target = Vector3.one;
				tint = Vector3.MoveTowards(tint, target, 0.04f);
				if (this.m_char_tk2dSprite != null)
				{
					this.m_char_tk2dSprite.GetComponent<tk2dSprite>().color = new Color(tint.x, tint.y, tint.z);
				}
				if (tint == target)
				{
					this._animSkinUp = false;
				}
			}
			else
			{
				target = dim;
				tint = Vector3.MoveTowards(tint, target, 0.04f);
				if (this.m_char_tk2dSprite != null)
				{
					this.m_char_tk2dSprite.GetComponent<tk2dSprite>().color = new Color(tint.x, tint.y, tint.z);
				}
				if (tint == target)
				{
					this._animSkinUp = true;
				}
			}
		}
		else if (this.lockCharRand)
		{
            if (m_vfxSparks != null && !m_vfxSparks.isPlaying)
                m_vfxSparks.Play();
			if (this._animSkinUp)
			{
				target = Vector3.one;
				tint = Vector3.MoveTowards(tint, target, 0.2f);
				if (this.m_char_tk2dSprite != null)
				{
					this.m_char_tk2dSprite.GetComponent<tk2dSprite>().color = new Color(tint.x, tint.y, tint.z);
				}
				if (tint.Equals(Vector3.one))
				{
					this._animSkinUp = false;
				}
			}
			else
			{
				target = dim;
				tint = Vector3.MoveTowards(tint, dim, 0.2f);
				if (this.m_char_tk2dSprite != null)
				{
					this.m_char_tk2dSprite.GetComponent<tk2dSprite>().color = new Color(tint.x, tint.y, tint.z);
				}
				if (tint.Equals(dim))
				{
					this._animSkinUp = true;
					// Each return to dim counts one cycle; after the second the flash stops,
					// though the sparks are not stopped here.
					this.lockCharAnimCount++;
					if (this.lockCharAnimCount >= 2)
					{
						this.lockCharRand = false;
					}
				}
			}
		}
		// When neither pulse branch ran, tint is the value just read, so the skeleton is
		// unchanged. Back-glass alpha follows the tint: 0.2 gives 0.6, and 1 gives 1.0.
		if (this.charObject != null && this.m_charAnim != null)
		{
			this.m_charAnim.skeleton.r = tint.x;
			this.m_charAnim.skeleton.g = tint.y;
			this.m_charAnim.skeleton.b = tint.z;
			if (this.m_backGlassSR.enabled)
			{
				Color color = this.m_backGlassSR.color;
				color.a = 0.5f + tint.x * 0.5f;
				this.m_backGlassSR.color = color;
			}
		}
	}

	/// <summary>
	/// Turns the tube into an invisible, non-clickable slot by disabling its collider and every
	/// renderer found.
	/// </summary>
	public void SetPlaceholder()
	{
		this.IsColliderEnable = false;
		Renderer[] componentsInChildren = base.transform.GetComponentsInChildren<Renderer>();
		int num = componentsInChildren.Length;
		if (num > 0)
		{
			for (int i = 0; i < num; i++)
			{
				Renderer renderer = componentsInChildren[i];
				if (renderer != null)
				{
					renderer.enabled = false;
				}
			}
		}
	}

	public void OnButtonClick()
	{
		if (this.onClickTube != null)
		{
			this.onClickTube(this);
		}
	}

	/// <summary>
	/// Only stage tubes react, and only to objects named with "Char_", the name SetCharID gives
	/// list tubes.
	/// </summary>
	private void OnTriggerEnter(Collider other)
	{
		if (!this.IsStageTube)
		{
			return;
		}
		if (other.gameObject.name.Contains("Char_"))
		{
			UICharTube component = other.gameObject.GetComponent<UICharTube>();
			if (component != null && this.onSelectTube != null)
			{
				this.onSelectTube(component);
			}
		}
	}

	public void ShowBackGlass()
	{
		if (!this.m_backGlassNode.gameObject.activeSelf)
		{
			this.m_backGlassNode.gameObject.SetActive(true);
		}
	}

	public void HideBackGlass()
	{
		if (this.m_backGlassNode.gameObject.activeSelf)
		{
			this.m_backGlassNode.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// One entry of m_offsetXCharacter: a character ID and the x offset added for it.
	/// </summary>
	[Serializable]
	private struct OffsetPosXCharacter
	{
		public int characterID;

		public float offsetX;
	}
}
