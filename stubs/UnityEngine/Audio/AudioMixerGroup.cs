// Stands in for UnityEngine.Audio.AudioMixerGroup: a mixer channel an AudioSource can be routed to (no mixing here).
namespace UnityEngine.Audio
{
    public class AudioMixerGroup : Object
    {
    }
}
