/*
 * Wraps a serializable ProtoVector2, created by its parameterless constructor or by explicit
 * conversion from a Unity Vector2.
 */
using UnityEngine;
using System.Security.Cryptography;
using ProtoBuf;

namespace ProtoSerializableClasses
{
	[ProtoContract]
	public class ProtoVector2Value
	{
		[ProtoMember(1)]
		public ProtoVector2 value;
		
		public ProtoVector2Value()
		{
			value = new ProtoVector2();
		}
		
		public ProtoVector2Value(Vector2 value)
		{
			this.value = (ProtoVector2)value;
		}
	}
}
