/*
 * Message holding a list of friends' progress records, each a user id and a level string, carried
 * in repeated field 1.
 */
using global::ProtoBuf;
using global::System;
using global::System.Collections.Generic;
using global::System.ComponentModel;

namespace ProtoSerializableClasses
{
    [global::ProtoBuf.ProtoContract()]
    [global::System.Serializable]
    public partial class InProtoFriendsProgress : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Nested record with its own contract; its two public fields are protobuf fields 1 and 2.
        /// </summary>
        [ProtoContract]
        public class FriendProgress
        {
            [ProtoMember(1)]
            public string userId;
            [ProtoMember(2)]
            public string currentLevel;
        }

        /// <summary>
        /// Null by default. The serializer writes nothing for a null array and, when reading,
        /// appends to any array already present.
        /// </summary>
        private ProtoSerializableClasses.InProtoFriendsProgress.FriendProgress[] _friendsList;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, DataFormat = global::ProtoBuf.DataFormat.Default, Name = @"friendsList")]
        public ProtoSerializableClasses.InProtoFriendsProgress.FriendProgress[] friendsList
        {
            get { return _friendsList; }
            set { _friendsList = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
