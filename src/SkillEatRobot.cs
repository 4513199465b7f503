/*
 * Eats killers through the shared base skill, and in room 12 it destroys the eaten object itself.
 * EndVfx passes through only while m_scaleNormal is false. The emotion icon is shifted after the
 * base creates the background effect.
 */
using UnityEngine;

public class SkillEatRobot : SkillEffectKiller
{
	public float m_vfxScaleTime = 1.0f;
	public float m_rotateTime = 0.5f;

	protected override void OnLaunch()
	{
		base.OnLaunch();
	}

	protected override void OnEffect( GameObject food)
	{
		base.OnEffect(food);

		Room activeRoom = Helper.GetGameController().GetActiveRoom();
		if (activeRoom != null)
		{
			int roomID = activeRoom.GetRoomID();
			
			if (roomID == 12)
			{
				// Destroys the food itself, unlike the dust variant, which removes its parent.
				Destroy(food);
			}
		} 
	}

	protected override void EndVfx()
	{
		if (!m_scaleNormal)
		{
			base.EndVfx();
		}
	}
	protected override void CreateVfxBG( float scaleRatio, Transform trans = null)
	{
		base.CreateVfxBG(scaleRatio, trans);
		if(m_emotionIcon!= null)
		{
			Vector3 iconPos = m_emotionIcon.gameObject.transform.position;
			iconPos.x += 0.5f;
			iconPos.y -= 1.5f;
			m_emotionIcon.gameObject.transform.position = iconPos;
		}
	}
	protected override void Update()
	{
		base.Update();
	}
}
