/*
 * Stores a table, set in the inspector, that pairs room IDs and names with AI tip text; Awake and
 * Start are empty, so the component only holds data.
 */
using System;
using UnityEngine;

[Serializable]
public class AITipEntry
{
    [SerializeField]
    public int RoomID;
    [SerializeField]
    public string RoomName;
    [SerializeField]
    public string AITip;
}

// use serialized asset to set the information.
public class cfgKAI : MonoBehaviour
{
    [SerializeField]
    public AITipEntry[]  TipMap;

    void Awake()
    {
        
    }

    void Start()
    {
        
    }
}
