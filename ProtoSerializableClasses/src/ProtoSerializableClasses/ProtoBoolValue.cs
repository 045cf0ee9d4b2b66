/*
 * Keeps a bool stored as value, negated whenever the random offset is false; Value undoes this, so
 * a new default instance reads false.
 */
using UnityEngine;
using ProtoBuf;

namespace ProtoSerializableClasses
{
	[ProtoContract]
	public class ProtoBoolValue
	{
		[ProtoMember(1)]
		public bool value;
		[ProtoMember(2)]
		public bool offset;
		
		public ProtoBoolValue()
		{
			value = !(offset = Random.Range(0,2) > 0);
		}
		
		public ProtoBoolValue(bool value)
		{
			offset = Random.Range(0,2) > 0;
			// With offset false, Value true is stored as false; the getter negates it back.
			this.value = !offset ? !value : value;
		}
		
		public bool Value
		{
			get { return !offset ? !value : value; }
			set { this.value = !offset ? !value : value; }
		}
	}
}
