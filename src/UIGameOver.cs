using UnityEngine;
using UnityEngine.UI;

// 结算界面 (UIGameOver): the run's score (and the best score), the coins the run put in the wallet,
// and the score gathered toward the next room. Recording the run adds its score to HistoryScore
// (PlayerPrefsX), keeps BestScore, and builds every room whose unlock score is now reached. After
// the score text's animation (AnimEventScoreText) the run's coins fly to the wallet counter.
// Play again resets the run and goes back to the main room. The tutorial's first character gacha
// (make a minion) and its first free gift show over this screen; play waits until the gift is closed.
public class UIGameOver : MonoBehaviour
{
    private const string KEY_HISTORY_SCORE = "HistoryScore";
    private const string KEY_BEST_SCORE = "BestScore";
    private const int MAX_COIN_EFFECTS = 10;

    [SerializeField]
    private Text m_textScore;
    [SerializeField]
    private Text m_textBestScore;
    [SerializeField]
    private GameObject m_newBestScore;
    [SerializeField]
    private Text m_textCoin;
    [SerializeField]
    private Text m_textTotalCoin;
    [SerializeField]
    private Button m_btnPlayAgain;
    [SerializeField]
    private ScoreToUnlockRoom m_scoreToUnlockRoom;
    [SerializeField]
    private UIGameOverCoinEffect m_coinEffectPrefab;
    [SerializeField]
    private Transform m_coinFrom;
    [SerializeField]
    private Transform m_coinTarget;

    private int m_score;
    private int m_runCoins;
    private int m_shownTotalCoins;
    private int m_flyingCoinEffects;
    private bool m_isAnimationStarted;

    void OnEnable()
    {
        RecordRun();
        ShowRun();

        // 新手的第一个角色扭蛋 (make a minion), over this screen
        if (TutorialManager.IsTapToStart && !TutorialManager.IsMakeMinion)
        {
            SingletonBehaviour<UIManager>.Instance().LoadUI("UIGachaCharacter");
        }
        // 新手的免费礼物
        else if (TutorialManager.IsSelectCharacter && !TutorialManager.IsGetFreeGift)
        {
            GameObject prize = SingletonBehaviour<UIManager>.Instance().LoadUI("UIPrizeScreen");
            if (prize != null)
            {
                UIPrizeScreen prizeScreen = prize.GetComponent<UIPrizeScreen>();
                if (prizeScreen != null)
                {
                    prizeScreen.SetPrize(UIPrizeScreen.PrizeType.GAMEOVER);
                    prizeScreen.SetCharacterName(prizeScreen.GetOneUnlockedCharacterName());
                    EnablePlayAgain(false);
                }
            }
        }
    }

    private void RecordRun()
    {
        m_score = SingletonBehaviour<GameController>.Instance().GetDistance();
        m_runCoins = Helper.GetGoldCoinsInGame();

        int bestScore = PlayerPrefsX.GetInt(KEY_BEST_SCORE, 0);
        bool isNewBest = m_score > bestScore;
        if (isNewBest)
        {
            bestScore = m_score;
            PlayerPrefsX.SetInt(KEY_BEST_SCORE, bestScore);
        }
        if (m_newBestScore != null)
        {
            m_newBestScore.SetActive(isNewBest);
        }
        if (m_textBestScore != null)
        {
            m_textBestScore.text = bestScore.ToString();
        }

        float fromScore = PlayerPrefsX.GetFloat(KEY_HISTORY_SCORE, 0);
        float toScore = fromScore + m_score;
        PlayerPrefsX.SetFloat(KEY_HISTORY_SCORE, toScore);

        RoomManager roomManager = Singleton<RoomManager>.Instance();
        int unlockScore = roomManager.GetScoreUnlockNextRoom();
        RoomManager.RoomInfo unlockedRoom = null;
        RoomManager.RoomInfo nextRoom = GetNextRoomToBuild();
        while (nextRoom != null && toScore >= nextRoom.m_unlockScore)
        {
            roomManager.Unlock(nextRoom.m_index);
            SingletonBehaviour<RoomOrderLogic>.Instance().PushFrontNewUnlockedRoom(nextRoom.m_index);
            unlockedRoom = nextRoom;
            nextRoom = GetNextRoomToBuild();
        }
        if (unlockedRoom != null)
        {
            GameController gameController = SingletonBehaviour<GameController>.Instance();
            gameController.GachaRoomIndex = unlockedRoom.m_index;
            gameController.IsNewGachaRoom = true;
        }
        PlayerPrefsX.Save();

        if (m_scoreToUnlockRoom != null)
        {
            m_scoreToUnlockRoom.SetScore(fromScore, toScore, unlockScore, unlockedRoom);
        }
    }

    // the room the score builds next (as RoomManager.GetScoreUnlockNextRoom counts it)
    private static RoomManager.RoomInfo GetNextRoomToBuild()
    {
        foreach (RoomManager.RoomInfo room in Singleton<RoomManager>.Instance().GetRoomList())
        {
            if (!room.m_isUnlocked && room.m_unlockScore > 0)
            {
                return room;
            }
        }
        return null;
    }

    private void ShowRun()
    {
        if (m_textScore != null)
        {
            m_textScore.text = m_score.ToString();
        }
        if (m_textCoin != null)
        {
            m_textCoin.text = m_runCoins.ToString();
        }
        // the wallet before this run's coins arrive
        m_shownTotalCoins = Helper.GetCoin() - m_runCoins;
        ShowTotalCoins();
    }

    private void ShowTotalCoins()
    {
        if (m_textTotalCoin != null)
        {
            m_textTotalCoin.text = Helper.GetCoinToShow(m_shownTotalCoins);
        }
    }

    // 分数动画结束: the run's coins fly to the wallet counter
    public void StartAnimation()
    {
        if (m_isAnimationStarted)
        {
            return;
        }
        m_isAnimationStarted = true;

        int effects = Mathf.Min(m_runCoins, MAX_COIN_EFFECTS);
        if (effects <= 0 || m_coinEffectPrefab == null || m_coinFrom == null || m_coinTarget == null)
        {
            m_shownTotalCoins = Helper.GetCoin();
            ShowTotalCoins();
            return;
        }
        int perEffect = m_runCoins / effects;
        for (int i = 0; i < effects; i++)
        {
            UIGameOverCoinEffect effect = Instantiate(m_coinEffectPrefab, transform) as UIGameOverCoinEffect;
            // the last one carries the rest
            effect.value = (i == effects - 1) ? m_runCoins - perEffect * (effects - 1) : perEffect;
            m_flyingCoinEffects++;
            effect.Move(m_coinFrom.position, m_coinTarget.position, OnCoinArrived);
        }
    }

    private void OnCoinArrived(UIGameOverCoinEffect effect)
    {
        m_shownTotalCoins += effect.value;
        m_flyingCoinEffects--;
        if (m_flyingCoinEffects <= 0)
        {
            m_shownTotalCoins = Helper.GetCoin();
        }
        ShowTotalCoins();
        Destroy(effect.gameObject);
    }

    public void ClickBtnPlayAgain()
    {
        SingletonBehaviour<GameController>.Instance().PlayAgain();
    }

    // 关闭礼物界面后恢复按钮
    public void OnClosePrizeScreen()
    {
        EnablePlayAgain(true);
        m_shownTotalCoins = Helper.GetCoin();
        ShowTotalCoins();
    }

    private void EnablePlayAgain(bool enable)
    {
        if (m_btnPlayAgain != null)
        {
            m_btnPlayAgain.interactable = enable;
        }
    }
}
