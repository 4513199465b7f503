/*
 * Requests a free regeneration from the character manager whenever OnDie runs.
 */
using UnityEngine;

public class SkillFreeRegen : MonoBehaviour {

    public void OnDie()
    {
        CharacterManager chrMgr = Helper.GetCharacterManager();
        if (chrMgr != null)
            chrMgr.SetFreeRegen();
    }
}
