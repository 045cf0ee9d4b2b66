/*
 * Wraps a serializable ProtoColor, built either by ProtoColor's parameterless constructor or by
 * its explicit conversion from a Unity Color.
 */
using UnityEngine;
using System.Security.Cryptography;
using ProtoBuf;

namespace ProtoSerializableClasses
{
	[ProtoContract]
	public class ProtoColorValue
	{
		[ProtoMember(1)]
		public ProtoColor value;
		
		public ProtoColorValue()
		{
			value = new ProtoColor();
		}
		
		public ProtoColorValue(Color value)
		{
			this.value = (ProtoColor)value;
		}
	}
}
