/*
 * Extends RatioParameter with a position offset, serializable so Unity can store and edit it.
 */
using UnityEngine;

[System.Serializable]
public class CoinParameter: RatioParameter
{
    public Vector3 positionOffset;
}
