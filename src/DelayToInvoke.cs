using System.Collections;
using UnityEngine;

// StartCoroutine(DelayToInvoke.DelayToInvokeDo(action, seconds)): runs action after the delay
public static class DelayToInvoke
{
    public static IEnumerator DelayToInvokeDo(System.Action action, float delaySeconds)
    {
        yield return new WaitForSeconds(delaySeconds);
        action();
    }
}
