/*
 * Stops every particle system on this object and its children when triggered, ignoring which
 * object caused it.
 */
using UnityEngine;

public class TriggerToStopParticleSystem : TriggerToDo 
{
    public override void OnTriggerToDo(GameObject gObject)
    {
        ParticleSystem[] ps = GetComponentsInChildren<ParticleSystem>();
        for (int i = 0; i < ps.Length; i++)
        {
            ps[i].Stop();
        }
    }
}
