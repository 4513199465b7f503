/*
 * Buys a character through the in-app purchase call and, when payment succeeds, unlocks and
 * selects it before handing the result to the caller's callback. It also shows and hides the
 * spotlights on the panel's buttons.
 */
using UnityEngine;

/// <summary>
/// The character info panel of the main room. PurchaseCharacter buys a character through the store
/// ("character" + id); when paid it is unlocked and selected, and the caller hears the result.
/// </summary>
public class CharInfo : MonoBehaviour
{
    public delegate void PurchaserResultDelegate(bool result);

    public GameObject m_switchButton;
    public CooldownInfo m_cooldownInfo;
    public SpotLightUIAnim m_spotLight;
    public SpotLightUIAnim m_missionSpotLight;

    /// <summary>
    /// Set while a purchase waits for its callback. Further calls return at once until that
    /// callback clears it.
    /// </summary>
    private bool m_inPurchaseLocked = false;

    public void PurchaseCharacter(int charId, PurchaserResultDelegate purchaserResult = null)
    {
        // With no connection, a message is shown and no callback runs.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            Yodo1SDK.Message(TextHelper.Text("TXT_NO_NETWORK_CONNECTION"));
            return;
        }
        if (m_inPurchaseLocked)
        {
            return;
        }
        m_inPurchaseLocked = true;

        string billingId = "character" + charId;
        StatisticsAnalytics.CustomEvent("Character_Purchase_Request_" + charId);

        IAPurchaser.Purchase(billingId, (bool result) =>
        {
            // Cleared first, whatever the result, so a later purchase can start after a failure.
            m_inPurchaseLocked = false;
            if (result)
            {
                Singleton<CharacterManager>.Instance().Unlock(charId);
                Singleton<CharacterManager>.Instance().SetSelectedCharacter(charId);
                StatisticsAnalytics.CustomEvent("Character_Purchase_ResultSuccess_" + charId);
            }
            // Also called on failure, with false.
            if (purchaserResult != null)
            {
                purchaserResult(result);
            }
        });
    }

    public void HideSpotLight()
    {
        m_spotLight.Hide();
        m_missionSpotLight.Hide();
    }

    public void ShowMissionBtnSpotLight()
    {
        m_missionSpotLight.gameObject.SetActive(true);
        m_missionSpotLight.ShowByAnim();
    }
}
