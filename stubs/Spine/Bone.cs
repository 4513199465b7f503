// Stand-in for Spine.Bone and Spine.BoneData (Spine runtime): a bone's setup values, its pose (position, rotation,
// scale) and its world transform, worked out from its parent's by UpdateWorldTransform.
using System;

namespace Spine
{
    public class BoneData
    {
        public int index;
        public string name;
        public BoneData parent;
        public float x, y, rotation, scaleX = 1, scaleY = 1;
        public bool inheritRotation = true, inheritScale = true;

        public BoneData(int index, string name, BoneData parent)
        {
            this.index = index;
            this.name = name;
            this.parent = parent;
        }

        /// <summary>
        /// This stub gives BoneData properties only for Index, Name, X and InheritScale; Spine's
        /// BoneData also has Y, Rotation, ScaleX, ScaleY and InheritRotation properties, so here
        /// those values are reached through the public fields.
        /// </summary>
        public int Index { get { return index; } }
        public string Name { get { return name; } }
        public float X { get { return x; } set { x = value; } }
        public bool InheritScale { get { return inheritScale; } set { inheritScale = value; } }

        public override string ToString() { return name; }
    }

    public class Bone
    {
        public BoneData data;
        public Skeleton skeleton;
        public Bone parent;
        public float x, y, rotation, scaleX, scaleY;
        public float a, b, worldX, c, d, worldY;

        public Bone(BoneData data, Skeleton skeleton, Bone parent)
        {
            this.data = data;
            this.skeleton = skeleton;
            this.parent = parent;
            SetToSetupPose();
        }

        /// <summary>
        /// Likewise, Bone has no Y or ScaleY property in this stub, unlike Spine's Bone, which has
        /// both; use the fields y and scaleY.
        /// </summary>
        public BoneData Data { get { return data; } }
        public float X { get { return x; } set { x = value; } }
        public float Rotation { get { return rotation; } set { rotation = value; } }
        public float ScaleX { get { return scaleX; } set { scaleX = value; } }
        public float WorldX { get { return worldX; } }
        public float WorldY { get { return worldY; } }

        public void SetToSetupPose()
        {
            x = data.x;
            y = data.y;
            rotation = data.rotation;
            scaleX = data.scaleX;
            scaleY = data.scaleY;
        }

        // The world transform from the local pose and the parent's world transform (the root takes the skeleton's position and flips).
        public void UpdateWorldTransform()
        {
            double r = rotation * Math.PI / 180;
            float cos = (float)Math.Cos(r), sin = (float)Math.Sin(r);
            float la = cos * scaleX, lb = -sin * scaleY, lc = sin * scaleX, ld = cos * scaleY;
            if (parent == null)
            {
                float sx = skeleton.flipX ? -1 : 1, sy = skeleton.flipY ? -1 : 1;
                a = la * sx; b = lb * sx; c = lc * sy; d = ld * sy;
                worldX = x * sx + skeleton.x;
                worldY = y * sy + skeleton.y;
                return;
            }
            float pa = parent.a, pb = parent.b, pc = parent.c, pd = parent.d;
            worldX = pa * x + pb * y + parent.worldX;
            worldY = pc * x + pd * y + parent.worldY;
            if (!data.inheritScale)
            {
                // Keep the parent's rotation only: normalise its columns.
                float ps = (float)Math.Sqrt(pa * pa + pc * pc), pt = (float)Math.Sqrt(pb * pb + pd * pd);
                if (ps > 0) { pa /= ps; pc /= ps; }
                if (pt > 0) { pb /= pt; pd /= pt; }
            }
            if (!data.inheritRotation)
            {
                pa = 1; pb = 0; pc = 0; pd = 1;
            }
            a = pa * la + pb * lc;
            b = pa * lb + pb * ld;
            c = pc * la + pd * lc;
            d = pc * lb + pd * ld;
        }

        public override string ToString() { return data.name; }
    }
}
