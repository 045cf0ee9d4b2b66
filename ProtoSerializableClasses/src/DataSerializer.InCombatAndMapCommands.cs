/*
 * Converts combat and map command messages between their object form and the protobuf wire format,
 * as one part of a serializer built on the protobuf-net type model. Each message type has a static
 * Write overload that emits its non-default fields in field-number order, and most also have a
 * static Read overload that merges incoming fields into an existing instance or a new one. Nested
 * messages such as positions, colours and vectors go through the overload for their own type. That
 * call shares the same writer or reader and sits between StartSubItem and EndSubItem, which frame
 * it as one length-prefixed field. The field numbers and wire types used by a Write must match the
 * cases in the paired Read, or values land in the wrong member or are skipped.
 */
using System;

sealed public partial class DataSerializer : ProtoBuf.Meta.TypeModel
{
    /// <summary>
    /// Reads one InProtoSetAimOfPersecution. A non-null obj has the decoded fields merged into it,
    /// and fields missing from the stream keep their current values. A null obj gets an instance
    /// created on the first field header. The result is never null.
    /// </summary>
    private static ProtoSerializableClasses.InProtoSetAimOfPersecution Read(ProtoSerializableClasses.InProtoSetAimOfPersecution obj, ProtoBuf.ProtoReader reader)
    {
        // The loop ends when ReadFieldHeader returns zero, which marks the end of the message or
        // of the enclosing sub-item's length. A message with no fields never enters the loop.
        int num;
        while ((num = reader.ReadFieldHeader()) > 0)
        {
            int value;
            // Field 1 is personId and field 2 is targetId. Any other number goes to the default
            // branch.
            switch (num)
            {
                case 1:
                    // The instance is created only when a field actually arrives, so a
                    // caller-supplied obj is merged into rather than replaced. NoteObject
                    // registers the new instance with the reader before any field is assigned to
                    // it.
                    if (obj == null)
                    {
                        ProtoSerializableClasses.InProtoSetAimOfPersecution created = new ProtoSerializableClasses.InProtoSetAimOfPersecution();
                        ProtoBuf.ProtoReader.NoteObject(created, reader);
                        obj = created;
                    }

                    // The value is assigned unconditionally, so an explicit 0 on the wire
                    // overwrites a non-zero value already in obj. A field that is absent from the
                    // stream leaves the old value in place instead.
                    value = reader.ReadInt32();
                    obj.personId = value;
                    break;

                case 2:
                    if (obj == null)
                    {
                        ProtoSerializableClasses.InProtoSetAimOfPersecution created = new ProtoSerializableClasses.InProtoSetAimOfPersecution();
                        ProtoBuf.ProtoReader.NoteObject(created, reader);
                        obj = created;
                    }

                    value = reader.ReadInt32();
                    obj.targetId = value;
                    break;

                // Unknown field numbers are consumed by SkipField according to their wire type, so
                // messages that carry extra fields still decode. The instance is created first, so
                // the result is non-null even when every field is unknown.
                default:
                    if (obj == null)
                    {
                        ProtoSerializableClasses.InProtoSetAimOfPersecution created = new ProtoSerializableClasses.InProtoSetAimOfPersecution();
                        ProtoBuf.ProtoReader.NoteObject(created, reader);
                        obj = created;
                    }

                    reader.SkipField();
                    break;
            }
        }

        // obj is still null here only when no field was read and the caller passed null, for
        // example for a zero-length sub-message. An empty instance is returned so callers need no
        // null check.
        if (obj == null)
        {
            ProtoSerializableClasses.InProtoSetAimOfPersecution created = new ProtoSerializableClasses.InProtoSetAimOfPersecution();
            ProtoBuf.ProtoReader.NoteObject(created, reader);
            obj = created;
        }

        return obj;
    }

    /// <summary>
    /// Writes an InProtoSetMoveTo, which has at most one field: destination as field 1, a
    /// length-delimited sub-message. obj must not be null, because GetType is called on it first.
    /// </summary>
    private static void Write(ProtoSerializableClasses.InProtoSetMoveTo obj, ProtoBuf.ProtoWriter writer)
    {
        // Only the exact type is accepted. For a subclass instance, ThrowUnexpectedSubtype raises
        // an error instead of writing a message that would drop the subclass's own members.
        if (obj.GetType() != typeof(ProtoSerializableClasses.InProtoSetMoveTo))
        {
            ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(ProtoSerializableClasses.InProtoSetMoveTo), obj.GetType());
        }

