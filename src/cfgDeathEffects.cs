/*
 * Holds a table, edited on a scene component, of slow motion, zoom, camera-follow and screenshot
 * timing settings for each character death cause, looked up by cause.
 */
using System;
using UnityEngine;

// use serialized asset to set the information.
public class cfgDeathEffects : MonoBehaviour
{
    [Serializable]
    public struct sDeathEffectParams
    {
        public CharacterBase.eCharacterDeathCause death;
        
        public bool slowmo;        
        public float slowmoDelay;
        public float slowmoRatio;
        
        public float slowmoLength;
        
        public bool zoomin;
        public float zoominDelay;
        public float zoominRatio;
        public float zoominSpeed;
                    
        public float zoominLength;
        
        public bool followCharacter;
        
        public float screenshotDelay;
    }

    /// <summary>
    /// Sized to the number of death causes so the inspector offers one slot per cause, but lookup
    /// matches each entry's death field, not its position.
    /// </summary>
    [SerializeField]
    public sDeathEffectParams[] DeathEffectParams = new sDeathEffectParams[System.Enum.GetNames(typeof(CharacterBase.eCharacterDeathCause)).Length];
    
    /// <summary>
    /// Never assigned, so it keeps default values: every flag false, every float zero.
    /// </summary>
    sDeathEffectParams _invalidParam;
    /// <summary>
    /// Linear search where the first matching entry wins; an unmatched cause returns the
    /// all-default struct above.
    /// </summary>
    public sDeathEffectParams GetDeathEffectParams(CharacterBase.eCharacterDeathCause death)
    {
        for (int i = 0; i < DeathEffectParams.Length; ++i)
        {
            if (DeathEffectParams[i].death == death)
                return DeathEffectParams[i];
        }

        return _invalidParam;
    }
}
