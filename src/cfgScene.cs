/*
 * Stores an ordered list, set in the inspector, of scene segments, each with a name, number,
 * width, height, a vertical-movement flag and a world position; the empty Awake and Start leave
 * the component as pure data.
 */
using System;
using UnityEngine;

[Serializable]
public class cfgSceneSegement
{
    [SerializeField]
    public string		name;
    [SerializeField]
    public int			number;
    [SerializeField]
    public int			width;
    [SerializeField]    
    public int			height;
    [SerializeField]
    public bool			isVectical; // 垂直移动的场景切分部分
    [SerializeField]
    public Vector3		worldPosition;
}

// use serialized asset to set the information.
public class cfgScene : MonoBehaviour
{
    [SerializeField]
    public cfgSceneSegement[] SceneSegementSequence;
    
    void Awake()
    {
        
    }

    void Start()
    {
        
    }
}
