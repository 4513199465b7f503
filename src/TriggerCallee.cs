using UnityEngine;

// called by TriggerToCallTargetCallee when its trigger fires
public interface TriggerCallee
{
    void TriggerToDo(GameObject gObject);
}
