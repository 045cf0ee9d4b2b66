/*
 * Message returned for a login attempt: an outcome enum in field 1, a login request key in field 2
 * and a token in field 3. The enum's backing field is nullable and reads as Success when unset.
 * Both strings start empty, so a fresh instance serializes them as empty strings while Success is
 * omitted.
 */
using global::ProtoBuf;
using global::System;
using global::System.Collections.Generic;
using global::System.ComponentModel;

namespace ProtoSerializableClasses
{
    [global::ProtoBuf.ProtoContract()]
    [global::System.Serializable]
    public partial class InProtoLoginResult : global::ProtoBuf.IExtensible
    {
        private ProtoSerializableClasses.InProtoLoginResult.LoginResult? _result;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(ProtoSerializableClasses.InProtoLoginResult.LoginResult))]
        public ProtoSerializableClasses.InProtoLoginResult.LoginResult result
        {
            // Coalesces the unset state to Success (0). The setter always stores a non-null value,
            // so once the property is assigned the unset state cannot return.
            get { return _result ?? default(ProtoSerializableClasses.InProtoLoginResult.LoginResult); }
            set { _result = value; }
        }
        private string _loginRequestKey = string.Empty;
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string loginRequestKey
        {
            get { return _loginRequestKey; }
            set { _loginRequestKey = value; }
        }
        
        private string _token = string.Empty;
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string token
        {
            get { return _token; }
            set { _token = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

        /// <summary>
        /// Values -1 to 4 are the ones DataSerializer accepts on read and write; adding a member
        /// needs matching cases in both of its switches.
        /// </summary>
        [global::ProtoBuf.ProtoContract()]
        public enum LoginResult
        {
            UnknownError = -1,
            Success = 0,
            WrongCredentials = 1,
            UserNotActivated = 2,
            UserBanned = 3,
            ConfirmationRequired = 4
        }
    }
}
