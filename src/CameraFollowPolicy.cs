// A way for CameraFollow to place the camera other than following its target with the offset:
// while one is set, CameraFollow hands each frame's tracking to it.
public abstract class CameraFollowPolicy
{
    public abstract void TrackTarget();
}
