/*
 * Fires pooled bullets along a direction at a fixed speed, gated by a cooldown. SetON arms it.
 * Update then fires whenever the cooldown allows in auto mode, or spends a shot count set by
 * Shoot, while TouchShoot fires once toward a screen point. Fired bullets leave the pool and come
 * back through RecoveryBullet; new ones are made only when the pool is empty.
 */
using UnityEngine;
using System.Collections.Generic;

public class Launcher : SkillBase {
    public float m_speed = 10f;     // speed of the bullet
    public float m_interval = 0.3f; // interval of shooting a bullet
    public bool m_autoShoot; // automatically shoot bullet !

    public GameObject m_prefabBullet; // prefab of Bullet
    [SerializeField]
    private AudioClip m_audioLaunchBullet;

    protected GameObject m_muzzle; // where to lauch bullet

    protected bool m_switch;        // switch
    protected bool m_ableShoot = true; // is it able to shoot a bullet
    protected Vector2 m_bulletPath = Vector2.right; // bullet path
    protected List<Bullet> m_bulletList = new List<Bullet>();
    /// <summary>
    /// -1 means no queued manual shots; Shoot sets a count that Update decrements once per
    /// cooldown.
    /// </summary>
    protected int m_bulletNum = -1; // num bullet of auto shoot no limit

    // Update is called once per frame
    protected void Update() {
        if (m_switch)
        {
            if (m_autoShoot)
            {
                LaunchBullet();
            }
            else
            {
                // Example: Shoot(target, 3) with the default interval gives three bullets 0.3 s
                // apart.
                if (m_bulletNum > 0 && m_ableShoot)
                {
                    m_bulletNum--;
                    LaunchBullet();
                }
            }
        }
    }

    public void SetON() {
        m_switch = true;
    }

    void CreateBullet() {
        GameObject bulletObj = null;
        if (m_prefabBullet != null) {
            bulletObj = Instantiate(m_prefabBullet) as GameObject;
        }
        else {
            // Without an assigned prefab, the bullet prefab is loaded from Resources.
            bulletObj = Instantiate(Resources.Load("SceneObjects/Bullet")) as GameObject;
        }

        if (bulletObj != null)
        {
            Bullet bullet = bulletObj.GetComponent<Bullet>();
            if (bullet != null)
            {
                // Pooled bullets stay inactive until launched.
                bullet.gameObject.SetActive(false);
                m_bulletList.Add(bullet);
            }
        }
    }

    void CanShoot() {
        m_ableShoot = true;
    }

    protected void LaunchBullet() {
        if (m_ableShoot) {
            if (m_bulletList.Count < 1) {
                CreateBullet();
            }

            // Takes the last pooled bullet, so the most recently recovered one is reused first.
            Bullet bullet = m_bulletList[m_bulletList.Count-1];
            m_bulletList.Remove(bullet);
            bullet.gameObject.SetActive(true);

            Vector2 velocity = m_bulletPath * m_speed;
            bullet.Init(velocity, this);
            if (m_muzzle != null) {
                bullet.SetPos(m_muzzle.transform.position);
            }

            SingletonBehaviour<AudioManager>.Instance().Play(m_audioLaunchBullet, bullet.transform);

            m_ableShoot = false;
            // CanShoot is invoked by name after m_interval seconds, so renaming it would stop the
            // cooldown from ever ending.
            Invoke("CanShoot", m_interval);
        }
    }

    public void TouchShoot(Vector2 target) {
        // The screen point is converted to world space before the direction is computed.
        target = Camera.main.ScreenToWorldPoint(target);
        if (m_switch && !m_autoShoot) {
            m_bulletPath = (target - (Vector2)transform.position).normalized;
            LaunchBullet();
        }
    }

    public void Shoot(Vector2 target, int bulletCount) {
        if (m_switch && !m_autoShoot) {
            m_bulletNum = bulletCount;
            // Only the direction is kept; distance to the target does not affect bullet speed.
            m_bulletPath = (target - (Vector2)transform.position).normalized;
        }
    }

    public void SetOFF() {
        m_switch = false;
    }

    public bool IsON() {
        return m_switch;
    }

    public void RecoveryBullet(Bullet kBullet) {
        kBullet.gameObject.SetActive(false);
        m_bulletList.Add(kBullet);
    }

    void OnDestroy() {
        // Only pooled (inactive) bullets are in the list, so bullets in flight are not destroyed
        // here.
        DestroyAll();
    }

    public void DestroyAll() {
        foreach (var i in m_bulletList) {
            Destroy(i.gameObject);
        }
        Destroy(gameObject);
    }
}
