// The coins picked up in the current run, by kind, and the record of them taken on entering a room.
// Going back to the room's start (a tutorial revive) resets them to that record and takes the coins
// picked up since out of the wallet again.
public class CoinsInGame : Singleton<CoinsInGame>
{
    private CoinsInGame() { }

    // coins picked up, and of them copper, silver and gold
    public int m_coins;
    public int m_copper;
    public int m_silver;
    public int m_gold;
    // coins added to the wallet in this run
    public int m_walletCoins;

    private int m_recordCoins;
    private int m_recordCopper;
    private int m_recordSilver;
    private int m_recordGold;
    private int m_recordWalletCoins;

    public void RecordCoinsOnEnterRoom()
    {
        m_recordCoins = m_coins;
        m_recordCopper = m_copper;
        m_recordSilver = m_silver;
        m_recordGold = m_gold;
        m_recordWalletCoins = m_walletCoins;
    }

    public void ResetCoinsToEnterRoom()
    {
        int picked = m_walletCoins - m_recordWalletCoins;
        m_coins = m_recordCoins;
        m_copper = m_recordCopper;
        m_silver = m_recordSilver;
        m_gold = m_recordGold;
        m_walletCoins = m_recordWalletCoins;

        if (picked != 0)
        {
            Singleton<UserData>.Instance().AddCoin(-picked);
        }
        Helper.NotifyCoinsInGameChanged();
    }

    // a new run: nothing picked up, nothing recorded
    public void Clear()
    {
        m_coins = m_copper = m_silver = m_gold = m_walletCoins = 0;
        RecordCoinsOnEnterRoom();
    }
}
