/*
 * Wraps a serializable ProtoVector4, created by its parameterless constructor or by explicit
 * conversion from a Unity Vector4.
 */
using UnityEngine;
using System.Security.Cryptography;
using ProtoBuf;

namespace ProtoSerializableClasses
{
	[ProtoContract]
	public class ProtoVector4Value
	{
		[ProtoMember(1)]
		public ProtoVector4 value;
		
		public ProtoVector4Value()
		{
			value = new ProtoVector4();
		}
		
		public ProtoVector4Value(Vector4 value)
		{
			this.value = (ProtoVector4)value;
		}
	}
}
