// Stand-in for Spine.Skeleton (Spine runtime): the posed instance of a SkeletonData, with its bones, slots, skin,
// tint colour, flips and position. A bone or slot looked up by name is there (see SkeletonData).
namespace Spine
{
    public class Skeleton
    {
        public SkeletonData data;
        public ExposedList<Bone> bones = new ExposedList<Bone>();
        public ExposedList<Slot> slots = new ExposedList<Slot>();
        public Skin skin;
        public float r = 1, g = 1, b = 1, a = 1;
        public float time;
        public bool flipX, flipY;
        public float x, y;

        public Skeleton(SkeletonData data)
        {
            this.data = data;
            SyncBones();
            SyncSlots();
        }
        public Skin Skin { get { return skin; } set { SetSkin(value); } }
        public float R { get { return r; } set { r = value; } }
        public float G { get { return g; } set { g = value; } }
        public float B { get { return b; } set { b = value; } }
        public float A { get { return a; } set { a = value; } }
        public float X { get { return x; } set { x = value; } }

        // Bones and slots the shared data gained since this skeleton was made.
        void SyncBones()
        {
            for (int i = bones.Count; i < data.bones.Count; i++)
            {
                BoneData boneData = data.bones.Items[i];
                Bone parent = boneData.parent == null ? null : bones.Items[boneData.parent.index];
                var bone = new Bone(boneData, this, parent);
                bones.Add(bone);
                bone.UpdateWorldTransform();
            }
        }

        void SyncSlots()
        {
            for (int i = slots.Count; i < data.slots.Count; i++)
            {
                SlotData slotData = data.slots.Items[i];
                slots.Add(new Slot(slotData, bones.Items[slotData.boneData.index]));
            }
        }

        public Bone FindBone(string boneName)
        {
            BoneData boneData = data.FindBone(boneName);
            if (boneData == null) return null;
            SyncBones();
            return bones.Items[boneData.index];
        }

        public void SetSkin(string skinName)
        {
            SetSkin(data.FindSkin(skinName));
        }

        // The slots show the new skin's attachments for their setup attachment names.
        public void SetSkin(Skin newSkin)
        {
            skin = newSkin;
            for (int i = 0; i < slots.Count; i++)
            {
                Slot slot = slots.Items[i];
                string name = slot.data.attachmentName;
                if (name != null) slot.attachment = GetAttachment(i, name);
            }
        }

        // From the skin, else the default skin; an attachment not there yet is made in the default skin.
        public Attachment GetAttachment(int slotIndex, string attachmentName)
        {
            if (attachmentName == null) return null;
            Attachment attachment = skin == null ? null : skin.GetAttachment(slotIndex, attachmentName);
            if (attachment == null) attachment = data.defaultSkin.GetAttachment(slotIndex, attachmentName);
            if (attachment == null)
            {
                attachment = new Attachment(attachmentName);
                data.defaultSkin.AddAttachment(slotIndex, attachmentName, attachment);
            }
            return attachment;
        }

        public void SetToSetupPose()
        {
            SetBonesToSetupPose();
            SetSlotsToSetupPose();
        }

        public void SetBonesToSetupPose()
        {
            for (int i = 0; i < bones.Count; i++) bones.Items[i].SetToSetupPose();
        }

        public void SetSlotsToSetupPose()
        {
            for (int i = 0; i < slots.Count; i++) slots.Items[i].SetToSetupPose();
        }

        public void UpdateWorldTransform()
        {
            for (int i = 0; i < bones.Count; i++) bones.Items[i].UpdateWorldTransform();
        }

        public void Update(float delta) { time += delta; }
    }
}
