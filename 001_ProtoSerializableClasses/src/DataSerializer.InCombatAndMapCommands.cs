using System;

sealed public partial class DataSerializer : ProtoBuf.Meta.TypeModel
{
    /// <summary>
    /// Reads one InProtoSetAimOfPersecution. A non-null a has the decoded fields merged into it,
    /// and fields missing from the stream keep their current values. A null a gets an instance
    /// created on the first field header. The result is never null.
    /// </summary>
    private static ProtoSerializableClasses.InProtoSetAimOfPersecution Read(ProtoSerializableClasses.InProtoSetAimOfPersecution a, ProtoBuf.ProtoReader b)
    {
        int c;
        // ReadFieldHeader returns 0 at the end of the message or the current sub-item. That is the
        // only way this loop ends, so each field branch must consume its whole value.
        while ((c = b.ReadFieldHeader()) > 0)
        {
            int d;
            switch (c)
            {
                case 1:
                    // The instance is created only once a field arrives. Every branch repeats this
                    // check because any field number may come first on the wire.
                    if (a == null)
                    {
                        ProtoSerializableClasses.InProtoSetAimOfPersecution _temp = new ProtoSerializableClasses.InProtoSetAimOfPersecution();
                        // The new object is registered with the reader before any field is
                        // assigned. Keep this call ahead of the assignments in every branch.
                        ProtoBuf.ProtoReader.NoteObject(_temp, b);
                        a = _temp;
                    }

                    // If field 1 appears twice, the later value overwrites the earlier one.
                    d = b.ReadInt32();
                    a.personId = d;
                    break;

                case 2:
                    if (a == null)
                    {
                        ProtoSerializableClasses.InProtoSetAimOfPersecution _temp = new ProtoSerializableClasses.InProtoSetAimOfPersecution();
                        ProtoBuf.ProtoReader.NoteObject(_temp, b);
                        a = _temp;
                    }

                    d = b.ReadInt32();
                    a.targetId = d;
                    break;

                // Field numbers other than 1 and 2 are skipped, not rejected. A sender with extra
                // fields can still be read here.
                default:
                    if (a == null)
                    {
                        ProtoSerializableClasses.InProtoSetAimOfPersecution _temp = new ProtoSerializableClasses.InProtoSetAimOfPersecution();
                        ProtoBuf.ProtoReader.NoteObject(_temp, b);
                        a = _temp;
                    }

                    b.SkipField();
                    break;
            }
        }

        // An empty message, with no fields at all, still yields a fresh instance holding default
        // values. Callers never see null from this method.
        if (a == null)
        {
            ProtoSerializableClasses.InProtoSetAimOfPersecution _temp = new ProtoSerializableClasses.InProtoSetAimOfPersecution();
            ProtoBuf.ProtoReader.NoteObject(_temp, b);
            a = _temp;
        }

        return a;
    }

    /// <summary>
    /// Writes InProtoSetMoveTo. A null destination produces an empty message, and its reader then
    /// leaves destination untouched.
    /// </summary>
    private static void Write(ProtoSerializableClasses.InProtoSetMoveTo a, ProtoBuf.ProtoWriter b)
    {
        // The write layout covers this exact type only. A derived instance throws here instead of
        // being written without its extra members.
        if (((object)a).GetType() != typeof(ProtoSerializableClasses.InProtoSetMoveTo))
        {
            ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(ProtoSerializableClasses.InProtoSetMoveTo), ((object)a).GetType());
        }

