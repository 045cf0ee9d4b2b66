/*
 * Stores a long plus a random offset from 0 to 73490983, drawn by the int overload of
 * Random.Range; Value subtracts it again.
 */
using UnityEngine;
using ProtoBuf;

namespace ProtoSerializableClasses
{
	[ProtoContract]
	public class ProtoLongValue
	{
		[ProtoMember(1)]
		public long value;
		[ProtoMember(2)]
		public long offset;
		
		public ProtoLongValue()
		{
			// Equal fields make a new instance read 0.
			offset = value = Random.Range(0, 73490984);
		}
		
		public ProtoLongValue(long value)
		{
			offset = Random.Range(0, 73490984);
			this.value = value + offset;
		}
		
		public long Value
		{
			get { return value - offset; }
			set { this.value = value + offset; }
		}
	}
}
