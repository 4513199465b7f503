// where a scene object (hazard) sits in its room
public enum SceneObjectLocationType
{
    UNDEFINED = 0,
    UP,
    BOTTOM,
}
