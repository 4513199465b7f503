/*
 * Serializable entry that pairs a GameObject with a whole-number ratio, shown in the Inspector as
 * a 0–100 slider.
 */
using UnityEngine;
using System;

[Serializable]
public class RatioParameter
{
    public GameObject target;

    [Range(0f, 100f)]
    public int ratio = 100;
}
