// Stand-in for tk2dBaseSprite (2D Toolkit): the base of the toolkit's sprites, holding the sprite shown (by id, or
// by name through the id each name gets), its colour and scale. Nothing is drawn; Build has nothing to rebuild.
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
public class tk2dBaseSprite : MonoBehaviour
{
    // No sprite collection ships: a name gets the next id the first time it is asked for.
    static readonly List<string> s_spriteNames = new List<string>();

    [SerializeField] protected Color _color = Color.white;
    [SerializeField] protected Vector3 _scale = Vector3.one;

    public Color color
    {
        get { return _color; }
        set { _color = value; }
    }

    public Vector3 scale
    {
        get { return _scale; }
        set { _scale = value; }
    }

    public int GetSpriteIdByName(string name)
    {
        int id = s_spriteNames.IndexOf(name);
        if (id < 0)
        {
            id = s_spriteNames.Count;
            s_spriteNames.Add(name);
        }
        return id;
    }

    public bool SetSprite(int newSpriteId)
    {
        return true;
    }

    public bool SetSprite(string spriteName)
    {
        return SetSprite(GetSpriteIdByName(spriteName));
    }

    public virtual void Build() { }
}