        ProtoSerializableClasses.ProtoPersonPosition destination = obj.destination;
        // A null destination writes nothing, so the whole message can be empty on the wire. When
        // merging, the reader then keeps the destination the target already had.
        if (destination != null)
        {
            // WireType.String is the length-delimited wire type that protobuf uses for both
            // strings and embedded messages.
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
            // StartSubItem begins a length-prefixed block, and the returned token must be passed
            // to the matching EndSubItem, which records the byte count of everything written in
            // between. Writing the nested type inside this pair is what makes it a single field.
            ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(destination, writer);
            // This resolves by overload to the ProtoPersonPosition writer, which writes into the
            // same writer.
            Write(destination, writer);
            ProtoBuf.ProtoWriter.EndSubItem(token, writer);
        }
    }

    /// <summary>
    /// Reads an InProtoSetMoveTo. When obj is non-null the decoded fields are merged into it, and
    /// the result is never null.
    /// </summary>
    private static ProtoSerializableClasses.InProtoSetMoveTo Read(ProtoSerializableClasses.InProtoSetMoveTo obj, ProtoBuf.ProtoReader reader)
    {
        int num;
        while ((num = reader.ReadFieldHeader()) > 0)
        {
            switch (num)
            {
                case 1:
                    {
                        if (obj == null)
                        {
                            ProtoSerializableClasses.InProtoSetMoveTo created = new ProtoSerializableClasses.InProtoSetMoveTo();
                            ProtoBuf.ProtoReader.NoteObject(created, reader);
                            obj = created;
                        }

                        // The current destination is passed to the nested reader, so a sub-message
                        // that carries only some fields updates the existing position in place
                        // rather than replacing it.
                        ProtoSerializableClasses.ProtoPersonPosition oldDestination = obj.destination;
                        // StartSubItem limits the reader to the sub-message's length, so the
                        // nested Read's header loop stops at that boundary. EndSubItem then
                        // restores the outer limit, and the two calls must stay paired on the same
                        // token.
                        ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(reader);
                        ProtoSerializableClasses.ProtoPersonPosition destination = Read(oldDestination, reader);
                        ProtoBuf.ProtoReader.EndSubItem(token, reader);
                        // The result replaces destination only when it is non-null, so a null
                        // result keeps the previous value.
                        if (destination != null)
                        {
                            obj.destination = destination;
                        }
                        break;
                    }

                // Any field other than 1 is skipped, so the decoder tolerates senders that add
                // fields.
                default:
                    {
                        if (obj == null)
                        {
                            ProtoSerializableClasses.InProtoSetMoveTo created = new ProtoSerializableClasses.InProtoSetMoveTo();
                            ProtoBuf.ProtoReader.NoteObject(created, reader);
                            obj = created;
                        }

                        reader.SkipField();
                        break;
                    }
            }
        }

        // An InProtoSetMoveTo message with no fields ends here with a fresh instance. The reader
        // does not touch its destination.
        if (obj == null)
        {
            ProtoSerializableClasses.InProtoSetMoveTo created = new ProtoSerializableClasses.InProtoSetMoveTo();
            ProtoBuf.ProtoReader.NoteObject(created, reader);
            obj = created;
        }

        return obj;
    }

    /// <summary>
    /// Writes an InProtoAttackResult as up to three fields, in this order: personId as a varint
    /// (field 1), message as a string (field 2) and color as a sub-message (field 3).
    /// </summary>
    private static void Write(ProtoSerializableClasses.InProtoAttackResult obj, ProtoBuf.ProtoWriter writer)
    {
        if (obj.GetType() != typeof(ProtoSerializableClasses.InProtoAttackResult))
        {
            ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(ProtoSerializableClasses.InProtoAttackResult), obj.GetType());
        }

        int personId = obj.personId;
        // Zero is omitted, so the reader cannot tell a zero personId from an absent one. With
        // personId 0, a non-null message and a null color, only field 2 reaches the wire.
        if (personId != 0)
        {
            // Variant is the varint wire type. WriteInt32 encodes a negative value as a ten-byte
            // varint, so a personId of -1 costs ten bytes while 1 costs one.
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, writer);
            ProtoBuf.ProtoWriter.WriteInt32(personId, writer);
        }

        string message = obj.message;
        // A null message writes nothing. Any non-null string, including one of length zero, is
        // written as field 2, so the reader can tell the two cases apart.
        if (message != null)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, writer);
            ProtoBuf.ProtoWriter.WriteString(message, writer);
        }

        ProtoSerializableClasses.ProtoColor color = obj.color;

        // The colour is framed as a nested sub-message in the same way as the position in the move
        // command. A null color writes nothing.
        if (color != null)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.String, writer);
            ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(color, writer);
            Write(color, writer);
            ProtoBuf.ProtoWriter.EndSubItem(token, writer);
        }
    }

    /// <summary>
    /// Reads an InProtoAttackResult and merges it into obj when one is given. Fields absent from
    /// the stream keep their existing values.
    /// </summary>
    private static ProtoSerializableClasses.InProtoAttackResult Read(ProtoSerializableClasses.InProtoAttackResult obj, ProtoBuf.ProtoReader reader)
    {
        int num;
        while ((num = reader.ReadFieldHeader()) > 0)
        {
            switch (num)
            {
                case 1:
                    {
                        if (obj == null)
                        {
                            ProtoSerializableClasses.InProtoAttackResult created = new ProtoSerializableClasses.InProtoAttackResult();
                            ProtoBuf.ProtoReader.NoteObject(created, reader);
                            obj = created;
                        }

                        // personId is overwritten by whatever value arrives, including an explicit
                        // zero.
                        int personId = reader.ReadInt32();
                        obj.personId = personId;
                        break;
                    }

                case 2:
                    {
                        if (obj == null)
                        {
                            ProtoSerializableClasses.InProtoAttackResult created = new ProtoSerializableClasses.InProtoAttackResult();
                            ProtoBuf.ProtoReader.NoteObject(created, reader);
                            obj = created;
                        }

                        // The result of ReadString is checked before assignment, so only a
                        // non-null string can replace the existing message.
                        string message = reader.ReadString();
                        if (message != null)
                        {
                            obj.message = message;
                        }
                        break;
                    }

                case 3:
                    {
                        if (obj == null)
                        {
                            ProtoSerializableClasses.InProtoAttackResult created = new ProtoSerializableClasses.InProtoAttackResult();
                            ProtoBuf.ProtoReader.NoteObject(created, reader);
                            obj = created;
                        }

                        // Passing the old colour lets a nested message that carries only some
                        // colour fields update the existing object instead of replacing it.
                        ProtoSerializableClasses.ProtoColor oldColor = obj.color;
                        // The sub-item token bounds the nested read to the colour's bytes. Without
                        // it, the nested header loop would read on into the rest of the outer
                        // message.
                        ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(reader);
                        ProtoSerializableClasses.ProtoColor color = Read(oldColor, reader);
                        ProtoBuf.ProtoReader.EndSubItem(token, reader);
                        if (color != null)
                        {
                            obj.color = color;
                        }
                        break;
                    }

                // Unrecognised field numbers, such as a field 4, are skipped after the instance is
                // created.
                default:
                    {
                        if (obj == null)
                        {
                            ProtoSerializableClasses.InProtoAttackResult created = new ProtoSerializableClasses.InProtoAttackResult();
                            ProtoBuf.ProtoReader.NoteObject(created, reader);
                            obj = created;
                        }

                        reader.SkipField();
                        break;
                    }
            }
        }

        // An attack result with no fields becomes an empty instance here.
        if (obj == null)
        {
            ProtoSerializableClasses.InProtoAttackResult created = new ProtoSerializableClasses.InProtoAttackResult();
            ProtoBuf.ProtoReader.NoteObject(created, reader);
            obj = created;
        }

        return obj;
    }

    /// <summary>
    /// Writes an InProtoSetDamage with three int fields and one float field, each omitted when it
    /// equals zero.
    /// </summary>
    private static void Write(ProtoSerializableClasses.InProtoSetDamage obj, ProtoBuf.ProtoWriter writer)
    {
        if (obj.GetType() != typeof(ProtoSerializableClasses.InProtoSetDamage))
        {
            ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(ProtoSerializableClasses.InProtoSetDamage), obj.GetType());
        }

        int aggressorId = obj.aggressorId;
        // aggressorId, targetId and damageType use fields 1 to 3 with varint encoding. A
        // damageType of 0 looks the same on the wire as one that was never set.
        if (aggressorId != 0)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, writer);
            ProtoBuf.ProtoWriter.WriteInt32(aggressorId, writer);
        }

        int targetId = obj.targetId;
        if (targetId != 0)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, writer);
            ProtoBuf.ProtoWriter.WriteInt32(targetId, writer);
        }

        int damageType = obj.damageType;
        if (damageType != 0)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.Variant, writer);
            ProtoBuf.ProtoWriter.WriteInt32(damageType, writer);
        }

        float amount = obj.amount;
        // The float is compared with 0, so both 0.0 and -0.0 are omitted. NaN compares unequal to
        // 0 and is written. An amount of 12.5 goes out as field 4.
        if (amount != 0)
        {
            // Fixed32 is the four-byte wire type used for a single-precision float. The Read
            // counterpart reads field 4 with ReadSingle, so the field number must stay the same on
            // both sides.
            ProtoBuf.ProtoWriter.WriteFieldHeader(4, ProtoBuf.WireType.Fixed32, writer);
            ProtoBuf.ProtoWriter.WriteSingle(amount, writer);
        }
    }

    /// <summary>
    /// Reads an InProtoSetDamage. Fields may arrive in any order. If a field number repeats, the
    /// later value wins, because each case assigns directly.
    /// </summary>
    private static ProtoSerializableClasses.InProtoSetDamage Read(ProtoSerializableClasses.InProtoSetDamage obj, ProtoBuf.ProtoReader reader)
    {
        int num;
        while ((num = reader.ReadFieldHeader()) > 0)
        {
            // value is shared by the three int cases, and the float case uses its own local.
            int value;
            switch (num)
            {
                case 1:
                    if (obj == null)
                    {
                        ProtoSerializableClasses.InProtoSetDamage created = new ProtoSerializableClasses.InProtoSetDamage();
                        ProtoBuf.ProtoReader.NoteObject(created, reader);
                        obj = created;
                    }

                    // Each int case stores the varint it reads even when that value is zero. A
                    // merge target's aggressorId of 7 therefore becomes 0 only when field 1 is
                    // present with value 0.
                    value = reader.ReadInt32();
                    obj.aggressorId = value;
                    break;

                case 2:
                    if (obj == null)
                    {
                        ProtoSerializableClasses.InProtoSetDamage created = new ProtoSerializableClasses.InProtoSetDamage();
                        ProtoBuf.ProtoReader.NoteObject(created, reader);
                        obj = created;
                    }

                    value = reader.ReadInt32();
                    obj.targetId = value;
                    break;

                case 3:
                    if (obj == null)
                    {
                        ProtoSerializableClasses.InProtoSetDamage created = new ProtoSerializableClasses.InProtoSetDamage();
                        ProtoBuf.ProtoReader.NoteObject(created, reader);
                        obj = created;
                    }

                    value = reader.ReadInt32();
                    obj.damageType = value;
                    break;

                case 4:
                    if (obj == null)
                    {
                        ProtoSerializableClasses.InProtoSetDamage created = new ProtoSerializableClasses.InProtoSetDamage();
                        ProtoBuf.ProtoReader.NoteObject(created, reader);
                        obj = created;
                    }

                    // The amount is assigned without any check, so a NaN written by the sender is
                    // stored as it is.
                    float amount = reader.ReadSingle();
                    obj.amount = amount;
                    break;

                // Field numbers beyond 4 are skipped so that the remaining fields can still be
                // read.
                default:
                    if (obj == null)
                    {
                        ProtoSerializableClasses.InProtoSetDamage created = new ProtoSerializableClasses.InProtoSetDamage();
                        ProtoBuf.ProtoReader.NoteObject(created, reader);
                        obj = created;
                    }

                    reader.SkipField();
                    break;
            }
        }

        // An empty damage message yields an instance whose four members keep their initial values.
        if (obj == null)
        {
            ProtoSerializableClasses.InProtoSetDamage created = new ProtoSerializableClasses.InProtoSetDamage();
            ProtoBuf.ProtoReader.NoteObject(created, reader);
            obj = created;
        }

        return obj;
    }

    /// <summary>
    /// Writes an InProtoPlayAttackAnimation as personId (field 1) and attackType (field 2), both
    /// varints omitted at zero. With personId 3 and attackType 0, only field 1 is written.
    /// </summary>
    private static void Write(ProtoSerializableClasses.InProtoPlayAttackAnimation obj, ProtoBuf.ProtoWriter writer)
    {
        // A subclass instance is rejected here rather than written as this exact type.
        if (obj.GetType() != typeof(ProtoSerializableClasses.InProtoPlayAttackAnimation))
        {
            ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(ProtoSerializableClasses.InProtoPlayAttackAnimation), obj.GetType());
        }

        int personId = obj.personId;
        if (personId != 0)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, writer);
            ProtoBuf.ProtoWriter.WriteInt32(personId, writer);
        }

        int attackType = obj.attackType;
        if (attackType != 0)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, writer);
            ProtoBuf.ProtoWriter.WriteInt32(attackType, writer);
        }
    }

    /// <summary>
    /// Reads an InProtoPlayAttackAnimation whose field layout matches the writer above: personId is
    /// field 1 and attackType is field 2.
    /// </summary>
    private static ProtoSerializableClasses.InProtoPlayAttackAnimation Read(ProtoSerializableClasses.InProtoPlayAttackAnimation obj, ProtoBuf.ProtoReader reader)
    {
        int num;
        while ((num = reader.ReadFieldHeader()) > 0)
        {
            int value;
            switch (num)
            {
                case 1:
                    // The instance is created at the first field, so a caller-supplied object is
                    // kept and updated.
                    if (obj == null)
                    {
                        ProtoSerializableClasses.InProtoPlayAttackAnimation created = new ProtoSerializableClasses.InProtoPlayAttackAnimation();
                        ProtoBuf.ProtoReader.NoteObject(created, reader);
                        obj = created;
                    }

                    value = reader.ReadInt32();
                    obj.personId = value;
                    break;

                case 2:
                    if (obj == null)
                    {
                        ProtoSerializableClasses.InProtoPlayAttackAnimation created = new ProtoSerializableClasses.InProtoPlayAttackAnimation();
                        ProtoBuf.ProtoReader.NoteObject(created, reader);
                        obj = created;
                    }

                    // attackType is stored without any range check, so any int32 the sender wrote
                    // is accepted.
                    value = reader.ReadInt32();
                    obj.attackType = value;
                    break;

                // Fields other than 1 and 2 are consumed and discarded.
                default:
                    if (obj == null)
                    {
                        ProtoSerializableClasses.InProtoPlayAttackAnimation created = new ProtoSerializableClasses.InProtoPlayAttackAnimation();
                        ProtoBuf.ProtoReader.NoteObject(created, reader);
                        obj = created;
                    }

                    reader.SkipField();
                    break;
            }
        }

        // A message with no fields still produces a non-null instance.
        if (obj == null)
        {
            ProtoSerializableClasses.InProtoPlayAttackAnimation created = new ProtoSerializableClasses.InProtoPlayAttackAnimation();
            ProtoBuf.ProtoReader.NoteObject(created, reader);
            obj = created;
        }

        return obj;
    }

    /// <summary>
    /// Writes an InProtoApplyHeroAbility with the same two-field layout as the attack animation
    /// command: personId as field 1 and attackType as field 2, each omitted at zero.
    /// </summary>
    private static void Write(ProtoSerializableClasses.InProtoApplyHeroAbility obj, ProtoBuf.ProtoWriter writer)
    {
        // Only the exact type is written, and a subclass causes an error.
        if (obj.GetType() != typeof(ProtoSerializableClasses.InProtoApplyHeroAbility))
        {
            ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(ProtoSerializableClasses.InProtoApplyHeroAbility), obj.GetType());
        }

        int personId = obj.personId;
        if (personId != 0)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, writer);
            ProtoBuf.ProtoWriter.WriteInt32(personId, writer);
        }

        int attackType = obj.attackType;
        if (attackType != 0)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, writer);
            ProtoBuf.ProtoWriter.WriteInt32(attackType, writer);
        }
    }

    /// <summary>
    /// Reads an InProtoApplyHeroAbility, merging fields 1 and 2 into obj or into a new instance
    /// created at the first header.
    /// </summary>
    private static ProtoSerializableClasses.InProtoApplyHeroAbility Read(ProtoSerializableClasses.InProtoApplyHeroAbility obj, ProtoBuf.ProtoReader reader)
    {
        int num;
        while ((num = reader.ReadFieldHeader()) > 0)
        {
            int value;
            switch (num)
            {
                case 1:
                    if (obj == null)
                    {
                        ProtoSerializableClasses.InProtoApplyHeroAbility created = new ProtoSerializableClasses.InProtoApplyHeroAbility();
                        ProtoBuf.ProtoReader.NoteObject(created, reader);
                        obj = created;
                    }

                    // An explicit zero overwrites the current personId, but an omitted field
                    // leaves it alone.
                    value = reader.ReadInt32();
                    obj.personId = value;
                    break;

                case 2:
                    if (obj == null)
                    {
                        ProtoSerializableClasses.InProtoApplyHeroAbility created = new ProtoSerializableClasses.InProtoApplyHeroAbility();
                        ProtoBuf.ProtoReader.NoteObject(created, reader);
                        obj = created;
                    }

                    value = reader.ReadInt32();
                    obj.attackType = value;
                    break;

                // Unknown fields are skipped so that fields 1 and 2 are still decoded.
                default:
                    if (obj == null)
                    {
                        ProtoSerializableClasses.InProtoApplyHeroAbility created = new ProtoSerializableClasses.InProtoApplyHeroAbility();
                        ProtoBuf.ProtoReader.NoteObject(created, reader);
                        obj = created;
                    }

                    reader.SkipField();
                    break;
            }
        }

        // An empty message returns a fresh instance instead of null.
        if (obj == null)
        {
            ProtoSerializableClasses.InProtoApplyHeroAbility created = new ProtoSerializableClasses.InProtoApplyHeroAbility();
            ProtoBuf.ProtoReader.NoteObject(created, reader);
            obj = created;
        }

        return obj;
    }

    /// <summary>
    /// Writes an InProtoAddEffect with personId as field 1 and effectId as field 2, each a varint
    /// skipped at zero. An effectId of 0 therefore cannot be sent as a distinct value.
    /// </summary>
    private static void Write(ProtoSerializableClasses.InProtoAddEffect obj, ProtoBuf.ProtoWriter writer)
    {
        if (obj.GetType() != typeof(ProtoSerializableClasses.InProtoAddEffect))
        {
            ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(ProtoSerializableClasses.InProtoAddEffect), obj.GetType());
        }

        int personId = obj.personId;
        if (personId != 0)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, writer);
            ProtoBuf.ProtoWriter.WriteInt32(personId, writer);
        }

        int effectId = obj.effectId;
        if (effectId != 0)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, writer);
            ProtoBuf.ProtoWriter.WriteInt32(effectId, writer);
        }
    }

    /// <summary>
    /// Reads an InProtoAddEffect, merging into obj when it is non-null.
    /// </summary>
    private static ProtoSerializableClasses.InProtoAddEffect Read(ProtoSerializableClasses.InProtoAddEffect obj, ProtoBuf.ProtoReader reader)
    {
        int num;
        while ((num = reader.ReadFieldHeader()) > 0)
        {
            int value;
            switch (num)
            {
                case 1:
                    if (obj == null)
                    {
                        ProtoSerializableClasses.InProtoAddEffect created = new ProtoSerializableClasses.InProtoAddEffect();
                        ProtoBuf.ProtoReader.NoteObject(created, reader);
                        obj = created;
                    }

                    value = reader.ReadInt32();
                    obj.personId = value;
                    break;

                case 2:
                    if (obj == null)
                    {
                        ProtoSerializableClasses.InProtoAddEffect created = new ProtoSerializableClasses.InProtoAddEffect();
                        ProtoBuf.ProtoReader.NoteObject(created, reader);
                        obj = created;
                    }

                    // effectId is taken as the raw int32 from the wire and is not validated here.
                    value = reader.ReadInt32();
                    obj.effectId = value;
                    break;

                default:
                    if (obj == null)
                    {
                        ProtoSerializableClasses.InProtoAddEffect created = new ProtoSerializableClasses.InProtoAddEffect();
                        ProtoBuf.ProtoReader.NoteObject(created, reader);
                        obj = created;
                    }

                    reader.SkipField();
                    break;
            }
        }

        if (obj == null)
        {
            ProtoSerializableClasses.InProtoAddEffect created = new ProtoSerializableClasses.InProtoAddEffect();
            ProtoBuf.ProtoReader.NoteObject(created, reader);
            obj = created;
        }

        return obj;
    }

    /// <summary>
    /// Writes an InProtoRemoveEffect. It uses the same layout as the add-effect command, so for
    /// equal values the bytes are identical and only the declared message type tells the two apart.
    /// </summary>
    private static void Write(ProtoSerializableClasses.InProtoRemoveEffect obj, ProtoBuf.ProtoWriter writer)
    {
        if (obj.GetType() != typeof(ProtoSerializableClasses.InProtoRemoveEffect))
        {
            ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(ProtoSerializableClasses.InProtoRemoveEffect), obj.GetType());
        }

        int personId = obj.personId;
        if (personId != 0)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, writer);
            ProtoBuf.ProtoWriter.WriteInt32(personId, writer);
        }

        int effectId = obj.effectId;
        if (effectId != 0)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, writer);
            ProtoBuf.ProtoWriter.WriteInt32(effectId, writer);
        }
    }

    /// <summary>
    /// Reads an InProtoRemoveEffect with the same field numbering as its writer.
    /// </summary>
    private static ProtoSerializableClasses.InProtoRemoveEffect Read(ProtoSerializableClasses.InProtoRemoveEffect obj, ProtoBuf.ProtoReader reader)
    {
        int num;
        while ((num = reader.ReadFieldHeader()) > 0)
        {
            int value;
            switch (num)
            {
                case 1:
                    if (obj == null)
                    {
                        ProtoSerializableClasses.InProtoRemoveEffect created = new ProtoSerializableClasses.InProtoRemoveEffect();
                        ProtoBuf.ProtoReader.NoteObject(created, reader);
                        obj = created;
                    }

                    value = reader.ReadInt32();
                    obj.personId = value;
                    break;

                case 2:
                    if (obj == null)
                    {
                        ProtoSerializableClasses.InProtoRemoveEffect created = new ProtoSerializableClasses.InProtoRemoveEffect();
                        ProtoBuf.ProtoReader.NoteObject(created, reader);
                        obj = created;
                    }

                    // A repeated field 2 overwrites the earlier effectId, so the last occurrence
                    // wins.
                    value = reader.ReadInt32();
                    obj.effectId = value;
                    break;

                default:
                    if (obj == null)
                    {
                        ProtoSerializableClasses.InProtoRemoveEffect created = new ProtoSerializableClasses.InProtoRemoveEffect();
                        ProtoBuf.ProtoReader.NoteObject(created, reader);
                        obj = created;
                    }

                    reader.SkipField();
                    break;
            }
        }

        // With no fields in the stream, an empty instance is created and returned.
        if (obj == null)
        {
            ProtoSerializableClasses.InProtoRemoveEffect created = new ProtoSerializableClasses.InProtoRemoveEffect();
            ProtoBuf.ProtoReader.NoteObject(created, reader);
            obj = created;
        }

        return obj;
    }

    /// <summary>
    /// Writes an InProtoStartGame whose single member, serverTime, goes out as string field 1. A
    /// null serverTime produces an empty message.
    /// </summary>
    private static void Write(ProtoSerializableClasses.InProtoStartGame obj, ProtoBuf.ProtoWriter writer)
    {
        if (obj.GetType() != typeof(ProtoSerializableClasses.InProtoStartGame))
        {
            ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(ProtoSerializableClasses.InProtoStartGame), obj.GetType());
        }

        string serverTime = obj.serverTime;

        if (serverTime != null)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
            // WriteString emits the UTF-8 bytes of the text behind a length prefix.
            ProtoBuf.ProtoWriter.WriteString(serverTime, writer);
        }
    }

    /// <summary>
    /// Reads an InProtoStartGame, taking serverTime from field 1.
    /// </summary>
    private static ProtoSerializableClasses.InProtoStartGame Read(ProtoSerializableClasses.InProtoStartGame obj, ProtoBuf.ProtoReader reader)
    {
        int num;
        while ((num = reader.ReadFieldHeader()) > 0)
        {
            switch (num)
            {
                case 1:
                    {
                        if (obj == null)
                        {
                            ProtoSerializableClasses.InProtoStartGame created = new ProtoSerializableClasses.InProtoStartGame();
                            ProtoBuf.ProtoReader.NoteObject(created, reader);
                            obj = created;
                        }

                        // Only a non-null string is assigned, so serverTime keeps its current
                        // value otherwise.
                        string serverTime = reader.ReadString();
                        if (serverTime != null)
                        {
                            obj.serverTime = serverTime;
                        }
                        break;
                    }

                default:
                    {
                        if (obj == null)
                        {
                            ProtoSerializableClasses.InProtoStartGame created = new ProtoSerializableClasses.InProtoStartGame();
                            ProtoBuf.ProtoReader.NoteObject(created, reader);
                            obj = created;
                        }

                        reader.SkipField();
                        break;
                    }
            }
        }

        // An empty start-game message becomes an instance whose serverTime keeps its initial
        // value.
        if (obj == null)
        {
            ProtoSerializableClasses.InProtoStartGame created = new ProtoSerializableClasses.InProtoStartGame();
            ProtoBuf.ProtoReader.NoteObject(created, reader);
            obj = created;
        }

        return obj;
    }

    /// <summary>
    /// Writes an InProtoNeedCreatePersonOnMap as personId (field 1), personType (field 2) and
    /// spawnPosition as a nested ProtoVector3 (field 3).
    /// </summary>
    private static void Write(ProtoSerializableClasses.InProtoNeedCreatePersonOnMap obj, ProtoBuf.ProtoWriter writer)
    {
        if (obj.GetType() != typeof(ProtoSerializableClasses.InProtoNeedCreatePersonOnMap))
        {
            ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(ProtoSerializableClasses.InProtoNeedCreatePersonOnMap), obj.GetType());
        }

        int personId = obj.personId;
        if (personId != 0)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, writer);
            ProtoBuf.ProtoWriter.WriteInt32(personId, writer);
        }

        int personType = obj.personType;
        if (personType != 0)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, writer);
            ProtoBuf.ProtoWriter.WriteInt32(personType, writer);
        }

        ProtoSerializableClasses.ProtoVector3 spawnPosition = obj.spawnPosition;
        // A null spawnPosition is omitted. A reader merging into an existing object then keeps the
        // spawn position that object already had.
        if (spawnPosition != null)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.String, writer);
            // The vector is written inside its own sub-item so that its fields are framed as one
            // length-delimited field 3.
            ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(spawnPosition, writer);
            Write(spawnPosition, writer);
            ProtoBuf.ProtoWriter.EndSubItem(token, writer);
        }
    }

    /// <summary>
    /// Reads an InProtoNeedCreatePersonOnMap. The two int fields are assigned directly, and the
    /// vector is merged through the nested reader.
    /// </summary>
    private static ProtoSerializableClasses.InProtoNeedCreatePersonOnMap Read(ProtoSerializableClasses.InProtoNeedCreatePersonOnMap obj, ProtoBuf.ProtoReader reader)
    {
        int num;
        while ((num = reader.ReadFieldHeader()) > 0)
        {
            int value;
            switch (num)
            {
                case 1:
                    if (obj == null)
                    {
                        ProtoSerializableClasses.InProtoNeedCreatePersonOnMap created = new ProtoSerializableClasses.InProtoNeedCreatePersonOnMap();
                        ProtoBuf.ProtoReader.NoteObject(created, reader);
                        obj = created;
                    }

                    value = reader.ReadInt32();
                    obj.personId = value;
                    break;

                case 2:
                    if (obj == null)
                    {
                        ProtoSerializableClasses.InProtoNeedCreatePersonOnMap created = new ProtoSerializableClasses.InProtoNeedCreatePersonOnMap();
                        ProtoBuf.ProtoReader.NoteObject(created, reader);
                        obj = created;
                    }

                    // personType is stored as received, with no mapping or range check here.
                    value = reader.ReadInt32();
                    obj.personType = value;
                    break;

                case 3:
                    {
                        if (obj == null)
                        {
                            ProtoSerializableClasses.InProtoNeedCreatePersonOnMap created = new ProtoSerializableClasses.InProtoNeedCreatePersonOnMap();
                            ProtoBuf.ProtoReader.NoteObject(created, reader);
                            obj = created;
                        }

                        // The existing vector is passed in so that a partial sub-message updates
                        // it instead of replacing it.
                        ProtoSerializableClasses.ProtoVector3 oldSpawnPosition = obj.spawnPosition;
                        // The sub-item bounds keep the nested Read inside the vector's bytes, and
                        // the token must reach EndSubItem.
                        ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(reader);
                        ProtoSerializableClasses.ProtoVector3 spawnPosition = Read(oldSpawnPosition, reader);
                        ProtoBuf.ProtoReader.EndSubItem(token, reader);
                        // A null result from the nested reader leaves the previous spawnPosition
                        // in place.
                        if (spawnPosition != null)
                        {
                            obj.spawnPosition = spawnPosition;
                        }
                        break;
                    }

                default:
                    {
                        if (obj == null)
                        {
                            ProtoSerializableClasses.InProtoNeedCreatePersonOnMap created = new ProtoSerializableClasses.InProtoNeedCreatePersonOnMap();
                            ProtoBuf.ProtoReader.NoteObject(created, reader);
                            obj = created;
                        }

                        reader.SkipField();
                        break;
                    }
            }
        }

        // An empty create message returns an instance whose three members keep their initial
        // values.
        if (obj == null)
        {
            ProtoSerializableClasses.InProtoNeedCreatePersonOnMap created = new ProtoSerializableClasses.InProtoNeedCreatePersonOnMap();
            ProtoBuf.ProtoReader.NoteObject(created, reader);
            obj = created;
        }

        return obj;
    }

    /// <summary>
    /// Writes an InProtoNeedDestroyPersonOnMap with personId as its only field. With personId 0 the
    /// message is empty.
    /// </summary>
    private static void Write(ProtoSerializableClasses.InProtoNeedDestroyPersonOnMap obj, ProtoBuf.ProtoWriter writer)
    {
        if (obj.GetType() != typeof(ProtoSerializableClasses.InProtoNeedDestroyPersonOnMap))
        {
            ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(ProtoSerializableClasses.InProtoNeedDestroyPersonOnMap), obj.GetType());
        }

        int personId = obj.personId;
        if (personId != 0)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, writer);
            ProtoBuf.ProtoWriter.WriteInt32(personId, writer);
        }
    }

    /// <summary>
    /// Reads an InProtoNeedDestroyPersonOnMap. personId is the only field it recognises.
    /// </summary>
    private static ProtoSerializableClasses.InProtoNeedDestroyPersonOnMap Read(ProtoSerializableClasses.InProtoNeedDestroyPersonOnMap obj, ProtoBuf.ProtoReader reader)
    {
        int num;
        while ((num = reader.ReadFieldHeader()) > 0)
        {
            switch (num)
            {
                case 1:
                    {
                        if (obj == null)
                        {
                            ProtoSerializableClasses.InProtoNeedDestroyPersonOnMap created = new ProtoSerializableClasses.InProtoNeedDestroyPersonOnMap();
                            ProtoBuf.ProtoReader.NoteObject(created, reader);
                            obj = created;
                        }

                        // The varint is stored as it is, and a repeated field 1 overwrites the
                        // earlier value.
                        int personId = reader.ReadInt32();
                        obj.personId = personId;
                        break;
                    }

                default:
                    {
                        if (obj == null)
                        {
                            ProtoSerializableClasses.InProtoNeedDestroyPersonOnMap created = new ProtoSerializableClasses.InProtoNeedDestroyPersonOnMap();
                            ProtoBuf.ProtoReader.NoteObject(created, reader);
                            obj = created;
                        }

                        reader.SkipField();
                        break;
                    }
            }
        }

        // With no fields, the result is a new instance whose personId keeps its initial value.
        if (obj == null)
        {
            ProtoSerializableClasses.InProtoNeedDestroyPersonOnMap created = new ProtoSerializableClasses.InProtoNeedDestroyPersonOnMap();
            ProtoBuf.ProtoReader.NoteObject(created, reader);
            obj = created;
        }

        return obj;
    }

    /// <summary>
    /// Writes an InProtoNeedUpdatePositions as repeated field 1, one length-delimited sub-message
    /// for each non-null array element. No count prefix is written and packed encoding is not used.
    /// </summary>
    private static void Write(ProtoSerializableClasses.InProtoNeedUpdatePositions obj, ProtoBuf.ProtoWriter writer)
    {
        if (obj.GetType() != typeof(ProtoSerializableClasses.InProtoNeedUpdatePositions))
        {
            ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(ProtoSerializableClasses.InProtoNeedUpdatePositions), obj.GetType());
        }

        ProtoSerializableClasses.ProtoPersonPosition[] personPositionList = obj.personPositionList;
        // A null array and an empty array both write nothing, so the two cannot be told apart on
        // the wire.
        if (personPositionList != null)
        {
            ProtoSerializableClasses.ProtoPersonPosition[] array = personPositionList;
            // Elements are written in index order.
            for (int i = 0; i < array.Length; i++)
            {
                ProtoSerializableClasses.ProtoPersonPosition childField = array[i];
                // Null elements are skipped without a placeholder. An array of three with a null
                // in the middle produces two field-1 entries, and the third element becomes the
                // second on the wire.
                if (childField != null)
                {
                    ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
                    // Each element gets its own StartSubItem and EndSubItem pair, so each becomes
                    // a separately length-prefixed message under the same field number.
                    ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(childField, writer);
                    Write(childField, writer);
                    ProtoBuf.ProtoWriter.EndSubItem(token, writer);
                }
            }
        }
    }
}
