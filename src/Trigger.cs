using UnityEngine;

// Base of the one-shot triggers: m_isTriggered is set when the trigger fires and cleared by Reset,
// so a recycled room arms its triggers again.
public class Trigger : MonoBehaviour, Resettable
{
    protected bool m_isTriggered = false;

    public virtual void Reset()
    {
        m_isTriggered = false;
    }
}
