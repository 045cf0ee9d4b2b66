// Stand-in for the game server's message coding: reads the client's Out* messages and writes the In* messages the client reads.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using ProtoBuf;
using ProtoBuf.Meta;

namespace GameServer
{
	/// <summary>
	/// The client writes its Out* messages with protobuf-net's runtime model; most of them have no parameterless
	/// constructor, so the server reads them through its own runtime model that skips constructors for such types.
	/// In* messages are written through the client's own model (ProtoLoader), which the client reads them with.
	/// </summary>
	public static class Proto
	{
		static readonly RuntimeTypeModel model = CreateModel();

		static readonly HashSet<Type> prepared = new HashSet<Type>();

		static RuntimeTypeModel CreateModel()
		{
			RuntimeTypeModel created = RuntimeTypeModel.Create();
			created.AutoCompile = false;
			return created;
		}

		public static T Decode<T>(byte[] payload)
		{
			lock (model)
			{
				Prepare(typeof(T));
				using (MemoryStream stream = new MemoryStream(payload ?? new byte[0]))
				{
					return (T)model.Deserialize(stream, null, typeof(T));
				}
			}
		}

		public static byte[] Encode(object message)
		{
			return message == null ? new byte[0] : ProtoLoader.Serialize(message);
		}

		/// <summary>
		/// Adds a contract type and the contract types of its members; types without a parameterless constructor, or
		/// whose contract skips it, are made without one.
		/// </summary>
		static void Prepare(Type type)
		{
			if (type.IsArray)
				type = type.GetElementType();
			if (prepared.Contains(type) || !Attribute.IsDefined(type, typeof(ProtoContractAttribute)))
				return;
			prepared.Add(type);
			MetaType meta = model.Add(type, true);
			meta.UseConstructor &= type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null;
			foreach (MemberInfo member in type.GetMembers(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
			{
				if (!Attribute.IsDefined(member, typeof(ProtoMemberAttribute)))
					continue;
				FieldInfo field = member as FieldInfo;
				PropertyInfo property = member as PropertyInfo;
				if (field != null)
					Prepare(field.FieldType);
				else if (property != null)
					Prepare(property.PropertyType);
			}
		}
	}
}
