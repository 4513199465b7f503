/*
 * Runs one gacha screen whose m_gachaType picks the pool, the price and the currency shown. A paid
 * spin goes through ClickBtnSpin, Pay, Spin, Refresh and ShowResult in that order. The free
 * multi-spin repeats Spin in SpinFree, then refreshes and fills the list popup, with no payment.
 * Spin applies the outcome at once (unlock, level-up or tickets), refreshes the matching capsules
 * in the main room, records the outcome on GameController and advances the tutorial. It then keeps
 * the result in m_lastResult for ClickBtnPlay.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// 角色扭蛋 (UIGachaCharacter): a spin of the gold gacha costs coins, one of the card gacha costs
// cards (tickets). The character is drawn by weight from the gacha's pool (GachaPoolManager): a
// character not owned yet is unlocked, an owned one goes up a level (and gets that level's skin),
// and an owned one at max level gives tickets by its rarity. The first spin of the tutorial always
// makes the monkey the tutorial goes on with.
public class UIGacha : MonoBehaviour
{
    /// <summary>
    /// Carries the skin index read from the character after the spin's unlock or level-up.
    /// </summary>
    public class ChaUpgradeResult
    {
        public int _upgradedSkinIndex;
    }

    /// <summary>
    /// Outcome of one spin. isCard and _cardCount are set only on the ticket branch, and
    /// _chaUpgradeRes is created with the result.
    /// </summary>
    public class SpinResult
    {
        public GachaResultType _resultType;
        public int _ItemID;
        public string m_itemName;
        public bool isCard;
        public int _cardCount;
        public ChaUpgradeResult _chaUpgradeRes = new ChaUpgradeResult();
    }

    // 卡片扭蛋的价格 (tickets)
    private const int CARD_GACHA_COST = 10;

    /// <summary>
    /// Selects the pool asked of GachaPoolManager, the price from GetCost, and whether coins or the
    /// card count are shown.
    /// </summary>
    [SerializeField]
    private UIGachaType m_gachaType = UIGachaType.GoldGacha;
    [SerializeField]
    private Text m_textCost;
    [SerializeField]
    private Text m_textCurrency;
    [SerializeField]
    private UIPopupGachaChar m_popupChar;
    [SerializeField]
    private Text m_textResultName;
    [SerializeField]
    private Image m_photo;
    [SerializeField]
    private UIPopupGachaChars m_popupChars;
    [SerializeField]
    private AudioClip m_soundSpin;

    /// <summary>
    /// Overwritten by every Spin that returns a result, paid or free, and read by ClickBtnPlay. It
    /// stays null until the first such spin on this component.
    /// </summary>
    private SpinResult m_lastResult;

    void OnEnable()
    {
        if (m_popupChar != null)
        {
            m_popupChar.gameObject.SetActive(false);
        }
        if (m_popupChars != null)
        {
            m_popupChars.gameObject.SetActive(false);
        }
        Refresh();
    }

    /// <summary>
    /// Shows the price and the balance of the currency this gacha takes. It runs on enable and
    /// after spins, so the balance reflects the payment and any tickets a spin returned.
    /// </summary>
    private void Refresh()
    {
        if (m_textCost != null)
        {
            m_textCost.text = GetCost().ToString();
        }
        if (m_textCurrency != null)
        {
            m_textCurrency.text = m_gachaType == UIGachaType.GoldGacha ? Helper.GetCoinToShow() : Singleton<UserData>.Instance().GetCard().ToString();
        }
    }

    #region buttons

    public void ClickBtnSpin()
    {
        // Payment comes first. With too few coins or cards nothing is spun, and no message is
        // shown here.
        if (!Pay())
        {
            return;
        }
        SpinResult result = Spin();
        if (result == null)
        {
            return;
        }
        Refresh();
        ShowResult(result);
    }

    // 用抽到的角色开始游戏: the character is selected and shown in the capsule
    public void ClickBtnPlay()
    {
        SingletonBehaviour<UIManager>.Instance().DestroyUI(gameObject);
        // The screen is destroyed before these checks. With no spin yet, or a character that is
        // still locked, Play only closes the screen.
        if (m_lastResult == null || !Singleton<CharacterManager>.Instance().IsUnlocked(m_lastResult._ItemID))
        {
            return;
        }
        int charId = m_lastResult._ItemID;
        Singleton<CharacterManager>.Instance().SetSelectedCharacter(charId);
        MainRoom mainRoom = SingletonBehaviour<RoomLoader>.Instance().GetMainRoom();
        // With the capsule scroll present, the scroll moves to the character. Otherwise
        // GameController loads the character into the main room directly.
        if (mainRoom != null && mainRoom.m_charsScroll != null)
        {
            mainRoom.m_charsScroll.GoToTube(charId, true);
        }
        else
        {
            SingletonBehaviour<GameController>.Instance().LoadCharacterInMainRoom(false, charId);
        }
    }

    public void ClickBtnBack()
    {
        SingletonBehaviour<UIManager>.Instance().DestroyUI(gameObject);
    }

    #endregion

    // 免费连抽 (the ten spins of a notice reward)
    public void SpinFree(int count)
    {
        // Spins that return null are dropped, so the popup can list fewer than count results. A
        // count of 0 shows an empty list. Nothing is paid here.
        List<SpinResult> results = new List<SpinResult>();
        for (int i = 0; i < count; i++)
        {
            SpinResult result = Spin();
            if (result != null)
            {
                results.Add(result);
            }
        }
        Refresh();
        if (m_popupChars != null)
        {
            m_popupChars.gameObject.SetActive(true);
            m_popupChars.InitChars(results);
        }
    }

    private int GetCost()
    {
        return m_gachaType == UIGachaType.GoldGacha ? Global.CHARACTER_GACHA_COST : CARD_GACHA_COST;
    }

    // 扣费: false when the coins or cards are not enough
    private bool Pay()
    {
        // Coin spins also report a purchase to StatisticsAnalytics; card spins do not. Example: a
        // card gacha with 12 cards and cost 10 passes, leaving 2.
        int cost = GetCost();
        if (m_gachaType == UIGachaType.GoldGacha)
        {
            if (Helper.GetCoin() < cost)
            {
                return false;
            }
            Helper.AddCoin(-cost);
            StatisticsAnalytics.Buy("gacha", 1, cost);
        }
        else
        {
            UserData userData = Singleton<UserData>.Instance();
            if (userData.GetCard() < cost)
            {
                return false;
            }
            userData.AddCard(-cost);
        }
        return true;
    }

    private SpinResult Spin()
    {
        GachaPoolManager poolManager = Singleton<GachaPoolManager>.Instance();
        GachaPoolManager.GachaPool pool = poolManager.GetGachaPool(m_gachaType);
        if (pool == null)
        {
            return null;
        }

        // Until the make-a-minion tutorial step is set, the pool is not drawn from and the monkey
        // id is used instead.
        int charId = TutorialManager.IsMakeMinion ? Draw(pool) : TutorialChecker.CHAR_ID_MONKEY;
        CharacterManager characterManager = Singleton<CharacterManager>.Instance();
        CharacterManager.CharacterInfo info = characterManager.GetCharacterInfo(charId);
        if (info == null)
        {
            return null;
        }

        SpinResult result = new SpinResult();
        result._ItemID = charId;
        result.m_itemName = info.m_name;
        // The order decides the outcome. A locked character is always unlocked, even in a pool
        // without upgrades. An owned one levels up only when the pool allows upgrades and it is
        // below max level. Every other case pays tickets.
        if (!info.m_isUnlocked)
        {
            characterManager.Unlock(charId);
            result._resultType = GachaResultType.NewCharacter;
        }
        else if (pool.m_isUpgrade && !info.IsMaxLevel())
        {
            characterManager.LevelUp(charId);
            result._resultType = GachaResultType.Upgrade;
        }
        else
        {
            result._resultType = GachaResultType.Card;
            result.isCard = true;
            // Tickets equal the rarity level; for example, rarity 3 adds 3 cards through
            // Helper.AddCard.
            result._cardCount = info.RarityLevel;
            Helper.AddCard(result._cardCount);
        }
        // Read only after Unlock or LevelUp has run for this spin.
        result._chaUpgradeRes._upgradedSkinIndex = info.SelectedSkinIndex;
        // 主房间里这个角色的胶囊刷新 (no longer locked, or its new level)
        MainRoom mainRoom = SingletonBehaviour<RoomLoader>.Instance().GetMainRoom();
        if (mainRoom != null)
        {
            // The true argument includes inactive capsules, so a tube that is currently hidden is
            // refreshed too.
            foreach (UICharTube tube in mainRoom.GetComponentsInChildren<UICharTube>(true))
            {
                if (tube.GetCharID() == charId)
                {
                    // 新角色: the locked head gives way to the character
                    if (result._resultType == GachaResultType.NewCharacter && tube.m_char_tk2dSprite != null)
                    {
                        Destroy(tube.m_char_tk2dSprite);
                        tube.m_char_tk2dSprite = null;
                        tube.AttachChar();
                        // 舞台上的胶囊 keeps its renderers off, as at its first Update
                        if (mainRoom.charStage.CurrentCharacterInfo.m_index == charId)
                        {
                            System.Array.ForEach(tube.charObject.GetComponentsInChildren<Renderer>(), r => r.enabled = false);
                        }
                    }
                    tube.RefreshTube();
                }
            }
        }

        GameController gameController = SingletonBehaviour<GameController>.Instance();
        // Each spin overwrites these, so after SpinFree they describe only the last spin.
        gameController.GachaCharIndex = charId;
        gameController.IsNewGachaChar = result._resultType == GachaResultType.NewCharacter;
        gameController.gachaCharResult = result._resultType;

        // The first tutorial spin sets MAKE_A_MINION, which also switches later spins over to
        // Draw. The first spin after the free gift sets GACHA_AFTER_GIFT.
        if (!TutorialManager.IsMakeMinion)
        {
            TutorialManager.SetTutorial(TutorialManager.eEventSequence.MAKE_A_MINION, true);
        }
        else if (TutorialManager.IsGetFreeGift && !TutorialManager.IsGachaAfterGift)
        {
            TutorialManager.SetTutorial(TutorialManager.eEventSequence.GACHA_AFTER_GIFT, true);
        }

        m_lastResult = result;
        return result;
    }

    // 按权重抽取; a pool without repeats draws among the characters not owned yet while there are any
    private int Draw(GachaPoolManager.GachaPool pool)
    {
        CharacterManager characterManager = Singleton<CharacterManager>.Instance();
        List<GachaPoolManager.GachaCharacter> candidates = pool.m_GachaCharacters;
        // If every character of a no-repeat pool is owned, notOwned is empty and the full list is
        // kept, so the draw still returns someone.
        if (!pool.m_isCharacterRepeat)
        {
            List<GachaPoolManager.GachaCharacter> notOwned = candidates.FindAll(c => !characterManager.IsUnlocked(c.m_index));
            if (notOwned.Count > 0)
            {
                candidates = notOwned;
            }
        }

        float total = 0f;
        for (int i = 0; i < candidates.Count; i++)
        {
            total += candidates[i].m_gachaWeight;
        }
        // A weighted pick that subtracts the weights in order. Example: weights 1 and 3 give a
        // total of 4. A pick of 2.5 leaves 1.5 after the first weight and -1.5 after the second,
        // so the second is chosen. The same happens for any pick from 1 up to 4, three quarters of
        // the range.
        float pick = Random.Range(0f, total);
        for (int i = 0; i < candidates.Count; i++)
        {
            pick -= candidates[i].m_gachaWeight;
            if (pick < 0f)
            {
                return candidates[i].m_index;
            }
        }
        // Reached when the pick equals the total (the float Random.Range can return its max) or
        // when every weight is zero, so the last candidate is returned.
        return candidates[candidates.Count - 1].m_index;
    }

    private void ShowResult(SpinResult result)
    {
        if (m_soundSpin != null)
        {
            SingletonBehaviour<AudioManager>.Instance().Play(m_soundSpin, transform);
        }
        if (m_textResultName != null)
        {
            // A ticket result shows the localized ticket text followed by X and the count, for
            // example X3. Any other result shows the character's name.
            m_textResultName.text = result.isCard
                ? TextHelper.Text("TXT_POPUP_GACHA_RESULT_TICKET") + "X" + result._cardCount
                : result.m_itemName;
        }
        if (m_popupChar != null)
        {
            m_popupChar.gameObject.SetActive(true);
            m_popupChar.CaptureCamera(m_photo);
        }
    }
}
