/*
 * Zooms the camera in or out once, chosen by mode, to kZoomSize over kSmoothTime, when the current
 * player character leaves the trigger.
 */
using UnityEngine;

public class TriggerZoomSetting : Trigger
{
    public enum ZoomMode
    {
        ZoomIn,
        ZoomOut,
    }

    [SerializeField]
    public ZoomMode mode;

    [SerializeField]
    private float kZoomSize = 5.0f;
    [SerializeField]
    private float kSmoothTime = 0.5f;

    void Awake()
    {
        m_isTriggered = false;
    }

    void OnTriggerExit2D(Collider2D other)
    {
        if (other.gameObject.CompareTag("Player") && m_isTriggered == false)
        {
		    CharacterBase character = other.gameObject.GetComponentInParent<CharacterBase>();
			if (character == GameController.Instance().GetCharacter()) {
				m_isTriggered = true;
				// Mode is read at exit time, so a mode changed before the player leaves still
				// takes effect.
				switch (mode)
				{
				case ZoomMode.ZoomIn:
					CameraFollow.ZoomIn(kZoomSize,kSmoothTime);
					break;
				case ZoomMode.ZoomOut:
					CameraFollow.ZoomOut(kZoomSize,kSmoothTime);
					break;
				}
			}
        }
    }
}
