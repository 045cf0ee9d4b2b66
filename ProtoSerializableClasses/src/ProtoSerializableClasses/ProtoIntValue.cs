/*
 * Stores an int plus a random offset from 0 to 73647, since the int overload of Random.Range
 * excludes its maximum; Value subtracts it again.
 */
using UnityEngine;
using ProtoBuf;

namespace ProtoSerializableClasses
{
	[ProtoContract]
	public class ProtoIntValue
	{
		[ProtoMember(1)]
		public int value;
		[ProtoMember(2)]
		public int offset;
		
		public ProtoIntValue()
		{
			// Equal fields make a new instance read 0.
			offset = value = Random.Range(0, 73648);
		}
		
		public ProtoIntValue(int value)
		{
			offset = Random.Range(0, 73648);
			this.value = value + offset;
		}
		
		public int Value
		{
			get { return value - offset; }
			set { this.value = value + offset; }
		}
	}
}
