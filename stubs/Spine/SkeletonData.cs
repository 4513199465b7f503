// Stand-in for Spine.SkeletonData (Spine runtime): the setup data of a skeleton. No skeleton file ships, so this data
// holds whatever is asked for by name: a bone, slot, skin or animation that is not there yet is made on first lookup.
// Every animation made so lasts the stand-in's fixed length (1 second) and keys one event of its own name at half
// its length (the game's skeletons key their action events so: "eat" in eat, "attack" in attack).
namespace Spine
{
    public class SkeletonData
    {
        public const float AnimationLength = 1f;

        public string name;
        public ExposedList<BoneData> bones = new ExposedList<BoneData>();
        public ExposedList<SlotData> slots = new ExposedList<SlotData>();
        public ExposedList<Skin> skins = new ExposedList<Skin>();
        public Skin defaultSkin;
        public ExposedList<EventData> events = new ExposedList<EventData>();
        public ExposedList<Animation> animations = new ExposedList<Animation>();

        public SkeletonData()
        {
            bones.Add(new BoneData(0, "root", null));
            defaultSkin = new Skin("default");
            skins.Add(defaultSkin);
        }

        public string Name { get { return name; } set { name = value; } }

        public BoneData FindBone(string boneName)
        {
            if (boneName == null) return null;
            for (int i = 0; i < bones.Count; i++)
                if (bones.Items[i].name == boneName) return bones.Items[i];
            var bone = new BoneData(bones.Count, boneName, bones.Items[0]);
            bones.Add(bone);
            return bone;
        }

        public Skin FindSkin(string skinName)
        {
            if (skinName == null) return null;
            for (int i = 0; i < skins.Count; i++)
                if (skins.Items[i].name == skinName) return skins.Items[i];
            var skin = new Skin(skinName);
            skins.Add(skin);
            return skin;
        }

        public EventData FindEvent(string eventDataName)
        {
            if (eventDataName == null) return null;
            for (int i = 0; i < events.Count; i++)
                if (events.Items[i].name == eventDataName) return events.Items[i];
            var data = new EventData(eventDataName);
            events.Add(data);
            return data;
        }

        public Animation FindAnimation(string animationName)
        {
            if (string.IsNullOrEmpty(animationName)) return null;
            for (int i = 0; i < animations.Count; i++)
                if (animations.Items[i].name == animationName) return animations.Items[i];
            var timeline = new EventTimeline(1);
            timeline.SetFrame(0, new Event(AnimationLength * 0.5f, FindEvent(animationName)));
            var timelines = new ExposedList<Timeline>();
            timelines.Add(timeline);
            var animation = new Animation(animationName, timelines, AnimationLength);
            animations.Add(animation);
            return animation;
        }

        public override string ToString() { return name ?? base.ToString(); }
    }
}
