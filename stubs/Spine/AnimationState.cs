// Stand-in for Spine.AnimationState (Spine runtime): plays animations on tracks over time and calls back.
// Update(delta) moves each track on; Start is called when an entry becomes current (SetAnimation, or a queued
// entry beginning), End when it is replaced or cleared (a non-looping entry with nothing queued is cleared the
// update after it ends), Complete each time an entry reaches the end of its animation (every loop when looping),
// Event for each event its animation keys between the last Apply and this one. As in the runtime, an AddAnimation
// delay counts from the start of the entry before it; a delay of 0 or less starts it when that entry ends.
using System;
using System.Text;

namespace Spine
{
    public class AnimationState
    {
        public delegate void StartEndDelegate(AnimationState state, int trackIndex);
        public delegate void EventDelegate(AnimationState state, int trackIndex, Event e);
        public delegate void CompleteDelegate(AnimationState state, int trackIndex, int loopCount);

        public event StartEndDelegate Start;
        public event StartEndDelegate End;
        public event EventDelegate Event;
        public event CompleteDelegate Complete;

        readonly AnimationStateData data;
        readonly ExposedList<TrackEntry> tracks = new ExposedList<TrackEntry>();
        readonly ExposedList<Event> events = new ExposedList<Event>();
        float timeScale = 1;

        public AnimationState(AnimationStateData data)
        {
            if (data == null) throw new ArgumentNullException("data", "data cannot be null.");
            this.data = data;
        }

        public AnimationStateData Data { get { return data; } }
        public float TimeScale { get { return timeScale; } set { timeScale = value; } }

        public void Update(float delta)
        {
            delta *= timeScale;
            for (int i = 0; i < tracks.Count; i++)
            {
                TrackEntry current = tracks.Items[i];
                if (current == null) continue;

                float time = current.time + delta * current.timeScale;
                float endTime = current.endTime;
                current.time = time;

                // The end of the animation, or of a loop of it, was passed.
                if (endTime > 0 && (current.loop ? (int)(time / endTime) > (int)(Math.Max(current.lastTime, 0) / endTime)
                                                 : (current.lastTime < endTime && time >= endTime)))
                {
                    int count = (int)(time / endTime);
                    if (Complete != null) Complete(this, i, count);
                }

                if (tracks.Items[i] != current) continue; // a callback set another entry
                TrackEntry next = current.next;
                if (next != null)
                {
                    next.time = current.lastTime - next.delay;
                    if (next.time >= 0) SetCurrent(i, next);
                }
                else if (!current.loop && current.lastTime >= endTime)
                {
                    ClearTrack(i);
                }
            }
        }

        // Calls Event for the events keyed since the last Apply on each track.
        public void Apply(Skeleton skeleton)
        {
            for (int i = 0; i < tracks.Count; i++)
            {
                TrackEntry current = tracks.Items[i];
                if (current == null) continue;
                events.Clear();
                float time = current.time;
                if (!current.loop && time > current.endTime) time = current.endTime;
                current.animation.Apply(skeleton, current.lastTime, time, current.loop, events);
                for (int ii = 0; ii < events.Count; ii++)
                    if (Event != null) Event(this, i, events.Items[ii]);
                current.lastTime = current.time;
            }
        }

        public void ClearTracks()
        {
            for (int i = 0; i < tracks.Count; i++) ClearTrack(i);
            tracks.Clear();
        }

        public void ClearTrack(int trackIndex)
        {
            if (trackIndex < 0 || trackIndex >= tracks.Count) return;
            TrackEntry current = tracks.Items[trackIndex];
            if (current == null) return;
            EndEntry(trackIndex, current);
            // an End callback may have set another entry on the track
            if (tracks.Items[trackIndex] == current) tracks.Items[trackIndex] = null;
        }

        TrackEntry ExpandToIndex(int index)
        {
            if (index < 0) throw new ArgumentOutOfRangeException("index");
            while (tracks.Count <= index) tracks.Add(null);
            return tracks.Items[index];
        }

        void SetCurrent(int index, TrackEntry entry)
        {
            TrackEntry current = ExpandToIndex(index);
            if (current != null) EndEntry(index, current);
            tracks.Items[index] = entry;
            if (Start != null) Start(this, index);
        }

        // Once for each entry, even when an End callback replaces or clears it again.
        void EndEntry(int index, TrackEntry entry)
        {
            if (entry.ended) return;
            entry.ended = true;
            if (End != null) End(this, index);
        }

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            Animation animation = data.skeletonData.FindAnimation(animationName);
            if (animation == null) throw new ArgumentException("Animation not found: " + animationName);
            return SetAnimation(trackIndex, animation, loop);
        }

        // Replaces the current entry and drops the ones queued after it.
        public TrackEntry SetAnimation(int trackIndex, Animation animation, bool loop)
        {
            TrackEntry entry = NewEntry(animation, loop);
            SetCurrent(trackIndex, entry);
            return entry;
        }

        public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
        {
            Animation animation = data.skeletonData.FindAnimation(animationName);
            if (animation == null) throw new ArgumentException("Animation not found: " + animationName);
            return AddAnimation(trackIndex, animation, loop, delay);
        }

        // Queues after the last entry of the track; on an empty track it plays at once.
        public TrackEntry AddAnimation(int trackIndex, Animation animation, bool loop, float delay)
        {
            TrackEntry entry = NewEntry(animation, loop);
            TrackEntry last = ExpandToIndex(trackIndex);
            if (last != null)
            {
                while (last.next != null) last = last.next;
                last.next = entry;
            }
            if (delay <= 0)
            {
                if (last != null)
                {
                    // The end of the loop that last is playing (its first, when it is still queued).
                    float end = last.endTime;
                    if (last.loop && end > 0 && last.time > 0) end *= 1 + (int)(last.time / end);
                    delay += end - data.GetMix(last.animation, animation);
                }
                else
                    delay = 0;
            }
            entry.delay = delay;
            if (last == null) SetCurrent(trackIndex, entry);
            return entry;
        }

        TrackEntry NewEntry(Animation animation, bool loop)
        {
            if (animation == null) throw new ArgumentNullException("animation");
            return new TrackEntry { animation = animation, loop = loop, time = 0, endTime = animation.duration };
        }

        public TrackEntry GetCurrent(int trackIndex)
        {
            if (trackIndex < 0 || trackIndex >= tracks.Count) return null;
            return tracks.Items[trackIndex];
        }

        public override string ToString()
        {
            var buffer = new StringBuilder();
            for (int i = 0; i < tracks.Count; i++)
            {
                TrackEntry entry = tracks.Items[i];
                if (entry == null) continue;
                if (buffer.Length > 0) buffer.Append(", ");
                buffer.Append(entry.ToString());
            }
            return buffer.Length == 0 ? "<none>" : buffer.ToString();
        }
    }
}
