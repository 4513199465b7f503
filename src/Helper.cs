using System;
using System.Text;
using UnityEngine;

// Shortcuts to the managers, the wallet (UserData) and the coins of the current run (CoinsInGame),
// and small helpers for effects, animations and the screen.
public static class Helper
{
    // rooms that the code tells apart by id (the ids of RoomManager's table)
    public enum ROOM_ID
    {
        CHASER_DOG = 5,
        BIRD_POOP = 6,
    }

    #region managers

    public static GameController GetGameController()
    {
        return SingletonBehaviour<GameController>.Instance();
    }

    public static UIManager GetUIManager()
    {
        return SingletonBehaviour<UIManager>.Instance();
    }

    public static CharacterManager GetCharacterManager()
    {
        return Singleton<CharacterManager>.Instance();
    }

    public static RoomManager GetRoomManager()
    {
        return Singleton<RoomManager>.Instance();
    }

    public static ItemManager GetItemManager()
    {
        return Singleton<ItemManager>.Instance();
    }

    public static PowerupManager GetPowerupManager()
    {
        return Singleton<PowerupManager>.Instance();
    }

    public static UserData GetUserData()
    {
        return Singleton<UserData>.Instance();
    }

    // paused by the player or by a popup that stops the game
    public static bool IsGamePaused()
    {
        GameController.eGameState state = GetGameController().GetGameState();
        return state == GameController.eGameState.PAUSE || state == GameController.eGameState.COMMON_PAUSE;
    }

    #endregion

    #region wallet

    public static int GetCoin()
    {
        return GetUserData().GetCoin();
    }

    public static void AddCoin(int value)
    {
        GetUserData().AddCoin(value);
    }

    // the wallet as shown on the screens
    public static string GetCoinToShow()
    {
        return GetCoinToShow(GetCoin());
    }

    public static string GetCoinToShow(int coin)
    {
        return coin.ToString("N0", System.Globalization.CultureInfo.InvariantCulture);
    }

    public static int GetGift()
    {
        return GetUserData().GetGift();
    }

    public static void AddGift(int value)
    {
        GetUserData().AddGift(value);
    }

    // a present picked up in a run goes to the wallet's presents
    public static void AddPresent(int value)
    {
        GetUserData().AddGift(value);
    }

    public static int GetGoldGift()
    {
        return GetUserData().GetGoldGift();
    }

    public static void AddGoldPresent(int value)
    {
        GetUserData().AddGoldGift(value);
    }

    public static void AddCard(int value)
    {
        GetUserData().AddCard(value);
    }

    #endregion

    #region coins of the run

    // every coin picked up (of any kind)
    public static void AddCoinInGame(int count)
    {
        Singleton<CoinsInGame>.Instance().m_coins += count;
    }

    public static int GetCoinInGame()
    {
        return Singleton<CoinsInGame>.Instance().m_coins;
    }

    // Each copper, silver or gold coin picked up puts what it is worth in the wallet.
    public static void AddCopper(int count)
    {
        Singleton<CoinsInGame>.Instance().m_copper += count;
        AddWalletCoinsInGame(count);
        SingletonBehaviour<SubjectManager>.Instance().GetSubject<CoinCopperChangedSubject>().Notify();
    }

    public static void AddSliver(int count)
    {
        Singleton<CoinsInGame>.Instance().m_silver += count;
        AddWalletCoinsInGame(count);
        SingletonBehaviour<SubjectManager>.Instance().GetSubject<CoinSliverChangedSubject>().Notify();
    }

    public static void AddGold(int count)
    {
        Singleton<CoinsInGame>.Instance().m_gold += count;
        AddWalletCoinsInGame(count);
        SingletonBehaviour<SubjectManager>.Instance().GetSubject<CoinGoldChangedSubject>().Notify();
    }

    public static int GetSliverInGame()
    {
        return Singleton<CoinsInGame>.Instance().m_silver;
    }

    public static int GetGoldInGame()
    {
        return Singleton<CoinsInGame>.Instance().m_gold;
    }

    // the coins this run has put in the wallet
    public static int GetGoldCoinsInGame()
    {
        return Singleton<CoinsInGame>.Instance().m_walletCoins;
    }

    // a new run
    public static void ResetCoinsInGame()
    {
        Singleton<CoinsInGame>.Instance().Clear();
        NotifyCoinsInGameChanged();
    }

    public static void NotifyCoinsInGameChanged()
    {
        SubjectManager subjects = SingletonBehaviour<SubjectManager>.Instance();
        subjects.GetSubject<CoinCopperChangedSubject>().Notify();
        subjects.GetSubject<CoinSliverChangedSubject>().Notify();
        subjects.GetSubject<CoinGoldChangedSubject>().Notify();
    }

    private static void AddWalletCoinsInGame(int count)
    {
        Singleton<CoinsInGame>.Instance().m_walletCoins += count;
        AddCoin(count);
    }

    #endregion

    #region effects, animation, screen

    // An effect at a position; one that does not loop is destroyed when its particles have played.
    public static GameObject LoadVFX(string path, Vector3 position, bool isLoop = false)
    {
        return LoadVFX(Resources.Load(path) as GameObject, position, isLoop);
    }

    public static GameObject LoadVFX(GameObject prefab, Vector3 position, bool isLoop = false)
    {
        if (prefab == null)
        {
            Debug.LogError("Helper, LoadVFX: prefab is null");
            return null;
        }
        GameObject vfx = UnityEngine.Object.Instantiate(prefab, position, Quaternion.identity) as GameObject;
        if (!isLoop)
        {
            UnityEngine.Object.Destroy(vfx, ParticleSystemLength(vfx.transform));
        }
        return vfx;
    }

    // the time the longest particle system under the transform takes to play
    public static float ParticleSystemLength(Transform transform)
    {
        float length = 0f;
        ParticleSystem[] systems = transform.GetComponentsInChildren<ParticleSystem>(true);
        for (int i = 0; i < systems.Length; i++)
        {
            length = Mathf.Max(length, systems[i].startDelay + systems[i].duration);
        }
        return length;
    }

    // length of the animator's clip of that name, or the given delay when it has no such clip
    public static float GetAnimationLength(Animator animator, string clipName, float delay)
    {
        if (animator == null || animator.runtimeAnimatorController == null)
        {
            return delay;
        }
        AnimationClip[] clips = animator.runtimeAnimatorController.animationClips;
        for (int i = 0; i < clips.Length; i++)
        {
            if (clips[i] != null && clips[i].name == clipName)
            {
                return clips[i].length;
            }
        }
        return delay;
    }

    // whether the transform is inside the main camera's view
    public static bool CheckInScreen(Transform transform)
    {
        Camera cam = Camera.main;
        if (cam == null || transform == null)
        {
            return false;
        }
        Vector3 viewport = cam.WorldToViewportPoint(transform.position);
        return viewport.x >= 0f && viewport.x <= 1f && viewport.y >= 0f && viewport.y <= 1f;
    }

    // an order number of the given length: the time, then random digits
    public static string CreateOrderNumber(int length)
    {
        StringBuilder order = new StringBuilder(DateTime.Now.ToString("yyyyMMddHHmmssfff"));
        while (order.Length < length)
        {
            order.Append(UnityEngine.Random.Range(0, 10));
        }
        return order.ToString(0, length);
    }

    #endregion
}
