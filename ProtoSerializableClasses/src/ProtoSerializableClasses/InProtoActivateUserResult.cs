/*
 * Message carrying the outcome of an account activation plus a token, tagged as protobuf fields 1
 * and 2 and serialized by DataSerializer.
 */
using global::ProtoBuf;
using global::System;
using global::System.Collections.Generic;
using global::System.ComponentModel;

namespace ProtoSerializableClasses
{
    [global::ProtoBuf.ProtoContract()]
    [global::System.Serializable]
    public partial class InProtoActivateUserResult : global::ProtoBuf.IExtensible
    {


        [global::ProtoBuf.ProtoMember(1, IsRequired = false, DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(ActivateUserResult))]
        public ActivateUserResult result
        {
            // The backing field is nullable, and an unset value reads as default, which is Success
            // (0); DataSerializer also leaves Success off the wire.
            get { return _result ?? default(ActivateUserResult); }
            set { _result = value; }
        }
        private ActivateUserResult? _result;

        [global::ProtoBuf.ProtoMember(2, IsRequired = false, DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string token
        {
            get { return _token; }
            set { _token = value; }
        }
        /// <summary>
        /// Starts as an empty string rather than null, so a new instance's token is written as an
        /// empty field 2.
        /// </summary>
        private string _token = string.Empty;
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

        /// <summary>
        /// The numeric values are part of the wire format: the serializer writes and checks them as
        /// ints from -1 to 3, so renumbering changes what peers receive.
        /// </summary>
        [global::ProtoBuf.ProtoContract()]
        public enum ActivateUserResult
        {
            UnknownError = -1,
            Success = 0,
            InvalidToken = 1,
            AlreadyActivated = 2,
            UserNotFound = 3
        }
    }
}
