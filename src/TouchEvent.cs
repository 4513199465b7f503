using UnityEngine;


public class TouchEvent
{
    /// <summary>
    /// TouchEvent对象的state属性的默认值。默认创建TouchEvent对象时状态为无效
    /// </summary>
    public static int STATE_INVALID = 0;
    /// <summary>
    /// 按下事件的state属性的值
    /// </summary>
    public static int STATE_TOUCHED = 1;
    /// <summary>
    /// 弹起事件的state属性的值
    /// </summary>
    public static int STATE_RELEASED = 2;
    /// <summary>
    /// 按下并离开事件的state属性的值
    /// </summary>
    public static int STATE_HOLD = 3; //drag

    /// <summary>
    /// 存储事件位置的属性
    /// </summary>
    public Vector2 location;
    /// <summary>
    /// 存储事件状态的属性
    /// </summary>
    public int state;
    /// <summary>
    /// 存储触摸ID的属性
    /// </summary>
    public int id;

    /// <summary>
    /// 默认构造函数，将state其成STATE_INVALID
    /// </summary>
    public TouchEvent()
    {
        state = STATE_INVALID;
    }
}
