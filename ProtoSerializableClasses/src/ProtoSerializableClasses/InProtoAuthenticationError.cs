/*
 * Message with a single error text in field 1, marked required, whose default is the empty string.
 */
using global::ProtoBuf;
using global::System;
using global::System.Collections.Generic;
using global::System.ComponentModel;

namespace ProtoSerializableClasses
{
    [global::ProtoBuf.ProtoContract()]
    [global::System.Serializable]
    public partial class InProtoAuthenticationError : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Initialized to the empty string, which is also the value left in place when a decoded
        /// message lacks field 1.
        /// </summary>
        private string _message = string.Empty;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string message
        {
            get { return _message; }
            set { _message = value; }
        }
        /// <summary>
        /// Storage for protobuf extension data, created on demand by Extensible.GetExtensionObject
        /// when createIfMissing is true.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
