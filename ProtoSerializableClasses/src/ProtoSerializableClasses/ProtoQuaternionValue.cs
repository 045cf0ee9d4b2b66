/*
 * Wraps a serializable ProtoQuaternion, created by its parameterless constructor or by explicit
 * conversion from a Unity Quaternion passed in.
 */
using UnityEngine;
using System.Security.Cryptography;
using ProtoBuf;

namespace ProtoSerializableClasses
{
	[ProtoContract]
	public class ProtoQuaternionValue
	{
		[ProtoMember(1)]
		public ProtoQuaternion value;
		
		public ProtoQuaternionValue()
		{
			value = new ProtoQuaternion();
		}
		
		public ProtoQuaternionValue(Quaternion value)
		{
			this.value = (ProtoQuaternion)value;
		}
	}
}
