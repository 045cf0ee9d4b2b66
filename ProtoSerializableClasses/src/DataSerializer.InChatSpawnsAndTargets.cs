/*
 * Protobuf-net encoding and decoding routines for a set of game messages: cooperative game setup,
 * chat lines, game-server status, spawning and destroying heroes and enemies, and target
 * selection. Each Write first rejects subclasses, then emits only fields whose values differ from
 * the default, using fixed field numbers and wire types. Each Read loops over field headers until
 * the current message ends. It creates the result object on first need, registers it with
 * NoteObject, and assigns scalars or appends repeated values to it. Nested messages go through
 * other Read and Write overloads, wrapped in StartSubItem/EndSubItem pairs.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using ProtoBuf.Meta;
using ProtoSerializableClasses;

public sealed partial class DataSerializer : TypeModel
{
		/// <summary>
		/// Decodes an InProtoRunCooperativeGame. obj may be null or an existing instance to merge
		/// into. Field 1 appends ProtoUserInfo entries to opponentsInfo, field 2 appends to
		/// alliesInfo, field 3 sets gameId and field 4 sets isGameServer. The result is non-null
		/// even when the input holds no fields.
		/// </summary>
		static ProtoSerializableClasses.InProtoRunCooperativeGame Read(ProtoSerializableClasses.InProtoRunCooperativeGame obj, ProtoBuf.ProtoReader reader)
	{
		int num;
		// ReadFieldHeader returns 0 at the end of the current message or sub-item, which ends the
		// loop; any positive value is a field number.
		while ((num = reader.ReadFieldHeader()) > 0)
		{
			switch (num)
			{
			// For unrecognised field numbers the object is still created so the result is
			// non-null. SkipField then consumes the unknown payload so the next header read starts
			// at the right byte.
			default:
				if (obj == null)
				{
					ProtoSerializableClasses.InProtoRunCooperativeGame val = new ProtoSerializableClasses.InProtoRunCooperativeGame();
					// NoteObject registers the fresh instance with the reader right after
					// creation, before any nested reads, so the reader's object tracking sees it
					// first.
					global::ProtoBuf.ProtoReader.NoteObject(val, reader);
					obj = val;
				}
				reader.SkipField();
				break;
			case 1:
			{
				if (obj == null)
				{
					ProtoSerializableClasses.InProtoRunCooperativeGame val = new ProtoSerializableClasses.InProtoRunCooperativeGame();
					global::ProtoBuf.ProtoReader.NoteObject(val, reader);
					obj = val;
				}
				// The current array is captured so newly read entries are appended after it
				// instead of replacing it. This matches protobuf merge rules for repeated fields.
				ProtoSerializableClasses.ProtoUserInfo[] array = obj.opponentsInfo;
				global::System.Collections.Generic.List<ProtoSerializableClasses.ProtoUserInfo> list = new global::System.Collections.Generic.List<ProtoSerializableClasses.ProtoUserInfo>();
				// The field number is kept so the loop below can keep consuming consecutive
				// entries of this same field.
				int fieldNumber = reader.FieldNumber;
				do
				{
					// Each ProtoUserInfo is a length-delimited sub-message. StartSubItem and
					// EndSubItem confine the nested Read to those bytes, and passing null asks
					// that overload for a new instance.
					global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoReader.StartSubItem(reader);
					ProtoSerializableClasses.ProtoUserInfo protoUserInfo = Read((ProtoSerializableClasses.ProtoUserInfo)null, reader);
					global::ProtoBuf.ProtoReader.EndSubItem(token, reader);
					list.Add(protoUserInfo);
				}
				while (reader.TryReadFieldHeader(fieldNumber));
				int num2;
				if (array == null)
				{
					num2 = 0;
				}
				else
				{
					num2 = array.Length;
				}
				// fieldNumber is reused to hold the old array length, which becomes the copy
				// offset. Example: 2 existing entries plus 3 read gives a 5-slot array, with the
				// old ones at 0–1 and the new at 2–4. A later, non-adjacent run of field 1
				// re-enters this case and appends again.
				fieldNumber = num2;
				ProtoSerializableClasses.ProtoUserInfo[] array2 = new ProtoSerializableClasses.ProtoUserInfo[num2 + list.Count];
				if (fieldNumber != 0)
				{
					array.CopyTo(array2, 0);
				}
				list.CopyTo(array2, fieldNumber);
				array = array2;
				// array2 was just allocated, so this test always passes and the field is always
				// replaced by the merged array.
				if (array != null)
				{
					obj.opponentsInfo = array;
				}
				break;
			}
			case 2:
			{
				if (obj == null)
				{
					ProtoSerializableClasses.InProtoRunCooperativeGame val = new ProtoSerializableClasses.InProtoRunCooperativeGame();
					global::ProtoBuf.ProtoReader.NoteObject(val, reader);
					obj = val;
				}
				// Same append procedure as field 1, applied to alliesInfo; the two lists are kept
				// separate only by field number.
				ProtoSerializableClasses.ProtoUserInfo[] array = obj.alliesInfo;
				global::System.Collections.Generic.List<ProtoSerializableClasses.ProtoUserInfo> list = new global::System.Collections.Generic.List<ProtoSerializableClasses.ProtoUserInfo>();
				int fieldNumber = reader.FieldNumber;
				do
				{
					global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoReader.StartSubItem(reader);
					ProtoSerializableClasses.ProtoUserInfo protoUserInfo = Read((ProtoSerializableClasses.ProtoUserInfo)null, reader);
					global::ProtoBuf.ProtoReader.EndSubItem(token, reader);
					list.Add(protoUserInfo);
				}
				while (reader.TryReadFieldHeader(fieldNumber));
				int num2;
				if (array == null)
				{
					num2 = 0;
				}
				else
				{
					num2 = array.Length;
				}
				fieldNumber = num2;
				ProtoSerializableClasses.ProtoUserInfo[] array2 = new ProtoSerializableClasses.ProtoUserInfo[num2 + list.Count];
				if (fieldNumber != 0)
				{
					array.CopyTo(array2, 0);
				}
				list.CopyTo(array2, fieldNumber);
				array = array2;
				if (array != null)
				{
					obj.alliesInfo = array;
				}
				break;
			}
			case 3:
			{
				if (obj == null)
				{
					ProtoSerializableClasses.InProtoRunCooperativeGame val = new ProtoSerializableClasses.InProtoRunCooperativeGame();
					global::ProtoBuf.ProtoReader.NoteObject(val, reader);
					obj = val;
				}
				// A repeated occurrence of field 3 overwrites the earlier value, so the last
				// gameId in the stream wins.
				int gameId = reader.ReadInt32();
				obj.gameId = gameId;
				break;
			}
			case 4:
			{
				if (obj == null)
				{
					ProtoSerializableClasses.InProtoRunCooperativeGame val = new ProtoSerializableClasses.InProtoRunCooperativeGame();
					global::ProtoBuf.ProtoReader.NoteObject(val, reader);
					obj = val;
				}
				// isGameServer is read as a varint boolean; like gameId, the last occurrence wins.
				bool b = reader.ReadBoolean();
				obj.isGameServer = b;
				break;
			}
			}
		}
		// Covers an empty message, where the loop never ran: a default instance is returned
		// instead of null.
		if (obj == null)
		{
			ProtoSerializableClasses.InProtoRunCooperativeGame val = new ProtoSerializableClasses.InProtoRunCooperativeGame();
			global::ProtoBuf.ProtoReader.NoteObject(val, reader);
			obj = val;
		}
		return obj;
	}
		/// <summary>
		/// Encodes an InProtoChatActivity as field 1 userName and field 2 message, both
		/// length-delimited strings. The exact-type check throws for subclasses, because only this
		/// type's two fields would be written.
		/// </summary>
		static void Write(ProtoSerializableClasses.InProtoChatActivity obj, ProtoBuf.ProtoWriter writer)
	{
		if (obj.GetType() != typeof(ProtoSerializableClasses.InProtoChatActivity))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(ProtoSerializableClasses.InProtoChatActivity), obj.GetType());
		}
		string userName = obj.userName;
		// A null string is omitted entirely, while an empty string is still written with a zero
		// length prefix, so the two stay distinguishable on the wire.
		if (userName != null)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
			ProtoBuf.ProtoWriter.WriteString(userName, writer);
		}
		string message = obj.message;
		if (message != null)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, writer);
			ProtoBuf.ProtoWriter.WriteString(message, writer);
		}
	}
		/// <summary>
		/// Decodes an InProtoChatActivity, creating it on first need; unknown fields are skipped.
		/// </summary>
		static ProtoSerializableClasses.InProtoChatActivity Read(ProtoSerializableClasses.InProtoChatActivity obj, ProtoBuf.ProtoReader reader)
	{
		int num;
		while ((num = reader.ReadFieldHeader()) > 0)
		{
			switch (num)
			{
			default:
				if (obj == null)
				{
					ProtoSerializableClasses.InProtoChatActivity val = new ProtoSerializableClasses.InProtoChatActivity();
					global::ProtoBuf.ProtoReader.NoteObject(val, reader);
					obj = val;
				}
				reader.SkipField();
				break;
			case 1:
			{
				if (obj == null)
				{
					ProtoSerializableClasses.InProtoChatActivity val = new ProtoSerializableClasses.InProtoChatActivity();
					global::ProtoBuf.ProtoReader.NoteObject(val, reader);
					obj = val;
				}
				string text = reader.ReadString();
				// Only a non-null result is assigned, so any value already on a merged instance is
				// left as it was otherwise.
				if (text != null)
				{
					obj.userName = text;
				}
				break;
			}
			case 2:
			{
				if (obj == null)
				{
					ProtoSerializableClasses.InProtoChatActivity val = new ProtoSerializableClasses.InProtoChatActivity();
					global::ProtoBuf.ProtoReader.NoteObject(val, reader);
					obj = val;
				}
				string text = reader.ReadString();
				if (text != null)
				{
					obj.message = text;
				}
				break;
			}
			}
		}
		if (obj == null)
		{
			ProtoSerializableClasses.InProtoChatActivity val = new ProtoSerializableClasses.InProtoChatActivity();
			global::ProtoBuf.ProtoReader.NoteObject(val, reader);
			obj = val;
		}
		return obj;
	}
		/// <summary>
		/// Encodes an InProtoGameServerStatus. Field 1 is written only when status is true, so
		/// false sends no bytes and the reader keeps whatever status the target already holds.
		/// </summary>
		static void Write(ProtoSerializableClasses.InProtoGameServerStatus obj, ProtoBuf.ProtoWriter writer)
	{
		if (obj.GetType() != typeof(ProtoSerializableClasses.InProtoGameServerStatus))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(ProtoSerializableClasses.InProtoGameServerStatus), obj.GetType());
		}
		bool status = obj.status;
		if (status)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteBoolean(status, writer);
		}
	}
		/// <summary>
		/// Decodes an InProtoGameServerStatus. An empty message yields a new instance with status
		/// at its default.
		/// </summary>
		static ProtoSerializableClasses.InProtoGameServerStatus Read(ProtoSerializableClasses.InProtoGameServerStatus obj, ProtoBuf.ProtoReader reader)
	{
		int num;
		while ((num = reader.ReadFieldHeader()) > 0)
		{
			switch (num)
			{
			default:
				if (obj == null)
				{
					ProtoSerializableClasses.InProtoGameServerStatus val = new ProtoSerializableClasses.InProtoGameServerStatus();
					global::ProtoBuf.ProtoReader.NoteObject(val, reader);
					obj = val;
				}
				reader.SkipField();
				break;
			case 1:
			{
				if (obj == null)
				{
					ProtoSerializableClasses.InProtoGameServerStatus val = new ProtoSerializableClasses.InProtoGameServerStatus();
					global::ProtoBuf.ProtoReader.NoteObject(val, reader);
					obj = val;
				}
				bool b = reader.ReadBoolean();
				obj.status = b;
				break;
			}
			}
		}
		if (obj == null)
		{
			ProtoSerializableClasses.InProtoGameServerStatus val = new ProtoSerializableClasses.InProtoGameServerStatus();
			global::ProtoBuf.ProtoReader.NoteObject(val, reader);
			obj = val;
		}
		return obj;
	}
		/// <summary>
		/// Encodes an InProtoSpawnMainBase as a single varint field 1, uniquePersonId. Zero is
		/// omitted, so merging a zero into an existing instance cannot reset a non-zero id.
		/// </summary>
		static void Write(ProtoSerializableClasses.InProtoSpawnMainBase obj, ProtoBuf.ProtoWriter writer)
	{
		if (obj.GetType() != typeof(ProtoSerializableClasses.InProtoSpawnMainBase))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(ProtoSerializableClasses.InProtoSpawnMainBase), obj.GetType());
		}
		int uniquePersonId = obj.uniquePersonId;
		if (uniquePersonId != 0)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, writer);
			// Under protobuf int32 varint encoding, a negative id is written sign-extended and
			// takes ten bytes, while small positive ids take one or two.
			ProtoBuf.ProtoWriter.WriteInt32(uniquePersonId, writer);
		}
	}
		/// <summary>
		/// Decodes an InProtoSpawnMainBase; field 1 sets uniquePersonId and other fields are
		/// skipped.
		/// </summary>
		static ProtoSerializableClasses.InProtoSpawnMainBase Read(ProtoSerializableClasses.InProtoSpawnMainBase obj, ProtoBuf.ProtoReader reader)
	{
		int num;
		while ((num = reader.ReadFieldHeader()) > 0)
		{
			switch (num)
			{
			default:
				if (obj == null)
				{
					ProtoSerializableClasses.InProtoSpawnMainBase val = new ProtoSerializableClasses.InProtoSpawnMainBase();
					global::ProtoBuf.ProtoReader.NoteObject(val, reader);
					obj = val;
				}
				reader.SkipField();
				break;
			case 1:
			{
				if (obj == null)
				{
					ProtoSerializableClasses.InProtoSpawnMainBase val = new ProtoSerializableClasses.InProtoSpawnMainBase();
					global::ProtoBuf.ProtoReader.NoteObject(val, reader);
					obj = val;
				}
				int num2 = reader.ReadInt32();
				obj.uniquePersonId = num2;
				break;
			}
			}
		}
		if (obj == null)
		{
			ProtoSerializableClasses.InProtoSpawnMainBase val = new ProtoSerializableClasses.InProtoSpawnMainBase();
			global::ProtoBuf.ProtoReader.NoteObject(val, reader);
			obj = val;
		}
		return obj;
	}
		/// <summary>
		/// Encodes an InProtoSpawnMainHero with the same single-field layout as
		/// InProtoSpawnMainBase: uniquePersonId as varint field 1, omitted when zero.
		/// </summary>
		static void Write(ProtoSerializableClasses.InProtoSpawnMainHero obj, ProtoBuf.ProtoWriter writer)
	{
		if (obj.GetType() != typeof(ProtoSerializableClasses.InProtoSpawnMainHero))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(ProtoSerializableClasses.InProtoSpawnMainHero), obj.GetType());
		}
		int uniquePersonId = obj.uniquePersonId;
		if (uniquePersonId != 0)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(uniquePersonId, writer);
		}
	}
		/// <summary>
		/// Decodes an InProtoSpawnMainHero; apart from the type created, the field handling matches
		/// the InProtoSpawnMainBase reader.
		/// </summary>
		static ProtoSerializableClasses.InProtoSpawnMainHero Read(ProtoSerializableClasses.InProtoSpawnMainHero obj, ProtoBuf.ProtoReader reader)
	{
		int num;
		while ((num = reader.ReadFieldHeader()) > 0)
		{
			switch (num)
			{
			default:
				if (obj == null)
				{
					ProtoSerializableClasses.InProtoSpawnMainHero val = new ProtoSerializableClasses.InProtoSpawnMainHero();
					global::ProtoBuf.ProtoReader.NoteObject(val, reader);
					obj = val;
				}
				reader.SkipField();
				break;
			case 1:
			{
				if (obj == null)
				{
					ProtoSerializableClasses.InProtoSpawnMainHero val = new ProtoSerializableClasses.InProtoSpawnMainHero();
					global::ProtoBuf.ProtoReader.NoteObject(val, reader);
					obj = val;
				}
				int num2 = reader.ReadInt32();
				obj.uniquePersonId = num2;
				break;
			}
			}
		}
		if (obj == null)
		{
			ProtoSerializableClasses.InProtoSpawnMainHero val = new ProtoSerializableClasses.InProtoSpawnMainHero();
			global::ProtoBuf.ProtoReader.NoteObject(val, reader);
			obj = val;
		}
		return obj;
	}
		/// <summary>
		/// Encodes an InProtoSpawnAllyHero. Fields 1–6 (uniquePersonId, heroType, health, mana,
		/// experience, level) are varints, 7 is a nested ProtoPersonPosition, 8 holds repeated
		/// ability strings and 9 is a fixed32 float. Each field is skipped at its default.
		/// </summary>
		static void Write(ProtoSerializableClasses.InProtoSpawnAllyHero obj, ProtoBuf.ProtoWriter writer)
	{
		if (obj.GetType() != typeof(ProtoSerializableClasses.InProtoSpawnAllyHero))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(ProtoSerializableClasses.InProtoSpawnAllyHero), obj.GetType());
		}
		int uniquePersonId = obj.uniquePersonId;
		if (uniquePersonId != 0)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(uniquePersonId, writer);
		}
		int heroType = obj.heroType;
		if (heroType != 0)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(heroType, writer);
		}
		int health = obj.health;
		if (health != 0)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(health, writer);
		}
		int mana = obj.mana;
		if (mana != 0)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(4, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(mana, writer);
		}
		int experience = obj.experience;
		if (experience != 0)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(5, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(experience, writer);
		}
		int level = obj.level;
		if (level != 0)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(6, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(level, writer);
		}
		ProtoSerializableClasses.ProtoPersonPosition spawnPosition = obj.spawnPosition;
		if (spawnPosition != null)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(7, ProtoBuf.WireType.String, writer);
			// StartSubItem opens a length-delimited region for the position. The
			// ProtoPersonPosition Write overload fills it, and EndSubItem closes it so the length
			// prefix matches the bytes written.
			ProtoBuf.SubItemToken val = ProtoBuf.ProtoWriter.StartSubItem(spawnPosition, writer);
			Write(spawnPosition, writer);
			ProtoBuf.ProtoWriter.EndSubItem(val, writer);
		}
		string[] abilitiesData = obj.abilitiesData;
		if (abilitiesData != null)
		{
			// Each non-null ability is written as its own field 8 entry, not packed. Nulls are
			// dropped, so {"a", null, "b"} is read back as a two-element array.
			foreach (string ability in abilitiesData)
			{
				if (ability != null)
				{
					ProtoBuf.ProtoWriter.WriteFieldHeader(8, ProtoBuf.WireType.String, writer);
					ProtoBuf.ProtoWriter.WriteString(ability, writer);
				}
			}
		}
		float visualRange = obj.visualRange;
		// Zero is omitted. Negative zero compares equal to 0f and is omitted too, while NaN is not
		// equal to 0f and is written as four bytes.
		if (visualRange != 0f)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(9, ProtoBuf.WireType.Fixed32, writer);
			ProtoBuf.ProtoWriter.WriteSingle(visualRange, writer);
		}
	}
		/// <summary>
		/// Decodes an InProtoSpawnAllyHero, handling fields 1–9 as Write lays them out. The
		/// position is merged into any existing instance, and abilities are appended.
		/// </summary>
		static ProtoSerializableClasses.InProtoSpawnAllyHero Read(ProtoSerializableClasses.InProtoSpawnAllyHero obj, ProtoBuf.ProtoReader reader)
	{
		int num;
		while ((num = reader.ReadFieldHeader()) > 0)
		{
			switch (num)
			{
			default:
				if (obj == null)
				{
					ProtoSerializableClasses.InProtoSpawnAllyHero val = new ProtoSerializableClasses.InProtoSpawnAllyHero();
					global::ProtoBuf.ProtoReader.NoteObject(val, reader);
					obj = val;
				}
				reader.SkipField();
				break;
			case 1:
			{
				if (obj == null)
				{
					ProtoSerializableClasses.InProtoSpawnAllyHero val = new ProtoSerializableClasses.InProtoSpawnAllyHero();
					global::ProtoBuf.ProtoReader.NoteObject(val, reader);
					obj = val;
				}
				// Fields 1 to 6 each overwrite the matching int field; a repeated occurrence
				// replaces the earlier value.
				int num2 = reader.ReadInt32();
				obj.uniquePersonId = num2;
				break;
			}
			case 2:
			{
				if (obj == null)
				{
					ProtoSerializableClasses.InProtoSpawnAllyHero val = new ProtoSerializableClasses.InProtoSpawnAllyHero();
					global::ProtoBuf.ProtoReader.NoteObject(val, reader);
					obj = val;
				}
				int num2 = reader.ReadInt32();
				obj.heroType = num2;
				break;
			}
			case 3:
			{
				if (obj == null)
				{
					ProtoSerializableClasses.InProtoSpawnAllyHero val = new ProtoSerializableClasses.InProtoSpawnAllyHero();
					global::ProtoBuf.ProtoReader.NoteObject(val, reader);
					obj = val;
				}
				int num2 = reader.ReadInt32();
				obj.health = num2;
				break;
			}
			case 4:
			{
				if (obj == null)
				{
					ProtoSerializableClasses.InProtoSpawnAllyHero val = new ProtoSerializableClasses.InProtoSpawnAllyHero();
					global::ProtoBuf.ProtoReader.NoteObject(val, reader);
					obj = val;
				}
				int num2 = reader.ReadInt32();
				obj.mana = num2;
				break;
			}
			case 5:
			{
				if (obj == null)
				{
					ProtoSerializableClasses.InProtoSpawnAllyHero val = new ProtoSerializableClasses.InProtoSpawnAllyHero();
					global::ProtoBuf.ProtoReader.NoteObject(val, reader);
					obj = val;
				}
				int num2 = reader.ReadInt32();
				obj.experience = num2;
				break;
			}
			case 6:
			{
				if (obj == null)
				{
					ProtoSerializableClasses.InProtoSpawnAllyHero val = new ProtoSerializableClasses.InProtoSpawnAllyHero();
					global::ProtoBuf.ProtoReader.NoteObject(val, reader);
					obj = val;
				}
				int num2 = reader.ReadInt32();
				obj.level = num2;
				break;
			}
			case 7:
			{
				if (obj == null)
				{
					ProtoSerializableClasses.InProtoSpawnAllyHero val = new ProtoSerializableClasses.InProtoSpawnAllyHero();
					global::ProtoBuf.ProtoReader.NoteObject(val, reader);
					obj = val;
				}
				// The current spawnPosition is passed to the nested Read so that field data can
				// merge into an existing position instead of always starting fresh.
				ProtoSerializableClasses.ProtoPersonPosition spawnPosition = obj.spawnPosition;
				ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(reader);
				ProtoSerializableClasses.ProtoPersonPosition position = Read(spawnPosition, reader);
				ProtoBuf.ProtoReader.EndSubItem(token, reader);
				spawnPosition = position;
				// The result is assigned only when non-null, so an existing position is kept
				// otherwise.
				if (spawnPosition != null)
				{
					obj.spawnPosition = spawnPosition;
				}
				break;
			}
			case 8:
			{
				if (obj == null)
				{
					ProtoSerializableClasses.InProtoSpawnAllyHero val = new ProtoSerializableClasses.InProtoSpawnAllyHero();
					global::ProtoBuf.ProtoReader.NoteObject(val, reader);
					obj = val;
				}
				// Ability strings are appended to any existing array. Adjacent field 8 entries are
				// gathered in one pass through TryReadFieldHeader, and a later run appends again.
				string[] array = obj.abilitiesData;
				global::System.Collections.Generic.List<string> list = new global::System.Collections.Generic.List<string>();
				int fieldNumber = reader.FieldNumber;
				do
				{
					list.Add(reader.ReadString());
				}
				while (reader.TryReadFieldHeader(fieldNumber));
				// array3 keeps the old array, because array is reassigned below to the enlarged
				// copy and the old contents must still be copied from it.
				string[] array3 = array;
				int num2;
				if (array == null)
				{
					num2 = 0;
				}
				else
				{
					num2 = array3.Length;
				}
				// The old length is the copy offset. Example: 1 existing ability plus 2 read gives
				// a 3-slot array, with the old at 0 and the new at 1–2.
				fieldNumber = num2;
				array = new string[num2 + list.Count];
				if (fieldNumber != 0)
				{
					array3.CopyTo(array, 0);
				}
				list.CopyTo(array, fieldNumber);
				if (array != null)
				{
					obj.abilitiesData = array;
				}
				break;
			}
			case 9:
			{
				if (obj == null)
				{
					ProtoSerializableClasses.InProtoSpawnAllyHero val = new ProtoSerializableClasses.InProtoSpawnAllyHero();
					global::ProtoBuf.ProtoReader.NoteObject(val, reader);
					obj = val;
				}
				// visualRange is read as a 4-byte fixed32 float, matching the Fixed32 wire type
				// used by Write.
				float single = reader.ReadSingle();
				obj.visualRange = single;
				break;
			}
			}
		}
		if (obj == null)
		{
			ProtoSerializableClasses.InProtoSpawnAllyHero val = new ProtoSerializableClasses.InProtoSpawnAllyHero();
			global::ProtoBuf.ProtoReader.NoteObject(val, reader);
			obj = val;
		}
		return obj;
	}

		/// <summary>
		/// Encodes an InProtoDestroyAllyHero as personId in varint field 1, omitted when zero.
		/// </summary>
		static void Write(ProtoSerializableClasses.InProtoDestroyAllyHero obj, ProtoBuf.ProtoWriter writer)
	{
		if (obj.GetType() != typeof(ProtoSerializableClasses.InProtoDestroyAllyHero))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(ProtoSerializableClasses.InProtoDestroyAllyHero), obj.GetType());
		}
		int personId = obj.personId;
		if (personId != 0)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(personId, writer);
		}
	}
		/// <summary>
		/// Decodes an InProtoDestroyAllyHero; field 1 sets personId and unknown fields are skipped.
		/// </summary>
		static ProtoSerializableClasses.InProtoDestroyAllyHero Read(ProtoSerializableClasses.InProtoDestroyAllyHero obj, ProtoBuf.ProtoReader reader)
	{
		int num;
		while ((num = reader.ReadFieldHeader()) > 0)
		{
			switch (num)
			{
			default:
				if (obj == null)
				{
					ProtoSerializableClasses.InProtoDestroyAllyHero val = new ProtoSerializableClasses.InProtoDestroyAllyHero();
					global::ProtoBuf.ProtoReader.NoteObject(val, reader);
					obj = val;
				}
				reader.SkipField();
				break;
			case 1:
			{
				if (obj == null)
				{
					ProtoSerializableClasses.InProtoDestroyAllyHero val = new ProtoSerializableClasses.InProtoDestroyAllyHero();
					global::ProtoBuf.ProtoReader.NoteObject(val, reader);
					obj = val;
				}
				int num2 = reader.ReadInt32();
				obj.personId = num2;
				break;
			}
			}
		}
		if (obj == null)
		{
			ProtoSerializableClasses.InProtoDestroyAllyHero val = new ProtoSerializableClasses.InProtoDestroyAllyHero();
			global::ProtoBuf.ProtoReader.NoteObject(val, reader);
			obj = val;
		}
		return obj;
	}
		/// <summary>
		/// Encodes an InProtoSpawnEnemy: enemyData as string field 1, parametersCoef as fixed32
		/// float field 2 and uniquePersonId as varint field 3. uniquePersonId uses field 3 here
		/// rather than field 1 as in the hero spawns, so the layouts are not interchangeable.
		/// </summary>
		static void Write(ProtoSerializableClasses.InProtoSpawnEnemy obj, ProtoBuf.ProtoWriter writer)
	{
		if (obj.GetType() != typeof(ProtoSerializableClasses.InProtoSpawnEnemy))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(ProtoSerializableClasses.InProtoSpawnEnemy), obj.GetType());
		}
		string enemyData = obj.enemyData;
		if (enemyData != null)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
			ProtoBuf.ProtoWriter.WriteString(enemyData, writer);
		}
		float parametersCoef = obj.parametersCoef;
		// A zero coefficient is omitted, so a reader leaves parametersCoef at its default or at a
		// merged instance's current value.
		if (parametersCoef != 0f)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Fixed32, writer);
			ProtoBuf.ProtoWriter.WriteSingle(parametersCoef, writer);
		}
		int uniquePersonId = obj.uniquePersonId;
		if (uniquePersonId != 0)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(uniquePersonId, writer);
		}
	}
		/// <summary>
		/// Decodes an InProtoSpawnEnemy. Field 1 is assigned only when the string read is non-null,
		/// field 2 is read as a single-precision float and field 3 as a varint int.
		/// </summary>
		static ProtoSerializableClasses.InProtoSpawnEnemy Read(ProtoSerializableClasses.InProtoSpawnEnemy obj, ProtoBuf.ProtoReader reader)
	{
		int num;
		while ((num = reader.ReadFieldHeader()) > 0)
		{
			switch (num)
			{
			default:
				if (obj == null)
				{
					ProtoSerializableClasses.InProtoSpawnEnemy val = new ProtoSerializableClasses.InProtoSpawnEnemy();
					global::ProtoBuf.ProtoReader.NoteObject(val, reader);
					obj = val;
				}
				reader.SkipField();
				break;
			case 1:
			{
				if (obj == null)
				{
					ProtoSerializableClasses.InProtoSpawnEnemy val = new ProtoSerializableClasses.InProtoSpawnEnemy();
					global::ProtoBuf.ProtoReader.NoteObject(val, reader);
					obj = val;
				}
				string text = reader.ReadString();
				if (text != null)
				{
					obj.enemyData = text;
				}
				break;
			}
			case 2:
			{
				if (obj == null)
				{
					ProtoSerializableClasses.InProtoSpawnEnemy val = new ProtoSerializableClasses.InProtoSpawnEnemy();
					global::ProtoBuf.ProtoReader.NoteObject(val, reader);
					obj = val;
				}
				float single = reader.ReadSingle();
				obj.parametersCoef = single;
				break;
			}
			case 3:
			{
				if (obj == null)
				{
					ProtoSerializableClasses.InProtoSpawnEnemy val = new ProtoSerializableClasses.InProtoSpawnEnemy();
					global::ProtoBuf.ProtoReader.NoteObject(val, reader);
					obj = val;
				}
				int num2 = reader.ReadInt32();
				obj.uniquePersonId = num2;
				break;
			}
			}
		}
		if (obj == null)
		{
			ProtoSerializableClasses.InProtoSpawnEnemy val = new ProtoSerializableClasses.InProtoSpawnEnemy();
			global::ProtoBuf.ProtoReader.NoteObject(val, reader);
			obj = val;
		}
		return obj;
	}
		/// <summary>
		/// Encodes an InProtoDestroyEnemy with the same layout as InProtoDestroyAllyHero: personId
		/// in varint field 1, omitted when zero.
		/// </summary>
		static void Write(ProtoSerializableClasses.InProtoDestroyEnemy obj, ProtoBuf.ProtoWriter writer)
	{
		if (obj.GetType() != typeof(ProtoSerializableClasses.InProtoDestroyEnemy))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(ProtoSerializableClasses.InProtoDestroyEnemy), obj.GetType());
		}
		int personId = obj.personId;
		if (personId != 0)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(personId, writer);
		}
	}
		/// <summary>
		/// Decodes an InProtoDestroyEnemy; field 1 sets personId, and an empty message yields a new
		/// instance with personId at its default.
		/// </summary>
		static ProtoSerializableClasses.InProtoDestroyEnemy Read(ProtoSerializableClasses.InProtoDestroyEnemy obj, ProtoBuf.ProtoReader reader)
	{
		int num;
		while ((num = reader.ReadFieldHeader()) > 0)
		{
			switch (num)
			{
			default:
				if (obj == null)
				{
					ProtoSerializableClasses.InProtoDestroyEnemy val = new ProtoSerializableClasses.InProtoDestroyEnemy();
					global::ProtoBuf.ProtoReader.NoteObject(val, reader);
					obj = val;
				}
				reader.SkipField();
				break;
			case 1:
			{
				if (obj == null)
				{
					ProtoSerializableClasses.InProtoDestroyEnemy val = new ProtoSerializableClasses.InProtoDestroyEnemy();
					global::ProtoBuf.ProtoReader.NoteObject(val, reader);
					obj = val;
				}
				int num2 = reader.ReadInt32();
				obj.personId = num2;
				break;
			}
			}
		}
		if (obj == null)
		{
			ProtoSerializableClasses.InProtoDestroyEnemy val = new ProtoSerializableClasses.InProtoDestroyEnemy();
			global::ProtoBuf.ProtoReader.NoteObject(val, reader);
			obj = val;
		}
		return obj;
	}
		/// <summary>
		/// Encodes an InProtoSetAttackTarget as personId in field 1 and targetId in field 2, both
		/// varints and each omitted when zero. A zero targetId therefore leaves a merged instance's
		/// existing target in place.
		/// </summary>
		static void Write(ProtoSerializableClasses.InProtoSetAttackTarget obj, ProtoBuf.ProtoWriter writer)
	{
		if (obj.GetType() != typeof(ProtoSerializableClasses.InProtoSetAttackTarget))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(ProtoSerializableClasses.InProtoSetAttackTarget), obj.GetType());
		}
		int personId = obj.personId;
		if (personId != 0)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(personId, writer);
		}
		int targetId = obj.targetId;
		if (targetId != 0)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(targetId, writer);
		}
	}
		/// <summary>
		/// Decodes an InProtoSetAttackTarget. Fields 1 and 2 may arrive in either order, and each
		/// occurrence overwrites the matching field.
		/// </summary>
		static ProtoSerializableClasses.InProtoSetAttackTarget Read(ProtoSerializableClasses.InProtoSetAttackTarget obj, ProtoBuf.ProtoReader reader)
	{
		int num;
		while ((num = reader.ReadFieldHeader()) > 0)
		{
			switch (num)
			{
			default:
				if (obj == null)
				{
					ProtoSerializableClasses.InProtoSetAttackTarget val = new ProtoSerializableClasses.InProtoSetAttackTarget();
					global::ProtoBuf.ProtoReader.NoteObject(val, reader);
					obj = val;
				}
				reader.SkipField();
				break;
			case 1:
			{
				if (obj == null)
				{
					ProtoSerializableClasses.InProtoSetAttackTarget val = new ProtoSerializableClasses.InProtoSetAttackTarget();
					global::ProtoBuf.ProtoReader.NoteObject(val, reader);
					obj = val;
				}
				int num2 = reader.ReadInt32();
				obj.personId = num2;
				break;
			}
			case 2:
			{
				if (obj == null)
				{
					ProtoSerializableClasses.InProtoSetAttackTarget val = new ProtoSerializableClasses.InProtoSetAttackTarget();
					global::ProtoBuf.ProtoReader.NoteObject(val, reader);
					obj = val;
				}
				int num2 = reader.ReadInt32();
				obj.targetId = num2;
				break;
			}
			}
		}
		if (obj == null)
		{
			ProtoSerializableClasses.InProtoSetAttackTarget val = new ProtoSerializableClasses.InProtoSetAttackTarget();
			global::ProtoBuf.ProtoReader.NoteObject(val, reader);
			obj = val;
		}
		return obj;
	}
		/// <summary>
		/// Encodes an InProtoSetAimOfPersecution with the same two-field layout as
		/// InProtoSetAttackTarget: personId in field 1 and targetId in field 2, each a varint
		/// omitted when zero.
		/// </summary>
		static void Write(ProtoSerializableClasses.InProtoSetAimOfPersecution obj, ProtoBuf.ProtoWriter writer)
	{
		if (obj.GetType() != typeof(ProtoSerializableClasses.InProtoSetAimOfPersecution))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(ProtoSerializableClasses.InProtoSetAimOfPersecution), obj.GetType());
		}
		int personId = obj.personId;
		if (personId != 0)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(personId, writer);
		}
		int targetId = obj.targetId;
		if (targetId != 0)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(targetId, writer);
		}
	}

}
