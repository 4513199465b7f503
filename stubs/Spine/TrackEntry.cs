// Stand-in for Spine.TrackEntry (Spine runtime): one animation playing, or queued, on a track of an AnimationState.
namespace Spine
{
    public class TrackEntry
    {
        public Animation animation;
        public bool loop;
        public float delay, time, lastTime = -1, endTime, timeScale = 1;
        internal TrackEntry next;
        internal bool ended; // End was called for it

        public Animation Animation { get { return animation; } }
        public bool Loop { get { return loop; } set { loop = value; } }
        public float Delay { get { return delay; } set { delay = value; } }
        public float Time { get { return time; } set { time = value; } }
        public float LastTime { get { return lastTime; } set { lastTime = value; } }
        public float EndTime { get { return endTime; } set { endTime = value; } }
        public float TimeScale { get { return timeScale; } set { timeScale = value; } }
        public TrackEntry Next { get { return next; } }

        public override string ToString() { return animation == null ? "<none>" : animation.name; }
    }
}
