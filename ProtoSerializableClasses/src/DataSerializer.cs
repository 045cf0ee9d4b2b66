/*
 * Encodes and decodes a group of value-holder types to and from protocol-buffer wire format by
 * hand, calling protobuf-net's ProtoWriter and ProtoReader directly instead of going through
 * reflection. A static table gives each supported type a sequential integer key. Each type has a
 * Write overload that emits its fields under fixed field numbers, and a Read overload that
 * consumes field headers until the message ends, creating the target object lazily and registering
 * it with the reader. Nested values, such as dictionary entries and vectors, are framed as
 * length-delimited sub-items: the outer method opens and closes the frame, and the matching inner
 * overload writes or reads the body. The Write and Read of one type must agree on field numbers
 * and wire types, or data read back lands in the wrong member or is skipped.
 */
using System.Collections.Generic; 
 
public sealed partial class DataSerializer : global::ProtoBuf.Meta.TypeModel 
{ 
	/// <summary>
	/// Maps each supported type to a distinct key from 0 to 113. The initial capacity of 114 equals
	/// the number of entries added below, so filling the table never triggers a resize.
	/// </summary>
	private static readonly Dictionary<System.Type, int> knownTypes = new Dictionary<System.Type, int>(114); 
	/// <summary>
	/// Runs once, before the first use of the class. Dictionary.Add throws if the same type is
	/// listed twice, so a duplicated line here would make every use of the class fail with a type
	/// initialization error.
	/// </summary>
	static DataSerializer() 
	{ 
		// Keys follow the order of the lines, starting at 0. Inserting a type in the middle shifts
		// every later key by one, so any code that relies on a particular number has to change
		// with it.
		knownTypes.Add(typeof(ProtoSerializableClasses.ProtoValuesRoot), 0); 
		knownTypes.Add(typeof(ProtoSerializableClasses.ProtoStringValue), 1); 
		knownTypes.Add(typeof(ProtoSerializableClasses.ProtoIntValue), 2); 
		knownTypes.Add(typeof(ProtoSerializableClasses.ProtoLongValue), 3); 
		knownTypes.Add(typeof(ProtoSerializableClasses.ProtoFloatValue), 4); 
		knownTypes.Add(typeof(ProtoSerializableClasses.ProtoDoubleValue), 5); 
		knownTypes.Add(typeof(ProtoSerializableClasses.ProtoBoolValue), 6); 
		knownTypes.Add(typeof(ProtoSerializableClasses.ProtoVector2Value), 7); 
		knownTypes.Add(typeof(ProtoSerializableClasses.ProtoVector3Value), 8); 
		knownTypes.Add(typeof(ProtoSerializableClasses.ProtoVector4Value), 9); 
		knownTypes.Add(typeof(ProtoSerializableClasses.ProtoQuaternionValue), 10); 
		knownTypes.Add(typeof(ProtoSerializableClasses.ProtoColorValue), 11); 
		knownTypes.Add(typeof(ProtoSerializableClasses.ProtoVector2), 12); 
		knownTypes.Add(typeof(ProtoSerializableClasses.ProtoVector3), 13); 
		knownTypes.Add(typeof(ProtoSerializableClasses.ProtoVector4), 14); 
		knownTypes.Add(typeof(ProtoSerializableClasses.ProtoQuaternion), 15); 
		knownTypes.Add(typeof(ProtoSerializableClasses.ProtoColor), 16); 
		knownTypes.Add(typeof(ProtoSerializableClasses.ProtoTransform), 17); 
		knownTypes.Add(typeof(ProtoSerializableClasses.ProtoBoxCollider), 18); 
		knownTypes.Add(typeof(ProtoSerializableClasses.ProtoSphereCollider), 19); 
		knownTypes.Add(typeof(ProtoSerializableClasses.ProtoCapsuleCollider), 20); 
		knownTypes.Add(typeof(ProtoSerializableClasses.ProtoPairNameArgs), 21); 
		knownTypes.Add(typeof(ProtoSerializableClasses.ProtoPersonPosition), 22); 
		knownTypes.Add(typeof(ProtoSerializableClasses.ProtoUserInfo), 23); 
		knownTypes.Add(typeof(ProtoSerializableClasses.ProtoLeaderboardUserInfo), 24); 
		knownTypes.Add(typeof(ProtoSerializableClasses.ProtoReason), 25); 
		knownTypes.Add(typeof(ProtoSerializableClasses.ProtoPlayerProfile), 26); 
		knownTypes.Add(typeof(ProtoSerializableClasses.ProtoLogInfo), 27); 
		knownTypes.Add(typeof(ProtoSerializableClasses.OutProtoActivateUser), 28); 
		knownTypes.Add(typeof(ProtoSerializableClasses.OutProtoApplicationBackgroundActivity), 29); 
		knownTypes.Add(typeof(ProtoSerializableClasses.OutProtoLoginVia4Game), 30); 
		knownTypes.Add(typeof(ProtoSerializableClasses.OutProtoLogoutVia4Game), 31); 
		knownTypes.Add(typeof(ProtoSerializableClasses.OutProtoLoginViaFacebook), 32); 
		knownTypes.Add(typeof(ProtoSerializableClasses.OutProtoLogoutViaFacebook), 33); 
		knownTypes.Add(typeof(ProtoSerializableClasses.OutProtoPlayerProfileChanged), 34); 
		knownTypes.Add(typeof(ProtoSerializableClasses.OutProtoPlayerProfileRewrite), 35); 
		knownTypes.Add(typeof(ProtoSerializableClasses.OutProtoGetFriendsProgress), 36); 
		knownTypes.Add(typeof(ProtoSerializableClasses.OutProtoCurrentGameId), 37); 
		knownTypes.Add(typeof(ProtoSerializableClasses.OutProtoConfirmOrderDelivery), 38); 
		knownTypes.Add(typeof(ProtoSerializableClasses.OutProtoFindMultiplayerGame), 39); 
		knownTypes.Add(typeof(ProtoSerializableClasses.OutProtoCancelFindMultiplayerGame), 40); 
		knownTypes.Add(typeof(ProtoSerializableClasses.OutProtoFindCooperativeGame), 41); 
		knownTypes.Add(typeof(ProtoSerializableClasses.OutProtoCancelFindCooperativeGame), 42); 
		knownTypes.Add(typeof(ProtoSerializableClasses.OutProtoChatMessage), 43); 
		knownTypes.Add(typeof(ProtoSerializableClasses.OutProtoMainHeroSpawned), 44); 
		knownTypes.Add(typeof(ProtoSerializableClasses.OutProtoMainHeroIsDead), 45); 
		knownTypes.Add(typeof(ProtoSerializableClasses.OutProtoEnemyIsDead), 46); 
		knownTypes.Add(typeof(ProtoSerializableClasses.OutProtoAttackTargetChanged), 47); 
		knownTypes.Add(typeof(ProtoSerializableClasses.OutProtoAimOfPersecutionChanged), 48); 
		knownTypes.Add(typeof(ProtoSerializableClasses.OutProtoMoveDestination), 49); 
		knownTypes.Add(typeof(ProtoSerializableClasses.OutProtoAttackHitResult), 50); 
		knownTypes.Add(typeof(ProtoSerializableClasses.OutProtoSendDamage), 51); 
		knownTypes.Add(typeof(ProtoSerializableClasses.OutProtoPlayAttackAnimation), 52); 
		knownTypes.Add(typeof(ProtoSerializableClasses.OutProtoHeroUseAbility), 53); 
		knownTypes.Add(typeof(ProtoSerializableClasses.OutProtoAddEffect), 54); 
		knownTypes.Add(typeof(ProtoSerializableClasses.OutProtoRemoveEffect), 55); 
		knownTypes.Add(typeof(ProtoSerializableClasses.OutProtoReadyToStart), 56); 
		knownTypes.Add(typeof(ProtoSerializableClasses.OutProtoPersonCreatedOnMap), 57); 
		knownTypes.Add(typeof(ProtoSerializableClasses.OutProtoPersonDestroyedOnMap), 58); 
		knownTypes.Add(typeof(ProtoSerializableClasses.OutProtoPositionsChanged), 59); 
		knownTypes.Add(typeof(ProtoSerializableClasses.OutProtoHealthValueChanged), 60); 
		knownTypes.Add(typeof(ProtoSerializableClasses.OutProtoManaValueChanged), 61); 
		knownTypes.Add(typeof(ProtoSerializableClasses.OutProtoExperienceValueChanged), 62); 
		knownTypes.Add(typeof(ProtoSerializableClasses.OutProtoLevelValueChanged), 63); 
		knownTypes.Add(typeof(ProtoSerializableClasses.OutProtoBaseHasBeenDestroyed), 64); 
		knownTypes.Add(typeof(ProtoSerializableClasses.OutProtoGameSessionLeave), 65); 
		knownTypes.Add(typeof(ProtoSerializableClasses.OutProtoLogStartGameSession), 66); 
		knownTypes.Add(typeof(ProtoSerializableClasses.OutProtoGameSessionComplete), 67); 
		knownTypes.Add(typeof(ProtoSerializableClasses.OutProtoActivateTrouble), 68); 
		knownTypes.Add(typeof(ProtoSerializableClasses.OutProtoLogStartEnemyWave), 69); 
		knownTypes.Add(typeof(ProtoSerializableClasses.OutProtoLogEndEnemyWave), 70); 
		knownTypes.Add(typeof(ProtoSerializableClasses.OutProtoLogSpawnEnemy), 71); 
		knownTypes.Add(typeof(ProtoSerializableClasses.OutProtoLogKillEnemy), 72); 
		knownTypes.Add(typeof(ProtoSerializableClasses.OutProtoLogKillHero), 73); 
		knownTypes.Add(typeof(ProtoSerializableClasses.InProtoAuthenticationError), 74); 
		knownTypes.Add(typeof(ProtoSerializableClasses.InProtoActivateUserResult), 75); 
		knownTypes.Add(typeof(ProtoSerializableClasses.InProtoLoginResult), 76); 
		knownTypes.Add(typeof(ProtoSerializableClasses.InProtoUpdatePlayerProfile), 77); 
		knownTypes.Add(typeof(ProtoSerializableClasses.InProtoFriendsProgress), 78); 
		knownTypes.Add(typeof(ProtoSerializableClasses.InProtoNewOrder), 79); 
		knownTypes.Add(typeof(ProtoSerializableClasses.InProtoRunMultiplayerGame), 80); 
		knownTypes.Add(typeof(ProtoSerializableClasses.InProtoRunCooperativeGame), 81); 
		knownTypes.Add(typeof(ProtoSerializableClasses.InProtoChatActivity), 82); 
		knownTypes.Add(typeof(ProtoSerializableClasses.InProtoGameServerStatus), 83); 
		knownTypes.Add(typeof(ProtoSerializableClasses.InProtoSpawnMainBase), 84); 
		knownTypes.Add(typeof(ProtoSerializableClasses.InProtoSpawnMainHero), 85); 
		knownTypes.Add(typeof(ProtoSerializableClasses.InProtoSpawnAllyHero), 86); 
		knownTypes.Add(typeof(ProtoSerializableClasses.InProtoDestroyAllyHero), 87); 
		knownTypes.Add(typeof(ProtoSerializableClasses.InProtoSpawnEnemy), 88); 
		knownTypes.Add(typeof(ProtoSerializableClasses.InProtoDestroyEnemy), 89); 
		knownTypes.Add(typeof(ProtoSerializableClasses.InProtoSetAttackTarget), 90); 
		knownTypes.Add(typeof(ProtoSerializableClasses.InProtoSetAimOfPersecution), 91); 
		knownTypes.Add(typeof(ProtoSerializableClasses.InProtoSetMoveTo), 92); 
		knownTypes.Add(typeof(ProtoSerializableClasses.InProtoAttackResult), 93); 
		knownTypes.Add(typeof(ProtoSerializableClasses.InProtoSetDamage), 94); 
		knownTypes.Add(typeof(ProtoSerializableClasses.InProtoPlayAttackAnimation), 95); 
		knownTypes.Add(typeof(ProtoSerializableClasses.InProtoApplyHeroAbility), 96); 
		knownTypes.Add(typeof(ProtoSerializableClasses.InProtoAddEffect), 97); 
		knownTypes.Add(typeof(ProtoSerializableClasses.InProtoRemoveEffect), 98); 
		knownTypes.Add(typeof(ProtoSerializableClasses.InProtoStartGame), 99); 
		knownTypes.Add(typeof(ProtoSerializableClasses.InProtoNeedCreatePersonOnMap), 100); 
		knownTypes.Add(typeof(ProtoSerializableClasses.InProtoNeedDestroyPersonOnMap), 101); 
		knownTypes.Add(typeof(ProtoSerializableClasses.InProtoNeedUpdatePositions), 102); 
		knownTypes.Add(typeof(ProtoSerializableClasses.InProtoUpdateHealthValue), 103); 
		knownTypes.Add(typeof(ProtoSerializableClasses.InProtoUpdateManaValue), 104); 
		knownTypes.Add(typeof(ProtoSerializableClasses.InProtoUpdateExperienceValue), 105); 
		knownTypes.Add(typeof(ProtoSerializableClasses.InProtoUpdateLevelValue), 106); 
		knownTypes.Add(typeof(ProtoSerializableClasses.InProtoYouAreWin), 107); 
		knownTypes.Add(typeof(ProtoSerializableClasses.InProtoActivateTrouble), 108); 
		// A closed generic type can be registered like any class. This one is the entry type that
		// the dictionary inside ProtoValuesRoot is written and read as.
		knownTypes.Add(typeof(System.Collections.Generic.KeyValuePair<string, byte[]>), 109); 
		// Nested types are registered under their full outer.inner name, just like top-level
		// types.
		knownTypes.Add(typeof(ProtoSerializableClasses.ProtoPlayerProfile.HeroProgressInfo), 110); 
		knownTypes.Add(typeof(ProtoSerializableClasses.InProtoActivateUserResult.ActivateUserResult), 111); 
		knownTypes.Add(typeof(ProtoSerializableClasses.InProtoLoginResult.LoginResult), 112); 
		knownTypes.Add(typeof(ProtoSerializableClasses.InProtoFriendsProgress.FriendProgress), 113); 
	} 
	/// <summary>
	/// Writes each dictionary entry as its own occurrence of field 1, so the map goes on the wire
	/// as a repeated message field. A null dictionary writes nothing at all, and an empty one
	/// writes nothing either.
	/// </summary>
	private static void Write(ProtoSerializableClasses.ProtoValuesRoot item, global::ProtoBuf.ProtoWriter writer) 
	{ 
		// Only the exact type is accepted. A derived instance raises an exception instead of being
		// silently written without its extra members.
		if(item.GetType() != typeof(ProtoSerializableClasses.ProtoValuesRoot)) global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(ProtoSerializableClasses.ProtoValuesRoot), item.GetType()); 
		// The field is read once into a local, so the null check and the loop both see the same
		// dictionary reference.
		Dictionary<string, byte[]> storage = item.storage; 
		if(storage != null) 
		{ 
			// The cast selects the IEnumerable of KeyValuePair view, so each iteration yields a
			// whole key/value pair. Entries come out in the dictionary's own enumeration order.
			foreach (System.Collections.Generic.KeyValuePair<string, byte[]> val in ((System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<string, byte[]>>)storage)) 
			{ 
				// WireType.String marks a length-delimited payload. The nested pair message is
				// carried this way, not only text.
				global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, writer); 
				// StartSubItem reserves room for the length prefix, and the matching EndSubItem
				// fills it in. Here null is passed as the instance, while the vector write further
				// down passes the object itself.
				global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoWriter.StartSubItem(null, writer); 
				// The KeyValuePair overload of Write encodes the pair's key and value inside the
				// open frame.
				Write(val, writer); 
				global::ProtoBuf.ProtoWriter.EndSubItem(token, writer);
			} 
		} 
	} 
	/// <summary>
	/// Takes an existing instance to merge into, or null to have one created. The loop ends when
	/// ReadFieldHeader returns 0, meaning the current message or sub-item is exhausted. It always
	/// returns a non-null object.
	/// </summary>
	private static ProtoSerializableClasses.ProtoValuesRoot Read(ProtoSerializableClasses.ProtoValuesRoot item, global::ProtoBuf.ProtoReader reader) 
	{ 
		int num; 
		// Field numbers not handled by a case fall through to default and are skipped, so data
		// from a newer layout with extra fields still loads.
		while((num = reader.ReadFieldHeader()) > 0) 
		{ 
			switch(num) 
			{ 
				case 1: 
					{ 
						// The instance is created on the first field it meets, not up front, so an
						// existing object passed in by the caller is reused.
						if(item == null) 
						{ 
							ProtoSerializableClasses.ProtoValuesRoot created = new ProtoSerializableClasses.ProtoValuesRoot(); 
							// NoteObject tells the reader about the new object before its contents
							// are read, so the reader knows this object as soon as its fields
							// start being filled.
							global::ProtoBuf.ProtoReader.NoteObject(created, reader); 
							item = created; 
						} 
						Dictionary<string, byte[]> storage = item.storage; 
						Dictionary<string, byte[]> original = storage; 
						// With no existing dictionary, a new one is filled and attached later.
						// With an existing one, entries are added to it in place.
						if (storage == null) storage = new Dictionary<string, byte[]>(); 
						// The number of the field just read, 1 here, is kept so the inner loop can
						// pull in further consecutive occurrences of the same field.
						int fieldNumber = reader.FieldNumber; 
						do 
						{ 
							System.Collections.Generic.ICollection<System.Collections.Generic.KeyValuePair<string, byte[]>> collection = storage; 
							System.Collections.Generic.KeyValuePair<string, byte[]> defaultValue; 
							defaultValue = default(System.Collections.Generic.KeyValuePair<string, byte[]>); 
							System.Collections.Generic.KeyValuePair<string, byte[]> def = defaultValue; 
							global::ProtoBuf.SubItemToken tok = global::ProtoBuf.ProtoReader.StartSubItem(reader); 
							// Each pair is decoded starting from default(KeyValuePair), so no data
							// from an earlier entry carries over. The StartSubItem/EndSubItem pair
							// around the call limits reading to exactly this entry's
							// length-delimited bytes.
							System.Collections.Generic.KeyValuePair<string, byte[]> entry = Read(def, reader); 
							global::ProtoBuf.ProtoReader.EndSubItem(tok, reader); 
							// Adding through ICollection calls Dictionary's Add. A key that
							// already exists, whether from an earlier entry in the stream or from
							// a dictionary that was merged into, throws an ArgumentException
							// instead of overwriting the value.
							collection.Add(entry);
						}
						while(reader.TryReadFieldHeader(fieldNumber)); 
						// The result is non-null only when a new dictionary was made. Example: if
						// item.storage was null and three entries arrive, the new three-entry
						// dictionary is assigned. If item.storage already held two entries, it now
						// holds five in place, and the field is not reassigned.
						original = storage == original ? null : storage; 
						if(original != null) item.storage = original; 
					} 
					continue; 
				// Unknown field numbers still cause the instance to be created, so a message made
				// only of unrecognised fields yields an empty object rather than null.
				default: 
					if(item == null) 
					{ 
						ProtoSerializableClasses.ProtoValuesRoot created = new ProtoSerializableClasses.ProtoValuesRoot(); 
						global::ProtoBuf.ProtoReader.NoteObject(created, reader); 
						item = created; 
					} 
					reader.SkipField(); 
					continue; 
			} 
		} 
		// A zero-length message never enters the loop. This final step still returns a fresh
		// instance registered with the reader.
		if(item == null) 
		{ 
			ProtoSerializableClasses.ProtoValuesRoot empty = new ProtoSerializableClasses.ProtoValuesRoot(); 
			global::ProtoBuf.ProtoReader.NoteObject(empty, reader); 
			item = empty; 
		} 
		return item; 
	} 
	/// <summary>
	/// A null string is left out entirely. An empty string is still written, as a header followed
	/// by a zero length.
	/// </summary>
	private static void Write(ProtoSerializableClasses.ProtoStringValue item, global::ProtoBuf.ProtoWriter writer) 
	{ 
		if(item.GetType() != typeof(ProtoSerializableClasses.ProtoStringValue)) global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(ProtoSerializableClasses.ProtoStringValue), item.GetType()); 
		string value = item.value; 
		// The check is against null, not emptiness, so "" survives a round trip as "" and not as
		// null.
		if(value != null) 
		{ 
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, writer); 
			global::ProtoBuf.ProtoWriter.WriteString(value, writer); 
		} 
	} 
	/// <summary>
	/// Reads field 1 as text. If the field appears more than once, the last occurrence wins.
	/// </summary>
	private static ProtoSerializableClasses.ProtoStringValue Read(ProtoSerializableClasses.ProtoStringValue item, global::ProtoBuf.ProtoReader reader) 
	{ 
		int num; 
		while((num = reader.ReadFieldHeader()) > 0) 
		{ 
			switch(num) 
			{ 
				case 1: 
					if(item == null) 
					{ 
						ProtoSerializableClasses.ProtoStringValue created = new ProtoSerializableClasses.ProtoStringValue(); 
						global::ProtoBuf.ProtoReader.NoteObject(created, reader); 
						item = created; 
					} 
					string text = reader.ReadString(); 
					// A null result leaves any value already in the instance untouched.
					if(text != null) item.value = text; 
					continue; 
				default: 
					if(item == null) 
					{ 
						ProtoSerializableClasses.ProtoStringValue created = new ProtoSerializableClasses.ProtoStringValue(); 
						global::ProtoBuf.ProtoReader.NoteObject(created, reader); 
						item = created; 
					} 
					reader.SkipField(); 
					continue; 
			} 
		} 
		if(item == null) 
		{ 
			ProtoSerializableClasses.ProtoStringValue empty = new ProtoSerializableClasses.ProtoStringValue(); 
			global::ProtoBuf.ProtoReader.NoteObject(empty, reader); 
			item = empty; 
		} 
		return item; 
	} 
	/// <summary>
	/// Writes value as field 1 and offset as field 2. Each is left out when it is zero.
	/// </summary>
	private static void Write(ProtoSerializableClasses.ProtoIntValue item, global::ProtoBuf.ProtoWriter writer) 
	{ 
		if(item.GetType() != typeof(ProtoSerializableClasses.ProtoIntValue)) global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(ProtoSerializableClasses.ProtoIntValue), item.GetType()); 
		int num = item.value; 
		// A zero is not written, so on read that field keeps whatever the target instance already
		// holds instead of being set to 0.
		if(num != 0) 
		{ 
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, writer); 
			// Int32 over Variant uses plain varint, not zigzag, encoding. Small positive numbers
			// are short, but any negative number is sign-extended to 64 bits and takes ten bytes.
			// For example, -1 becomes ten bytes after the header.
			global::ProtoBuf.ProtoWriter.WriteInt32(num, writer); 
		} 
		num = item.offset; 
		if(num != 0) 
		{ 
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.Variant, writer); 
			global::ProtoBuf.ProtoWriter.WriteInt32(num, writer); 
		} 
	} 
	/// <summary>
	/// Field 1 goes to value and field 2 to offset. A repeated field is simply overwritten, so the
	/// last value on the wire is kept.
	/// </summary>
	private static ProtoSerializableClasses.ProtoIntValue Read(ProtoSerializableClasses.ProtoIntValue item, global::ProtoBuf.ProtoReader reader) 
	{ 
		int num; 
		while((num = reader.ReadFieldHeader()) > 0) 
		{ 
			switch(num) 
			{ 
				case 1: 
					if(item == null) 
					{ 
						ProtoSerializableClasses.ProtoIntValue created = new ProtoSerializableClasses.ProtoIntValue(); 
						global::ProtoBuf.ProtoReader.NoteObject(created, reader); 
						item = created; 
					} 
					// Reading follows the writer's Variant Int32 encoding, so the ten-byte form of
					// a negative number decodes back to the same int.
					int value = reader.ReadInt32(); 
					item.value = value; 
					continue; 
				case 2: 
					if(item == null) 
					{ 
						ProtoSerializableClasses.ProtoIntValue created = new ProtoSerializableClasses.ProtoIntValue(); 
						global::ProtoBuf.ProtoReader.NoteObject(created, reader); 
						item = created; 
					} 
					int offset = reader.ReadInt32(); 
					item.offset = offset; 
					continue; 
				default: 
					if(item == null) 
					{ 
						ProtoSerializableClasses.ProtoIntValue created = new ProtoSerializableClasses.ProtoIntValue(); 
						global::ProtoBuf.ProtoReader.NoteObject(created, reader); 
						item = created; 
					} 
					reader.SkipField(); 
					continue; 
			} 
		} 
		// This covers input with no fields at all. Because zeros are never written, an instance
		// whose fields were both zero is encoded as an empty message and comes back through this
		// branch.
		if(item == null) 
		{ 
			ProtoSerializableClasses.ProtoIntValue empty = new ProtoSerializableClasses.ProtoIntValue(); 
			global::ProtoBuf.ProtoReader.NoteObject(empty, reader); 
			item = empty; 
		} 
		return item; 
	} 
	/// <summary>
	/// Like the int overload, but uses 64-bit varints. A zero long is not written, and negative
	/// values take ten bytes.
	/// </summary>
	private static void Write(ProtoSerializableClasses.ProtoLongValue item, global::ProtoBuf.ProtoWriter writer) 
	{ 
		if(item.GetType() != typeof(ProtoSerializableClasses.ProtoLongValue)) global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(ProtoSerializableClasses.ProtoLongValue), item.GetType()); 
		long num = item.value; 
		// The cast makes the zero literal a long, so the comparison covers the full 64-bit range.
		if(num != (long)0) 
		{ 
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, writer); 
			global::ProtoBuf.ProtoWriter.WriteInt64(num, writer); 
		} 
		num = item.offset; 
		if(num != (long)0) 
		{ 
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.Variant, writer); 
			global::ProtoBuf.ProtoWriter.WriteInt64(num, writer); 
		} 
	} 
	/// <summary>
	/// Reads field 1 into value and field 2 into offset as Int64 varints. Unknown fields are
	/// skipped, and the last occurrence of a field wins.
	/// </summary>
	private static ProtoSerializableClasses.ProtoLongValue Read(ProtoSerializableClasses.ProtoLongValue item, global::ProtoBuf.ProtoReader reader) 
	{ 
		int num; 
		while((num = reader.ReadFieldHeader()) > 0) 
		{ 
			switch(num) 
			{ 
				case 1: 
					if(item == null) 
					{ 
						ProtoSerializableClasses.ProtoLongValue created = new ProtoSerializableClasses.ProtoLongValue(); 
						global::ProtoBuf.ProtoReader.NoteObject(created, reader); 
						item = created; 
					} 
					long value = reader.ReadInt64(); 
					item.value = value; 
					continue; 
				case 2: 
					if(item == null) 
					{ 
						ProtoSerializableClasses.ProtoLongValue created = new ProtoSerializableClasses.ProtoLongValue(); 
						global::ProtoBuf.ProtoReader.NoteObject(created, reader); 
						item = created; 
					} 
					long offset = reader.ReadInt64(); 
					item.offset = offset; 
					continue; 
				default: 
					if(item == null) 
					{ 
						ProtoSerializableClasses.ProtoLongValue created = new ProtoSerializableClasses.ProtoLongValue(); 
						global::ProtoBuf.ProtoReader.NoteObject(created, reader); 
						item = created; 
					} 
					reader.SkipField(); 
					continue; 
			} 
		} 
		if(item == null) 
		{ 
			ProtoSerializableClasses.ProtoLongValue empty = new ProtoSerializableClasses.ProtoLongValue(); 
			global::ProtoBuf.ProtoReader.NoteObject(empty, reader); 
			item = empty; 
		} 
		return item; 
	} 
	/// <summary>
	/// Floats are written as fixed 4-byte little-endian values, whatever their size, under fields 1
	/// and 2.
	/// </summary>
	private static void Write(ProtoSerializableClasses.ProtoFloatValue item, global::ProtoBuf.ProtoWriter writer) 
	{ 
		if(item.GetType() != typeof(ProtoSerializableClasses.ProtoFloatValue)) global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(ProtoSerializableClasses.ProtoFloatValue), item.GetType()); 
		float num = item.value; 
		// Negative zero compares equal to 0.0f, so -0.0f is left out and reads back as whatever
		// the instance already holds. NaN compares unequal to zero, so NaN is always written.
		if(num != 0.0f) 
		{ 
			// Fixed32 means the header is followed by exactly four payload bytes. The Fixed32 tag
			// here and ReadSingle in Read must stay paired.
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Fixed32, writer); 
			global::ProtoBuf.ProtoWriter.WriteSingle(num, writer); 
		} 
		num = item.offset; 
		if(num != 0.0f) 
		{ 
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.Fixed32, writer); 
			global::ProtoBuf.ProtoWriter.WriteSingle(num, writer); 
		} 
	} 
	/// <summary>
	/// Reads fields 1 and 2 as 4-byte floats. Fields that are absent, including values that were
	/// written as zero and therefore left out, keep their current value in the instance.
	/// </summary>
	private static ProtoSerializableClasses.ProtoFloatValue Read(ProtoSerializableClasses.ProtoFloatValue item, global::ProtoBuf.ProtoReader reader) 
	{ 
		int num; 
		while((num = reader.ReadFieldHeader()) > 0) 
		{ 
			switch(num) 
			{ 
				case 1: 
					if(item == null) 
					{ 
						ProtoSerializableClasses.ProtoFloatValue created = new ProtoSerializableClasses.ProtoFloatValue(); 
						global::ProtoBuf.ProtoReader.NoteObject(created, reader); 
						item = created; 
					} 
					float value = reader.ReadSingle(); 
					item.value = value; 
					continue; 
				case 2: 
					if(item == null) 
					{ 
						ProtoSerializableClasses.ProtoFloatValue created = new ProtoSerializableClasses.ProtoFloatValue(); 
						global::ProtoBuf.ProtoReader.NoteObject(created, reader); 
						item = created; 
					} 
					float offset = reader.ReadSingle(); 
					item.offset = offset; 
					continue; 
				default: 
					if(item == null) 
					{ 
						ProtoSerializableClasses.ProtoFloatValue created = new ProtoSerializableClasses.ProtoFloatValue(); 
						global::ProtoBuf.ProtoReader.NoteObject(created, reader); 
						item = created; 
					} 
					reader.SkipField(); 
					continue; 
			} 
		} 
		if(item == null) 
		{ 
			ProtoSerializableClasses.ProtoFloatValue empty = new ProtoSerializableClasses.ProtoFloatValue(); 
			global::ProtoBuf.ProtoReader.NoteObject(empty, reader); 
			item = empty; 
		} 
		return item; 
	} 
	/// <summary>
	/// Same layout as the float overload, but each value takes a fixed 8 bytes, Fixed64, after its
	/// header.
	/// </summary>
	private static void Write(ProtoSerializableClasses.ProtoDoubleValue item, global::ProtoBuf.ProtoWriter writer) 
	{ 
		if(item.GetType() != typeof(ProtoSerializableClasses.ProtoDoubleValue)) global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(ProtoSerializableClasses.ProtoDoubleValue), item.GetType()); 
		double num = item.value; 
		// As with the float overload, -0.0 is left out and NaN is written.
		if(num != 0.0) 
		{ 
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Fixed64, writer); 
			global::ProtoBuf.ProtoWriter.WriteDouble(num, writer); 
		} 
		num = item.offset; 
		if(num != 0.0) 
		{ 
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.Fixed64, writer); 
			global::ProtoBuf.ProtoWriter.WriteDouble(num, writer); 
		} 
	} 
	/// <summary>
	/// Reads fields 1 and 2 as 8-byte doubles, overwriting on repeats and skipping unknown fields.
	/// </summary>
	private static ProtoSerializableClasses.ProtoDoubleValue Read(ProtoSerializableClasses.ProtoDoubleValue item, global::ProtoBuf.ProtoReader reader) 
	{ 
		int num; 
		while((num = reader.ReadFieldHeader()) > 0) 
		{ 
			switch(num) 
			{ 
				case 1: 
					if(item == null) 
					{ 
						ProtoSerializableClasses.ProtoDoubleValue created = new ProtoSerializableClasses.ProtoDoubleValue(); 
						global::ProtoBuf.ProtoReader.NoteObject(created, reader); 
						item = created; 
					} 
					double value = reader.ReadDouble(); 
					item.value = value; 
					continue; 
				case 2: 
					if(item == null) 
					{ 
						ProtoSerializableClasses.ProtoDoubleValue created = new ProtoSerializableClasses.ProtoDoubleValue(); 
						global::ProtoBuf.ProtoReader.NoteObject(created, reader); 
						item = created; 
					} 
					double offset = reader.ReadDouble(); 
					item.offset = offset; 
					continue; 
				default: 
					if(item == null) 
					{ 
						ProtoSerializableClasses.ProtoDoubleValue created = new ProtoSerializableClasses.ProtoDoubleValue(); 
						global::ProtoBuf.ProtoReader.NoteObject(created, reader); 
						item = created; 
					} 
					reader.SkipField(); 
					continue; 
			} 
		} 
		if(item == null) 
		{ 
			ProtoSerializableClasses.ProtoDoubleValue empty = new ProtoSerializableClasses.ProtoDoubleValue(); 
			global::ProtoBuf.ProtoReader.NoteObject(empty, reader); 
			item = empty; 
		} 
		return item; 
	} 
	/// <summary>
	/// Unlike the numeric overloads, this one writes both fields unconditionally. Each costs two
	/// bytes: the header and a one-byte varint of 0 or 1.
	/// </summary>
	private static void Write(ProtoSerializableClasses.ProtoBoolValue item, global::ProtoBuf.ProtoWriter writer) 
	{ 
		if(item.GetType() != typeof(ProtoSerializableClasses.ProtoBoolValue)) global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(ProtoSerializableClasses.ProtoBoolValue), item.GetType()); 
		bool flag = item.value; 
		// Both flags are always written: the reader starts from the parameterless constructor,
		// which draws a random offset, so a left-out false would not read back as false.
		{ 
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, writer); 
			global::ProtoBuf.ProtoWriter.WriteBoolean(flag, writer); 
		} 
		flag = item.offset; 
		{ 
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.Variant, writer); 
			global::ProtoBuf.ProtoWriter.WriteBoolean(flag, writer); 
		} 
	} 
	/// <summary>
	/// Both flags are expected on the wire. If one is missing, that flag keeps whatever the
	/// instance produced by the constructor holds.
	/// </summary>
	private static ProtoSerializableClasses.ProtoBoolValue Read(ProtoSerializableClasses.ProtoBoolValue item, global::ProtoBuf.ProtoReader reader) 
	{ 
		int num; 
		while((num = reader.ReadFieldHeader()) > 0) 
		{ 
			switch(num) 
			{ 
				case 1: 
					if(item == null) 
					{ 
						ProtoSerializableClasses.ProtoBoolValue created = new ProtoSerializableClasses.ProtoBoolValue(); 
						global::ProtoBuf.ProtoReader.NoteObject(created, reader); 
						item = created; 
					} 
					// Any non-zero varint decodes as true.
					bool value = reader.ReadBoolean(); 
					item.value = value; 
					continue; 
				case 2: 
					if(item == null) 
					{ 
						ProtoSerializableClasses.ProtoBoolValue created = new ProtoSerializableClasses.ProtoBoolValue(); 
						global::ProtoBuf.ProtoReader.NoteObject(created, reader); 
						item = created; 
					} 
					bool offset = reader.ReadBoolean(); 
					item.offset = offset; 
					continue; 
				default: 
					if(item == null) 
					{ 
						ProtoSerializableClasses.ProtoBoolValue created = new ProtoSerializableClasses.ProtoBoolValue(); 
						global::ProtoBuf.ProtoReader.NoteObject(created, reader); 
						item = created; 
					} 
					reader.SkipField(); 
					continue; 
			} 
		} 
		if(item == null) 
		{ 
			ProtoSerializableClasses.ProtoBoolValue empty = new ProtoSerializableClasses.ProtoBoolValue(); 
			global::ProtoBuf.ProtoReader.NoteObject(empty, reader); 
			item = empty; 
		} 
		return item; 
	} 
	/// <summary>
	/// Writes the nested vector as a length-delimited field 1. A null vector writes nothing.
	/// </summary>
	private static void Write(ProtoSerializableClasses.ProtoVector2Value item, global::ProtoBuf.ProtoWriter writer) 
	{ 
		if(item.GetType() != typeof(ProtoSerializableClasses.ProtoVector2Value)) global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(ProtoSerializableClasses.ProtoVector2Value), item.GetType()); 
		ProtoSerializableClasses.ProtoVector2 vector = item.value; 
		// Leaving out a null vector means reading never assigns null, so a missing vector leaves
		// the target's existing value as it was.
		if(vector != null) 
		{ 
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, writer); 
			// This overload passes the vector instance itself to StartSubItem, whereas the
			// dictionary entries pass null.
			global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoWriter.StartSubItem(vector, writer); 
			Write(vector, writer); 
			global::ProtoBuf.ProtoWriter.EndSubItem(token, writer); 
		} 
	} 
	/// <summary>
	/// Decodes field 1 as a nested ProtoVector2 sub-message, merging into any vector the instance
	/// already holds.
	/// </summary>
	private static ProtoSerializableClasses.ProtoVector2Value Read(ProtoSerializableClasses.ProtoVector2Value item, global::ProtoBuf.ProtoReader reader) 
	{ 
		int num; 
		while((num = reader.ReadFieldHeader()) > 0) 
		{ 
			switch(num) 
			{ 
				case 1: 
					if(item == null) 
					{ 
						ProtoSerializableClasses.ProtoVector2Value created = new ProtoSerializableClasses.ProtoVector2Value(); 
						global::ProtoBuf.ProtoReader.NoteObject(created, reader); 
						item = created; 
					} 
					// The current vector is handed to the inner Read, so existing vector data is
					// updated in place rather than replaced by a fresh object.
					ProtoSerializableClasses.ProtoVector2 value = item.value; 
					global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoReader.StartSubItem(reader); 
					// The StartSubItem/EndSubItem pair around this call limits the inner Read to
					// the sub-message's declared length, so the outer loop resumes right after it.
					ProtoSerializableClasses.ProtoVector2 vector = Read(value, reader); 
					global::ProtoBuf.ProtoReader.EndSubItem(token, reader); 
					ProtoSerializableClasses.ProtoVector2 result = vector; 
					// Assigning when non-null either stores a newly created vector or writes back
					// the same instance that was merged into.
					if(result != null) item.value = result; 
					continue; 
				default: 
					if(item == null) 
					{ 
						ProtoSerializableClasses.ProtoVector2Value created = new ProtoSerializableClasses.ProtoVector2Value(); 
						global::ProtoBuf.ProtoReader.NoteObject(created, reader); 
						item = created; 
					} 
					reader.SkipField(); 
					continue; 
			} 
		} 
		// An empty message still yields a registered, non-null instance, whose vector is whatever
		// the parameterless constructor sets.
		if(item == null) 
		{ 
			ProtoSerializableClasses.ProtoVector2Value empty = new ProtoSerializableClasses.ProtoVector2Value(); 
			global::ProtoBuf.ProtoReader.NoteObject(empty, reader); 
			item = empty; 
		} 
		return item; 
	} 
} 
