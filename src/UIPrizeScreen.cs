/*
 * Drives a prize screen. On enable it resets to a closed gift box with the open buttons armed;
 * opening the gift awards a random coin amount, plays the box, effects, robot animation and sound,
 * and logs analytics. The coin range comes from the online CoinFreePrize value for game-over and
 * main-room prizes, and from misc data for max-level and all-characters prizes or when no usable
 * online range is found. ShowResult branches on the type stored by SetPrize: it closes at once,
 * resets the main room's free-gift cooldown, or runs a notification prompt or rating request
 * before closing. Closing destroys the game object.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPrizeScreen : MonoBehaviour
{
    public enum PrizeType
    {
        GACHAMAXLEVEL = 0,          //Gacha Max Level
        GAMEOVER = 1,               //Game Over
        GETALLCAHRACTERS = 2,       //Get All Characters
        MAINROOM = 3,               //Main Room
    }
    
    private const string ANI_NAME_IDLE = "idle";
    private const string ANI_NAME_DEAD = "characterdie";

    private const string NODE_NAME_MIN = "CoinFreePrizeMin";
    private const string NODE_NAME_MAX = "CoinFreePrizeMax";

    private const string XNODENAME_PRIZEMIN = "CoinMaxLevelMin";
    private const string XNODENAME_PRIZEMAX = "CoinMaxLevelMax";

    [SerializeField] private GameObject m_resultPop = null;
    [SerializeField] private Text m_coinNumber = null;
    [SerializeField] private Animator m_giftBox = null;
    [SerializeField] private ParticleSystem m_giftVfx = null;
    [SerializeField] private Button m_openBoxBtn = null;
    [SerializeField] private Button m_openBoxBtn_cake = null;
    [SerializeField] private Button m_playBtn = null;
    [SerializeField] private Text m_characterName = null;
    [SerializeField] private Spine.Unity.SkeletonAnimation m_robot = null;
    [SerializeField] private AudioClip m_soundCakeSplosion = null;
    [SerializeField] private AudioSource m_bgmPlayer = null;

    /// <summary>
    /// Defaults to GAMEOVER, so without a SetPrize call the screen uses the online coin range and
    /// the notification flow.
    /// </summary>
    private PrizeType _pt = PrizeType.GAMEOVER;

    public delegate void ScreenClose();

    /// <summary>
    /// Raised from the all-characters branch of ShowResult and from Notified, but not from the
    /// main-room branch.
    /// </summary>
    public event ScreenClose OnCloseScreen;

    public void SetPrize( PrizeType pt )
    {
        _pt = pt;
    }

    private void OnEnable()
    {
        Init();
    }

    private void Init()
    {
        if( m_resultPop ) m_resultPop.SetActive( false );
        if( m_giftBox ) m_giftBox.enabled = false;
        if( m_openBoxBtn )
        {
            // Sets the Flash trigger on the open button's own Animator each time the screen is
            // enabled.
            m_openBoxBtn.GetComponent<Animator>().SetTrigger( "Flash" );
            m_openBoxBtn.interactable = true;
        }
        if( m_openBoxBtn_cake )
        {
            m_openBoxBtn_cake.gameObject.SetActive( true );
            m_openBoxBtn_cake.interactable = true;
        }
        if( m_playBtn ) m_playBtn.gameObject.SetActive( false );
        // Both the Spine component and its state are checked before the looping idle animation is
        // set on track 0.
        if( m_robot != null && m_robot.state != null )
        {
            m_robot.state.SetAnimation( 0, ANI_NAME_IDLE, true );
        }
    }

    /// <summary>
    /// 設定角色名字
    /// </summary>
    /// <param name="characterName">Character name.</param>
    public void SetCharacterName( string characterName = "" )
    {
        if( m_characterName )
        {
            // A null or empty name clears the label.
            if( !string.IsNullOrEmpty( characterName ) )
            {
                m_characterName.text = characterName;
            }
            else
            {
                m_characterName.text = string.Empty;
            }
        }
    }

    /// <summary>
    /// 取得隨機的角色名字
    /// </summary>
    /// <returns>The one unlocked character name.</returns>
    public string GetOneUnlockedCharacterName()
    {
        // Returns an empty string when the manager is missing or nothing is unlocked.
        string randomCharactersName = string.Empty;
        CharacterManager characterManager = Singleton<CharacterManager>.Instance();
        if( characterManager == null ) return randomCharactersName;

        System.Collections.Generic.List<int> unlockedIndexes = characterManager.GetUnlockedIndexes();
        if( unlockedIndexes == null || unlockedIndexes.Count < 1 ) return randomCharactersName;

        // Unity's integer Random.Range excludes its upper bound, so with 3 unlocked entries it
        // returns 0, 1 or 2, and any unlocked index can be picked.
        int randomIndex = unlockedIndexes[Random.Range( 0, unlockedIndexes.Count )];
        randomCharactersName = characterManager.GetCharacterInfo( randomIndex ).m_name;

        return randomCharactersName;
    }

    /// <summary>
    /// 開啟禮物
    /// </summary>
    public void OpenGift()
    {
        // Both open buttons are hidden and the play button is shown, so the open buttons are gone
        // once the gift has been opened.
        if( m_openBoxBtn ) m_openBoxBtn.gameObject.SetActive( false );
        if( m_openBoxBtn_cake ) m_openBoxBtn_cake.gameObject.SetActive( false );
        if( m_playBtn )
        {
            m_playBtn.gameObject.SetActive( true );
            m_playBtn.interactable = true;
        }
        if( m_coinNumber )
        {
            int min = 0;
            int max = 0;
            string minString = NODE_NAME_MIN;
            string maxString = NODE_NAME_MAX;
            // Without a GameManager, min and max stay 0, so the award comes out as 0 unless the
            // tutorial override below applies.
            if( Singleton<GameManager>.Instance() != null )
            {
                if( _pt == PrizeType.GACHAMAXLEVEL || _pt == PrizeType.GETALLCAHRACTERS )
                {
                    maxString = XNODENAME_PRIZEMAX;
                    minString = XNODENAME_PRIZEMIN;
                }
                else
                {
                    // The online value is read as "min,max"; for example "50,150" gives min 50 and
                    // max 150. A malformed value throws, and the empty catch ignores it.
                    string coinString = Yodo1SDK.OnlineStringValue( "CoinFreePrize" );
                    if( !string.IsNullOrEmpty( coinString ) )
                    {
                        try
                        {
                            string[] sArray = coinString.Split( new char[]{ ',' } );
                            min = int.Parse( sArray[0] );
                            max = int.Parse( sArray[1] );
                        }
                        catch( System.Exception )
                        {
                        }
                    }
                }
                // Both zero means no usable online range was found, or this is a max-level or
                // all-characters prize, so the misc data keys chosen above are read; a failed
                // TryParse leaves 0.
                if( (min == 0 && max == 0) )
                {
                    int.TryParse( Global.GetMiscData( minString ), out min );
                    int.TryParse( Global.GetMiscData( maxString ), out max );
                }
            }
            // One is added to max because the integer range excludes its upper bound: with 50 and
            // 150 the award is 50 to 150 inclusive.
            int awardNumber = UnityEngine.Random.Range( min, max + 1 );
            // 没领取过奖品的话
            if( !TutorialManager.IsGachaAfterGift )
            {
                // Until IsGachaAfterGift is set, the award is fixed at 1000, whatever the range.
                awardNumber = 1000;
            }
            // Coins are added and the reward is logged only while a GameController exists; the
            // label shows the amount either way.
            if( SingletonBehaviour<GameController>.Instance() )
            {
                Helper.AddCoin( awardNumber );
                StatisticsAnalytics.Reward( awardNumber, (int)SourceType.Gift );
            }
            m_coinNumber.text = awardNumber.ToString();
        }

        if( m_giftBox ) m_giftBox.enabled = true;
        if( m_giftVfx ) m_giftVfx.Play( true );
        if( m_robot != null && m_robot.state != null )
        {
            m_robot.state.SetAnimation( 0, ANI_NAME_DEAD, true );
        }
        SingletonBehaviour<AudioManager>.Instance().Play( m_soundCakeSplosion, transform );
        
        // 打闪电统计
        int awardTimes = PlayerPrefsX.GetInt( "FreeGiftTime", 1 );
        // The stored count defaults to 1 and is capped at 8 for the event name, so any count of 8
        // or more logs GetGiftTimes_8; the count is only read here, never written.
        if( awardTimes >= 8 )
        {
            awardTimes = 8;
        }
        StatisticsAnalytics.CustomEvent( "GetGiftTimes_" + awardTimes );

        //梦想起飞
        Singleton<AchievementManager>.Instance().CheckOpenPrize( 1 );
    }
    
    /// <summary>
    /// This handler and the cake one open the same gift and differ only in the analytics event they
    /// log.
    /// </summary>
    public void ClickBtnGetGift()
    {
        OpenGift();
        
        // 点击打开
        StatisticsAnalytics.CustomEvent( "GetGiftBtn");
    }
    
    public void ClickCakeGetGift()
    {
        OpenGift();
        
        // 点击打开
        StatisticsAnalytics.CustomEvent( "GetGiftCake");
    }

    /// <summary>
    /// 點擊開啟pop
    /// </summary>
    public void ShowResult()
    {
        //解鎖角色全開，或是主房間開Prize，直接關閉
        if(_pt == PrizeType.GETALLCAHRACTERS )
        {
            ClosePrizeScreen();
            if( OnCloseScreen != null ) OnCloseScreen();
        }
        else if( _pt == PrizeType.MAINROOM )
        {
            // Only the main-room branch resets the free-gift cooldown, and it closes without
            // raising OnCloseScreen.
            var global = Singleton<GameManager>.Instance().GetGlobalComponent();
            if(global != null)
            {
                global.ResetFreeGiftCooldown();
            }
            ClosePrizeScreen();
        }
        else
        {
            //之前有拒絕，問評分
            bool isAcceptNotification = PlayerPrefsX.GetBool( "AcceptFreePrizeNotification", false );
            if( isAcceptNotification )
            {
                // GameRating is handed Notified; when it returns false, Notified runs here instead
                // so the screen still closes.
                if( !SingletonBehaviour<UIManager>.Instance().GameRating( Notified ) )
                {
                    Notified();
                }
            }
            else
            {
                Global global = Singleton<GameManager>.Instance().GetGlobalComponent();
                if( global )
                {
                    if( global.AskedForNotification ) //之前有問過開啟通知，這次看看可以不可以評分
                    {
                        if( !SingletonBehaviour<UIManager>.Instance().GameRating( Notified ) )
                        {
                            Notified();
                        }
                    }
                    else if( m_resultPop ) //彈出是否開通知
                    {
                        // The notification popup opens at most once for a given Global, because
                        // AskedForNotification is set as it opens and later results take the
                        // rating branch.
                        m_resultPop.SetActive( true );
                        global.AskedForNotification = true;
                    }
                }
            }
        }
    }

    /// <summary>
    /// 關閉PrizeScreen，解鎖GameScreen
    /// </summary>
    public void ClosePrizeScreenFromGameOver()
    {
        // Tells the game-over UI first, if one is returned, then destroys this screen.
        UIGameOver uiGameOver = SingletonBehaviour<UIManager>.Instance().GameOver();
        if( uiGameOver != null )
        {
            uiGameOver.OnClosePrizeScreen();
        }
        ClosePrizeScreen();
    }

    public void ClosePrizeScreen()
    {
        // Unity carries out Destroy at the end of the frame, so code after this call, such as the
        // event in Notified, still runs.
        Destroy( gameObject );
    }

    /// <summary>
    /// 結束通知對話框詢問，關閉PrizeScreen，解鎖GameScreen
    /// </summary>
    public void Notified()
    {
        // Closes through the game-over path, then raises OnCloseScreen.
        ClosePrizeScreenFromGameOver();
        if( OnCloseScreen != null ) OnCloseScreen();
    }

    /// <summary>
    /// Static, so the count is shared by all instances and outlives each destroyed screen; the
    /// event name carries the running total, so the third confirm logs PrizeScreen_ConfirmRemind_3.
    /// </summary>
    private static int m_confirmNotifyCount = 0;
    public void ClickBtnConfirmInPrizeScreen()
    {
        // Saving true sends later non-main-room results straight to the rating request.
        PlayerPrefsX.SetBool( "AcceptFreePrizeNotification", true );
        Notified();
        ++m_confirmNotifyCount;
        StatisticsAnalytics.CustomEvent( "PrizeScreen_ConfirmRemind_" + m_confirmNotifyCount );
    }

    private static int m_cancelNotifyCount = 0;
    public void ClickBtnCancelInPrizeScreen()
    {
        // Saving false means later results depend on AskedForNotification to choose between the
        // popup and the rating request.
        PlayerPrefsX.SetBool( "AcceptFreePrizeNotification", false );
        Notified();
        ++m_cancelNotifyCount;
        StatisticsAnalytics.CustomEvent( "PrizeScreen_CancelRemind_" + m_cancelNotifyCount );
    }
}
