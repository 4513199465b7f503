// parameter of a GameEvent (GE_ENTERROOM: the room id)
public struct GameEventParam
{
    public int _nParam;
}
