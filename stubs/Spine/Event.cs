// Stand-in for Spine.Event and Spine.EventData (Spine runtime): an event keyed in an animation, and its name and default values.
namespace Spine
{
    public class EventData
    {
        public string name;
        public int Int;
        public float Float;
        public string String;

        public EventData(string name) { this.name = name; }

        public string Name { get { return name; } }

        public override string ToString() { return name; }
    }

    public class Event
    {
        public EventData data;
        public float time;
        public int Int;
        public float Float;
        public string String;

        public Event(float time, EventData data)
        {
            this.time = time;
            this.data = data;
            if (data != null)
            {
                Int = data.Int;
                Float = data.Float;
                String = data.String;
            }
        }

        public EventData Data { get { return data; } }
        public float Time { get { return time; } }

        public override string ToString() { return data != null ? data.name : "<none>"; }
    }
}
