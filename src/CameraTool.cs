/*
 * Tests and measures positions against the visible rectangle of the main orthographic camera. The
 * half-height is orthographicSize and the half-width is that value times aspect. IsOutOff can
 * scale and pad this rectangle; the other helpers use the plain screen edge.
 */
using UnityEngine;

public static class CameraTool 
{
    /// <summary>
    /// ratio scales both half-extents and the offsets are added after. Example: size 5 and aspect 2
    /// with the defaults give half_x 10 and half_y 5. With the camera at the origin, x = 11 is out,
    /// and x = 10 on the edge counts as inside.
    /// </summary>
    public static bool IsOutOff(Vector2 position, float ratio = 1, float offsetX = 0, float offsetY = 0)
    {
        Camera camera = Camera.main;
        //Camera正中间
        Vector2 cameraPosition = camera.transform.position;
        //高度的一半
        float half_y = camera.orthographicSize * ratio + offsetY;
        //宽度的一半
        float half_x = camera.aspect * camera.orthographicSize * ratio + offsetX;

        //判断x或y是否超出屏幕
        return (position.x < cameraPosition.x - half_x)
            || (position.x > cameraPosition.x + half_x)
            || (position.y < cameraPosition.y - half_y)
            || (position.y > cameraPosition.y + half_y);
    }

    /// <summary>
    /// Checks only the left edge, with no scaling or padding.
    /// </summary>
    public static bool IsOutOffLeft(Vector2 position)
    {
        Camera camera = Camera.main;
        //Camera正中间
        Vector2 cameraPosition = camera.transform.position;
        //高度的一半
        float half_y = camera.orthographicSize;
        //宽度的一半
        float half_x = camera.aspect * half_y;

        //判断x是否超出屏幕左侧
        return (position.x < cameraPosition.x - half_x);
    }

    /// <summary>
    /// Returns the point on the left screen edge at the camera's vertical centre.
    /// </summary>
    public static Vector2 GetPositionLeft()
    {
        Camera camera = Camera.main;
        Vector2 cameraPosition = camera.transform.position;
        cameraPosition.x -= camera.orthographicSize * camera.aspect;
        return cameraPosition;
    }

    /// <summary>
    /// A ratio of -1 gives the left edge, 0 the centre and 1 the right edge. Example: size 5,
    /// aspect 2 and camera x 3 with ratio 0.5 give 3 + 10·0.5 = 8.
    /// </summary>
    public static float GetPositionXRatio(float ratio)
    {
        Camera camera = Camera.main;
        float width = camera.orthographicSize * camera.aspect;
        return camera.transform.position.x + width * ratio;
    }
}
