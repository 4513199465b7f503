/*
 * When triggered, removes this object and spawns an optional effect prefab at its position.
 */
using UnityEngine;

public class TriggerToDestroySelf : TriggerToDo
{
    [SerializeField]
    GameObject    m_vfxPrefab;

    public override void OnTriggerToDo(GameObject gObject)
    {
        // Destroy is deferred to the end of the frame, so the transform can still be read below.
        Destroy(gameObject);

        // >> Spawn vfx
        if(m_vfxPrefab)
        {
            var gObj = TriggerToAddVFXR.CreateAndPlayVFX(m_vfxPrefab, false, 0f);
            if(gObj)
            {
                gObj.transform.position = transform.position;
            }
        }
    }
}
