// Stand-in for Spine.Event and Spine.EventData (Spine runtime): an event keyed in an animation, and its name.
namespace Spine
{
    public class EventData
    {
        public string name;

        public EventData(string name) { this.name = name; }

        public string Name { get { return name; } }

        public override string ToString() { return name; }
    }

    public class Event
    {
        public EventData data;
        public float time;

        public Event(float time, EventData data)
        {
            this.time = time;
            this.data = data;
        }

        public EventData Data { get { return data; } }
        public float Time { get { return time; } }

        public override string ToString() { return data != null ? data.name : "<none>"; }
    }
}
