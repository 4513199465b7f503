// Stand-in for Spine.Slot and Spine.SlotData (Spine runtime): a slot on a bone, its colour and the attachment it shows.
namespace Spine
{
    public class SlotData
    {
        public int index;
        public string name;
        public BoneData boneData;
        /// <summary>
        /// Only red and green are kept here; the Spine runtime's slot data also holds blue and
        /// alpha.
        /// </summary>
        public float r = 1, g = 1;
        public string attachmentName;

        public int Index { get { return index; } }
        public string Name { get { return name; } }

        public override string ToString() { return name; }
    }

    public class Slot
    {
        public SlotData data;
        public Bone bone;
        public float r, g;
        public Attachment attachment;

        public Slot(SlotData data, Bone bone)
        {
            this.data = data;
            this.bone = bone;
            SetToSetupPose();
        }
        public float R { get { return r; } set { r = value; } }

        public void SetToSetupPose()
        {
            r = data.r; g = data.g;
            Skeleton skeleton = bone.skeleton;
            attachment = data.attachmentName == null ? null : skeleton.GetAttachment(data.index, data.attachmentName);
        }

        public override string ToString() { return data.name; }
    }
}
