/*
 * Adds nothing to RatioParameter; the Serializable attribute lets Unity serialize its instances.
 */
using UnityEngine;

[System.Serializable]
public class MineCartTuningParameter : RatioParameter 
{
}
