/*
 * Shows a mission icon picked by index, with an optional particle effect, then hides itself after
 * 1.5 seconds. Calling it again cancels the pending hide, so the delay restarts.
 */
using System.Collections;using System.Collections.Generic;
using UnityEngine;

public class MissionTagInPlayer : MonoBehaviour {

	public List<Sprite> missionSprites;
	public SpriteRenderer iconTag;
    public ParticleSystem vfx;

    public void ShowMissionTag(int tagIndex)
    {
        if(vfx != null)
            vfx.Play();
        
        iconTag.sprite = missionSprites[tagIndex];
        gameObject.SetActive(true);
        CancelInvoke("HideMissionTag");
        Invoke("HideMissionTag",1.5f);
    }

    private void HideMissionTag()
    {
        gameObject.SetActive(false);
        if (vfx != null)
            vfx.Stop();
    }
}
