/*
 * Reads and writes protobuf wire data as static Write/Read overload pairs on DataSerializer. The
 * types covered are a transform, three collider shapes, a name-with-arguments pair, a person's
 * position and a user profile; only a Read appears here for the transform. Each Write checks the
 * runtime type, then emits its fields in ascending field-number order and leaves out false, zero
 * and null values. Nested ProtoVector3 values go into length-prefixed sub-items through the
 * matching @Write overload. Each Read loops over field headers until ReadFieldHeader returns 0,
 * dispatches on the number, and merges into the passed instance or a newly created one, skipping
 * unknown fields. The collider readers never create an instance, so their callers must supply one.
 */
using System;
using ProtoBuf.Meta;
public sealed partial class DataSerializer : TypeModel
{
    /// <summary>
    /// Fills value, or a new ProtoTransform when value is null, from six nested-message fields: 1
    /// position, 2 localPosition, 3 rotation, 4 localRotation, 5 localScale and 6 localEulerAngles.
    /// The instance is created at the first header of any number, including an unknown one, or
    /// after the loop if the payload had no fields, so the method never returns null.
    /// </summary>
    private static global::ProtoSerializableClasses.ProtoTransform Read(global::ProtoSerializableClasses.ProtoTransform value, global::ProtoBuf.ProtoReader source)
    {
        int num;
        // ReadFieldHeader yields the next field number, or 0 once the current message or sub-item
        // is used up. When this method runs inside a parent's StartSubItem, that bound stops the
        // loop at the end of the nested bytes, so the loop does not read on into the parent's
        // fields.
        while ((num = source.ReadFieldHeader()) > 0)
        {
            global::ProtoBuf.SubItemToken token;
            global::ProtoSerializableClasses.ProtoVector3 vec;
            switch (num)
            {
                case 1:
                    {
                        // Creating and registering on first use, the same in every case, means a
                        // caller passing null still gets one object for all fields. NoteObject
                        // records the new object with the reader straight after construction,
                        // before any of its fields are filled.
                        if (value == null) { value = new global::ProtoSerializableClasses.ProtoTransform(); global::ProtoBuf.ProtoReader.NoteObject(value, source); }
                        // The current position is handed to Read so a nested message merges into
                        // it rather than replacing it. StartSubItem confines reading to the
                        // length-prefixed bytes and EndSubItem returns to this message. Only a
                        // non-null result is stored, so an existing vector is never cleared. If
                        // field 1 arrives twice, the second payload merges into the vector built
                        // from the first.
                        global::ProtoSerializableClasses.ProtoVector3 tmp = value.position; token = global::ProtoBuf.ProtoReader.StartSubItem(source); global::ProtoSerializableClasses.ProtoVector3 read = @Read(tmp, source); global::ProtoBuf.ProtoReader.EndSubItem(token, source); vec = read; if (vec != null) { value.position = vec; };
                        continue;
                    }
                case 2:
                    {
                        if (value == null) { value = new global::ProtoSerializableClasses.ProtoTransform(); global::ProtoBuf.ProtoReader.NoteObject(value, source); }
                        // Same steps as position, for field 2. Each of the five vector fields
                        // keeps its own object, so a vector that position already holds is not
                        // shared with or overwritten by localPosition.
                        global::ProtoSerializableClasses.ProtoVector3 tmp = value.localPosition; token = global::ProtoBuf.ProtoReader.StartSubItem(source); global::ProtoSerializableClasses.ProtoVector3 read = @Read(tmp, source); global::ProtoBuf.ProtoReader.EndSubItem(token, source); vec = read; if (vec != null) { value.localPosition = vec; };
                        continue;
                    }
                case 3:
                    {
                        if (value == null) { value = new global::ProtoSerializableClasses.ProtoTransform(); global::ProtoBuf.ProtoReader.NoteObject(value, source); }
                        // Overload resolution on the type of tmp picks the ProtoQuaternion reader
                        // here. The merge, bounds and non-null rule are the same as for the vector
                        // fields.
                        global::ProtoSerializableClasses.ProtoQuaternion tmp = value.rotation; token = global::ProtoBuf.ProtoReader.StartSubItem(source); global::ProtoSerializableClasses.ProtoQuaternion read2 = @Read(tmp, source); global::ProtoBuf.ProtoReader.EndSubItem(token, source); global::ProtoSerializableClasses.ProtoQuaternion quat = read2; if (quat != null) { value.rotation = quat; };
                        continue;
                    }
                case 4:
                    {
                        if (value == null) { value = new global::ProtoSerializableClasses.ProtoTransform(); global::ProtoBuf.ProtoReader.NoteObject(value, source); }
                        global::ProtoSerializableClasses.ProtoQuaternion tmp = value.localRotation; token = global::ProtoBuf.ProtoReader.StartSubItem(source); global::ProtoSerializableClasses.ProtoQuaternion read2 = @Read(tmp, source); global::ProtoBuf.ProtoReader.EndSubItem(token, source); global::ProtoSerializableClasses.ProtoQuaternion quat = read2; if (quat != null) { value.localRotation = quat; };
                        continue;
                    }
                case 5:
                    {
                        if (value == null) { value = new global::ProtoSerializableClasses.ProtoTransform(); global::ProtoBuf.ProtoReader.NoteObject(value, source); }
                        // The field 5 payload merges into the current localScale. Any component
                        // the sender left out of that nested message keeps the value the existing
                        // vector already had.
                        global::ProtoSerializableClasses.ProtoVector3 tmp = value.localScale; token = global::ProtoBuf.ProtoReader.StartSubItem(source); global::ProtoSerializableClasses.ProtoVector3 read = @Read(tmp, source); global::ProtoBuf.ProtoReader.EndSubItem(token, source); vec = read; if (vec != null) { value.localScale = vec; };
                        continue;
                    }
                case 6:
                    {
                        if (value == null) { value = new global::ProtoSerializableClasses.ProtoTransform(); global::ProtoBuf.ProtoReader.NoteObject(value, source); }
                        // Field 6 fills localEulerAngles separately from field 4. Nothing in this
                        // reader derives one rotation from the other, so each holds exactly what
                        // its own field carried.
                        global::ProtoSerializableClasses.ProtoVector3 tmp = value.localEulerAngles; token = global::ProtoBuf.ProtoReader.StartSubItem(source); global::ProtoSerializableClasses.ProtoVector3 read = @Read(tmp, source); global::ProtoBuf.ProtoReader.EndSubItem(token, source); vec = read; if (vec != null) { value.localEulerAngles = vec; };
                        continue;
                    }
                default:
                    {
                        if (value == null) { value = new global::ProtoSerializableClasses.ProtoTransform(); global::ProtoBuf.ProtoReader.NoteObject(value, source); }
                        // An unknown field number is skipped according to its wire type, so it is
                        // passed over and reading goes on with the next header instead of being
                        // stored.
                        source.SkipField();
                        continue;
                    }
            }
        }
        // Reached with value still null only when the payload had no fields at all; the caller
        // then gets a freshly constructed and registered transform.
        if (value == null) { value = new global::ProtoSerializableClasses.ProtoTransform(); global::ProtoBuf.ProtoReader.NoteObject(value, source); }
        return value;
    }
    /// <summary>
    /// Emits isTrigger as field 1, center as field 2 and size as field 3. For a trigger box the
    /// bytes begin 0x08 0x01 (field 1, varint, true), then 0x12 (field 2, length-delimited)
    /// followed by center's length and bytes, then 0x1A for size.
    /// </summary>
    private static void Write(global::ProtoSerializableClasses.ProtoBoxCollider value, global::ProtoBuf.ProtoWriter dest)
    {
        // An instance of a subclass goes to ThrowUnexpectedSubtype instead of being written with
        // only this type's three fields.
        if (value.GetType() != typeof(global::ProtoSerializableClasses.ProtoBoxCollider)) ThrowUnexpectedSubtype(typeof(global::ProtoSerializableClasses.ProtoBoxCollider), value.GetType());
        bool isTrigger = value.isTrigger;
        // False is the default and is not written. A reader merging into an existing collider then
        // sees no field 1 and leaves that instance's isTrigger as it was.
        if (isTrigger)
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, dest);
            global::ProtoBuf.ProtoWriter.WriteBoolean(isTrigger, dest);
        }
        global::ProtoSerializableClasses.ProtoVector3 tmp = value.center;
        // A null center writes nothing for field 2. The reader then keeps whatever center its
        // target instance already holds.
        if (tmp != null)
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, dest);
            // StartSubItem reserves the length prefix and EndSubItem fills it in once the vector's
            // bytes are known. The two calls must pair around exactly one @Write for the prefix to
            // match the body.
            global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoWriter.StartSubItem(tmp, dest);
            @Write(tmp, dest);
            global::ProtoBuf.ProtoWriter.EndSubItem(token, dest);
        }
        global::ProtoSerializableClasses.ProtoVector3 tmp2 = value.size;
        if (tmp2 != null)
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(3, global::ProtoBuf.WireType.String, dest);
            // Size follows the same sub-item pattern under field 3 with its own token. Each token
            // must close its own sub-item before the next one starts.
            global::ProtoBuf.SubItemToken token2 = global::ProtoBuf.ProtoWriter.StartSubItem(tmp2, dest);
            @Write(tmp2, dest);
            global::ProtoBuf.ProtoWriter.EndSubItem(token2, dest);
        }
    }
    /// <summary>
    /// Reads into a caller-supplied ProtoBoxCollider; unlike the transform reader it never
    /// constructs one. A null value met at any field header, or after a payload with no fields, is
    /// handed to ThrowCannotCreateInstance.
    /// </summary>
    private static global::ProtoSerializableClasses.ProtoBoxCollider Read(global::ProtoSerializableClasses.ProtoBoxCollider value, global::ProtoBuf.ProtoReader source)
    {
        int num;
        while ((num = source.ReadFieldHeader()) > 0)
        {
            global::ProtoBuf.SubItemToken token;
            bool isTrigger;
            global::ProtoSerializableClasses.ProtoVector3 vec;
            switch (num)
            {
                case 1:
                    {
                        if (value == null) { ThrowCannotCreateInstance(typeof(global::ProtoSerializableClasses.ProtoBoxCollider)); value = null; }
                        // isTrigger is assigned only when field 1 is present, and Write emits that
                        // field only for true.
                        isTrigger = source.ReadBoolean(); value.isTrigger = isTrigger;
                        continue;
                    }
                case 2:
                    {
                        if (value == null) { ThrowCannotCreateInstance(typeof(global::ProtoSerializableClasses.ProtoBoxCollider)); value = null; }
                        // Center merges into the existing vector inside the sub-item bounds. A
                        // non-null result replaces the field; otherwise the old center stays.
                        global::ProtoSerializableClasses.ProtoVector3 tmp = value.center; token = global::ProtoBuf.ProtoReader.StartSubItem(source); global::ProtoSerializableClasses.ProtoVector3 read = @Read(tmp, source); global::ProtoBuf.ProtoReader.EndSubItem(token, source); vec = read; if (vec != null) { value.center = vec; };
                        continue;
                    }
                case 3:
                    {
                        if (value == null) { ThrowCannotCreateInstance(typeof(global::ProtoSerializableClasses.ProtoBoxCollider)); value = null; }
                        // Size uses the same steps as center under field 3, and a repeated field 3
                        // merges again into the same vector.
                        global::ProtoSerializableClasses.ProtoVector3 tmp = value.size; token = global::ProtoBuf.ProtoReader.StartSubItem(source); global::ProtoSerializableClasses.ProtoVector3 read = @Read(tmp, source); global::ProtoBuf.ProtoReader.EndSubItem(token, source); vec = read; if (vec != null) { value.size = vec; };
                        continue;
                    }
                default:
                    {
                        if (value == null) { ThrowCannotCreateInstance(typeof(global::ProtoSerializableClasses.ProtoBoxCollider)); value = null; }
                        source.SkipField();
                        continue;
                    }
            }
        }
        // Covers a payload with no fields reaching this point with no instance to return.
        if (value == null) { ThrowCannotCreateInstance(typeof(global::ProtoSerializableClasses.ProtoBoxCollider)); value = null; }
        return value;
    }
    /// <summary>
    /// Emits isTrigger as field 1, center as field 2 and radius as field 3 in four-byte form. A
    /// radius of 0.5f becomes the header 0x1D ((3 &lt;&lt; 3) | 5) followed by 00 00 00 3F, the
    /// IEEE single in little-endian order.
    /// </summary>
    private static void Write(global::ProtoSerializableClasses.ProtoSphereCollider value, global::ProtoBuf.ProtoWriter dest)
    {
        if (value.GetType() != typeof(global::ProtoSerializableClasses.ProtoSphereCollider)) ThrowUnexpectedSubtype(typeof(global::ProtoSerializableClasses.ProtoSphereCollider), value.GetType());
        bool isTrigger = value.isTrigger;
        if (isTrigger)
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, dest);
            global::ProtoBuf.ProtoWriter.WriteBoolean(isTrigger, dest);
        }
        global::ProtoSerializableClasses.ProtoVector3 tmp = value.center;
        if (tmp != null)
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, dest);
            global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoWriter.StartSubItem(tmp, dest);
            @Write(tmp, dest);
            global::ProtoBuf.ProtoWriter.EndSubItem(token, dest);
        }
        float num = value.radius;
        // The comparison with 0 decides what is sent. -0f compares equal to 0 and is omitted,
        // while NaN compares unequal and is written.
        if (num != default(float))
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(3, global::ProtoBuf.WireType.Fixed32, dest);
            global::ProtoBuf.ProtoWriter.WriteSingle(num, dest);
        }
    }
    /// <summary>
    /// Same shape as the box reader: the caller must pass the instance, and a null value at any
    /// header or at the end goes to ThrowCannotCreateInstance.
    /// </summary>
    private static global::ProtoSerializableClasses.ProtoSphereCollider Read(global::ProtoSerializableClasses.ProtoSphereCollider value, global::ProtoBuf.ProtoReader source)
    {
        int num;
        while ((num = source.ReadFieldHeader()) > 0)
        {
            global::ProtoBuf.SubItemToken token;
            switch (num)
            {
                case 1:
                    {
                        if (value == null) { ThrowCannotCreateInstance(typeof(global::ProtoSerializableClasses.ProtoSphereCollider)); value = null; }
                        bool isTrigger = source.ReadBoolean(); value.isTrigger = isTrigger;
                        continue;
                    }
                case 2:
                    {
                        if (value == null) { ThrowCannotCreateInstance(typeof(global::ProtoSerializableClasses.ProtoSphereCollider)); value = null; }
                        // Center is merged through a bounded sub-item and stored only when the
                        // result is non-null.
                        global::ProtoSerializableClasses.ProtoVector3 tmp = value.center; token = global::ProtoBuf.ProtoReader.StartSubItem(source); global::ProtoSerializableClasses.ProtoVector3 read = @Read(tmp, source); global::ProtoBuf.ProtoReader.EndSubItem(token, source); global::ProtoSerializableClasses.ProtoVector3 vec = read; if (vec != null) { value.center = vec; };
                        continue;
                    }
                case 3:
                    {
                        if (value == null) { ThrowCannotCreateInstance(typeof(global::ProtoSerializableClasses.ProtoSphereCollider)); value = null; }
                        // Each field 3 overwrites radius, so when the field repeats, the last
                        // value read wins.
                        float num2 = source.ReadSingle(); value.radius = num2;
                        continue;
                    }
                default:
                    {
                        if (value == null) { ThrowCannotCreateInstance(typeof(global::ProtoSerializableClasses.ProtoSphereCollider)); value = null; }
                        source.SkipField();
                        continue;
                    }
            }
        }
        if (value == null) { ThrowCannotCreateInstance(typeof(global::ProtoSerializableClasses.ProtoSphereCollider)); value = null; }
        return value;
    }
    /// <summary>
    /// Emits five fields: isTrigger (1), center (2), direction (3) as a varint, then height (4) and
    /// radius (5) as four-byte floats. For direction 2 and height 2f the output contains 0x18 0x02
    /// and then 0x25 00 00 00 40.
    /// </summary>
    private static void Write(global::ProtoSerializableClasses.ProtoCapsuleCollider value, global::ProtoBuf.ProtoWriter dest)
    {
        if (value.GetType() != typeof(global::ProtoSerializableClasses.ProtoCapsuleCollider)) ThrowUnexpectedSubtype(typeof(global::ProtoSerializableClasses.ProtoCapsuleCollider), value.GetType());
        bool isTrigger = value.isTrigger;
        if (isTrigger)
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, dest);
            global::ProtoBuf.ProtoWriter.WriteBoolean(isTrigger, dest);
        }
        global::ProtoSerializableClasses.ProtoVector3 tmp = value.center;
        if (tmp != null)
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, dest);
            global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoWriter.StartSubItem(tmp, dest);
            @Write(tmp, dest);
            global::ProtoBuf.ProtoWriter.EndSubItem(token, dest);
        }
        int num = value.direction;
        // Zero is omitted like the other defaults. WriteInt32 writes a negative direction as a
        // sign-extended varint of ten bytes, while small non-negative values take a single byte.
        if (num != default(int))
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(3, global::ProtoBuf.WireType.Variant, dest);
            global::ProtoBuf.ProtoWriter.WriteInt32(num, dest);
        }
        float num2 = value.height;
        // Height and radius apply the same zero test as the sphere's radius: -0f is dropped and
        // NaN is sent.
        if (num2 != default(float))
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(4, global::ProtoBuf.WireType.Fixed32, dest);
            global::ProtoBuf.ProtoWriter.WriteSingle(num2, dest);
        }
        float num3 = value.radius;
        if (num3 != default(float))
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(5, global::ProtoBuf.WireType.Fixed32, dest);
            global::ProtoBuf.ProtoWriter.WriteSingle(num3, dest);
        }
    }
    /// <summary>
    /// Needs a caller-supplied ProtoCapsuleCollider; a null value at any header or after an empty
    /// payload goes to ThrowCannotCreateInstance.
    /// </summary>
    private static global::ProtoSerializableClasses.ProtoCapsuleCollider Read(global::ProtoSerializableClasses.ProtoCapsuleCollider value, global::ProtoBuf.ProtoReader source)
    {
        int num;
        while ((num = source.ReadFieldHeader()) > 0)
        {
            global::ProtoBuf.SubItemToken token;
            bool isTrigger;
            global::ProtoSerializableClasses.ProtoVector3 vec;
            switch (num)
            {
                case 1:
                    {
                        if (value == null) { ThrowCannotCreateInstance(typeof(global::ProtoSerializableClasses.ProtoCapsuleCollider)); value = null; }
                        isTrigger = source.ReadBoolean(); value.isTrigger = isTrigger;
                        continue;
                    }
                case 2:
                    {
                        if (value == null) { ThrowCannotCreateInstance(typeof(global::ProtoSerializableClasses.ProtoCapsuleCollider)); value = null; }
                        global::ProtoSerializableClasses.ProtoVector3 tmp = value.center; token = global::ProtoBuf.ProtoReader.StartSubItem(source); global::ProtoSerializableClasses.ProtoVector3 read = @Read(tmp, source); global::ProtoBuf.ProtoReader.EndSubItem(token, source); vec = read; if (vec != null) { value.center = vec; };
                        continue;
                    }
                case 3:
                    {
                        if (value == null) { ThrowCannotCreateInstance(typeof(global::ProtoSerializableClasses.ProtoCapsuleCollider)); value = null; }
                        // Direction is stored exactly as read, with no range check, so any int the
                        // stream carries ends up in the field.
                        int num2 = source.ReadInt32(); value.direction = num2;
                        continue;
                    }
                case 4:
                    {
                        if (value == null) { ThrowCannotCreateInstance(typeof(global::ProtoSerializableClasses.ProtoCapsuleCollider)); value = null; }
                        float num3 = source.ReadSingle(); value.height = num3;
                        continue;
                    }
                case 5:
                    {
                        if (value == null) { ThrowCannotCreateInstance(typeof(global::ProtoSerializableClasses.ProtoCapsuleCollider)); value = null; }
                        // Field 5 and field 4 share this shape and differ only in the member
                        // assigned. A repeated field 5 keeps the last value read.
                        float num3 = source.ReadSingle(); value.radius = num3;
                        continue;
                    }
                default:
                    {
                        if (value == null) { ThrowCannotCreateInstance(typeof(global::ProtoSerializableClasses.ProtoCapsuleCollider)); value = null; }
                        source.SkipField();
                        continue;
                    }
            }
        }
        if (value == null) { ThrowCannotCreateInstance(typeof(global::ProtoSerializableClasses.ProtoCapsuleCollider)); value = null; }
        return value;
    }
    /// <summary>
    /// Emits name (1) as a string, args (2) as length-delimited bytes and priority (3) as a varint.
    /// An empty but non-null name or args is still written as a header plus a zero length, for
    /// example 0x0A 0x00 for an empty name.
    /// </summary>
    private static void Write(global::ProtoSerializableClasses.ProtoPairNameArgs value, global::ProtoBuf.ProtoWriter dest)
    {
        if (value.GetType() != typeof(global::ProtoSerializableClasses.ProtoPairNameArgs)) ThrowUnexpectedSubtype(typeof(global::ProtoSerializableClasses.ProtoPairNameArgs), value.GetType());
        string str = value.name;
        if (str != null)
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, dest);
            global::ProtoBuf.ProtoWriter.WriteString(str, dest);
        }
        // Only a null array is left out. An array of any length, including zero, produces field 2.
        byte[] buffer = value.args;
        if (buffer != null)
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, dest);
            global::ProtoBuf.ProtoWriter.WriteBytes(buffer, dest);
        }
        int num = value.priority;
        if (num != default(int))
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(3, global::ProtoBuf.WireType.Variant, dest);
            global::ProtoBuf.ProtoWriter.WriteInt32(num, dest);
        }
    }
    /// <summary>
    /// Fills value, or a new ProtoPairNameArgs created at the first header or after an empty
    /// payload, so the result is never null.
    /// </summary>
    private static global::ProtoSerializableClasses.ProtoPairNameArgs Read(global::ProtoSerializableClasses.ProtoPairNameArgs value, global::ProtoBuf.ProtoReader source)
    {
        int num;
        while ((num = source.ReadFieldHeader()) > 0)
        {
            switch (num)
            {
                case 1:
                    {
                        if (value == null) { value = new global::ProtoSerializableClasses.ProtoPairNameArgs(); global::ProtoBuf.ProtoReader.NoteObject(value, source); }
                        // The name is replaced only by a non-null string, and a repeated field 1
                        // leaves the last one read.
                        string str = source.ReadString(); if (str != null) { value.name = str; };
                        continue;
                    }
                case 2:
                    {
                        if (value == null) { value = new global::ProtoSerializableClasses.ProtoPairNameArgs(); global::ProtoBuf.ProtoReader.NoteObject(value, source); }
                        // AppendBytes adds the incoming bytes after any the instance already holds
                        // rather than replacing them. Two field 2 entries of 4 and 3 bytes, or 3
                        // bytes read into an instance whose args already has 4, give a 7-byte
                        // args.
                        byte[] buffer = global::ProtoBuf.ProtoReader.AppendBytes(value.args, source); if (buffer != null) { value.args = buffer; };
                        continue;
                    }
                case 3:
                    {
                        if (value == null) { value = new global::ProtoSerializableClasses.ProtoPairNameArgs(); global::ProtoBuf.ProtoReader.NoteObject(value, source); }
                        // Priority is overwritten by each field 3, so the last value read wins; a
                        // missing field 3 leaves the current priority.
                        int num2 = source.ReadInt32(); value.priority = num2;
                        continue;
                    }
                default:
                    {
                        if (value == null) { value = new global::ProtoSerializableClasses.ProtoPairNameArgs(); global::ProtoBuf.ProtoReader.NoteObject(value, source); }
                        source.SkipField();
                        continue;
                    }
            }
        }
        if (value == null) { value = new global::ProtoSerializableClasses.ProtoPairNameArgs(); global::ProtoBuf.ProtoReader.NoteObject(value, source); }
        return value;
    }
    /// <summary>
    /// Emits personId (1), position (2) as a sub-item, then moveSpeed (3) and currentMoveSpeed (4)
    /// as four-byte floats. A personId of 0 is not written, so a reader sees no field 1 and keeps
    /// its own value.
    /// </summary>
    private static void Write(global::ProtoSerializableClasses.ProtoPersonPosition value, global::ProtoBuf.ProtoWriter dest)
    {
        if (value.GetType() != typeof(global::ProtoSerializableClasses.ProtoPersonPosition)) ThrowUnexpectedSubtype(typeof(global::ProtoSerializableClasses.ProtoPersonPosition), value.GetType());
        int num = value.personId;
        if (num != default(int))
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, dest);
            global::ProtoBuf.ProtoWriter.WriteInt32(num, dest);
        }
        // A null position writes no field 2 at all, which differs from writing a vector whose
        // components are all zero.
        global::ProtoSerializableClasses.ProtoVector3 tmp = value.position;
        if (tmp != null)
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, dest);
            global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoWriter.StartSubItem(tmp, dest);
            @Write(tmp, dest);
            global::ProtoBuf.ProtoWriter.EndSubItem(token, dest);
        }
        float num2 = value.moveSpeed;
        if (num2 != default(float))
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(3, global::ProtoBuf.WireType.Fixed32, dest);
            global::ProtoBuf.ProtoWriter.WriteSingle(num2, dest);
        }
        float num3 = value.currentMoveSpeed;
        if (num3 != default(float))
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(4, global::ProtoBuf.WireType.Fixed32, dest);
            global::ProtoBuf.ProtoWriter.WriteSingle(num3, dest);
        }
    }
    /// <summary>
    /// Builds a new ProtoPersonPosition with its constructor when value is null, at the first
    /// header or after an empty payload, so it never returns null.
    /// </summary>
    private static global::ProtoSerializableClasses.ProtoPersonPosition Read(global::ProtoSerializableClasses.ProtoPersonPosition value, global::ProtoBuf.ProtoReader source)
    {
        int num;
        while ((num = source.ReadFieldHeader()) > 0)
        {
            global::ProtoBuf.SubItemToken token;
            switch (num)
            {
                case 1:
                    {
                        if (value == null) { value = new global::ProtoSerializableClasses.ProtoPersonPosition(); global::ProtoBuf.ProtoReader.NoteObject(value, source); }
                        int personId = source.ReadInt32(); value.personId = personId;
                        continue;
                    }
                case 2:
                    {
                        if (value == null) { value = new global::ProtoSerializableClasses.ProtoPersonPosition(); global::ProtoBuf.ProtoReader.NoteObject(value, source); }
                        // The incoming position merges into any vector already held, bounded by
                        // the sub-item. A null result keeps the old position.
                        global::ProtoSerializableClasses.ProtoVector3 tmp = value.position; token = global::ProtoBuf.ProtoReader.StartSubItem(source); global::ProtoSerializableClasses.ProtoVector3 read = @Read(tmp, source); global::ProtoBuf.ProtoReader.EndSubItem(token, source); global::ProtoSerializableClasses.ProtoVector3 vec = read; if (vec != null) { value.position = vec; };
                        continue;
                    }
                case 3:
                    {
                        if (value == null) { value = new global::ProtoSerializableClasses.ProtoPersonPosition(); global::ProtoBuf.ProtoReader.NoteObject(value, source); }
                        float moveSpeed = source.ReadSingle(); value.moveSpeed = moveSpeed;
                        continue;
                    }
                case 4:
                    {
                        if (value == null) { value = new global::ProtoSerializableClasses.ProtoPersonPosition(); global::ProtoBuf.ProtoReader.NoteObject(value, source); }
                        // Speeds are plain overwrites. With moveSpeed in field 3 and
                        // currentMoveSpeed in field 4, either can arrive without the other, so
                        // each keeps its old value when absent.
                        float currentMoveSpeed = source.ReadSingle(); value.currentMoveSpeed = currentMoveSpeed;
                        continue;
                    }
                default:
                    {
                        if (value == null) { value = new global::ProtoSerializableClasses.ProtoPersonPosition(); global::ProtoBuf.ProtoReader.NoteObject(value, source); }
                        source.SkipField();
                        continue;
                    }
            }
        }
        if (value == null) { value = new global::ProtoSerializableClasses.ProtoPersonPosition(); global::ProtoBuf.ProtoReader.NoteObject(value, source); }
        return value;
    }
    /// <summary>
    /// Emits seven fields: userName (1) as a string and six ints (2 to 7) as varints, each left out
    /// when zero. A heroLevel of 5 becomes 0x10 0x05, and an all-zero profile with a null name
    /// writes no bytes.
    /// </summary>
    private static void Write(global::ProtoSerializableClasses.ProtoUserInfo value, global::ProtoBuf.ProtoWriter dest)
    {
        if (value.GetType() != typeof(global::ProtoSerializableClasses.ProtoUserInfo)) ThrowUnexpectedSubtype(typeof(global::ProtoSerializableClasses.ProtoUserInfo), value.GetType());
        string str = value.userName;
        if (str != null)
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, dest);
            global::ProtoBuf.ProtoWriter.WriteString(str, dest);
        }
        // Each int follows the same rule of writing only non-zero values, so zero and an absent
        // field look alike on the wire.
        int num = value.heroLevel;
        if (num != default(int))
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.Variant, dest);
            global::ProtoBuf.ProtoWriter.WriteInt32(num, dest);
        }
        int num2 = value.heroExperience;
        if (num2 != default(int))
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(3, global::ProtoBuf.WireType.Variant, dest);
            global::ProtoBuf.ProtoWriter.WriteInt32(num2, dest);
        }
        int num3 = value.heroExperienceToNextLevel;
        if (num3 != default(int))
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(4, global::ProtoBuf.WireType.Variant, dest);
            global::ProtoBuf.ProtoWriter.WriteInt32(num3, dest);
        }
        int num4 = value.heroType;
        if (num4 != default(int))
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(5, global::ProtoBuf.WireType.Variant, dest);
            global::ProtoBuf.ProtoWriter.WriteInt32(num4, dest);
        }
        int num5 = value.winnedGameCount;
        if (num5 != default(int))
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(6, global::ProtoBuf.WireType.Variant, dest);
            global::ProtoBuf.ProtoWriter.WriteInt32(num5, dest);
        }
        int num6 = value.rank;
        if (num6 != default(int))
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(7, global::ProtoBuf.WireType.Variant, dest);
            global::ProtoBuf.ProtoWriter.WriteInt32(num6, dest);
        }
    }
    /// <summary>
    /// When value is null, creates the instance with BclHelpers.GetUninitializedObject and
    /// registers it with NoteObject, at the first header or after an empty payload.
    /// </summary>
    private static global::ProtoSerializableClasses.ProtoUserInfo Read(global::ProtoSerializableClasses.ProtoUserInfo value, global::ProtoBuf.ProtoReader source)
    {
        int num;
        while ((num = source.ReadFieldHeader()) > 0)
        {
            switch (num)
            {
                case 1:
                    {
                        // Creating without the constructor holds even when some fields arrive. Any
                        // stat the writer left out for being zero stays zero here, and userName
                        // stays null unless field 1 was present.
                        if (value == null) { value = (global::ProtoSerializableClasses.ProtoUserInfo)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::ProtoSerializableClasses.ProtoUserInfo)); global::ProtoBuf.ProtoReader.NoteObject(value, source); }
                        string str = source.ReadString(); if (str != null) { value.userName = str; };
                        continue;
                    }
                case 2:
                    {
                        if (value == null) { value = (global::ProtoSerializableClasses.ProtoUserInfo)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::ProtoSerializableClasses.ProtoUserInfo)); global::ProtoBuf.ProtoReader.NoteObject(value, source); }
                        // Each stat from heroLevel down to rank is a straight overwrite, so when a
                        // field repeats, the last value read wins.
                        int num2 = source.ReadInt32(); value.heroLevel = num2;
                        continue;
                    }
                case 3:
                    {
                        if (value == null) { value = (global::ProtoSerializableClasses.ProtoUserInfo)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::ProtoSerializableClasses.ProtoUserInfo)); global::ProtoBuf.ProtoReader.NoteObject(value, source); }
                        int num2 = source.ReadInt32(); value.heroExperience = num2;
                        continue;
                    }
                case 4:
                    {
                        if (value == null) { value = (global::ProtoSerializableClasses.ProtoUserInfo)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::ProtoSerializableClasses.ProtoUserInfo)); global::ProtoBuf.ProtoReader.NoteObject(value, source); }
                        int num2 = source.ReadInt32(); value.heroExperienceToNextLevel = num2;
                        continue;
                    }
                case 5:
                    {
                        if (value == null) { value = (global::ProtoSerializableClasses.ProtoUserInfo)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::ProtoSerializableClasses.ProtoUserInfo)); global::ProtoBuf.ProtoReader.NoteObject(value, source); }
                        int num2 = source.ReadInt32(); value.heroType = num2;
                        continue;
                    }
                case 6:
                    {
                        if (value == null) { value = (global::ProtoSerializableClasses.ProtoUserInfo)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::ProtoSerializableClasses.ProtoUserInfo)); global::ProtoBuf.ProtoReader.NoteObject(value, source); }
                        int num2 = source.ReadInt32(); value.winnedGameCount = num2;
                        continue;
                    }
                case 7:
                    {
                        if (value == null) { value = (global::ProtoSerializableClasses.ProtoUserInfo)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::ProtoSerializableClasses.ProtoUserInfo)); global::ProtoBuf.ProtoReader.NoteObject(value, source); }
                        // Rank is the last known field; any field number above 7 falls to the
                        // default case.
                        int num2 = source.ReadInt32(); value.rank = num2;
                        continue;
                    }
                default:
                    {
                        if (value == null) { value = (global::ProtoSerializableClasses.ProtoUserInfo)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::ProtoSerializableClasses.ProtoUserInfo)); global::ProtoBuf.ProtoReader.NoteObject(value, source); }
                        // An unknown field number is skipped by wire type after the instance
                        // exists, so even a payload made only of unknown fields returns a profile
                        // and not null.
                        source.SkipField();
                        continue;
                    }
            }
        }
        // A payload with no fields yields a profile with every stat zero and a null userName: the
        // contract skips the constructor, whose -1 defaults would stand for the zeros not sent.
        if (value == null) { value = (global::ProtoSerializableClasses.ProtoUserInfo)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::ProtoSerializableClasses.ProtoUserInfo)); global::ProtoBuf.ProtoReader.NoteObject(value, source); }
        return value;
    }
}
