using UnityEngine;

// Image process that a ghost sets on its target; KillerGhost keeps one. There is no renderer here.
public class SetTargetImageProcess : MonoBehaviour
{
}
