using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The resting character's part of the info panel: its button wakes the character for coins, and
/// the tutorial points at it with a spot light.
/// </summary>
public class CooldownInfo : MonoBehaviour
{
    public Button m_Button;
    public SpotLightUIAnim m_spotLight;

    void Awake()
    {
        m_Button.onClick.AddListener(OnClickWakeup);
    }

    void OnClickWakeup()
    {
        SingletonBehaviour<RoomLoader>.Instance().GetMainRoom().Revive(false);
    }

    public void ShowSpotLightAtPos()
    {
        m_spotLight.gameObject.SetActive(true);
        m_spotLight.ShowByAnim();
    }

    public void HideSpotLight()
    {
        m_spotLight.Hide();
    }
}
