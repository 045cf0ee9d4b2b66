/*
 * Converts combat and map update messages to and from the protobuf wire format by walking their
 * fields by hand with protobuf-net's ProtoReader and ProtoWriter. Each Write overload emits the
 * non-zero or non-null fields of one message type under fixed field numbers. Each Read overload
 * loops over field headers, assigns matching fields onto an instance the caller supplies, and
 * skips numbers it does not know. Nested messages (colors, vectors, person positions) are framed
 * by StartSubItem/EndSubItem and passed to the overload for their type. Zero and null fields are
 * never written and absent fields are never assigned on read, so a reused instance keeps its old
 * values for those fields.
 */
using ProtoSerializableClasses;
sealed public partial class DataSerializer : ProtoBuf.Meta.TypeModel {
	/// <summary>
	/// Reads fields 1 (personId), 2 (message) and 3 (color) onto an existing instance and returns
	/// that same instance.
	/// </summary>
	static ProtoSerializableClasses.OutProtoAttackHitResult Read(ProtoSerializableClasses.OutProtoAttackHitResult instance, ProtoBuf.ProtoReader source) {
		int num;
		// ReadFieldHeader returns 0 at the end of the input or of the current sub-item, which ends
		// the loop. Any positive result is a field number to dispatch on.
		while ((num = source.ReadFieldHeader()) > 0) {
			switch (num) {
				case 1:
					// No instance is created here. A null argument goes to
					// ThrowCannotCreateInstance, so callers must pass a constructed object. The
					// same guard opens every case below.
					if (instance == null) {
						ProtoBuf.Meta.TypeModel.ThrowCannotCreateInstance(typeof(ProtoSerializableClasses.OutProtoAttackHitResult));
						instance = null;
                    }
                    // Each ReadInt32 overwrites the field, so if field 1 occurs twice the later
                    // value is the one kept.
                    instance.personId = source.ReadInt32();
					break;
                case 2:
					if (instance == null) {
						ProtoBuf.Meta.TypeModel.ThrowCannotCreateInstance(typeof(ProtoSerializableClasses.OutProtoAttackHitResult));
						instance = null;
                    }
                    string message = source.ReadString();
					// A null string leaves the previous message in place rather than clearing it.
					if (message != null) {
						instance.message = message;
					}
					break;
                case 3:
					if (instance == null) {
						ProtoBuf.Meta.TypeModel.ThrowCannotCreateInstance(typeof(ProtoSerializableClasses.OutProtoAttackHitResult));
						instance = null;
                    }
                    // The current color goes to the ProtoColor overload of Read. StartSubItem
                    // limits the reader to this field's length so the nested loop stops at its
                    // end. EndSubItem must follow before the next header is read, to return to the
                    // outer message.
                    ProtoSerializableClasses.ProtoColor oldColor = instance.color;
					ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(source);
					ProtoSerializableClasses.ProtoColor color = Read(oldColor, source);
					ProtoBuf.ProtoReader.EndSubItem(token, source);
					// Only a non-null result replaces the stored color.
					if (color != null) {
						instance.color = color;
					}
					break;
				default:
					if (instance == null) {
						ProtoBuf.Meta.TypeModel.ThrowCannotCreateInstance(typeof(ProtoSerializableClasses.OutProtoAttackHitResult));
						instance = null;
                    }
                    // Unknown field numbers are skipped according to their wire type, so messages
                    // carrying fields this code does not know still parse.
                    source.SkipField();
					break;
            }
        }
		// Covers an empty body, where the loop body never ran and so never checked the instance.
		if (instance == null) {
			ProtoBuf.Meta.TypeModel.ThrowCannotCreateInstance(typeof(ProtoSerializableClasses.OutProtoAttackHitResult));
			instance = null;
        }
		return instance;
	}
	/// <summary>
	/// Writes aggressorId, targetId and damageType as Variant fields 1 to 3 and amount as Fixed32
	/// field 4, in ascending field order. The header for field 1 is the byte (1 &lt;&lt; 3) | 0 =
	/// 8, and for field 4 it is (4 &lt;&lt; 3) | 5 = 37.
	/// </summary>
	static void Write(ProtoSerializableClasses.OutProtoSendDamage instance, ProtoBuf.ProtoWriter dest) {
		// The exact-type check makes a subclass instance throw. Written as its base, only these
		// four fields would reach the wire.
		if (instance.GetType() != typeof(ProtoSerializableClasses.OutProtoSendDamage)) {
			ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(ProtoSerializableClasses.OutProtoSendDamage), instance.GetType());
		}
		int val = instance.aggressorId;
		// Zero is left off the wire, and a reader that reuses an instance then keeps whatever
		// value that field held before. Under protobuf's int32 varint encoding a negative id such
		// as -1 takes ten bytes.
		if (val != 0) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, dest);
			ProtoBuf.ProtoWriter.WriteInt32(val, dest);
		}
		val = instance.targetId;
		if (val != 0) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, dest);
			ProtoBuf.ProtoWriter.WriteInt32(val, dest);
		}
		val = instance.damageType;
		if (val != 0) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.Variant, dest);
			ProtoBuf.ProtoWriter.WriteInt32(val, dest);
		}
		float num = instance.amount;
		// This comparison treats -0.0f as equal to 0, so negative zero is also omitted, while NaN
		// compares unequal and is written. A written float always takes four bytes after its
		// one-byte header.
		if (num != 0) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(4, ProtoBuf.WireType.Fixed32, dest);
			ProtoBuf.ProtoWriter.WriteSingle(num, dest);
		}
	}
	/// <summary>
	/// Mirrors the damage writer: fields 1 to 3 through ReadInt32 and field 4 through ReadSingle. A
	/// zero amount that Write left out arrives as no field at all, so the instance keeps its
	/// previous amount rather than becoming 0.
	/// </summary>
	static ProtoSerializableClasses.OutProtoSendDamage Read(ProtoSerializableClasses.OutProtoSendDamage instance, ProtoBuf.ProtoReader source) {
		int num;
		while ((num = source.ReadFieldHeader()) > 0) {
			switch (num) {
				case 1:
					if (instance == null) {
						ProtoBuf.Meta.TypeModel.ThrowCannotCreateInstance(typeof(ProtoSerializableClasses.OutProtoSendDamage));
						instance = null;
                    }
                    // Field numbers here match the writer above; changing one side without the
                    // other misassigns values silently rather than failing.
                    instance.aggressorId = source.ReadInt32();
					break;
                case 2:
					if (instance == null) {
						ProtoBuf.Meta.TypeModel.ThrowCannotCreateInstance(typeof(ProtoSerializableClasses.OutProtoSendDamage));
						instance = null;
                    }
                    instance.targetId = source.ReadInt32();
					break;
                case 3:
					if (instance == null) {
						ProtoBuf.Meta.TypeModel.ThrowCannotCreateInstance(typeof(ProtoSerializableClasses.OutProtoSendDamage));
						instance = null;
                    }
                    instance.damageType = source.ReadInt32();
					break;
                case 4:
					if (instance == null) {
						ProtoBuf.Meta.TypeModel.ThrowCannotCreateInstance(typeof(ProtoSerializableClasses.OutProtoSendDamage));
						instance = null;
                    }
                    // ReadSingle expects the Fixed32 wire type that the writer uses for field 4.
                    instance.amount = source.ReadSingle();
					break;
				default:
					if (instance == null) {
						ProtoBuf.Meta.TypeModel.ThrowCannotCreateInstance(typeof(ProtoSerializableClasses.OutProtoSendDamage));
						instance = null;
                    }
                    // Any field number other than 1 to 4 is skipped.
                    source.SkipField();
					break;
            }
        }
		// Reached without any check when the body is empty; the instance is still required and is
		// returned unchanged.
		if (instance == null) {
			ProtoBuf.Meta.TypeModel.ThrowCannotCreateInstance(typeof(ProtoSerializableClasses.OutProtoSendDamage));
			instance = null;
        }
        return instance;
	}
	/// <summary>
	/// Writes personId as Variant field 1 and attackType as Variant field 2. For example, personId
	/// 5 with attackType 0 produces only the two bytes 8 and 5.
	/// </summary>
	static void Write(ProtoSerializableClasses.OutProtoPlayAttackAnimation instance, ProtoBuf.ProtoWriter dest) {
		if (instance.GetType() != typeof(ProtoSerializableClasses.OutProtoPlayAttackAnimation)) {
			ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(ProtoSerializableClasses.OutProtoPlayAttackAnimation), instance.GetType());
		}
		int val = instance.personId;
		if (val != 0) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, dest);
			ProtoBuf.ProtoWriter.WriteInt32(val, dest);
		}
		val = instance.attackType;
		if (val != 0) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, dest);
			ProtoBuf.ProtoWriter.WriteInt32(val, dest);
		}
	}
	/// <summary>
	/// Reads the two fields written above. A message that contains only personId leaves attackType
	/// at its prior value.
	/// </summary>
	static ProtoSerializableClasses.OutProtoPlayAttackAnimation Read(ProtoSerializableClasses.OutProtoPlayAttackAnimation instance, ProtoBuf.ProtoReader source) {
		int num;
		while ((num = source.ReadFieldHeader()) > 0) {
			switch (num) {
				case 1:
					if (instance == null) {
						ProtoBuf.Meta.TypeModel.ThrowCannotCreateInstance(typeof(ProtoSerializableClasses.OutProtoPlayAttackAnimation));
						instance = null;
                    }
                    instance.personId = source.ReadInt32();
					break;
                case 2:
					if (instance == null) {
						ProtoBuf.Meta.TypeModel.ThrowCannotCreateInstance(typeof(ProtoSerializableClasses.OutProtoPlayAttackAnimation));
						instance = null;
                    }
                    instance.attackType = source.ReadInt32();
					break;
				default:
					if (instance == null) {
						ProtoBuf.Meta.TypeModel.ThrowCannotCreateInstance(typeof(ProtoSerializableClasses.OutProtoPlayAttackAnimation));
						instance = null;
                    }
                    source.SkipField();
					break;
            }
        }
		if (instance == null) {
			ProtoBuf.Meta.TypeModel.ThrowCannotCreateInstance(typeof(ProtoSerializableClasses.OutProtoPlayAttackAnimation));
			instance = null;
        }
		return instance;
	}
	/// <summary>
	/// Uses the same field numbers and wire types as the attack animation writer. The bytes alone
	/// therefore do not tell the two messages apart; the Read overload a caller chooses decides the
	/// type.
	/// </summary>
	static void Write(ProtoSerializableClasses.OutProtoHeroUseAbility instance, ProtoBuf.ProtoWriter dest) {
		if (instance.GetType() != typeof(ProtoSerializableClasses.OutProtoHeroUseAbility)) {
			ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(ProtoSerializableClasses.OutProtoHeroUseAbility), instance.GetType());
		}
		int val = instance.personId;
		if (val != 0) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, dest);
			ProtoBuf.ProtoWriter.WriteInt32(val, dest);
		}
		val = instance.attackType;
		if (val != 0) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, dest);
			ProtoBuf.ProtoWriter.WriteInt32(val, dest);
		}
	}
	/// <summary>
	/// Reads personId and attackType onto the given instance, skipping other fields.
	/// </summary>
	static ProtoSerializableClasses.OutProtoHeroUseAbility Read(ProtoSerializableClasses.OutProtoHeroUseAbility instance, ProtoBuf.ProtoReader source) {
		int num;
		while ((num = source.ReadFieldHeader()) > 0) {
			switch (num) {
				case 1:
					if (instance == null) {
						ProtoBuf.Meta.TypeModel.ThrowCannotCreateInstance(typeof(ProtoSerializableClasses.OutProtoHeroUseAbility));
						instance = null;
                    }
                    instance.personId = source.ReadInt32();
					break;
                case 2:
					if (instance == null) {
						ProtoBuf.Meta.TypeModel.ThrowCannotCreateInstance(typeof(ProtoSerializableClasses.OutProtoHeroUseAbility));
						instance = null;
                    }
                    instance.attackType = source.ReadInt32();
					break;
				default:
					if (instance == null) {
						ProtoBuf.Meta.TypeModel.ThrowCannotCreateInstance(typeof(ProtoSerializableClasses.OutProtoHeroUseAbility));
						instance = null;
                    }
                    source.SkipField();
					break;
            }
        }
		if (instance == null) {
			ProtoBuf.Meta.TypeModel.ThrowCannotCreateInstance(typeof(ProtoSerializableClasses.OutProtoHeroUseAbility));
			instance = null;
        }
		return instance;
	}
	/// <summary>
	/// Writes personId as field 1 and effectId as field 2, both Variant; an effectId of 0 is not
	/// written.
	/// </summary>
	static void Write(ProtoSerializableClasses.OutProtoAddEffect instance, ProtoBuf.ProtoWriter dest) {
		if (instance.GetType() != typeof(ProtoSerializableClasses.OutProtoAddEffect)) {
			ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(ProtoSerializableClasses.OutProtoAddEffect), instance.GetType());
		}
		int val = instance.personId;
		if (val != 0) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, dest);
			ProtoBuf.ProtoWriter.WriteInt32(val, dest);
		}
		val = instance.effectId;
		if (val != 0) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, dest);
			ProtoBuf.ProtoWriter.WriteInt32(val, dest);
		}
	}
	/// <summary>
	/// Reads fields 1 and 2 into personId and effectId; an absent field keeps the instance's value.
	/// </summary>
	static ProtoSerializableClasses.OutProtoAddEffect Read(ProtoSerializableClasses.OutProtoAddEffect instance, ProtoBuf.ProtoReader source) {
		int num;
		while ((num = source.ReadFieldHeader()) > 0) {
			switch (num) {
				case 1:
					if (instance == null) {
						ProtoBuf.Meta.TypeModel.ThrowCannotCreateInstance(typeof(ProtoSerializableClasses.OutProtoAddEffect));
						instance = null;
                    }
                    instance.personId = source.ReadInt32();
					break;
                case 2:
					if (instance == null) {
						ProtoBuf.Meta.TypeModel.ThrowCannotCreateInstance(typeof(ProtoSerializableClasses.OutProtoAddEffect));
						instance = null;
                    }
                    instance.effectId = source.ReadInt32();
					break;
				default:
					if (instance == null) {
						ProtoBuf.Meta.TypeModel.ThrowCannotCreateInstance(typeof(ProtoSerializableClasses.OutProtoAddEffect));
						instance = null;
                    }
                    source.SkipField();
					break;
            }
        }
		if (instance == null) {
			ProtoBuf.Meta.TypeModel.ThrowCannotCreateInstance(typeof(ProtoSerializableClasses.OutProtoAddEffect));
			instance = null;
        }
		return instance;
	}
	/// <summary>
	/// Has the same layout as the add-effect writer, so only the overload the caller picks tells
	/// adding from removing.
	/// </summary>
	static void Write(ProtoSerializableClasses.OutProtoRemoveEffect instance, ProtoBuf.ProtoWriter dest) {
		if (instance.GetType() != typeof(ProtoSerializableClasses.OutProtoRemoveEffect)) {
			ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(ProtoSerializableClasses.OutProtoRemoveEffect), instance.GetType());
		}
		int val = instance.personId;
		if (val != 0) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, dest);
			ProtoBuf.ProtoWriter.WriteInt32(val, dest);
		}
		val = instance.effectId;
		if (val != 0) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, dest);
			ProtoBuf.ProtoWriter.WriteInt32(val, dest);
		}
	}
	/// <summary>
	/// Reads the same two fields as the add-effect reader, into a remove-effect instance.
	/// </summary>
	static ProtoSerializableClasses.OutProtoRemoveEffect Read(ProtoSerializableClasses.OutProtoRemoveEffect instance, ProtoBuf.ProtoReader source) {
		int num;
		while ((num = source.ReadFieldHeader()) > 0) {
			switch (num) {
				case 1:
					if (instance == null) {
						ProtoBuf.Meta.TypeModel.ThrowCannotCreateInstance(typeof(ProtoSerializableClasses.OutProtoRemoveEffect));
						instance = null;
                    }
                    instance.personId = source.ReadInt32();
					break;
                case 2:
					if (instance == null) {
						ProtoBuf.Meta.TypeModel.ThrowCannotCreateInstance(typeof(ProtoSerializableClasses.OutProtoRemoveEffect));
						instance = null;
                    }
                    instance.effectId = source.ReadInt32();
					break;
				default:
					if (instance == null) {
						ProtoBuf.Meta.TypeModel.ThrowCannotCreateInstance(typeof(ProtoSerializableClasses.OutProtoRemoveEffect));
						instance = null;
                    }
                    source.SkipField();
					break;
            }
        }
		if (instance == null) {
			ProtoBuf.Meta.TypeModel.ThrowCannotCreateInstance(typeof(ProtoSerializableClasses.OutProtoRemoveEffect));
			instance = null;
        }
		return instance;
	}
	/// <summary>
	/// Writes gameId as the single Variant field 1. With gameId 0 the body is zero bytes long.
	/// </summary>
	static void Write(ProtoSerializableClasses.OutProtoReadyToStart instance, ProtoBuf.ProtoWriter dest) {
		if (instance.GetType() != typeof(ProtoSerializableClasses.OutProtoReadyToStart)) {
			ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(ProtoSerializableClasses.OutProtoReadyToStart), instance.GetType());
		}
		int val = instance.gameId;
		if (val != 0) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, dest);
			ProtoBuf.ProtoWriter.WriteInt32(val, dest);
		}
	}
	/// <summary>
	/// For an empty body ReadFieldHeader returns 0 at once, so the loop never runs and the instance
	/// comes back untouched.
	/// </summary>
	static ProtoSerializableClasses.OutProtoReadyToStart Read(ProtoSerializableClasses.OutProtoReadyToStart instance, ProtoBuf.ProtoReader source) {
		int num;
		while ((num = source.ReadFieldHeader()) > 0) {
			switch (num) {
				case 1:
					if (instance == null) {
						ProtoBuf.Meta.TypeModel.ThrowCannotCreateInstance(typeof(ProtoSerializableClasses.OutProtoReadyToStart));
						instance = null;
                    }
                    instance.gameId = source.ReadInt32();
					break;
				default:
					if (instance == null) {
						ProtoBuf.Meta.TypeModel.ThrowCannotCreateInstance(typeof(ProtoSerializableClasses.OutProtoReadyToStart));
						instance = null;
                    }
                    source.SkipField();
					break;
            }
        }
		if (instance == null) {
			ProtoBuf.Meta.TypeModel.ThrowCannotCreateInstance(typeof(ProtoSerializableClasses.OutProtoReadyToStart));
			instance = null;
        }
		return instance;
	}
	/// <summary>
	/// Writes personId and personType as Variant fields 1 and 2, then spawnPosition as the
	/// length-delimited field 3, whose header byte is (3 &lt;&lt; 3) | 2 = 26.
	/// </summary>
	static void Write(ProtoSerializableClasses.OutProtoPersonCreatedOnMap instance, ProtoBuf.ProtoWriter dest) {
		if (instance.GetType() != typeof(ProtoSerializableClasses.OutProtoPersonCreatedOnMap)) {
			ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(ProtoSerializableClasses.OutProtoPersonCreatedOnMap), instance.GetType());
		}
		int val = instance.personId;
		if (val != 0) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, dest);
			ProtoBuf.ProtoWriter.WriteInt32(val, dest);
		}
		val = instance.personType;
		if (val != 0) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, dest);
			ProtoBuf.ProtoWriter.WriteInt32(val, dest);
		}
		ProtoSerializableClasses.ProtoVector3 value = instance.spawnPosition;
		// A null position writes nothing for field 3, so a reader keeps its own spawnPosition.
		if (value != null) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.String, dest);
			// StartSubItem and EndSubItem bracket the nested write so the writer can emit the
			// length prefix that the reader's StartSubItem depends on. The nested Write must run
			// between them.
			ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(value, dest);
			Write(value, dest);
			ProtoBuf.ProtoWriter.EndSubItem(token, dest);
		}
	}
	/// <summary>
	/// Reads fields 1 and 2 directly and field 3 as a nested vector.
	/// </summary>
	static ProtoSerializableClasses.OutProtoPersonCreatedOnMap Read(ProtoSerializableClasses.OutProtoPersonCreatedOnMap instance, ProtoBuf.ProtoReader source) {
		int num;
		while ((num = source.ReadFieldHeader()) > 0) {
			switch (num) {
				case 1:
					if (instance == null) {
						ProtoBuf.Meta.TypeModel.ThrowCannotCreateInstance(typeof(ProtoSerializableClasses.OutProtoPersonCreatedOnMap));
						instance = null;
                    }
                    instance.personId = source.ReadInt32();
					break;
                case 2:
					if (instance == null) {
						ProtoBuf.Meta.TypeModel.ThrowCannotCreateInstance(typeof(ProtoSerializableClasses.OutProtoPersonCreatedOnMap));
						instance = null;
                    }
                    instance.personType = source.ReadInt32();
					break;
                case 3:
					if (instance == null) {
						ProtoBuf.Meta.TypeModel.ThrowCannotCreateInstance(typeof(ProtoSerializableClasses.OutProtoPersonCreatedOnMap));
						instance = null;
                    }
                    // Works like the color case in the hit-result reader. The current
                    // spawnPosition goes to the ProtoVector3 overload inside a sub-item, and a
                    // null result leaves it as it was.
                    ProtoSerializableClasses.ProtoVector3 oldPosition = instance.spawnPosition;
					ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(source);
					ProtoSerializableClasses.ProtoVector3 position = Read(oldPosition, source);
					ProtoBuf.ProtoReader.EndSubItem(token, source);
					if (position != null) {
						instance.spawnPosition = position;
					}
					break;
				default:
					if (instance == null) {
						ProtoBuf.Meta.TypeModel.ThrowCannotCreateInstance(typeof(ProtoSerializableClasses.OutProtoPersonCreatedOnMap));
						instance = null;
                    }
                    source.SkipField();
					break;
            }
        }
		if (instance == null) {
			ProtoBuf.Meta.TypeModel.ThrowCannotCreateInstance(typeof(ProtoSerializableClasses.OutProtoPersonCreatedOnMap));
			instance = null;
        }
		return instance;
	}
	/// <summary>
	/// Writes personId as Variant field 1; for personId 0 the body is empty.
	/// </summary>
	static void Write(ProtoSerializableClasses.OutProtoPersonDestroyedOnMap instance, ProtoBuf.ProtoWriter dest) {
		if (instance.GetType() != typeof(ProtoSerializableClasses.OutProtoPersonDestroyedOnMap)) {
			ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(ProtoSerializableClasses.OutProtoPersonDestroyedOnMap), instance.GetType());
		}
		int val = instance.personId;
		if (val != 0) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, dest);
			ProtoBuf.ProtoWriter.WriteInt32(val, dest);
		}
	}
	/// <summary>
	/// Reads personId from field 1 and skips everything else.
	/// </summary>
	static ProtoSerializableClasses.OutProtoPersonDestroyedOnMap Read(ProtoSerializableClasses.OutProtoPersonDestroyedOnMap instance, ProtoBuf.ProtoReader source) {
		int num;
		while ((num = source.ReadFieldHeader()) > 0) {
			switch (num) {
				case 1:
					if (instance == null) {
						ProtoBuf.Meta.TypeModel.ThrowCannotCreateInstance(typeof(ProtoSerializableClasses.OutProtoPersonDestroyedOnMap));
						instance = null;
                    }
                    instance.personId = source.ReadInt32();
					break;
				default:
					if (instance == null) {
						ProtoBuf.Meta.TypeModel.ThrowCannotCreateInstance(typeof(ProtoSerializableClasses.OutProtoPersonDestroyedOnMap));
						instance = null;
                    }
                    source.SkipField();
					break;
            }
        }
		if (instance == null) {
			ProtoBuf.Meta.TypeModel.ThrowCannotCreateInstance(typeof(ProtoSerializableClasses.OutProtoPersonDestroyedOnMap));
			instance = null;
        }
		return instance;
	}
	/// <summary>
	/// Writes each element of personPositionList as its own length-delimited field 1, with a header
	/// per element, not as one packed block.
	/// </summary>
	static void Write(ProtoSerializableClasses.OutProtoPositionsChanged instance, ProtoBuf.ProtoWriter dest) {
		if (instance.GetType() != typeof(ProtoSerializableClasses.OutProtoPositionsChanged)) {
			ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(ProtoSerializableClasses.OutProtoPositionsChanged), instance.GetType());
		}
		ProtoSerializableClasses.ProtoPersonPosition[] value = instance.personPositionList;
		// A null array writes nothing, and a reader cannot tell that apart from an empty array.
		if (value != null) {
			for (int i = 0; i < value.Length; ++i) {
				ProtoSerializableClasses.ProtoPersonPosition item = value[i];
				// Null elements are dropped. For example, [a, null, b] goes out as two entries,
				// and a reader finds b at index 1, not 2.
				if (item != null) {
					ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, dest);
					ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(item, dest);
					Write(item, dest);
					ProtoBuf.ProtoWriter.EndSubItem(token, dest);
				}
			}
		}
	}
	/// <summary>
	/// Appends positions to the instance's existing array instead of replacing it, so reading into
	/// a reused instance accumulates entries.
	/// </summary>
	static ProtoSerializableClasses.OutProtoPositionsChanged Read(ProtoSerializableClasses.OutProtoPositionsChanged instance, ProtoBuf.ProtoReader source) {
		int num;
		while ((num = source.ReadFieldHeader()) > 0) {
			switch (num) {
				case 1:
					if (instance == null) {
						ProtoBuf.Meta.TypeModel.ThrowCannotCreateInstance(typeof(ProtoSerializableClasses.OutProtoPositionsChanged));
						instance = null;
                    }
                    ProtoSerializableClasses.ProtoPersonPosition[] old = instance.personPositionList;
					ProtoSerializableClasses.ProtoPersonPosition[] val;
					System.Collections.Generic.List<ProtoSerializableClasses.ProtoPersonPosition> list = new System.Collections.Generic.List<ProtoSerializableClasses.ProtoPersonPosition>();
					// The field number is kept so that TryReadFieldHeader below consumes entries
					// for as long as the next header is the same field. A different field ends the
					// run, and the outer loop handles it on its next pass.
					int field = source.FieldNumber;
					do {
						System.Collections.Generic.List<ProtoSerializableClasses.ProtoPersonPosition> tmpItem2 = list;
						ProtoBuf.SubItemToken token3 = ProtoBuf.ProtoReader.StartSubItem(source);
						// Each entry is read with a null instance, and whatever the
						// ProtoPersonPosition overload returns is added to the list.
						ProtoSerializableClasses.ProtoPersonPosition tmpItem = Read((ProtoSerializableClasses.ProtoPersonPosition)null, source);
						ProtoBuf.ProtoReader.EndSubItem(token3, source);
						tmpItem2.Add(tmpItem);
					} while (source.TryReadFieldHeader(field));
					ProtoSerializableClasses.ProtoPersonPosition[] old2 = old;
					int oldLen2;
					if (old == null) {
						oldLen2 = 0;
					} else {
						oldLen2 = old2.Length;
					}
					// The variable that held the field number is reused for the old length, since
					// the run of headers has already been consumed.
					field = oldLen2;
					// The new array holds the old elements first and then this run's entries. With
					// 2 stored and 3 read, it has length 5, with old entries at 0 and 1 and new
					// ones at 2 to 4. A later field 1 that follows some other field enters this
					// case again and appends again, so all runs end up in one array in stream
					// order.
					val = new ProtoSerializableClasses.ProtoPersonPosition[oldLen2 + list.Count];
					// With no old elements the copy is skipped, which also avoids calling CopyTo
					// on a null array.
					if (field != 0) {
						old.CopyTo(val, 0);
					}
					list.CopyTo(val, field);
					if (val != null) {
						instance.personPositionList = val;
					}
					break;
				default:
					if (instance == null) {
						ProtoBuf.Meta.TypeModel.ThrowCannotCreateInstance(typeof(ProtoSerializableClasses.OutProtoPositionsChanged));
						instance = null;
                    }
                    source.SkipField();
					break;
            }
        }
		if (instance == null) {
			ProtoBuf.Meta.TypeModel.ThrowCannotCreateInstance(typeof(ProtoSerializableClasses.OutProtoPositionsChanged));
			instance = null;
        }
		return instance;
	}
	/// <summary>
	/// Writes personId, currentValue and maxValue as Variant fields 1 to 3.
	/// </summary>
	static void Write(ProtoSerializableClasses.OutProtoHealthValueChanged instance, ProtoBuf.ProtoWriter dest) {
		if (instance.GetType() != typeof(ProtoSerializableClasses.OutProtoHealthValueChanged)) {
			ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(ProtoSerializableClasses.OutProtoHealthValueChanged), instance.GetType());
		}
		int val = instance.personId;
		if (val != 0) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, dest);
			ProtoBuf.ProtoWriter.WriteInt32(val, dest);
		}
		val = instance.currentValue;
		// A currentValue of 0 is not sent. A reader reusing an instance that held 50 keeps 50, so
		// health reaching zero is seen as 0 only if the instance already held 0.
		if (val != 0) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, dest);
			ProtoBuf.ProtoWriter.WriteInt32(val, dest);
		}
		val = instance.maxValue;
		if (val != 0) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.Variant, dest);
			ProtoBuf.ProtoWriter.WriteInt32(val, dest);
		}
	}
	/// <summary>
	/// Reads the three health fields; each present field overwrites, and each absent one keeps its
	/// prior value.
	/// </summary>
	static ProtoSerializableClasses.OutProtoHealthValueChanged Read(ProtoSerializableClasses.OutProtoHealthValueChanged instance, ProtoBuf.ProtoReader source) {
		int num;
		while ((num = source.ReadFieldHeader()) > 0) {
			switch (num) {
				case 1:
					if (instance == null) {
						ProtoBuf.Meta.TypeModel.ThrowCannotCreateInstance(typeof(ProtoSerializableClasses.OutProtoHealthValueChanged));
						instance = null;
                    }
                    instance.personId = source.ReadInt32();
					break;
                case 2:
					if (instance == null) {
						ProtoBuf.Meta.TypeModel.ThrowCannotCreateInstance(typeof(ProtoSerializableClasses.OutProtoHealthValueChanged));
						instance = null;
                    }
                    instance.currentValue = source.ReadInt32();
					break;
                case 3:
					if (instance == null) {
						ProtoBuf.Meta.TypeModel.ThrowCannotCreateInstance(typeof(ProtoSerializableClasses.OutProtoHealthValueChanged));
						instance = null;
                    }
                    instance.maxValue = source.ReadInt32();
					break;
				default:
					if (instance == null) {
						ProtoBuf.Meta.TypeModel.ThrowCannotCreateInstance(typeof(ProtoSerializableClasses.OutProtoHealthValueChanged));
						instance = null;
                    }
                    source.SkipField();
					break;
            }
        }
		if (instance == null) {
			ProtoBuf.Meta.TypeModel.ThrowCannotCreateInstance(typeof(ProtoSerializableClasses.OutProtoHealthValueChanged));
			instance = null;
        }
		return instance;
	}
	/// <summary>
	/// Has the same layout as the health writer; the two messages share field numbers 1 to 3 and
	/// differ only in which overload is called.
	/// </summary>
	static void Write(ProtoSerializableClasses.OutProtoManaValueChanged instance, ProtoBuf.ProtoWriter dest) {
		if (instance.GetType() != typeof(ProtoSerializableClasses.OutProtoManaValueChanged)) {
			ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(ProtoSerializableClasses.OutProtoManaValueChanged), instance.GetType());
		}
		int val = instance.personId;
		if (val != 0) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, dest);
			ProtoBuf.ProtoWriter.WriteInt32(val, dest);
		}
		val = instance.currentValue;
		// The zero rule described for health applies here as well: a mana value of 0 is omitted
		// and leaves a reused reader's value unchanged.
		if (val != 0) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, dest);
			ProtoBuf.ProtoWriter.WriteInt32(val, dest);
		}
		val = instance.maxValue;
		if (val != 0) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.Variant, dest);
			ProtoBuf.ProtoWriter.WriteInt32(val, dest);
		}
	}
	/// <summary>
	/// Reads the mana fields; values a sender omitted because they were 0 stay as they were on the
	/// instance.
	/// </summary>
	static ProtoSerializableClasses.OutProtoManaValueChanged Read(ProtoSerializableClasses.OutProtoManaValueChanged instance, ProtoBuf.ProtoReader source) {
		int num;
		while ((num = source.ReadFieldHeader()) > 0) {
			switch (num) {
				case 1:
					if (instance == null) {
						ProtoBuf.Meta.TypeModel.ThrowCannotCreateInstance(typeof(ProtoSerializableClasses.OutProtoManaValueChanged));
						instance = null;
                    }
                    instance.personId = source.ReadInt32();
					break;
                case 2:
					if (instance == null) {
						ProtoBuf.Meta.TypeModel.ThrowCannotCreateInstance(typeof(ProtoSerializableClasses.OutProtoManaValueChanged));
						instance = null;
                    }
                    instance.currentValue = source.ReadInt32();
					break;
                case 3:
					if (instance == null) {
						ProtoBuf.Meta.TypeModel.ThrowCannotCreateInstance(typeof(ProtoSerializableClasses.OutProtoManaValueChanged));
						instance = null;
                    }
                    instance.maxValue = source.ReadInt32();
					break;
				default:
					if (instance == null) {
						ProtoBuf.Meta.TypeModel.ThrowCannotCreateInstance(typeof(ProtoSerializableClasses.OutProtoManaValueChanged));
						instance = null;
                    }
                    source.SkipField();
					break;
            }
        }
		// The guard also runs after a body of only unknown fields, which the default case skipped.
		if (instance == null) {
			ProtoBuf.Meta.TypeModel.ThrowCannotCreateInstance(typeof(ProtoSerializableClasses.OutProtoManaValueChanged));
			instance = null;
        }
		return instance;
	}
}
