// Stand-in for Spine.Animation (Spine runtime): a named animation of a skeleton with its timelines; here only
// event timelines are kept (no bone or slot keys), and Apply reports the events keyed between two times.
namespace Spine
{
    public class Animation
    {
        public string name;
        public float duration;
        public ExposedList<Timeline> timelines;

        public Animation(string name, ExposedList<Timeline> timelines, float duration)
        {
            this.name = name;
            this.timelines = timelines ?? new ExposedList<Timeline>();
            this.duration = duration;
        }

        public string Name { get { return name; } }
        public float Duration { get { return duration; } set { duration = value; } }

        // Adds to events the events keyed after lastTime up to time; a looping animation wraps both times.
        public void Apply(Skeleton skeleton, float lastTime, float time, bool loop, ExposedList<Event> events)
        {
            if (loop && duration != 0)
            {
                time %= duration;
                if (lastTime > 0) lastTime %= duration;
            }
            for (int i = 0; i < timelines.Count; i++)
                timelines.Items[i].Apply(skeleton, lastTime, time, events, 1f);
        }

        public override string ToString() { return name; }
    }

    public interface Timeline
    {
        void Apply(Skeleton skeleton, float lastTime, float time, ExposedList<Event> events, float alpha);
    }

    // The events of an animation, one a frame, in time order.
    public class EventTimeline : Timeline
    {
        public float[] frames;
        public Event[] events;

        public EventTimeline(int frameCount)
        {
            frames = new float[frameCount];
            events = new Event[frameCount];
        }

        public void SetFrame(int frameIndex, Event e)
        {
            frames[frameIndex] = e.Time;
            events[frameIndex] = e;
        }

        public void Apply(Skeleton skeleton, float lastTime, float time, ExposedList<Event> firedEvents, float alpha)
        {
            if (firedEvents == null || frames.Length == 0) return;
            if (lastTime > time)
            {
                // Looped: the events after lastTime up to the end, then from the start.
                Apply(skeleton, lastTime, int.MaxValue, firedEvents, alpha);
                lastTime = -1f;
            }
            for (int i = 0; i < frames.Length; i++)
                if (frames[i] > lastTime && frames[i] <= time) firedEvents.Add(events[i]);
        }
    }
}
