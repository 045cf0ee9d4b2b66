/*
 * Stores a double shifted by a random offset, drawn as a float below 83465384; Value subtracts it,
 * so offset 10 and Value 5 store 15.
 */
using UnityEngine;
using ProtoBuf;

namespace ProtoSerializableClasses
{
	[ProtoContract]
	public class ProtoDoubleValue
	{
		[ProtoMember(1)]
		public double value;
		[ProtoMember(2)]
		public double offset;
		
		public ProtoDoubleValue()
		{
			// Giving both fields the same draw makes a new instance read 0.
			offset = value = Random.Range(0.0f, 83465384);
		}
		
		public ProtoDoubleValue(double value)
		{
			offset = Random.Range(0.0f, 83465384);
			this.value = value + offset;
		}
		
		public double Value
		{
			get { return value - offset; }
			set { this.value = value + offset; }
		}
	}
}
