// Stand-in for Spine.Slot and Spine.SlotData (Spine runtime): a slot on a bone, its colour and the attachment it shows.
namespace Spine
{
    public class SlotData
    {
        public int index;
        public string name;
        public BoneData boneData;
        public float r = 1, g = 1, b = 1, a = 1;
        public string attachmentName;

        public SlotData(int index, string name, BoneData boneData)
        {
            this.index = index;
            this.name = name;
            this.boneData = boneData;
        }

        public int Index { get { return index; } }
        public string Name { get { return name; } }
        public BoneData BoneData { get { return boneData; } }
        public string AttachmentName { get { return attachmentName; } set { attachmentName = value; } }

        public override string ToString() { return name; }
    }

    public class Slot
    {
        public SlotData data;
        public Bone bone;
        public float r, g, b, a;
        public Attachment attachment;

        public Slot(SlotData data, Bone bone)
        {
            this.data = data;
            this.bone = bone;
            SetToSetupPose();
        }

        public SlotData Data { get { return data; } }
        public Bone Bone { get { return bone; } }
        public Skeleton Skeleton { get { return bone.skeleton; } }
        public float R { get { return r; } set { r = value; } }
        public float G { get { return g; } set { g = value; } }
        public float B { get { return b; } set { b = value; } }
        public float A { get { return a; } set { a = value; } }
        public Attachment Attachment { get { return attachment; } set { attachment = value; } }

        public void SetToSetupPose()
        {
            r = data.r; g = data.g; b = data.b; a = data.a;
            Skeleton skeleton = bone.skeleton;
            attachment = data.attachmentName == null ? null : skeleton.GetAttachment(data.index, data.attachmentName);
        }

        public override string ToString() { return data.name; }
    }
}
