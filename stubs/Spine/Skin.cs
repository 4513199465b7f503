// Stand-in for Spine.Skin and Spine.Attachment (Spine runtime): a named set of attachments by slot index and name.
using System.Collections.Generic;

namespace Spine
{
    /// <summary>
    /// Unlike the Spine runtime's abstract Attachment, this one can be made directly and accepts a
    /// null name.
    /// </summary>
    public class Attachment
    {
        public string Name { get; private set; }

        public Attachment(string name) { Name = name; }

        public override string ToString() { return Name; }
    }

    public class Skin
    {
        public string name;
        readonly Dictionary<KeyValuePair<int, string>, Attachment> m_attachments = new Dictionary<KeyValuePair<int, string>, Attachment>();

        public Skin(string name) { this.name = name; }

        public string Name { get { return name; } }

        public void AddAttachment(int slotIndex, string name, Attachment attachment)
        {
            m_attachments[new KeyValuePair<int, string>(slotIndex, name)] = attachment;
        }

        public Attachment GetAttachment(int slotIndex, string name)
        {
            Attachment attachment;
            m_attachments.TryGetValue(new KeyValuePair<int, string>(slotIndex, name), out attachment);
            return attachment;
        }

        public override string ToString() { return name; }
    }
}
