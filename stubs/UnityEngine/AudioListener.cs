// Stands in for UnityEngine.AudioListener: the ears of the scene; its statics pause and scale all sound.
namespace UnityEngine
{
    public class AudioListener : Behaviour
    {
        static float s_volume = 1f;
        static bool s_pause;
        static float s_pausedSince;
        static float s_pausedTotal;

        public static float volume
        {
            get { return s_volume; }
            set { s_volume = Mathf.Clamp01(value); }
        }

        public static bool pause
        {
            get { return s_pause; }
            set
            {
                if (s_pause == value) return;
                s_pause = value;
                if (value) s_pausedSince = Time.unscaledTime;
                else s_pausedTotal += Time.unscaledTime - s_pausedSince;
            }
        }

        // the clock sounds play by: real time that stands still while the listener is paused
        internal static float AudioTime
        {
            get { return (s_pause ? s_pausedSince : Time.unscaledTime) - s_pausedTotal; }
        }
    }
}
