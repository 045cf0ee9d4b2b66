/*
 * Protobuf record binding a name to an opaque byte payload and an integer priority; the bytes are
 * carried as given and not parsed here.
 */
using ProtoBuf;

namespace ProtoSerializableClasses
{
    [ProtoContract]
    public class ProtoPairNameArgs
    {
        [ProtoMember(1)]
        public string name;
        [ProtoMember(2)]
        public byte[] args;
        [ProtoMember(3)]
        public int priority;

        public ProtoPairNameArgs()
        {
            name = null;
            args = null;
            priority = 0;
        }

        /// <summary>
        /// Keeps the caller's array reference, so later changes to that array show here.
        /// </summary>
        public ProtoPairNameArgs(string name, byte[] args, int priority)
        {
            this.name = name;
            this.args = args;
            this.priority = priority;
        }
    }
}
