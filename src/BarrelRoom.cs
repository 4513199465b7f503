/*
 * A tap launches at most one barrel: the first child barrel that holds the character and does not
 * launch itself. Only a launch that succeeds counts as a click. The static helpers add a trail
 * effect to the character and remove it, finding it by a fixed child name. Creating a trail first
 * removes any trail already there.
 */
using UnityEngine;

// 炮桶房间: the character drops into barrels and a tap blasts it out of the loaded one.
public class BarrelRoom : RoomBase
{
    private const string kFollowingVFXPath = "VFX/VFXBarrelTrail";
    private const string kFollowingVFXName = "BarrelFollowingVFX";

    // 这一关用过的桶
    public static int useBarrelCount = 0;

    [SerializeField]
    private GameObject m_crocodile;

    public GameObject MCrocodile
    {
        get { return m_crocodile; }
    }

    public override void OnEnterRoom()
    {
        // Zeroed on each room entry. Being static, the count is shared by every barrel room.
        useBarrelCount = 0;
        base.OnEnterRoom();
    }

    public override void OnTouch(Vector3 position)
    {
        base.OnTouch(position);

        Barrel[] barrels = GetComponentsInChildren<Barrel>();
        for (int i = 0; i < barrels.Length; i++)
        {
            // Only the first loaded, manually launched barrel is tried. The loop breaks even when
            // its Launch returns false, so no other barrel gets that tap.
            if (barrels[i].IsLoaded() && !barrels[i].IsAutoLaunch())
            {
                if (barrels[i].Launch())
                {
                    BeginClick();
                }
                break;
            }
        }
    }

    // 飞行拖尾, 跟着角色
    public static void CreateFollowingVFX(GameObject character)
    {
        if (character == null)
        {
            return;
        }
        DestroyFollowingVFX(character);

        // If the prefab does not load, the old trail has still been removed and no new one is
        // added.
        Object prefab = Resources.Load(kFollowingVFXPath);
        if (prefab == null)
        {
            return;
        }
        GameObject vfx = Object.Instantiate(prefab) as GameObject;
        vfx.name = kFollowingVFXName;
        // Parented while keeping its world position, then moved onto the character's origin.
        vfx.transform.SetParent(character.transform);
        vfx.transform.localPosition = Vector3.zero;
    }

    public static void DestroyFollowingVFX(GameObject character)
    {
        if (character == null)
        {
            return;
        }
        // Find searches only direct children of the character, by the name given at creation.
        Transform vfx = character.transform.Find(kFollowingVFXName);
        if (vfx != null)
        {
            Object.Destroy(vfx.gameObject);
        }
    }
}
