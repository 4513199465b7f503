/*
 * Fires a fan of coin bullets, one per frame, once LoadBullet arms it; Update spreads them over an
 * arc and disarms after the last one.
 */
using UnityEngine;

public class SkillScatterCoin : Launcher
{
    [SerializeField]
    private AudioClip    m_audioThrowCoin;

    protected int       m_roomCount;
    protected int       m_shootCount;
    public float m_scatterAngle = 150.0f;
    public float m_deflection = 15.0f;
    public int m_bars = 5;

    private void Update()
    {
        if(m_switch)
        {
            // Shot k of n points at m_deflection + k*m_scatterAngle/n degrees, so with the
            // defaults and n = 10 the shots run from 15° to 150° in 15° steps.
            float angle = m_deflection + m_shootCount * m_scatterAngle / m_bulletNum;
            float radian = angle * Mathf.PI / 180;    // 2PI 앙 360도에 해당하니까...
            m_bulletPath = new Vector2(Mathf.Cos(radian), Mathf.Sin(radian));
            LaunchBullet();
            ++m_shootCount;
            if (m_shootCount >= m_bulletNum)
            {
                m_switch = false;
            }
        }
    }

    public void LoadBullet(GameObject muzzle)
    {
        // A call made while a volley is still firing is ignored.
        if(false == m_switch)
        {
            ++m_roomCount;
            m_bulletNum = 10;
            m_shootCount = 0;
            m_muzzle = muzzle;
            m_switch = true;
            SingletonBehaviour<AudioManager>.Instance().Play(m_audioThrowCoin, m_muzzle.transform);
        }
    }
}
