/*
 * Stores a float shifted by a random offset below 345.37885, and Value subtracts that offset again
 * on read.
 */
using UnityEngine;
using ProtoBuf;

namespace ProtoSerializableClasses
{
	[ProtoContract]
	public class ProtoFloatValue
	{
		[ProtoMember(1)]
		public float value;
		[ProtoMember(2)]
		public float offset;
		
		public ProtoFloatValue()
		{
			// Giving both fields the same draw makes a new instance read 0.
			offset = value = Random.Range(0.0f, 345.37885f);
		}
		
		public ProtoFloatValue(float value)
		{
			offset = Random.Range(0.0f, 345.37885f);
			this.value = value + offset;
		}
		
		public float Value
		{
			get { return value - offset; }
			set { this.value = value + offset; }
		}
	}
}
