// 可重置的物体: a room calls Reset on these when it is recycled for another pass
public interface Resettable
{
    void Reset();
}
