public sealed partial class DataSerializer : global::ProtoBuf.Meta.TypeModel
{
    private static void Write(global::ProtoSerializableClasses.OutProtoConfirmOrderDelivery value, global::ProtoBuf.ProtoWriter writer)
    {
        {
            // The runtime type must match exactly, not just be assignable. A subclass instance is
            // rejected because this writer only emits the fields declared for this exact type, and
            // any extra subclass state would be silently lost.
            var type = (global::System.Type)value.GetType();
            if (type != typeof(global::ProtoSerializableClasses.OutProtoConfirmOrderDelivery))
            {
                global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::ProtoSerializableClasses.OutProtoConfirmOrderDelivery), type);
            }

        }

        // A null productId writes no field at all rather than an empty string. A reader then sees
        // no field 1 and leaves productId unchanged on the target object.
        if ((value.productId != null))
        {
            // Field 1 uses the length-delimited wire type, which is how protobuf encodes strings.
            // The header must come directly before WriteString so the length prefix belongs to
            // this field.
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, writer);
            global::ProtoBuf.ProtoWriter.WriteString(value.productId, writer);
        }
    }



    /// <summary>
    /// Reads fields into an existing object and returns it. No instance is ever created for this
    /// type: if value is null and any field arrives, or the message ends, the
    /// cannot-create-instance helper is called. Callers must therefore pass a non-null target.
    /// </summary>
    private static global::ProtoSerializableClasses.OutProtoConfirmOrderDelivery Read(global::ProtoSerializableClasses.OutProtoConfirmOrderDelivery value, global::ProtoBuf.ProtoReader reader)
    {
        {
            int num;
            // ReadFieldHeader returns the next field number and yields zero or less at the end of
            // the message or sub-item, which ends the loop. Fields may arrive in any order and may
            // repeat; for a repeated scalar field, the last value read wins.
            for (; (num = reader.ReadFieldHeader()) > 0;)
            {
                if (num == 1)
                {
                    if (value == null)
                    {
                        global::ProtoBuf.Meta.TypeModel.ThrowCannotCreateInstance(typeof(global::ProtoSerializableClasses.OutProtoConfirmOrderDelivery));
                        value = default;
                    }

                    var x = (string)reader.ReadString();
                    // The null check means a null result from ReadString never overwrites an
                    // existing productId.
                    if (x != null)
                    {
                        value.productId = x;
                    }

                    continue;
                }

                // Any field number other than 1 falls through to here. Even an unknown field
                // requires a target object, so a null value still reaches the helper first.
                if (value == null)
                {
                    global::ProtoBuf.Meta.TypeModel.ThrowCannotCreateInstance(typeof(global::ProtoSerializableClasses.OutProtoConfirmOrderDelivery));
                    value = default;
                }

                // SkipField consumes the payload of the unrecognised field according to its wire
                // type. Without it, the next ReadFieldHeader would start inside that payload and
                // misread the stream.
                reader.SkipField();
                continue;
            }

            // A message with zero fields never enters the loop. This check is then the only place
            // a null target is rejected, so even an empty payload needs an instance.
            if (value == null)
            {
                global::ProtoBuf.Meta.TypeModel.ThrowCannotCreateInstance(typeof(global::ProtoSerializableClasses.OutProtoConfirmOrderDelivery));
                value = default;
            }

            return value;
        }
    }



    private static void Write(global::ProtoSerializableClasses.OutProtoFindMultiplayerGame value, global::ProtoBuf.ProtoWriter writer)
    {
        {
            // Same exact-type guard as the other writers: a derived instance is refused rather
            // than written with a partial field set.
            var type = value.GetType();
            if (type != typeof(global::ProtoSerializableClasses.OutProtoFindMultiplayerGame))
            {
                global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::ProtoSerializableClasses.OutProtoFindMultiplayerGame), type);
            }

        }

        // A null userInfo writes nothing for field 1, so the message can be empty on the wire.
        // Reading it back then leaves userInfo as it was on the target object.
        if ((value.userInfo != null))
        {
            var x = value.userInfo;
            // Field 1 holds a nested message. StartSubItem and EndSubItem wrap the call to the
            // matching Write overload so the nested bytes get a length prefix. The token must be
            // passed back to EndSubItem in the same order, and nested Start/End pairs must not
            // interleave.
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, writer);
            var token = global::ProtoBuf.ProtoWriter.StartSubItem(x, writer);
            Write(x, writer);
            global::ProtoBuf.ProtoWriter.EndSubItem(token, writer);
        }
    }



    /// <summary>
    /// Merges into the supplied object. A nested userInfo is read into whatever userInfo already
    /// holds, rather than always into a fresh object.
    /// </summary>
    private static global::ProtoSerializableClasses.OutProtoFindMultiplayerGame Read(global::ProtoSerializableClasses.OutProtoFindMultiplayerGame value, global::ProtoBuf.ProtoReader reader)
    {
        {
            int num;
            for (; (num = reader.ReadFieldHeader()) > 0;)
            {
                if (num == 1)
                {
                    if (value == null)
                    {
                        global::ProtoBuf.Meta.TypeModel.ThrowCannotCreateInstance(typeof(global::ProtoSerializableClasses.OutProtoFindMultiplayerGame));
                        value = default;
                    }

                    // The current userInfo, possibly null, is handed to the nested Read, which
                    // merges into it. The existing nested object is therefore updated in place
                    // when present.
                    var x = value.userInfo;
                    // StartSubItem limits the reader to the nested message's length. Inside the
                    // nested Read, ReadFieldHeader reports the end at that boundary, and
                    // EndSubItem restores the outer position. The two calls must stay paired
                    // around the nested Read.
                    var token = global::ProtoBuf.ProtoReader.StartSubItem(reader);
                    var y = Read(x, reader);
                    global::ProtoBuf.ProtoReader.EndSubItem(token, reader);
                    var z = y;
                    // If the nested Read yields null, the previous userInfo is kept instead of
                    // being cleared.
                    if (z != null)
                    {
                        value.userInfo = z;
                    }

                    continue;
                }

                if (value == null)
                {
                    global::ProtoBuf.Meta.TypeModel.ThrowCannotCreateInstance(typeof(global::ProtoSerializableClasses.OutProtoFindMultiplayerGame));
                    value = default;
                }

                // Unknown field numbers are consumed and discarded, so payloads carrying extra
                // fields still parse.
                reader.SkipField();
                continue;
            }

            if (value == null)
            {
                global::ProtoBuf.Meta.TypeModel.ThrowCannotCreateInstance(typeof(global::ProtoSerializableClasses.OutProtoFindMultiplayerGame));
                value = default;
            }

            return value;
        }
    }



    /// <summary>
    /// This message type has no fields to write. After the exact-type check, nothing is emitted, so
    /// the serialized form is zero bytes.
    /// </summary>
    private static void Write(global::ProtoSerializableClasses.OutProtoCancelFindMultiplayerGame value, global::ProtoBuf.ProtoWriter writer)
    {
        {
            var type = value.GetType();
            if (type != typeof(global::ProtoSerializableClasses.OutProtoCancelFindMultiplayerGame))
            {
                global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::ProtoSerializableClasses.OutProtoCancelFindMultiplayerGame), type);
            }

        }
    }



    /// <summary>
    /// Unlike the readers for types with fields, this one builds an instance itself when value is
    /// null. An empty payload with a null target therefore yields a new empty object instead of a
    /// throw.
    /// </summary>
    private static global::ProtoSerializableClasses.OutProtoCancelFindMultiplayerGame Read(global::ProtoSerializableClasses.OutProtoCancelFindMultiplayerGame value, global::ProtoBuf.ProtoReader reader)
    {
        {
            int num;
            for (; (num = reader.ReadFieldHeader()) > 0;)
            {
                // The object is created lazily on the first field seen. Every field is then
                // skipped, because the type defines none to read.
                if (value == null)
                {
                    var obj = new global::ProtoSerializableClasses.OutProtoCancelFindMultiplayerGame();
                    // NoteObject registers the freshly created object with the reader before it is
                    // returned. It is called only on the path that constructs the object, not for
                    // a caller-supplied value.
                    global::ProtoBuf.ProtoReader.NoteObject(obj, reader);
                    value = obj;
                }

                reader.SkipField();
                continue;
            }

            // Reached when the payload has no fields at all. A null target still becomes a new
            // instance here, so the method does not return null.
            if (value == null)
            {
                var obj = new global::ProtoSerializableClasses.OutProtoCancelFindMultiplayerGame();
                global::ProtoBuf.ProtoReader.NoteObject(obj, reader);
                value = obj;
            }

            return value;
        }
    }



    private static void Write(global::ProtoSerializableClasses.OutProtoFindCooperativeGame value, global::ProtoBuf.ProtoWriter writer)
    {
        {
            var type = value.GetType();
            if (type != typeof(global::ProtoSerializableClasses.OutProtoFindCooperativeGame))
            {
                global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::ProtoSerializableClasses.OutProtoFindCooperativeGame), type);
            }

        }

        // Same nested-message pattern as the multiplayer request: field 1 is written only when
        // userInfo is non-null, wrapped in a length-prefixed sub-item.
        if ((value.userInfo != null))
        {
            var x = value.userInfo;
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, writer);
            var token = global::ProtoBuf.ProtoWriter.StartSubItem(x, writer);
            Write(x, writer);
            global::ProtoBuf.ProtoWriter.EndSubItem(token, writer);
        }
    }



    /// <summary>
    /// Mirrors the multiplayer reader. Field 1 merges into the existing userInfo, other fields are
    /// skipped, and a null target is rejected.
    /// </summary>
    private static global::ProtoSerializableClasses.OutProtoFindCooperativeGame Read(global::ProtoSerializableClasses.OutProtoFindCooperativeGame value, global::ProtoBuf.ProtoReader reader)
    {
        {
            int num;
            for (; (num = reader.ReadFieldHeader()) > 0;)
            {
                if (num == 1)
                {
                    if (value == null)
                    {
                        global::ProtoBuf.Meta.TypeModel.ThrowCannotCreateInstance(typeof(global::ProtoSerializableClasses.OutProtoFindCooperativeGame));
                        value = default;
                    }

                    // The existing userInfo is passed in so the nested Read can update it in
                    // place. A null result at the end keeps the old reference.
                    var x = value.userInfo;
                    var token = global::ProtoBuf.ProtoReader.StartSubItem(reader);
                    var y = Read(x, reader);
                    global::ProtoBuf.ProtoReader.EndSubItem(token, reader);
                    var z = y;
                    if (z != null)
                    {
                        value.userInfo = z;
                    }

                    continue;
                }

                if (value == null)
                {
                    global::ProtoBuf.Meta.TypeModel.ThrowCannotCreateInstance(typeof(global::ProtoSerializableClasses.OutProtoFindCooperativeGame));
                    value = default;
                }

                reader.SkipField();
                continue;
            }

            if (value == null)
            {
                global::ProtoBuf.Meta.TypeModel.ThrowCannotCreateInstance(typeof(global::ProtoSerializableClasses.OutProtoFindCooperativeGame));
                value = default;
            }

            return value;
        }
    }



    /// <summary>
    /// There are no fields after the type check, so an instance serializes to an empty message.
    /// </summary>
    private static void Write(global::ProtoSerializableClasses.OutProtoCancelFindCooperativeGame value, global::ProtoBuf.ProtoWriter writer)
    {
        {
            var type = value.GetType();
            if (type != typeof(global::ProtoSerializableClasses.OutProtoCancelFindCooperativeGame))
            {
                global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::ProtoSerializableClasses.OutProtoCancelFindCooperativeGame), type);
            }

        }
    }



    /// <summary>
    /// Creates an instance on demand, both on the first skipped field and when the payload is
    /// empty, and registers it with NoteObject. A null value therefore never comes back from this
    /// method.
    /// </summary>
    private static global::ProtoSerializableClasses.OutProtoCancelFindCooperativeGame Read(global::ProtoSerializableClasses.OutProtoCancelFindCooperativeGame value, global::ProtoBuf.ProtoReader reader)
    {
        {
            int num;
            for (; (num = reader.ReadFieldHeader()) > 0;)
            {
                if (value == null)
                {
                    var obj = new global::ProtoSerializableClasses.OutProtoCancelFindCooperativeGame();
                    global::ProtoBuf.ProtoReader.NoteObject(obj, reader);
                    value = obj;
                }

                reader.SkipField();
                continue;
            }

            if (value == null)
            {
                var obj = new global::ProtoSerializableClasses.OutProtoCancelFindCooperativeGame();
                global::ProtoBuf.ProtoReader.NoteObject(obj, reader);
                value = obj;
            }

            return value;
        }
    }



    private static void Write(global::ProtoSerializableClasses.OutProtoChatMessage value, global::ProtoBuf.ProtoWriter writer)
    {
        {
            var type = value.GetType();
            if (type != typeof(global::ProtoSerializableClasses.OutProtoChatMessage))
            {
                global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::ProtoSerializableClasses.OutProtoChatMessage), type);
            }

        }

        // Each string is written only when non-null. A null userName with a non-null message
        // produces just field 2.
        if ((value.userName != null))
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, writer);
            global::ProtoBuf.ProtoWriter.WriteString(value.userName, writer);
        }

        if ((value.message != null))
        {
            // Field 2 follows field 1 in write order. Readers here accept either order because
            // they dispatch on the field number.
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, writer);
            global::ProtoBuf.ProtoWriter.WriteString(value.message, writer);
        }
    }



    /// <summary>
    /// Reads two independent string fields. Each one is assigned only when its field is present and
    /// ReadString returns non-null, so fields absent from the payload keep their previous values on
    /// the target.
    /// </summary>
    private static global::ProtoSerializableClasses.OutProtoChatMessage Read(global::ProtoSerializableClasses.OutProtoChatMessage value, global::ProtoBuf.ProtoReader reader)
    {
        {
            int num;
            for (; (num = reader.ReadFieldHeader()) > 0;)
            {
                if (num == 1)
                {
                    if (value == null)
                    {
                        global::ProtoBuf.Meta.TypeModel.ThrowCannotCreateInstance(typeof(global::ProtoSerializableClasses.OutProtoChatMessage));
                        value = default;
                    }

                    var x = reader.ReadString();
                    if (x != null)
                    {
                        value.userName = x;
                    }

                    continue;
                }

                // Field 2 is checked after field 1. A header matching neither number goes to the
                // skip path below.
                if (num == 2)
                {
                    if (value == null)
                    {
                        global::ProtoBuf.Meta.TypeModel.ThrowCannotCreateInstance(typeof(global::ProtoSerializableClasses.OutProtoChatMessage));
                        value = default;
                    }

                    var x = reader.ReadString();
                    if (x != null)
                    {
                        value.message = x;
                    }

                    continue;
                }

                if (value == null)
                {
                    global::ProtoBuf.Meta.TypeModel.ThrowCannotCreateInstance(typeof(global::ProtoSerializableClasses.OutProtoChatMessage));
                    value = default;
                }

                reader.SkipField();
                continue;
            }

            if (value == null)
            {
                global::ProtoBuf.Meta.TypeModel.ThrowCannotCreateInstance(typeof(global::ProtoSerializableClasses.OutProtoChatMessage));
                value = default;
            }

            return value;
        }
    }



    private static void Write(global::ProtoSerializableClasses.OutProtoMainHeroSpawned value, global::ProtoBuf.ProtoWriter writer)
    {
        {
            var type = value.GetType();
            if (type != typeof(global::ProtoSerializableClasses.OutProtoMainHeroSpawned))
            {
                global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::ProtoSerializableClasses.OutProtoMainHeroSpawned), type);
            }

        }

        // Int fields equal to zero are left out entirely. When reading into an existing object, a
        // zero in the source therefore cannot reset a non-zero value already on the target. For
        // example, a source health of 0 leaves a target health of 50 unchanged.
        if (value.uniquePersonId != default(int))
        {
            // Variant is the varint wire type. WriteInt32 with a negative value produces a long
            // encoding, but it round-trips through ReadInt32.
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, writer);
            global::ProtoBuf.ProtoWriter.WriteInt32(value.uniquePersonId, writer);
        }

        if (value.heroType != default(int))
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.Variant, writer);
            global::ProtoBuf.ProtoWriter.WriteInt32(value.heroType, writer);
        }

        if (value.health != default(int))
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(3, global::ProtoBuf.WireType.Variant, writer);
            global::ProtoBuf.ProtoWriter.WriteInt32(value.health, writer);
        }

        if (value.mana != default(int))
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(4, global::ProtoBuf.WireType.Variant, writer);
            global::ProtoBuf.ProtoWriter.WriteInt32(value.mana, writer);
        }

        if (value.experience != default(int))
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(5, global::ProtoBuf.WireType.Variant, writer);
            global::ProtoBuf.ProtoWriter.WriteInt32(value.experience, writer);
        }

        if (value.level != default(int))
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(6, global::ProtoBuf.WireType.Variant, writer);
            global::ProtoBuf.ProtoWriter.WriteInt32(value.level, writer);
        }

        // spawnPosition is a nested message under field 7, written through the matching Write
        // overload inside a sub-item only when it is non-null.
        if ((value.spawnPosition != null))
        {
            var x = value.spawnPosition;
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(7, global::ProtoBuf.WireType.String, writer);
            var token = global::ProtoBuf.ProtoWriter.StartSubItem(x, writer);
            Write(x, writer);
            global::ProtoBuf.ProtoWriter.EndSubItem(token, writer);
        }

        // Each non-null element becomes its own field-8 entry; the values are not packed into one
        // length-prefixed block. Null elements are dropped, so an array of three with one null
        // writes two entries, and reading back yields two strings.
        if ((value.abilitiesData != null))
        {
            var x = value.abilitiesData;
            for (int i = 0; i < x.Length; ++i)
            {
                var y = x[i];
                if (y != null)
                {
                    global::ProtoBuf.ProtoWriter.WriteFieldHeader(8, global::ProtoBuf.WireType.String, writer);
                    global::ProtoBuf.ProtoWriter.WriteString(y, writer);
                }
            }
        }

        // The comparison uses float equality. Exactly 0.0f, and also -0.0f because it compares
        // equal, is not written, while NaN compares unequal and is written.
        if (value.visualRange != default(float))
        {
            // Fixed32 stores the single-precision value as four raw bytes instead of as a varint.
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(9, global::ProtoBuf.WireType.Fixed32, writer);
            global::ProtoBuf.ProtoWriter.WriteSingle(value.visualRange, writer);
        }
    }



    /// <summary>
    /// Reads up to nine fields into an existing target. Ints and the float are assigned directly
    /// from the stream. The nested spawnPosition is merged into the current one. Field-8 strings
    /// are appended to any abilitiesData already present, not replacing it.
    /// </summary>
    private static global::ProtoSerializableClasses.OutProtoMainHeroSpawned Read(global::ProtoSerializableClasses.OutProtoMainHeroSpawned value, global::ProtoBuf.ProtoReader reader)
    {
        {
            int num;
            for (; (num = reader.ReadFieldHeader()) > 0;)
            {
                if (num == 1)
                {
                    if (value == null)
                    {
                        global::ProtoBuf.Meta.TypeModel.ThrowCannotCreateInstance(typeof(global::ProtoSerializableClasses.OutProtoMainHeroSpawned));
                        value = default;
                    }

                    // No null guard is needed for ints: any field-1 entry overwrites
                    // uniquePersonId, including an explicit zero if the sender wrote one.
                    var x = reader.ReadInt32();
                    value.uniquePersonId = x;
                    continue;
                }

                if (num == 2)
                {
                    if (value == null)
                    {
                        global::ProtoBuf.Meta.TypeModel.ThrowCannotCreateInstance(typeof(global::ProtoSerializableClasses.OutProtoMainHeroSpawned));
                        value = default;
                    }

                    var x = reader.ReadInt32();
                    value.heroType = x;
                    continue;
                }

                if (num == 3)
                {
                    if (value == null)
                    {
                        global::ProtoBuf.Meta.TypeModel.ThrowCannotCreateInstance(typeof(global::ProtoSerializableClasses.OutProtoMainHeroSpawned));
                        value = default;
                    }

                    var x = reader.ReadInt32();
                    value.health = x;
                    continue;
                }

                if (num == 4)
                {
                    if (value == null)
                    {
                        global::ProtoBuf.Meta.TypeModel.ThrowCannotCreateInstance(typeof(global::ProtoSerializableClasses.OutProtoMainHeroSpawned));
                        value = default;
                    }

                    var x = reader.ReadInt32();
                    value.mana = x;
                    continue;
                }

                if (num == 5)
                {
                    if (value == null)
                    {
                        global::ProtoBuf.Meta.TypeModel.ThrowCannotCreateInstance(typeof(global::ProtoSerializableClasses.OutProtoMainHeroSpawned));
                        value = default;
                    }

                    var x = reader.ReadInt32();
                    value.experience = x;
                    continue;
                }

                if (num == 6)
                {
                    if (value == null)
                    {
                        global::ProtoBuf.Meta.TypeModel.ThrowCannotCreateInstance(typeof(global::ProtoSerializableClasses.OutProtoMainHeroSpawned));
                        value = default;
                    }

                    var x = reader.ReadInt32();
                    value.level = x;
                    continue;
                }

                if (num == 7)
                {
                    if (value == null)
                    {
                        global::ProtoBuf.Meta.TypeModel.ThrowCannotCreateInstance(typeof(global::ProtoSerializableClasses.OutProtoMainHeroSpawned));
                        value = default;
                    }

                    // The existing spawnPosition is passed to the nested Read so it can be merged.
                    // A null result leaves the field unchanged.
                    var x = value.spawnPosition;
                    var token = global::ProtoBuf.ProtoReader.StartSubItem(reader);
                    var y = Read(x, reader);
                    global::ProtoBuf.ProtoReader.EndSubItem(token, reader);
                    var z = y;
                    if (z != null)
                    {
                        value.spawnPosition = z;
                    }

                    continue;
                }

                if (num == 8)
                {
                    if (value == null)
                    {
                        global::ProtoBuf.Meta.TypeModel.ThrowCannotCreateInstance(typeof(global::ProtoSerializableClasses.OutProtoMainHeroSpawned));
                        value = default;
                    }

                    // x holds the current array, which the new entries are appended to rather than
                    // overwriting.
                    var x = value.abilitiesData;
                    string[] y;
                    var z = new global::System.Collections.Generic.List<string>();
                    // The field number is captured so that TryReadFieldHeader keeps consuming only
                    // consecutive field-8 entries. A different field number ends the run and is
                    // handled by the outer loop on its next iteration.
                    var fieldNumber = reader.FieldNumber;
                    // A do-while is used because the header for the first entry has already been
                    // read by the outer loop. At least one string is always added.
                    do
                    {
                        z.Add(reader.ReadString());
                    }
                    while (reader.TryReadFieldHeader(fieldNumber));

                    int length; if (x == null)
                    {
                        length = 0;
                    }
                    else
                    {
                        length = x.Length;
                    }

                    // The variable fieldNumber is reused here to hold the old array length, which
                    // is also the offset where the new strings start.
                    fieldNumber = length;
                    // The combined array is sized as old plus new. For example, an existing array
                    // of 2 and a run of 3 new strings gives an array of 5, with the old items at
                    // indexes 0 to 1 and the new ones at 2 to 4.
                    y = new string[length + z.Count];
                    // Copying the old items is skipped when there were none, which also covers a
                    // null x, whose length was set to 0 above.
                    if (fieldNumber != 0)
                    {
                        x.CopyTo(y, 0);
                    }

                    z.CopyTo(y, fieldNumber);
                    // y is always a freshly allocated array at this point, so abilitiesData is
                    // replaced by the merged copy and the old array is no longer referenced by the
                    // object.
                    if (y != null)
                    {
                        value.abilitiesData = y;
                    }

                    continue;
                }

                if (num == 9)
                {
                    if (value == null)
                    {
                        global::ProtoBuf.Meta.TypeModel.ThrowCannotCreateInstance(typeof(global::ProtoSerializableClasses.OutProtoMainHeroSpawned));
                        value = default;
                    }

                    // ReadSingle reads the four bytes written under the Fixed32 wire type and
                    // assigns them directly, with no zero or NaN filtering.
                    var x = reader.ReadSingle();
                    value.visualRange = x;
                    continue;
                }

                if (value == null)
                {
                    global::ProtoBuf.Meta.TypeModel.ThrowCannotCreateInstance(typeof(global::ProtoSerializableClasses.OutProtoMainHeroSpawned));
                    value = default;
                }

                reader.SkipField();
                continue;
            }

            if (value == null)
            {
                global::ProtoBuf.Meta.TypeModel.ThrowCannotCreateInstance(typeof(global::ProtoSerializableClasses.OutProtoMainHeroSpawned));
                value = default;
            }

            return value;
        }
    }



    private static void Write(global::ProtoSerializableClasses.OutProtoMainHeroIsDead value, global::ProtoBuf.ProtoWriter writer)
    {
        {
            var type = value.GetType();
            if (type != typeof(global::ProtoSerializableClasses.OutProtoMainHeroIsDead))
            {
                global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::ProtoSerializableClasses.OutProtoMainHeroIsDead), type);
            }

        }

        // Only personId is serialized, and a zero id is omitted, so an instance with personId 0
        // produces an empty message.
        if (value.personId != default(int))
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, writer);
            global::ProtoBuf.ProtoWriter.WriteInt32(value.personId, writer);
        }
    }



    /// <summary>
    /// Reads a single int field. A null target always throws, including for an empty payload, since
    /// this reader never constructs the object.
    /// </summary>
    private static global::ProtoSerializableClasses.OutProtoMainHeroIsDead Read(global::ProtoSerializableClasses.OutProtoMainHeroIsDead value, global::ProtoBuf.ProtoReader reader)
    {
        {
            int num;
            for (; (num = reader.ReadFieldHeader()) > 0;)
            {
                if (num == 1)
                {
                    if (value == null)
                    {
                        global::ProtoBuf.Meta.TypeModel.ThrowCannotCreateInstance(typeof(global::ProtoSerializableClasses.OutProtoMainHeroIsDead));
                        value = default;
                    }

                    var x = reader.ReadInt32();
                    value.personId = x;
                    continue;
                }

                if (value == null)
                {
                    global::ProtoBuf.Meta.TypeModel.ThrowCannotCreateInstance(typeof(global::ProtoSerializableClasses.OutProtoMainHeroIsDead));
                    value = default;
                }

                reader.SkipField();
                continue;
            }

            if (value == null)
            {
                global::ProtoBuf.Meta.TypeModel.ThrowCannotCreateInstance(typeof(global::ProtoSerializableClasses.OutProtoMainHeroIsDead));
                value = default;
            }

            return value;
        }
    }



    /// <summary>
    /// Same single-int layout as the hero-death message: field 1 as a varint, omitted when it is
    /// zero.
    /// </summary>
    private static void Write(global::ProtoSerializableClasses.OutProtoEnemyIsDead value, global::ProtoBuf.ProtoWriter writer)
    {
        {
            var type = value.GetType();
            if (type != typeof(global::ProtoSerializableClasses.OutProtoEnemyIsDead))
            {
                global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::ProtoSerializableClasses.OutProtoEnemyIsDead), type);
            }

        }

        if (value.personId != default(int))
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, writer);
            global::ProtoBuf.ProtoWriter.WriteInt32(value.personId, writer);
        }
    }



    /// <summary>
    /// Identical read logic to the hero-death reader. Field 1 sets personId, unknown fields are
    /// skipped, and a null target is rejected.
    /// </summary>
    private static global::ProtoSerializableClasses.OutProtoEnemyIsDead Read(global::ProtoSerializableClasses.OutProtoEnemyIsDead value, global::ProtoBuf.ProtoReader reader)
    {
        {
            int num;
            for (; (num = reader.ReadFieldHeader()) > 0;)
            {
                if (num == 1)
                {
                    if (value == null)
                    {
                        global::ProtoBuf.Meta.TypeModel.ThrowCannotCreateInstance(typeof(global::ProtoSerializableClasses.OutProtoEnemyIsDead));
                        value = default;
                    }

                    var x = reader.ReadInt32();
                    value.personId = x;
                    continue;
                }

                if (value == null)
                {
                    global::ProtoBuf.Meta.TypeModel.ThrowCannotCreateInstance(typeof(global::ProtoSerializableClasses.OutProtoEnemyIsDead));
                    value = default;
                }

                reader.SkipField();
                continue;
            }

            if (value == null)
            {
                global::ProtoBuf.Meta.TypeModel.ThrowCannotCreateInstance(typeof(global::ProtoSerializableClasses.OutProtoEnemyIsDead));
                value = default;
            }

            return value;
        }
    }



    private static void Write(global::ProtoSerializableClasses.OutProtoAttackTargetChanged value, global::ProtoBuf.ProtoWriter writer)
    {
        {
            var type = value.GetType();
            if (type != typeof(global::ProtoSerializableClasses.OutProtoAttackTargetChanged))
            {
                global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::ProtoSerializableClasses.OutProtoAttackTargetChanged), type);
            }

        }

        // personId and targetId are written independently. Either one is dropped when it is zero,
        // so a target id of 0 cannot be told apart from an absent one on the wire.
        if (value.personId != default(int))
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, writer);
            global::ProtoBuf.ProtoWriter.WriteInt32(value.personId, writer);
        }

        if (value.targetId != default(int))
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.Variant, writer);
            global::ProtoBuf.ProtoWriter.WriteInt32(value.targetId, writer);
        }
    }



    /// <summary>
    /// Each of the two int fields overwrites its member when present. A member whose field is
    /// absent keeps whatever the target object already held.
    /// </summary>
    private static global::ProtoSerializableClasses.OutProtoAttackTargetChanged Read(global::ProtoSerializableClasses.OutProtoAttackTargetChanged value, global::ProtoBuf.ProtoReader reader)
    {
        {
            int num;
            for (; (num = reader.ReadFieldHeader()) > 0;)
            {
                if (num == 1)
                {
                    if (value == null)
                    {
                        global::ProtoBuf.Meta.TypeModel.ThrowCannotCreateInstance(typeof(global::ProtoSerializableClasses.OutProtoAttackTargetChanged));
                        value = default;
                    }

                    var x = reader.ReadInt32();
                    value.personId = x;
                    continue;
                }

                if (num == 2)
                {
                    if (value == null)
                    {
                        global::ProtoBuf.Meta.TypeModel.ThrowCannotCreateInstance(typeof(global::ProtoSerializableClasses.OutProtoAttackTargetChanged));
                        value = default;
                    }

                    var x = reader.ReadInt32();
                    value.targetId = x;
                    continue;
                }

                if (value == null)
                {
                    global::ProtoBuf.Meta.TypeModel.ThrowCannotCreateInstance(typeof(global::ProtoSerializableClasses.OutProtoAttackTargetChanged));
                    value = default;
                }

                reader.SkipField();
                continue;
            }

            if (value == null)
            {
                global::ProtoBuf.Meta.TypeModel.ThrowCannotCreateInstance(typeof(global::ProtoSerializableClasses.OutProtoAttackTargetChanged));
                value = default;
            }

            return value;
        }
    }



    private static void Write(global::ProtoSerializableClasses.OutProtoAimOfPersecutionChanged value, global::ProtoBuf.ProtoWriter writer)
    {
        {
            var type = value.GetType();
            if (type != typeof(global::ProtoSerializableClasses.OutProtoAimOfPersecutionChanged))
            {
                global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::ProtoSerializableClasses.OutProtoAimOfPersecutionChanged), type);
            }

        }

        // Same two-int layout as the attack-target message: personId in field 1 and targetId in
        // field 2, each skipped when it is zero.
        if (value.personId != default(int))
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, writer);
            global::ProtoBuf.ProtoWriter.WriteInt32(value.personId, writer);
        }

        if (value.targetId != default(int))
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.Variant, writer);
            global::ProtoBuf.ProtoWriter.WriteInt32(value.targetId, writer);
        }
    }



    /// <summary>
    /// Reads personId and targetId by field number, skips any other field, and requires a non-null
    /// target object.
    /// </summary>
    private static global::ProtoSerializableClasses.OutProtoAimOfPersecutionChanged Read(global::ProtoSerializableClasses.OutProtoAimOfPersecutionChanged value, global::ProtoBuf.ProtoReader reader)
    {
        {
            int num;
            for (; (num = reader.ReadFieldHeader()) > 0;)
            {
                if (num == 1)
                {
                    if (value == null)
                    {
                        global::ProtoBuf.Meta.TypeModel.ThrowCannotCreateInstance(typeof(global::ProtoSerializableClasses.OutProtoAimOfPersecutionChanged));
                        value = default;
                    }

                    var x = reader.ReadInt32();
                    value.personId = x;
                    continue;
                }

                if (num == 2)
                {
                    if (value == null)
                    {
                        global::ProtoBuf.Meta.TypeModel.ThrowCannotCreateInstance(typeof(global::ProtoSerializableClasses.OutProtoAimOfPersecutionChanged));
                        value = default;
                    }

                    var x = reader.ReadInt32();
                    value.targetId = x;
                    continue;
                }

                if (value == null)
                {
                    global::ProtoBuf.Meta.TypeModel.ThrowCannotCreateInstance(typeof(global::ProtoSerializableClasses.OutProtoAimOfPersecutionChanged));
                    value = default;
                }

                reader.SkipField();
                continue;
            }

            if (value == null)
            {
                global::ProtoBuf.Meta.TypeModel.ThrowCannotCreateInstance(typeof(global::ProtoSerializableClasses.OutProtoAimOfPersecutionChanged));
                value = default;
            }

            return value;
        }
    }



    private static void Write(global::ProtoSerializableClasses.OutProtoMoveDestination value, global::ProtoBuf.ProtoWriter writer)
    {
        {
            var type = value.GetType();
            if (type != typeof(global::ProtoSerializableClasses.OutProtoMoveDestination))
            {
                global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::ProtoSerializableClasses.OutProtoMoveDestination), type);
            }

        }

        // destination is written as a nested length-prefixed message under field 1 only when it is
        // non-null.
        if ((value.destination != null))
        {
            var x = value.destination;
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, writer);
            var token = global::ProtoBuf.ProtoWriter.StartSubItem(x, writer);
            Write(x, writer);
            global::ProtoBuf.ProtoWriter.EndSubItem(token, writer);
        }
    }



    /// <summary>
    /// Merges field 1 into the existing destination through the nested Read and keeps the old
    /// reference if that Read yields null.
    /// </summary>
    private static global::ProtoSerializableClasses.OutProtoMoveDestination Read(global::ProtoSerializableClasses.OutProtoMoveDestination value, global::ProtoBuf.ProtoReader reader)
    {
        {
            int num;
            for (; (num = reader.ReadFieldHeader()) > 0;)
            {
                if (num == 1)
                {
                    if (value == null)
                    {
                        global::ProtoBuf.Meta.TypeModel.ThrowCannotCreateInstance(typeof(global::ProtoSerializableClasses.OutProtoMoveDestination));
                        value = default;
                    }

                    // The current destination is passed down so the nested Read updates it in
                    // place when it already exists.
                    var x = value.destination;
                    var token = global::ProtoBuf.ProtoReader.StartSubItem(reader);
                    var y = Read(x, reader);
                    global::ProtoBuf.ProtoReader.EndSubItem(token, reader);
                    var z = y;
                    if (z != null)
                    {
                        value.destination = z;
                    }

                    continue;
                }

                if (value == null)
                {
                    global::ProtoBuf.Meta.TypeModel.ThrowCannotCreateInstance(typeof(global::ProtoSerializableClasses.OutProtoMoveDestination));
                    value = default;
                }

                reader.SkipField();
                continue;
            }

            if (value == null)
            {
                global::ProtoBuf.Meta.TypeModel.ThrowCannotCreateInstance(typeof(global::ProtoSerializableClasses.OutProtoMoveDestination));
                value = default;
            }

            return value;
        }
    }



    private static void Write(global::ProtoSerializableClasses.OutProtoAttackHitResult value, global::ProtoBuf.ProtoWriter writer)
    {
        {
            var type = value.GetType();
            if (type != typeof(global::ProtoSerializableClasses.OutProtoAttackHitResult))
            {
                global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::ProtoSerializableClasses.OutProtoAttackHitResult), type);
            }

        }

        // Mixes three encodings: a varint personId, a length-delimited string message, and a
        // nested color sub-message. Each is omitted when it is zero or null.
        if (value.personId != default(int))
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, writer);
            global::ProtoBuf.ProtoWriter.WriteInt32(value.personId, writer);
        }

        if ((value.message != null))
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, writer);
            global::ProtoBuf.ProtoWriter.WriteString(value.message, writer);
        }

        // color is a nested message under field 3. The matching Write overload runs inside
        // StartSubItem and EndSubItem so that its bytes carry a length prefix.
        if ((value.color != null))
        {
            var x = value.color;
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(3, global::ProtoBuf.WireType.String, writer);
            var token = global::ProtoBuf.ProtoWriter.StartSubItem(x, writer);
            Write(x, writer);
            global::ProtoBuf.ProtoWriter.EndSubItem(token, writer);
        }
    }
}
