/*
 * Game-start message for a cooperative match: two arrays of participant info, opponents in field 1
 * and allies in field 2, plus the game id and whether this side is the game server. Both arrays
 * start null and are encoded as repeated sub-messages with one header per element, and null
 * elements are dropped.
 */
using global::ProtoBuf;
using global::System;
using global::System.Collections.Generic;
using global::System.ComponentModel;

namespace ProtoSerializableClasses
{
    [global::ProtoBuf.ProtoContract()]
    [global::System.Serializable]
    public partial class InProtoRunCooperativeGame : global::ProtoBuf.IExtensible
    {

        /// <summary>
        /// Null until assigned; DataSerializer writes nothing for a null array.
        /// </summary>
        private ProtoSerializableClasses.ProtoUserInfo[] _opponentsInfo;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, DataFormat = global::ProtoBuf.DataFormat.Default, Name = @"opponentsInfo")]
        public ProtoSerializableClasses.ProtoUserInfo[] opponentsInfo
        {
            get { return _opponentsInfo; }
            set { _opponentsInfo = value; }
        }
        private ProtoSerializableClasses.ProtoUserInfo[] _alliesInfo;
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, DataFormat = global::ProtoBuf.DataFormat.Default, Name = @"alliesInfo")]
        public ProtoSerializableClasses.ProtoUserInfo[] alliesInfo
        {
            get { return _alliesInfo; }
            set { _alliesInfo = value; }
        }

        [global::ProtoBuf.ProtoMember(3, IsRequired = false, DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int gameId { get; set; }

        /// <summary>
        /// Only true reaches the wire, because false is the default.
        /// </summary>
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(default(bool))]
        public bool isGameServer { get; set; }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
