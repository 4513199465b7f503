/*
 * Gives the player's character an umbrella from a Resources prefab. This happens when the
 * character enters the trigger while under control and has no SkillEatFire component.
 */
using UnityEngine;
using System;

public class TriggerToAttackUmbrella : MonoBehaviour
{
    private UnityEngine.Object m_prefab;

    void Awake()
    {
        // The prefab is loaded once here and reused for every umbrella spawned later.
        m_prefab = Resources.Load("SceneObjects/Equipment/Umbrella");
    }

    void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.gameObject.CompareTag("Player"))
        {
            CharacterBase characterBase = collider.gameObject.GetComponentInParent<CharacterBase>();

            if(characterBase && !characterBase.IsNotControl())
            {
                SkillEatFire skillEatFire = characterBase.GetComponent<SkillEatFire>();
                // A new umbrella is created on every qualifying entry; nothing records that one
                // was already given.
                if (skillEatFire == null)
                {
                    GameObject go = (GameObject)UnityEngine.Object.Instantiate(m_prefab);
                    Umbrella umbrella = go.GetComponent<Umbrella>();
                    if (umbrella != null)
                    {
                        umbrella.Init(characterBase.transform);
                    }
                    // If the spawned object has no Umbrella component, AttachUmbrella receives
                    // null.
                    characterBase.AttachUmbrella(umbrella);
                }
            }
        }
    }
}
