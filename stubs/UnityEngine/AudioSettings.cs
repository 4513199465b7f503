// Stands in for UnityEngine.AudioSettings: the audio system's clock, the one AudioSource.PlayScheduled takes.
namespace UnityEngine
{
    public static class AudioSettings
    {
        public static double dspTime { get { return AudioListener.AudioTime; } }
    }
}