        ProtoSerializableClasses.ProtoPersonPosition c = a.destination;
        if (c != null)
        {
            // WireType.String marks a length-delimited value, which is how nested messages are
            // framed. The reader's field 1 branch expects this same wire type.
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, b);
            // The token from StartSubItem must be handed to the matching EndSubItem. The length
            // prefix around the nested message is completed only there.
            ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(c, b);
            Write(c, b);
            ProtoBuf.ProtoWriter.EndSubItem(token, b);
        }
    }

    private static ProtoSerializableClasses.InProtoSetMoveTo Read(ProtoSerializableClasses.InProtoSetMoveTo a, ProtoBuf.ProtoReader b)
    {
        int num;
        while ((num = b.ReadFieldHeader()) > 0)
        {
            switch (num)
            {
                case 1:
                    {
                        if (a == null)
                        {
                            ProtoSerializableClasses.InProtoSetMoveTo _temp = new ProtoSerializableClasses.InProtoSetMoveTo();
                            ProtoBuf.ProtoReader.NoteObject(_temp, b);
                            a = _temp;
                        }

                        // The existing destination is passed to the nested Read, so the decoded
                        // position fields merge into that object. If field 1 repeats, the second
                        // occurrence merges into the first instead of replacing it.
                        ProtoSerializableClasses.ProtoPersonPosition _sub_key = a.destination;
                        ProtoBuf.SubItemToken _sub_token = ProtoBuf.ProtoReader.StartSubItem(b);
                        ProtoSerializableClasses.ProtoPersonPosition c = Read(_sub_key, b);
                        ProtoBuf.ProtoReader.EndSubItem(_sub_token, b);
                        // A null result leaves the current destination in place.
                        if (c != null)
                        {
                            a.destination = c;
                        }
                        break;
                    }

                default:
                    {
                        if (a == null)
                        {
                            ProtoSerializableClasses.InProtoSetMoveTo _temp = new ProtoSerializableClasses.InProtoSetMoveTo();
                            ProtoBuf.ProtoReader.NoteObject(_temp, b);
                            a = _temp;
                        }

                        b.SkipField();
                        break;
                    }
            }
        }

        if (a == null)
        {
            ProtoSerializableClasses.InProtoSetMoveTo _temp = new ProtoSerializableClasses.InProtoSetMoveTo();
            ProtoBuf.ProtoReader.NoteObject(_temp, b);
            a = _temp;
        }

        return a;
    }

    /// <summary>
    /// Writes InProtoAttackResult. Each member is written only when it differs from its default, so
    /// a zero personId or a null message or color produces no bytes.
    /// </summary>
    private static void Write(ProtoSerializableClasses.InProtoAttackResult a, ProtoBuf.ProtoWriter b)
    {
        if (((object)a).GetType() != typeof(ProtoSerializableClasses.InProtoAttackResult))
        {
            ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(ProtoSerializableClasses.InProtoAttackResult), ((object)a).GetType());
        }

        int num = a.personId;
        // A zero personId is not written, and the reader then leaves personId at whatever the
        // instance already holds. A zero survives the round trip only if the field's default is 0.
        if (num != 0)
        {
            // Int32 values go out as varints. For example, 5 takes 1 byte and 300 takes 2 bytes. A
            // negative value such as -1 is sign-extended and takes 10 bytes.
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, b);
            ProtoBuf.ProtoWriter.WriteInt32(num, b);
        }

        string c2 = a.message;
        // Only null is omitted. An empty string is still written, as a header followed by a zero
        // length.
        if (c2 != null)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, b);
            ProtoBuf.ProtoWriter.WriteString(c2, b);
        }

        ProtoSerializableClasses.ProtoColor c = a.color;

        if (c != null)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.String, b);
            ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(c, b);
            Write(c, b);
            ProtoBuf.ProtoWriter.EndSubItem(token, b);
        }
    }

    private static ProtoSerializableClasses.InProtoAttackResult Read(ProtoSerializableClasses.InProtoAttackResult a, ProtoBuf.ProtoReader b)
    {
        int num;
        while ((num = b.ReadFieldHeader()) > 0)
        {
            switch (num)
            {
                case 1:
                    {
                        if (a == null)
                        {
                            ProtoSerializableClasses.InProtoAttackResult _temp = new ProtoSerializableClasses.InProtoAttackResult();
                            ProtoBuf.ProtoReader.NoteObject(_temp, b);
                            a = _temp;
                        }

                        int c = b.ReadInt32();
                        a.personId = c;
                        break;
                    }

                case 2:
                    {
                        if (a == null)
                        {
                            ProtoSerializableClasses.InProtoAttackResult _temp = new ProtoSerializableClasses.InProtoAttackResult();
                            ProtoBuf.ProtoReader.NoteObject(_temp, b);
                            a = _temp;
                        }

                        string c = b.ReadString();
                        // A null from ReadString keeps the previous message value.
                        if (c != null)
                        {
                            a.message = c;
                        }
                        break;
                    }

                case 3:
                    {
                        if (a == null)
                        {
                            ProtoSerializableClasses.InProtoAttackResult _temp = new ProtoSerializableClasses.InProtoAttackResult();
                            ProtoBuf.ProtoReader.NoteObject(_temp, b);
                            a = _temp;
                        }

                        // The existing color is the merge target for the nested read, the same way
                        // destination is handled above.
                        ProtoSerializableClasses.ProtoColor _sub_key = a.color;
                        ProtoBuf.SubItemToken _sub_token = ProtoBuf.ProtoReader.StartSubItem(b);
                        ProtoSerializableClasses.ProtoColor c = Read(_sub_key, b);
                        ProtoBuf.ProtoReader.EndSubItem(_sub_token, b);
                        if (c != null)
                        {
                            a.color = c;
                        }
                        break;
                    }

                default:
                    {
                        if (a == null)
                        {
                            ProtoSerializableClasses.InProtoAttackResult _temp = new ProtoSerializableClasses.InProtoAttackResult();
                            ProtoBuf.ProtoReader.NoteObject(_temp, b);
                            a = _temp;
                        }

                        b.SkipField();
                        break;
                    }
            }
        }

        if (a == null)
        {
            ProtoSerializableClasses.InProtoAttackResult _temp = new ProtoSerializableClasses.InProtoAttackResult();
            ProtoBuf.ProtoReader.NoteObject(_temp, b);
            a = _temp;
        }

        return a;
    }

    /// <summary>
    /// Writes InProtoSetDamage. All four fields follow the same rule: a default value is left out
    /// and the reader keeps its prior value.
    /// </summary>
    private static void Write(ProtoSerializableClasses.InProtoSetDamage a, ProtoBuf.ProtoWriter b)
    {
        if (((object)a).GetType() != typeof(ProtoSerializableClasses.InProtoSetDamage))
        {
            ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(ProtoSerializableClasses.InProtoSetDamage), ((object)a).GetType());
        }

        int c = a.aggressorId;
        if (c != 0)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, b);
            ProtoBuf.ProtoWriter.WriteInt32(c, b);
        }

        int j = a.targetId;
        if (j != 0)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, b);
            ProtoBuf.ProtoWriter.WriteInt32(j, b);
        }

        // damageType goes out as a plain Int32. Any meaning attached to its values lives outside
        // this serializer.
        int f = a.damageType;
        if (f != 0)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.Variant, b);
            ProtoBuf.ProtoWriter.WriteInt32(f, b);
        }

        float d = a.amount;
        // Negative zero equals 0, so -0.0f is omitted like 0.0f and reads back as the default. NaN
        // is not equal to 0, so it is written.
        if (d != 0)
        {
            // Fixed32 means the float always takes 4 bytes after the header, whatever its value.
            // The field 4 branch in the reader must read it with ReadSingle to match.
            ProtoBuf.ProtoWriter.WriteFieldHeader(4, ProtoBuf.WireType.Fixed32, b);
            ProtoBuf.ProtoWriter.WriteSingle(d, b);
        }
    }

    private static ProtoSerializableClasses.InProtoSetDamage Read(ProtoSerializableClasses.InProtoSetDamage a, ProtoBuf.ProtoReader b)
    {
        int num;
        while ((num = b.ReadFieldHeader()) > 0)
        {
            int c;
            switch (num)
            {
                case 1:
                    if (a == null)
                    {
                        ProtoSerializableClasses.InProtoSetDamage _temp = new ProtoSerializableClasses.InProtoSetDamage();
                        ProtoBuf.ProtoReader.NoteObject(_temp, b);
                        a = _temp;
                    }

                    c = b.ReadInt32();
                    a.aggressorId = c;
                    break;

                case 2:
                    if (a == null)
                    {
                        ProtoSerializableClasses.InProtoSetDamage _temp = new ProtoSerializableClasses.InProtoSetDamage();
                        ProtoBuf.ProtoReader.NoteObject(_temp, b);
                        a = _temp;
                    }

                    c = b.ReadInt32();
                    a.targetId = c;
                    break;

                case 3:
                    if (a == null)
                    {
                        ProtoSerializableClasses.InProtoSetDamage _temp = new ProtoSerializableClasses.InProtoSetDamage();
                        ProtoBuf.ProtoReader.NoteObject(_temp, b);
                        a = _temp;
                    }

                    c = b.ReadInt32();
                    a.damageType = c;
                    break;

                case 4:
                    if (a == null)
                    {
                        ProtoSerializableClasses.InProtoSetDamage _temp = new ProtoSerializableClasses.InProtoSetDamage();
                        ProtoBuf.ProtoReader.NoteObject(_temp, b);
                        a = _temp;
                    }

                    // ReadSingle must match the Fixed32 wire type used by the writer for field 4.
                    float d = b.ReadSingle();
                    a.amount = d;
                    break;

                default:
                    if (a == null)
                    {
                        ProtoSerializableClasses.InProtoSetDamage _temp = new ProtoSerializableClasses.InProtoSetDamage();
                        ProtoBuf.ProtoReader.NoteObject(_temp, b);
                        a = _temp;
                    }

                    b.SkipField();
                    break;
            }
        }

        if (a == null)
        {
            ProtoSerializableClasses.InProtoSetDamage _temp = new ProtoSerializableClasses.InProtoSetDamage();
            ProtoBuf.ProtoReader.NoteObject(_temp, b);
            a = _temp;
        }

        return a;
    }

    /// <summary>
    /// Writes InProtoPlayAttackAnimation. Field 1 is personId and field 2 is attackType. These
    /// numbers are the wire contract with the other side, so renumbering breaks interoperability.
    /// </summary>
    private static void Write(ProtoSerializableClasses.InProtoPlayAttackAnimation a, ProtoBuf.ProtoWriter b)
    {
        if (((object)a).GetType() != typeof(ProtoSerializableClasses.InProtoPlayAttackAnimation))
        {
            ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(ProtoSerializableClasses.InProtoPlayAttackAnimation), ((object)a).GetType());
        }

        int c = a.personId;
        if (c != 0)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, b);
            ProtoBuf.ProtoWriter.WriteInt32(c, b);
        }

        int j = a.attackType;
        if (j != 0)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, b);
            ProtoBuf.ProtoWriter.WriteInt32(j, b);
        }
    }

    private static ProtoSerializableClasses.InProtoPlayAttackAnimation Read(ProtoSerializableClasses.InProtoPlayAttackAnimation a, ProtoBuf.ProtoReader b)
    {
        int num;
        while ((num = b.ReadFieldHeader()) > 0)
        {
            int c;
            switch (num)
            {
                case 1:
                    if (a == null)
                    {
                        ProtoSerializableClasses.InProtoPlayAttackAnimation _temp = new ProtoSerializableClasses.InProtoPlayAttackAnimation();
                        ProtoBuf.ProtoReader.NoteObject(_temp, b);
                        a = _temp;
                    }

                    c = b.ReadInt32();
                    a.personId = c;
                    break;

                case 2:
                    if (a == null)
                    {
                        ProtoSerializableClasses.InProtoPlayAttackAnimation _temp = new ProtoSerializableClasses.InProtoPlayAttackAnimation();
                        ProtoBuf.ProtoReader.NoteObject(_temp, b);
                        a = _temp;
                    }

                    c = b.ReadInt32();
                    a.attackType = c;
                    break;

                default:
                    if (a == null)
                    {
                        ProtoSerializableClasses.InProtoPlayAttackAnimation _temp = new ProtoSerializableClasses.InProtoPlayAttackAnimation();
                        ProtoBuf.ProtoReader.NoteObject(_temp, b);
                        a = _temp;
                    }

                    b.SkipField();
                    break;
            }
        }

        if (a == null)
        {
            ProtoSerializableClasses.InProtoPlayAttackAnimation _temp = new ProtoSerializableClasses.InProtoPlayAttackAnimation();
            ProtoBuf.ProtoReader.NoteObject(_temp, b);
            a = _temp;
        }

        return a;
    }

    /// <summary>
    /// InProtoApplyHeroAbility uses the same field layout as the attack animation message. The two
    /// are told apart only by their types, not by their bytes.
    /// </summary>
    private static void Write(ProtoSerializableClasses.InProtoApplyHeroAbility a, ProtoBuf.ProtoWriter b)
    {
        if (((object)a).GetType() != typeof(ProtoSerializableClasses.InProtoApplyHeroAbility))
        {
            ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(ProtoSerializableClasses.InProtoApplyHeroAbility), ((object)a).GetType());
        }

        int c = a.personId;
        if (c != 0)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, b);
            ProtoBuf.ProtoWriter.WriteInt32(c, b);
        }

        int j = a.attackType;
        if (j != 0)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, b);
            ProtoBuf.ProtoWriter.WriteInt32(j, b);
        }
    }

    private static ProtoSerializableClasses.InProtoApplyHeroAbility Read(ProtoSerializableClasses.InProtoApplyHeroAbility a, ProtoBuf.ProtoReader b)
    {
        int num;
        while ((num = b.ReadFieldHeader()) > 0)
        {
            int c;
            switch (num)
            {
                case 1:
                    if (a == null)
                    {
                        ProtoSerializableClasses.InProtoApplyHeroAbility _temp = new ProtoSerializableClasses.InProtoApplyHeroAbility();
                        ProtoBuf.ProtoReader.NoteObject(_temp, b);
                        a = _temp;
                    }

                    c = b.ReadInt32();
                    a.personId = c;
                    break;

                case 2:
                    if (a == null)
                    {
                        ProtoSerializableClasses.InProtoApplyHeroAbility _temp = new ProtoSerializableClasses.InProtoApplyHeroAbility();
                        ProtoBuf.ProtoReader.NoteObject(_temp, b);
                        a = _temp;
                    }

                    c = b.ReadInt32();
                    a.attackType = c;
                    break;

                default:
                    if (a == null)
                    {
                        ProtoSerializableClasses.InProtoApplyHeroAbility _temp = new ProtoSerializableClasses.InProtoApplyHeroAbility();
                        ProtoBuf.ProtoReader.NoteObject(_temp, b);
                        a = _temp;
                    }

                    b.SkipField();
                    break;
            }
        }

        if (a == null)
        {
            ProtoSerializableClasses.InProtoApplyHeroAbility _temp = new ProtoSerializableClasses.InProtoApplyHeroAbility();
            ProtoBuf.ProtoReader.NoteObject(_temp, b);
            a = _temp;
        }

        return a;
    }

    /// <summary>
    /// InProtoAddEffect and InProtoRemoveEffect share the same layout: personId in field 1 and
    /// effectId in field 2. An effectId of 0 is never sent.
    /// </summary>
    private static void Write(ProtoSerializableClasses.InProtoAddEffect a, ProtoBuf.ProtoWriter b)
    {
        if (((object)a).GetType() != typeof(ProtoSerializableClasses.InProtoAddEffect))
        {
            ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(ProtoSerializableClasses.InProtoAddEffect), ((object)a).GetType());
        }

        int c = a.personId;
        if (c != 0)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, b);
            ProtoBuf.ProtoWriter.WriteInt32(c, b);
        }

        int k = a.effectId;
        if (k != 0)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, b);
            ProtoBuf.ProtoWriter.WriteInt32(k, b);
        }
    }

    private static ProtoSerializableClasses.InProtoAddEffect Read(ProtoSerializableClasses.InProtoAddEffect a, ProtoBuf.ProtoReader b)
    {
        int num;
        while ((num = b.ReadFieldHeader()) > 0)
        {
            int c;
            switch (num)
            {
                case 1:
                    if (a == null)
                    {
                        ProtoSerializableClasses.InProtoAddEffect _temp = new ProtoSerializableClasses.InProtoAddEffect();
                        ProtoBuf.ProtoReader.NoteObject(_temp, b);
                        a = _temp;
                    }

                    c = b.ReadInt32();
                    a.personId = c;
                    break;

                case 2:
                    if (a == null)
                    {
                        ProtoSerializableClasses.InProtoAddEffect _temp = new ProtoSerializableClasses.InProtoAddEffect();
                        ProtoBuf.ProtoReader.NoteObject(_temp, b);
                        a = _temp;
                    }

                    c = b.ReadInt32();
                    a.effectId = c;
                    break;

                default:
                    if (a == null)
                    {
                        ProtoSerializableClasses.InProtoAddEffect _temp = new ProtoSerializableClasses.InProtoAddEffect();
                        ProtoBuf.ProtoReader.NoteObject(_temp, b);
                        a = _temp;
                    }

                    b.SkipField();
                    break;
            }
        }

        if (a == null)
        {
            ProtoSerializableClasses.InProtoAddEffect _temp = new ProtoSerializableClasses.InProtoAddEffect();
            ProtoBuf.ProtoReader.NoteObject(_temp, b);
            a = _temp;
        }

        return a;
    }

    private static void Write(ProtoSerializableClasses.InProtoRemoveEffect a, ProtoBuf.ProtoWriter b)
    {
        if (((object)a).GetType() != typeof(ProtoSerializableClasses.InProtoRemoveEffect))
        {
            ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(ProtoSerializableClasses.InProtoRemoveEffect), ((object)a).GetType());
        }

        int c = a.personId;
        if (c != 0)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, b);
            ProtoBuf.ProtoWriter.WriteInt32(c, b);
        }

        int k = a.effectId;
        if (k != 0)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, b);
            ProtoBuf.ProtoWriter.WriteInt32(k, b);
        }
    }

    private static ProtoSerializableClasses.InProtoRemoveEffect Read(ProtoSerializableClasses.InProtoRemoveEffect a, ProtoBuf.ProtoReader b)
    {
        int num;
        while ((num = b.ReadFieldHeader()) > 0)
        {
            int c;
            switch (num)
            {
                case 1:
                    if (a == null)
                    {
                        ProtoSerializableClasses.InProtoRemoveEffect _temp = new ProtoSerializableClasses.InProtoRemoveEffect();
                        ProtoBuf.ProtoReader.NoteObject(_temp, b);
                        a = _temp;
                    }

                    c = b.ReadInt32();
                    a.personId = c;
                    break;

                case 2:
                    if (a == null)
                    {
                        ProtoSerializableClasses.InProtoRemoveEffect _temp = new ProtoSerializableClasses.InProtoRemoveEffect();
                        ProtoBuf.ProtoReader.NoteObject(_temp, b);
                        a = _temp;
                    }

                    c = b.ReadInt32();
                    a.effectId = c;
                    break;

                default:
                    if (a == null)
                    {
                        ProtoSerializableClasses.InProtoRemoveEffect _temp = new ProtoSerializableClasses.InProtoRemoveEffect();
                        ProtoBuf.ProtoReader.NoteObject(_temp, b);
                        a = _temp;
                    }

                    b.SkipField();
                    break;
            }
        }

        if (a == null)
        {
            ProtoSerializableClasses.InProtoRemoveEffect _temp = new ProtoSerializableClasses.InProtoRemoveEffect();
            ProtoBuf.ProtoReader.NoteObject(_temp, b);
            a = _temp;
        }

        return a;
    }

    /// <summary>
    /// Writes InProtoStartGame. serverTime is carried as an opaque string, and this code applies no
    /// parsing or format check to it.
    /// </summary>
    private static void Write(ProtoSerializableClasses.InProtoStartGame a, ProtoBuf.ProtoWriter b)
    {
        if (((object)a).GetType() != typeof(ProtoSerializableClasses.InProtoStartGame))
        {
            ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(ProtoSerializableClasses.InProtoStartGame), ((object)a).GetType());
        }

        string c = a.serverTime;

        if (c != null)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, b);
            ProtoBuf.ProtoWriter.WriteString(c, b);
        }
    }

    private static ProtoSerializableClasses.InProtoStartGame Read(ProtoSerializableClasses.InProtoStartGame a, ProtoBuf.ProtoReader b)
    {
        int num;
        while ((num = b.ReadFieldHeader()) > 0)
        {
            switch (num)
            {
                case 1:
                    {
                        if (a == null)
                        {
                            ProtoSerializableClasses.InProtoStartGame _temp = new ProtoSerializableClasses.InProtoStartGame();
                            ProtoBuf.ProtoReader.NoteObject(_temp, b);
                            a = _temp;
                        }

                        // Whatever text arrives is stored as is. A null result keeps the previous
                        // value.
                        string c = b.ReadString();
                        if (c != null)
                        {
                            a.serverTime = c;
                        }
                        break;
                    }

                default:
                    {
                        if (a == null)
                        {
                            ProtoSerializableClasses.InProtoStartGame _temp = new ProtoSerializableClasses.InProtoStartGame();
                            ProtoBuf.ProtoReader.NoteObject(_temp, b);
                            a = _temp;
                        }

                        b.SkipField();
                        break;
                    }
            }
        }

        if (a == null)
        {
            ProtoSerializableClasses.InProtoStartGame _temp = new ProtoSerializableClasses.InProtoStartGame();
            ProtoBuf.ProtoReader.NoteObject(_temp, b);
            a = _temp;
        }

        return a;
    }

    /// <summary>
    /// Writes InProtoNeedCreatePersonOnMap. A null spawnPosition omits field 3, and the reader then
    /// keeps its existing spawnPosition.
    /// </summary>
    private static void Write(ProtoSerializableClasses.InProtoNeedCreatePersonOnMap a, ProtoBuf.ProtoWriter b)
    {
        if (((object)a).GetType() != typeof(ProtoSerializableClasses.InProtoNeedCreatePersonOnMap))
        {
            ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(ProtoSerializableClasses.InProtoNeedCreatePersonOnMap), ((object)a).GetType());
        }

        int j = a.personId;
        if (j != 0)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, b);
            ProtoBuf.ProtoWriter.WriteInt32(j, b);
        }

        int k = a.personType;
        if (k != 0)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, b);
            ProtoBuf.ProtoWriter.WriteInt32(k, b);
        }

        ProtoSerializableClasses.ProtoVector3 c = a.spawnPosition;
        if (c != null)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.String, b);
            ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(c, b);
            Write(c, b);
            ProtoBuf.ProtoWriter.EndSubItem(token, b);
        }
    }

    private static ProtoSerializableClasses.InProtoNeedCreatePersonOnMap Read(ProtoSerializableClasses.InProtoNeedCreatePersonOnMap a, ProtoBuf.ProtoReader b)
    {
        int num;
        while ((num = b.ReadFieldHeader()) > 0)
        {
            int c;
            switch (num)
            {
                case 1:
                    if (a == null)
                    {
                        ProtoSerializableClasses.InProtoNeedCreatePersonOnMap _temp = new ProtoSerializableClasses.InProtoNeedCreatePersonOnMap();
                        ProtoBuf.ProtoReader.NoteObject(_temp, b);
                        a = _temp;
                    }

                    c = b.ReadInt32();
                    a.personId = c;
                    break;

                case 2:
                    if (a == null)
                    {
                        ProtoSerializableClasses.InProtoNeedCreatePersonOnMap _temp = new ProtoSerializableClasses.InProtoNeedCreatePersonOnMap();
                        ProtoBuf.ProtoReader.NoteObject(_temp, b);
                        a = _temp;
                    }

                    c = b.ReadInt32();
                    a.personType = c;
                    break;

                case 3:
                    {
                        if (a == null)
                        {
                            ProtoSerializableClasses.InProtoNeedCreatePersonOnMap _temp = new ProtoSerializableClasses.InProtoNeedCreatePersonOnMap();
                            ProtoBuf.ProtoReader.NoteObject(_temp, b);
                            a = _temp;
                        }

                        ProtoSerializableClasses.ProtoVector3 _sub_key = a.spawnPosition;
                        ProtoBuf.SubItemToken _sub_token = ProtoBuf.ProtoReader.StartSubItem(b);
                        // The current spawnPosition is the merge target. Vector components absent
                        // from the stream keep their existing values.
                        ProtoSerializableClasses.ProtoVector3 c2 = Read(_sub_key, b);
                        ProtoBuf.ProtoReader.EndSubItem(_sub_token, b);
                        if (c2 != null)
                        {
                            a.spawnPosition = c2;
                        }
                        break;
                    }

                default:
                    {
                        if (a == null)
                        {
                            ProtoSerializableClasses.InProtoNeedCreatePersonOnMap _temp = new ProtoSerializableClasses.InProtoNeedCreatePersonOnMap();
                            ProtoBuf.ProtoReader.NoteObject(_temp, b);
                            a = _temp;
                        }

                        b.SkipField();
                        break;
                    }
            }
        }

        if (a == null)
        {
            ProtoSerializableClasses.InProtoNeedCreatePersonOnMap _temp = new ProtoSerializableClasses.InProtoNeedCreatePersonOnMap();
            ProtoBuf.ProtoReader.NoteObject(_temp, b);
            a = _temp;
        }

        return a;
    }

    /// <summary>
    /// Writes InProtoNeedDestroyPersonOnMap. A personId of 0 produces an empty message, which the
    /// reader turns into a default instance.
    /// </summary>
    private static void Write(ProtoSerializableClasses.InProtoNeedDestroyPersonOnMap a, ProtoBuf.ProtoWriter b)
    {
        if (((object)a).GetType() != typeof(ProtoSerializableClasses.InProtoNeedDestroyPersonOnMap))
        {
            ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(ProtoSerializableClasses.InProtoNeedDestroyPersonOnMap), ((object)a).GetType());
        }

        int c = a.personId;
        if (c != 0)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, b);
            ProtoBuf.ProtoWriter.WriteInt32(c, b);
        }
    }

    private static ProtoSerializableClasses.InProtoNeedDestroyPersonOnMap Read(ProtoSerializableClasses.InProtoNeedDestroyPersonOnMap a, ProtoBuf.ProtoReader b)
    {
        int num;
        while ((num = b.ReadFieldHeader()) > 0)
        {
            switch (num)
            {
                case 1:
                    {
                        if (a == null)
                        {
                            ProtoSerializableClasses.InProtoNeedDestroyPersonOnMap _temp = new ProtoSerializableClasses.InProtoNeedDestroyPersonOnMap();
                            ProtoBuf.ProtoReader.NoteObject(_temp, b);
                            a = _temp;
                        }

                        int c = b.ReadInt32();
                        a.personId = c;
                        break;
                    }

                default:
                    {
                        if (a == null)
                        {
                            ProtoSerializableClasses.InProtoNeedDestroyPersonOnMap _temp = new ProtoSerializableClasses.InProtoNeedDestroyPersonOnMap();
                            ProtoBuf.ProtoReader.NoteObject(_temp, b);
                            a = _temp;
                        }

                        b.SkipField();
                        break;
                    }
            }
        }

        if (a == null)
        {
            ProtoSerializableClasses.InProtoNeedDestroyPersonOnMap _temp = new ProtoSerializableClasses.InProtoNeedDestroyPersonOnMap();
            ProtoBuf.ProtoReader.NoteObject(_temp, b);
            a = _temp;
        }

        return a;
    }

    /// <summary>
    /// Writes InProtoNeedUpdatePositions. A null array writes nothing, and so does an array of zero
    /// length.
    /// </summary>
    private static void Write(ProtoSerializableClasses.InProtoNeedUpdatePositions a, ProtoBuf.ProtoWriter b)
    {
        if (((object)a).GetType() != typeof(ProtoSerializableClasses.InProtoNeedUpdatePositions))
        {
            ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(ProtoSerializableClasses.InProtoNeedUpdatePositions), ((object)a).GetType());
        }

        ProtoSerializableClasses.ProtoPersonPosition[] c = a.personPositionList;
        if (c != null)
        {
            ProtoSerializableClasses.ProtoPersonPosition[] array = c;
            // The order of the entries on the wire follows the array order.
            for (int i = 0; i < array.Length; i++)
            {
                ProtoSerializableClasses.ProtoPersonPosition childField = array[i];
                // Null entries are skipped. For example, an array of 3 with a null in the middle
                // is sent as 2 entries, so the positions that follow shift down by one index on
                // the receiving side.
                if (childField != null)
                {
                    // Each entry is written as its own occurrence of field 1 rather than as one
                    // packed block. A reader collects the entries by repetition of field 1.
                    ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, b);
                    ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(childField, b);
                    Write(childField, b);
                    ProtoBuf.ProtoWriter.EndSubItem(token, b);
                }
            }
        }
    }
}
