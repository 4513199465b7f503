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

        public override string ToString() { return animation == null ? "<none>" : animation.name; }
    }
}
