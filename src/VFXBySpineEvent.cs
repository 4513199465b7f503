/*
 * Spawns particle effects when a Spine animation raises a named event. Start hooks the parent
 * SkeletonAnimation's event stream, and each event is matched against the serialized presets.
 * Every match instantiates its prefab, places it at a bone and schedules its destruction, and
 * OnDestroy unhooks the handler.
 */
using UnityEngine;
using Spine.Unity;
using Spine;

public class VFXBySpineEvent : MonoBehaviour {
	#region Inner Class
	[System.Serializable]
	public struct PresetInfo {
		public GameObject m_vfxPrefab;
		public string m_animationName;
		public string m_eventName;
		public string m_boneName;
		public Vector2 m_offset;
		public float m_duration;
		public bool m_loop;
	}
	#endregion Inner Class
	[SerializeField]
	private PresetInfo[] m_presetInfo;

	private SkeletonAnimation m_skeletonAnimation;

	private void Start(){
		m_skeletonAnimation = GetComponentInParent<SkeletonAnimation>();
		m_skeletonAnimation.state.Event += Event;
	}

	private void OnDestroy(){
		if(m_skeletonAnimation != null && m_skeletonAnimation.state != null){
			m_skeletonAnimation.state.Event -= Event;
		}
	}

	private void Event(Spine.AnimationState state, int trackIndex, Spine.Event e){
		// Uses the animation currently playing on the event's track as the name to match.
		OnEvent(state.GetCurrent(trackIndex).Animation.Name, e.Data.Name);
	}

	private void OnEvent(string animationName, string eventName){
		if(m_presetInfo == null) return;
		for(int i=0;i<m_presetInfo.Length;i++){
			if(animationName != m_presetInfo[i].m_animationName) continue;
			if(eventName != m_presetInfo[i].m_eventName) continue;
			if(m_presetInfo[i].m_vfxPrefab == null) continue;

			// Every matching preset spawns, so duplicate entries produce several effects for one
			// event.
			var vfx = Instantiate(m_presetInfo[i].m_vfxPrefab) as GameObject;
			if(vfx != null){
				var ps = vfx.GetComponent<ParticleSystem>();
				if(ps != null){
					ps.Stop();
					if(m_skeletonAnimation != null && m_skeletonAnimation.skeleton != null){
						var bone = m_skeletonAnimation.skeleton.FindBone(m_presetInfo[i].m_boneName);
						var q = vfx.transform.rotation;
						// The effect is reparented beside this object with its prefab rotation
						// kept, and the bone's skeleton coordinates plus the offset become its
						// local position there.
						vfx.transform.SetParent(transform.parent);
						vfx.transform.rotation = q;
						vfx.transform.localScale = Vector3.one;

						if(bone != null){
							vfx.transform.localPosition = new Vector2(bone.WorldX + m_presetInfo[i].m_offset.x, bone.WorldY + m_presetInfo[i].m_offset.y);
						}
						else{
							vfx.transform.localPosition = (Vector3)m_presetInfo[i].m_offset;
						}

						ps.loop = m_presetInfo[i].m_loop;
						ps.Play();
					}
				}

				// An explicit duration wins, otherwise the particle system's duration is used, and
				// a prefab without a particle system is destroyed at the end of the frame.
				if(m_presetInfo[i].m_duration > 0f){
					Destroy(vfx, m_presetInfo[i].m_duration);
				}
				else if(ps != null){
					Destroy(vfx, ps.duration);
				}
				else{
					Destroy(vfx, 0f);
				}
			}
		}
	}

}
