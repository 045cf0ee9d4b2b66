/*
 * Wraps a serializable ProtoVector3, created by its parameterless constructor or by explicit
 * conversion from a Unity Vector3.
 */
using UnityEngine;
using System.Security.Cryptography;
using ProtoBuf;

namespace ProtoSerializableClasses
{
	[ProtoContract]
	public class ProtoVector3Value
	{
		[ProtoMember(1)]
		public ProtoVector3 value;
		
		public ProtoVector3Value()
		{
			value = new ProtoVector3();
		}
		
		public ProtoVector3Value(Vector3 value)
		{
			this.value = (ProtoVector3)value;
		}
	}
}
