/*
 * Encodes and decodes small float-based value types and their single-field wrappers in the
 * protocol buffers wire format, calling protobuf-net's ProtoWriter and ProtoReader directly. Each
 * wrapper's Write emits its inner value as field 1. That field is a length-delimited sub-message
 * framed by StartSubItem and EndSubItem, and the inner object goes to the matching component Write
 * overload. Each wrapper's Read opens the same frame and passes the wrapper's current inner value
 * to the matching component Read, so the two merge. The component types write each float as a
 * Fixed32 field numbered from 1 and leave out zeros. Their Reads loop over field headers, create
 * the target lazily, register it with NoteObject and skip unknown fields. ProtoTransform's Write
 * nests up to six vector and quaternion sub-messages the same way, and every Write needs a
 * non-null argument of exactly its declared type.
 */
using System;
using ProtoBuf;
using ProtoBuf.Meta;
using ProtoSerializableClasses;

public sealed partial class DataSerializer : ProtoBuf.Meta.TypeModel
{
    /// <summary>
    /// Writes a ProtoVector3Value as at most one field. obj must be non-null, because GetType is
    /// called on it first. An instance of a derived type is rejected through
    /// ThrowUnexpectedSubtype, since this writer encodes only the declared layout. A null value
    /// writes no bytes at all, so the wrapper encodes as an empty message, and Read then never
    /// assigns value.
    /// </summary>
    private static void Write(global::ProtoSerializableClasses.ProtoVector3Value obj, global::ProtoBuf.ProtoWriter writer)
    {
        if (obj.GetType() != typeof(global::ProtoSerializableClasses.ProtoVector3Value)) ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::ProtoSerializableClasses.ProtoVector3Value), obj.GetType());
        global::ProtoSerializableClasses.ProtoVector3 item = obj.value;
        if (item != null)
        {
            // WireType.String marks a length-delimited field, so with field number 1 the tag byte
            // is (1 << 3) | 2 = 10. The length prefix follows it, produced by StartSubItem and
            // EndSubItem around the nested bytes. For an inner vector (1, 0, 2) the nested body is
            // 10 bytes, so the whole field takes 1 + 1 + 10 = 12 bytes.
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, writer);
            // StartSubItem and EndSubItem must be paired through this token in this order.
            // Anything written between them lands inside the length-delimited body of the vector.
            global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoWriter.StartSubItem(item, writer);
            // Overload resolution on the ProtoVector3 argument picks the component writer further
            // down, which emits x, y and z, and not this wrapper writer.
            global::DataSerializer.Write(item, writer);
            global::ProtoBuf.ProtoWriter.EndSubItem(token, writer);
        }
    }

    /// <summary>
    /// Reads or merges a ProtoVector3Value, where obj is either null or an existing instance to
    /// merge into. The loop runs until ReadFieldHeader returns zero or less, which marks the end of
    /// the current message or sub-message. Each branch creates the instance on first need and
    /// registers it with NoteObject before reading further. After the loop the same creation runs
    /// once more, so an empty input still yields a fresh instance rather than null.
    /// </summary>
    private static global::ProtoSerializableClasses.ProtoVector3Value Read(global::ProtoSerializableClasses.ProtoVector3Value obj, global::ProtoBuf.ProtoReader reader)
    {
        int num;
        while ((num = reader.ReadFieldHeader()) > 0)
            switch (num)
            {
                // Field 1 holds the nested vector. Suppose a first field 1 chunk carries x = 1 and
                // a second carries only y = 2. Because current is passed down, the second merges
                // into the same vector, which ends with x = 1 and y = 2.
                case 1:
                    // The wrapper must exist before obj.value is read a few lines down; otherwise
                    // that access would throw on a null obj.
                    if(obj == null) {
                        global::ProtoSerializableClasses.ProtoVector3Value created = new global::ProtoSerializableClasses.ProtoVector3Value();
                        global::ProtoBuf.ProtoReader.NoteObject(created, reader);
                        obj = created;        
                    }
                    global::ProtoSerializableClasses.ProtoVector3 current = obj.value;
                    // StartSubItem reads the length prefix and limits the nested Read to that many
                    // bytes. Inside it ReadFieldHeader returns zero at the limit, and EndSubItem
                    // then leaves the frame so the outer loop resumes with the wrapper's own
                    // fields.
                    global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoReader.StartSubItem(reader);
                    global::ProtoSerializableClasses.ProtoVector3 result = global::DataSerializer.Read(current, reader);
                    global::ProtoBuf.ProtoReader.EndSubItem(token, reader);
                    // The component Read below always returns an instance, so value is assigned on
                    // every field 1 occurrence. It gets current itself when current was non-null,
                    // and a new vector otherwise.
                    if (result != null) obj.value = result
                        ; break;
                
                // Field numbers other than 1 are passed over with SkipField, which uses the wire
                // type from the header to know how many bytes to drop. Parsing therefore goes on
                // instead of failing.
                default:
                    if(obj == null) { 
                        global::ProtoSerializableClasses.ProtoVector3Value created = new global::ProtoSerializableClasses.ProtoVector3Value();
                        global::ProtoBuf.ProtoReader.NoteObject(created, reader);
                        obj = created;        
                    }
                    reader.SkipField(); break;
            }
            // Reached only after the loop. It covers a zero-length body or a stream with no fields
            // by returning a newly created, registered wrapper.
            if(obj == null) { 
                global::ProtoSerializableClasses.ProtoVector3Value created = new global::ProtoSerializableClasses.ProtoVector3Value();
                global::ProtoBuf.ProtoReader.NoteObject(created, reader);
                obj = created;        
            }
        return obj;
    }

    /// <summary>
    /// Same layout as the ProtoVector3Value writer, with a ProtoVector4 as field 1. A null value
    /// writes nothing. A non-null vector whose four components are all zero still writes the tag
    /// and a zero length, two bytes in total, because the check is on the reference and not on the
    /// contents.
    /// </summary>
    private static void Write(global::ProtoSerializableClasses.ProtoVector4Value obj, global::ProtoBuf.ProtoWriter writer)
    {
        if (obj.GetType() != typeof(global::ProtoSerializableClasses.ProtoVector4Value)) ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::ProtoSerializableClasses.ProtoVector4Value), obj.GetType());
        global::ProtoSerializableClasses.ProtoVector4 item = obj.value;
        if (item != null)
        {
            // An inner vector (1, 2, 3, 4) has a 20-byte body of four 5-byte fields. With the tag
            // byte 10 and a one-byte length prefix, this field takes 22 bytes.
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, writer);
            global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoWriter.StartSubItem(item, writer);
            global::DataSerializer.Write(item, writer);
            global::ProtoBuf.ProtoWriter.EndSubItem(token, writer);
        }
    }

    /// <summary>
    /// Mirrors the ProtoVector3Value reader. It lazily creates and registers the wrapper, merges
    /// each field 1 into the existing ProtoVector4 value, skips other fields and never returns
    /// null.
    /// </summary>
    private static global::ProtoSerializableClasses.ProtoVector4Value Read(global::ProtoSerializableClasses.ProtoVector4Value obj, global::ProtoBuf.ProtoReader reader)
    {
        int num;
        while ((num = reader.ReadFieldHeader()) > 0)
            switch (num)
            {
                case 1:
                    // Creating the wrapper here, before the nested body is read, keeps the
                    // obj.value access on the next statement from running against null.
                    if(obj == null) {
                        global::ProtoSerializableClasses.ProtoVector4Value created = new global::ProtoSerializableClasses.ProtoVector4Value();
                        global::ProtoBuf.ProtoReader.NoteObject(created, reader);
                        obj = created;        
                    }
                    global::ProtoSerializableClasses.ProtoVector4 current = obj.value;
                    global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoReader.StartSubItem(reader);
                    // Reads the four components within the bounds StartSubItem set. Any component
                    // absent from the body keeps the value current already had, or the new
                    // instance's initial value when current was null.
                    global::ProtoSerializableClasses.ProtoVector4 result = global::DataSerializer.Read(current, reader);
                    global::ProtoBuf.ProtoReader.EndSubItem(token, reader);
                    // obj.value receives the returned instance, which is current itself whenever
                    // current was non-null.
                    if (result != null) obj.value = result
                        ; break;
                
                default:
                    if(obj == null) { 
                        global::ProtoSerializableClasses.ProtoVector4Value created = new global::ProtoSerializableClasses.ProtoVector4Value();
                        global::ProtoBuf.ProtoReader.NoteObject(created, reader);
                        obj = created;        
                    }
                    // Skipped fields still force creation of the wrapper, so a body holding only
                    // unknown fields returns an instance with value unassigned, not the caller's
                    // null.
                    reader.SkipField(); break;
            }
            // Guarantees a non-null result when the body had no fields at all.
            if(obj == null) { 
                global::ProtoSerializableClasses.ProtoVector4Value created = new global::ProtoSerializableClasses.ProtoVector4Value();
                global::ProtoBuf.ProtoReader.NoteObject(created, reader);
                obj = created;        
            }
        return obj;
    }

    /// <summary>
    /// Writes a ProtoQuaternionValue as an optional field 1 sub-message holding the quaternion. The
    /// exact-type check throws for derived instances, and a null obj fails on GetType.
    /// </summary>
    private static void Write(global::ProtoSerializableClasses.ProtoQuaternionValue obj, global::ProtoBuf.ProtoWriter writer)
    {
        if (obj.GetType() != typeof(global::ProtoSerializableClasses.ProtoQuaternionValue)) ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::ProtoSerializableClasses.ProtoQuaternionValue), obj.GetType());
        global::ProtoSerializableClasses.ProtoQuaternion item = obj.value;
        if (item != null)
        {
            // Take a quaternion with only w = 1. Its body is a single 5-byte field: tag (4 << 3) |
            // 5 = 37 plus four float bytes. This wrapper field is then 1 + 1 + 5 = 7 bytes.
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, writer);
            global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoWriter.StartSubItem(item, writer);
            // Resolves to the ProtoQuaternion writer, which leaves out zero components.
            global::DataSerializer.Write(item, writer);
            global::ProtoBuf.ProtoWriter.EndSubItem(token, writer);
        }
    }

    /// <summary>
    /// Reads a ProtoQuaternionValue. When obj is given, the data merges into it and obj itself is
    /// returned; otherwise the result is a newly created instance registered with NoteObject.
    /// </summary>
    private static global::ProtoSerializableClasses.ProtoQuaternionValue Read(global::ProtoSerializableClasses.ProtoQuaternionValue obj, global::ProtoBuf.ProtoReader reader)
    {
        int num;
        while ((num = reader.ReadFieldHeader()) > 0)
            switch (num)
            {
                case 1:
                    if(obj == null) {
                        global::ProtoSerializableClasses.ProtoQuaternionValue created = new global::ProtoSerializableClasses.ProtoQuaternionValue();
                        global::ProtoBuf.ProtoReader.NoteObject(created, reader);
                        obj = created;        
                    }
                    // Passing the existing quaternion lets a later field 1 update only the
                    // components it carries. A chunk holding just z = 0.5 changes z and keeps x, y
                    // and w.
                    global::ProtoSerializableClasses.ProtoQuaternion current = obj.value;
                    global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoReader.StartSubItem(reader);
                    global::ProtoSerializableClasses.ProtoQuaternion result = global::DataSerializer.Read(current, reader);
                    // EndSubItem runs after the nested Read has consumed the body up to its limit.
                    // Without it the reader would stay inside the sub-message and the outer loop
                    // would see no more fields.
                    global::ProtoBuf.ProtoReader.EndSubItem(token, reader);
                    if (result != null) obj.value = result
                        ; break;
                
                default:
                    if(obj == null) { 
                        global::ProtoSerializableClasses.ProtoQuaternionValue created = new global::ProtoSerializableClasses.ProtoQuaternionValue();
                        global::ProtoBuf.ProtoReader.NoteObject(created, reader);
                        obj = created;        
                    }
                    // Unrecognized fields are discarded only after the wrapper exists.
                    reader.SkipField(); break;
            }
            // Returns a new wrapper when the body carried no fields.
            if(obj == null) { 
                global::ProtoSerializableClasses.ProtoQuaternionValue created = new global::ProtoSerializableClasses.ProtoQuaternionValue();
                global::ProtoBuf.ProtoReader.NoteObject(created, reader);
                obj = created;        
            }
        return obj;
    }

    /// <summary>
    /// Writes a ProtoColorValue. Field 1 is the ProtoColor as a length-delimited sub-message, and
    /// the field is omitted entirely when value is null.
    /// </summary>
    private static void Write(global::ProtoSerializableClasses.ProtoColorValue obj, global::ProtoBuf.ProtoWriter writer)
    {
        if (obj.GetType() != typeof(global::ProtoSerializableClasses.ProtoColorValue)) ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::ProtoSerializableClasses.ProtoColorValue), obj.GetType());
        global::ProtoSerializableClasses.ProtoColor item = obj.value;
        if (item != null)
        {
            // Opaque black (r, g and b zero, a = 1) produces a body holding only the alpha field,
            // 5 bytes, so this field totals 7 bytes. A color with all four channels zero still
            // writes the tag and a zero length, 2 bytes.
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, writer);
            global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoWriter.StartSubItem(item, writer);
            // Resolves to the ProtoColor writer, which drops channels equal to zero.
            global::DataSerializer.Write(item, writer);
            global::ProtoBuf.ProtoWriter.EndSubItem(token, writer);
        }
    }

    /// <summary>
    /// Reads a ProtoColorValue with the same lazy creation, nested merge and field skipping as the
    /// other wrapper readers.
    /// </summary>
    private static global::ProtoSerializableClasses.ProtoColorValue Read(global::ProtoSerializableClasses.ProtoColorValue obj, global::ProtoBuf.ProtoReader reader)
    {
        int num;
        while ((num = reader.ReadFieldHeader()) > 0)
            switch (num)
            {
                case 1:
                    if(obj == null) {
                        global::ProtoSerializableClasses.ProtoColorValue created = new global::ProtoSerializableClasses.ProtoColorValue();
                        global::ProtoBuf.ProtoReader.NoteObject(created, reader);
                        obj = created;        
                    }
                    // current is null on the first field 1 of a fresh wrapper, and in that case
                    // the nested Read creates the color.
                    global::ProtoSerializableClasses.ProtoColor current = obj.value;
                    global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoReader.StartSubItem(reader);
                    // Channels missing from the body keep current's values, or the new instance's
                    // initial ones.
                    global::ProtoSerializableClasses.ProtoColor result = global::DataSerializer.Read(current, reader);
                    global::ProtoBuf.ProtoReader.EndSubItem(token, reader);
                    if (result != null) obj.value = result
                        ; break;
                
                default:
                    if(obj == null) { 
                        global::ProtoSerializableClasses.ProtoColorValue created = new global::ProtoSerializableClasses.ProtoColorValue();
                        global::ProtoBuf.ProtoReader.NoteObject(created, reader);
                        obj = created;        
                    }
                    // Other field numbers are dropped without affecting value.
                    reader.SkipField(); break;
            }
            // Returns a new wrapper when the body had no fields.
            if(obj == null) { 
                global::ProtoSerializableClasses.ProtoColorValue created = new global::ProtoSerializableClasses.ProtoColorValue();
                global::ProtoBuf.ProtoReader.NoteObject(created, reader);
                obj = created;        
            }
        return obj;
    }

    /// <summary>
    /// Writes a ProtoVector2 as up to two Fixed32 fields, x as field 1 and y as field 2, each a
    /// one-byte tag followed by four little-endian bytes. A component equal to 0F is omitted, so
    /// (0, 0) writes nothing and (3, 0) writes 5 bytes. Negative zero also compares equal to 0F and
    /// is omitted, while NaN compares unequal and is written.
    /// </summary>
    private static void Write(global::ProtoSerializableClasses.ProtoVector2 obj, global::ProtoBuf.ProtoWriter writer)
    {
        if (obj.GetType() != typeof(global::ProtoSerializableClasses.ProtoVector2)) ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::ProtoSerializableClasses.ProtoVector2), obj.GetType());
        float x = obj.x;
        if ((((float)(x)) != 0F))
        {
            // Fixed32 on field 1 gives the tag byte (1 << 3) | 5 = 13.
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Fixed32, writer);
            global::ProtoBuf.ProtoWriter.WriteSingle(x, writer);
        } // End Of Field - x

        float y = obj.y;
        if ((((float)(y)) != 0F))
        {
            // Field 2 gives the tag byte (2 << 3) | 5 = 21.
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.Fixed32, writer);
            global::ProtoBuf.ProtoWriter.WriteSingle(y, writer);
        } // End Of Field - y
    }

    /// <summary>
    /// Reads a ProtoVector2, merging into obj when one is given. Each field overwrites its
    /// component. A component absent from the input, including one omitted on write because it was
    /// zero, keeps obj's existing value or the new instance's initial value. If a field number
    /// repeats, the last occurrence wins.
    /// </summary>
    private static global::ProtoSerializableClasses.ProtoVector2 Read(global::ProtoSerializableClasses.ProtoVector2 obj, global::ProtoBuf.ProtoReader reader)
    {
        int num;
        while ((num = reader.ReadFieldHeader()) > 0)
            switch (num)
            {
                case 1:
                    if(obj == null) {
                        global::ProtoSerializableClasses.ProtoVector2 created = new global::ProtoSerializableClasses.ProtoVector2();
                        global::ProtoBuf.ProtoReader.NoteObject(created, reader);
                        obj = created;        
                    }
                    // ReadSingle reads the float according to the wire type taken from the header
                    // just read.
                    obj.x = reader.ReadSingle()
                        ; break;
                
                case 2:
                    if(obj == null) {
                        global::ProtoSerializableClasses.ProtoVector2 created = new global::ProtoSerializableClasses.ProtoVector2();
                        global::ProtoBuf.ProtoReader.NoteObject(created, reader);
                        obj = created;        
                    }
                    obj.y = reader.ReadSingle()
                        ; break;
                
                default:
                    if(obj == null) { 
                        global::ProtoSerializableClasses.ProtoVector2 created = new global::ProtoSerializableClasses.ProtoVector2();
                        global::ProtoBuf.ProtoReader.NoteObject(created, reader);
                        obj = created;        
                    }
                    // A ProtoVector3 body read here yields just x and y, because its field 3 falls
                    // into this branch and is skipped.
                    reader.SkipField(); break;
            }
            // An empty body still returns a registered instance.
            if(obj == null) { 
                global::ProtoSerializableClasses.ProtoVector2 created = new global::ProtoSerializableClasses.ProtoVector2();
                global::ProtoBuf.ProtoReader.NoteObject(created, reader);
                obj = created;        
            }
        return obj;
    }

    /// <summary>
    /// Writes a ProtoVector3 as up to three Fixed32 fields, x, y and z numbered 1 to 3, leaving out
    /// any component equal to zero. For example, (1, 0, 2) writes tag 13 with 1F and tag 29 with
    /// 2F, 10 bytes in all. The framing around this body belongs to the caller's StartSubItem and
    /// EndSubItem.
    /// </summary>
    private static void Write(global::ProtoSerializableClasses.ProtoVector3 obj, global::ProtoBuf.ProtoWriter writer)
    {
        if (obj.GetType() != typeof(global::ProtoSerializableClasses.ProtoVector3)) ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::ProtoSerializableClasses.ProtoVector3), obj.GetType());
        float x = obj.x;
        // A skipped zero reads back as the fresh instance's initial value. When the reader merges
        // into an existing vector, that vector keeps its old component.
        if ((((float)(x)) != 0F))
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Fixed32, writer);
            global::ProtoBuf.ProtoWriter.WriteSingle(x, writer);
        } // End Of Field - x

        float y = obj.y;
        if ((((float)(y)) != 0F))
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.Fixed32, writer);
            global::ProtoBuf.ProtoWriter.WriteSingle(y, writer);
        } // End Of Field - y

        float z = obj.z;
        if ((((float)(z)) != 0F))
        {
            // Field 3 gives the tag byte (3 << 3) | 5 = 29.
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(3, global::ProtoBuf.WireType.Fixed32, writer);
            global::ProtoBuf.ProtoWriter.WriteSingle(z, writer);
        } // End Of Field - z
    }

    /// <summary>
    /// Reads a ProtoVector3 component by component within whatever bounds the caller's StartSubItem
    /// set. The ProtoVector3Value reader calls it with that wrapper's current value as obj.
    /// </summary>
    private static global::ProtoSerializableClasses.ProtoVector3 Read(global::ProtoSerializableClasses.ProtoVector3 obj, global::ProtoBuf.ProtoReader reader)
    {
        int num;
        while ((num = reader.ReadFieldHeader()) > 0)
            switch (num)
            {
                case 1:
                    if(obj == null) {
                        global::ProtoSerializableClasses.ProtoVector3 created = new global::ProtoSerializableClasses.ProtoVector3();
                        global::ProtoBuf.ProtoReader.NoteObject(created, reader);
                        obj = created;        
                    }
                    // The value is assigned directly, with no range check, so any float the writer
                    // emitted comes back bit for bit.
                    obj.x = reader.ReadSingle()
                        ; break;
                
                case 2:
                    if(obj == null) {
                        global::ProtoSerializableClasses.ProtoVector3 created = new global::ProtoSerializableClasses.ProtoVector3();
                        global::ProtoBuf.ProtoReader.NoteObject(created, reader);
                        obj = created;        
                    }
                    obj.y = reader.ReadSingle()
                        ; break;
                
                case 3:
                    if(obj == null) {
                        global::ProtoSerializableClasses.ProtoVector3 created = new global::ProtoSerializableClasses.ProtoVector3();
                        global::ProtoBuf.ProtoReader.NoteObject(created, reader);
                        obj = created;        
                    }
                    // z arrives as field 3; like x and y, its position in the stream does not
                    // matter, because each header is dispatched by its number.
                    obj.z = reader.ReadSingle()
                        ; break;
                
                default:
                    if(obj == null) { 
                        global::ProtoSerializableClasses.ProtoVector3 created = new global::ProtoSerializableClasses.ProtoVector3();
                        global::ProtoBuf.ProtoReader.NoteObject(created, reader);
                        obj = created;        
                    }
                    // Field numbers beyond 3 are skipped.
                    reader.SkipField(); break;
            }
            if(obj == null) { 
                global::ProtoSerializableClasses.ProtoVector3 created = new global::ProtoSerializableClasses.ProtoVector3();
                global::ProtoBuf.ProtoReader.NoteObject(created, reader);
                obj = created;        
            }
        return obj;
    }

    /// <summary>
    /// Writes a ProtoVector4 as up to four Fixed32 fields, x, y, z and w numbered 1 to 4, with
    /// zeros left out. The largest body is four 5-byte fields, 20 bytes.
    /// </summary>
    private static void Write(global::ProtoSerializableClasses.ProtoVector4 obj, global::ProtoBuf.ProtoWriter writer)
    {
        if (obj.GetType() != typeof(global::ProtoSerializableClasses.ProtoVector4)) ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::ProtoSerializableClasses.ProtoVector4), obj.GetType());
        float x = obj.x;
        if ((((float)(x)) != 0F))
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Fixed32, writer);
            global::ProtoBuf.ProtoWriter.WriteSingle(x, writer);
        } // End Of Field - x

        float y = obj.y;
        if ((((float)(y)) != 0F))
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.Fixed32, writer);
            global::ProtoBuf.ProtoWriter.WriteSingle(y, writer);
        } // End Of Field - y

        float z = obj.z;
        if ((((float)(z)) != 0F))
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(3, global::ProtoBuf.WireType.Fixed32, writer);
            global::ProtoBuf.ProtoWriter.WriteSingle(z, writer);
        } // End Of Field - z


        float w = obj.w;
        if ((((float)(w)) != 0F))
        {
            // Field 4 gives the tag byte (4 << 3) | 5 = 37.
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(4, global::ProtoBuf.WireType.Fixed32, writer);
            global::ProtoBuf.ProtoWriter.WriteSingle(w, writer);
        } // End Of Field - w
    }

    /// <summary>
    /// Reads a ProtoVector4. Each header is dispatched by number, so w arriving before x still sets
    /// both.
    /// </summary>
    private static global::ProtoSerializableClasses.ProtoVector4 Read(global::ProtoSerializableClasses.ProtoVector4 obj, global::ProtoBuf.ProtoReader reader)
    {
        int num;
        while ((num = reader.ReadFieldHeader()) > 0)
            switch (num)
            {
                case 1:
                    if(obj == null) {
                        global::ProtoSerializableClasses.ProtoVector4 created = new global::ProtoSerializableClasses.ProtoVector4();
                        global::ProtoBuf.ProtoReader.NoteObject(created, reader);
                        obj = created;        
                    }
                    obj.x = reader.ReadSingle()
                        ; break;
                
                case 2:
                    if(obj == null) {
                        global::ProtoSerializableClasses.ProtoVector4 created = new global::ProtoSerializableClasses.ProtoVector4();
                        global::ProtoBuf.ProtoReader.NoteObject(created, reader);
                        obj = created;        
                    }
                    obj.y = reader.ReadSingle()
                        ; break;
                
                case 3:
                    if(obj == null) {
                        global::ProtoSerializableClasses.ProtoVector4 created = new global::ProtoSerializableClasses.ProtoVector4();
                        global::ProtoBuf.ProtoReader.NoteObject(created, reader);
                        obj = created;        
                    }
                    obj.z = reader.ReadSingle()
                        ; break;
                
                case 4:
                    if(obj == null) {
                        global::ProtoSerializableClasses.ProtoVector4 created = new global::ProtoSerializableClasses.ProtoVector4();
                        global::ProtoBuf.ProtoReader.NoteObject(created, reader);
                        obj = created;        
                    }
                    // Last of the four components; a second field 4 in the same body would
                    // overwrite this value.
                    obj.w = reader.ReadSingle()
                        ; break;
                
                default:
                    if(obj == null) { 
                        global::ProtoSerializableClasses.ProtoVector4 created = new global::ProtoSerializableClasses.ProtoVector4();
                        global::ProtoBuf.ProtoReader.NoteObject(created, reader);
                        obj = created;        
                    }
                    // Unknown fields are skipped after the instance exists.
                    reader.SkipField(); break;
            }
            if(obj == null) { 
                global::ProtoSerializableClasses.ProtoVector4 created = new global::ProtoSerializableClasses.ProtoVector4();
                global::ProtoBuf.ProtoReader.NoteObject(created, reader);
                obj = created;        
            }
        return obj;
    }

    /// <summary>
    /// Writes a ProtoQuaternion with the same numbering as ProtoVector4, x through w as fields 1 to
    /// 4. Zero components are dropped, so (0, 0, 0, 1) writes only field 4, 5 bytes, and an
    /// all-zero quaternion writes no bytes.
    /// </summary>
    private static void Write(global::ProtoSerializableClasses.ProtoQuaternion obj, global::ProtoBuf.ProtoWriter writer)
    {
        if (obj.GetType() != typeof(global::ProtoSerializableClasses.ProtoQuaternion)) ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::ProtoSerializableClasses.ProtoQuaternion), obj.GetType());
        float x = obj.x;
        if ((((float)(x)) != 0F))
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Fixed32, writer);
            global::ProtoBuf.ProtoWriter.WriteSingle(x, writer);
        } // End Of Field - x

        float y = obj.y;
        if ((((float)(y)) != 0F))
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.Fixed32, writer);
            global::ProtoBuf.ProtoWriter.WriteSingle(y, writer);
        } // End Of Field - y

        float z = obj.z;
        if ((((float)(z)) != 0F))
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(3, global::ProtoBuf.WireType.Fixed32, writer);
            global::ProtoBuf.ProtoWriter.WriteSingle(z, writer);
        } // End Of Field - z


        float w = obj.w;
        if ((((float)(w)) != 0F))
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(4, global::ProtoBuf.WireType.Fixed32, writer);
            global::ProtoBuf.ProtoWriter.WriteSingle(w, writer);
        } // End Of Field - w
    }

    /// <summary>
    /// Reads a ProtoQuaternion. No normalization or range check is applied, so the floats come back
    /// exactly as written, and components absent from the input keep their prior value.
    /// </summary>
    private static global::ProtoSerializableClasses.ProtoQuaternion Read(global::ProtoSerializableClasses.ProtoQuaternion obj, global::ProtoBuf.ProtoReader reader)
    {
        int num;
        while ((num = reader.ReadFieldHeader()) > 0)
            switch (num)
            {
                case 1:
                    if(obj == null) {
                        global::ProtoSerializableClasses.ProtoQuaternion created = new global::ProtoSerializableClasses.ProtoQuaternion();
                        global::ProtoBuf.ProtoReader.NoteObject(created, reader);
                        obj = created;        
                    }
                    obj.x = reader.ReadSingle()
                        ; break;
                
                case 2:
                    if(obj == null) {
                        global::ProtoSerializableClasses.ProtoQuaternion created = new global::ProtoSerializableClasses.ProtoQuaternion();
                        global::ProtoBuf.ProtoReader.NoteObject(created, reader);
                        obj = created;        
                    }
                    obj.y = reader.ReadSingle()
                        ; break;
                
                case 3:
                    if(obj == null) {
                        global::ProtoSerializableClasses.ProtoQuaternion created = new global::ProtoSerializableClasses.ProtoQuaternion();
                        global::ProtoBuf.ProtoReader.NoteObject(created, reader);
                        obj = created;        
                    }
                    obj.z = reader.ReadSingle()
                        ; break;
                
                case 4:
                    if(obj == null) {
                        global::ProtoSerializableClasses.ProtoQuaternion created = new global::ProtoSerializableClasses.ProtoQuaternion();
                        global::ProtoBuf.ProtoReader.NoteObject(created, reader);
                        obj = created;        
                    }
                    // w is assigned as read, without being related to x, y or z.
                    obj.w = reader.ReadSingle()
                        ; break;
                
                default:
                    if(obj == null) { 
                        global::ProtoSerializableClasses.ProtoQuaternion created = new global::ProtoSerializableClasses.ProtoQuaternion();
                        global::ProtoBuf.ProtoReader.NoteObject(created, reader);
                        obj = created;        
                    }
                    // Any other field number is skipped.
                    reader.SkipField(); break;
            }
            if(obj == null) { 
                global::ProtoSerializableClasses.ProtoQuaternion created = new global::ProtoSerializableClasses.ProtoQuaternion();
                global::ProtoBuf.ProtoReader.NoteObject(created, reader);
                obj = created;        
            }
        return obj;
    }

    /// <summary>
    /// Writes a ProtoColor with r, g, b and a as fields 1 to 4. The floats are written as they are,
    /// with no clamping, so values outside 0 to 1 survive the round trip; any channel equal to zero
    /// is omitted.
    /// </summary>
    private static void Write(global::ProtoSerializableClasses.ProtoColor obj, global::ProtoBuf.ProtoWriter writer)
    {
        if (obj.GetType() != typeof(global::ProtoSerializableClasses.ProtoColor)) ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::ProtoSerializableClasses.ProtoColor), obj.GetType());
        float red = obj.r;
        if ((((float)(red)) != 0F))
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Fixed32, writer);
            global::ProtoBuf.ProtoWriter.WriteSingle(red, writer);
        } // End Of Field - r

        float green = obj.g;
        if ((((float)(green)) != 0F))
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.Fixed32, writer);
            global::ProtoBuf.ProtoWriter.WriteSingle(green, writer);
        } // End Of Field - g

        float blue = obj.b;
        if ((((float)(blue)) != 0F))
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(3, global::ProtoBuf.WireType.Fixed32, writer);
            global::ProtoBuf.ProtoWriter.WriteSingle(blue, writer);
        } // End Of Field - b

        float alpha = obj.a;
        if ((((float)(alpha)) != 0F))
        {
            // Alpha uses field 4, tag byte 37, so a fully transparent color, with alpha zero,
            // carries no alpha field at all.
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(4, global::ProtoBuf.WireType.Fixed32, writer);
            global::ProtoBuf.ProtoWriter.WriteSingle(alpha, writer);
        } // End Of Field - a
    }

    /// <summary>
    /// Reads a ProtoColor into obj or a new instance. Channels may arrive in any order, and a
    /// repeated channel takes the last value read.
    /// </summary>
    private static global::ProtoSerializableClasses.ProtoColor Read(global::ProtoSerializableClasses.ProtoColor obj, global::ProtoBuf.ProtoReader reader)
    {
        int num;
        while ((num = reader.ReadFieldHeader()) > 0)
            switch (num)
            {
                case 1:
                    if(obj == null) {
                        global::ProtoSerializableClasses.ProtoColor created = new global::ProtoSerializableClasses.ProtoColor();
                        global::ProtoBuf.ProtoReader.NoteObject(created, reader);
                        obj = created;        
                    }
                    obj.r = reader.ReadSingle()
                        ; break;
                
                case 2:
                    if(obj == null) {
                        global::ProtoSerializableClasses.ProtoColor created = new global::ProtoSerializableClasses.ProtoColor();
                        global::ProtoBuf.ProtoReader.NoteObject(created, reader);
                        obj = created;        
                    }
                    obj.g = reader.ReadSingle()
                        ; break;
                
                case 3:
                    if(obj == null) {
                        global::ProtoSerializableClasses.ProtoColor created = new global::ProtoSerializableClasses.ProtoColor();
                        global::ProtoBuf.ProtoReader.NoteObject(created, reader);
                        obj = created;        
                    }
                    obj.b = reader.ReadSingle()
                        ; break;
                
                case 4:
                    if(obj == null) {
                        global::ProtoSerializableClasses.ProtoColor created = new global::ProtoSerializableClasses.ProtoColor();
                        global::ProtoBuf.ProtoReader.NoteObject(created, reader);
                        obj = created;        
                    }
                    // The alpha channel is read as field 4. When it is absent, obj keeps the alpha
                    // it already held.
                    obj.a = reader.ReadSingle()
                        ; break;
                
                default:
                    if(obj == null) { 
                        global::ProtoSerializableClasses.ProtoColor created = new global::ProtoSerializableClasses.ProtoColor();
                        global::ProtoBuf.ProtoReader.NoteObject(created, reader);
                        obj = created;        
                    }
                    // Unknown fields are dropped after the color exists.
                    reader.SkipField(); break;
            }
            if(obj == null) { 
                global::ProtoSerializableClasses.ProtoColor created = new global::ProtoSerializableClasses.ProtoColor();
                global::ProtoBuf.ProtoReader.NoteObject(created, reader);
                obj = created;        
            }
        return obj;
    }

    /// <summary>
    /// Writes a ProtoTransform as up to six length-delimited sub-messages: position (1),
    /// localPosition (2), rotation (3), localRotation (4), localScale (5) and localEulerAngles (6).
    /// Each non-null member gets its own StartSubItem and EndSubItem pair and is encoded by the
    /// component writer, and null members are left out. A transform with only position set to (1,
    /// 0, 2) therefore writes 12 bytes. The members are encoded independently, and nothing here
    /// checks that they agree with one another.
    /// </summary>
    private static void Write(global::ProtoSerializableClasses.ProtoTransform obj, global::ProtoBuf.ProtoWriter writer)
    {
        if (obj.GetType() != typeof(global::ProtoSerializableClasses.ProtoTransform)) ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::ProtoSerializableClasses.ProtoTransform), obj.GetType());
        global::ProtoSerializableClasses.ProtoVector3 position = obj.position;
        if (position != null)
        {
            // Field 1 tag byte is (1 << 3) | 2 = 10.
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, writer);
            // Each member uses its own token, so every frame closes before the next member's frame
            // opens.
            global::ProtoBuf.SubItemToken positionToken = global::ProtoBuf.ProtoWriter.StartSubItem(position, writer);
            global::DataSerializer.Write(position, writer);
            global::ProtoBuf.ProtoWriter.EndSubItem(positionToken, writer);
        }

        global::ProtoSerializableClasses.ProtoVector3 localPosition = obj.localPosition;
        if (localPosition != null)
        {
            // Field 2 tag byte is (2 << 3) | 2 = 18.
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, writer);
            global::ProtoBuf.SubItemToken localPositionToken = global::ProtoBuf.ProtoWriter.StartSubItem(localPosition, writer);
            global::DataSerializer.Write(localPosition, writer);
            global::ProtoBuf.ProtoWriter.EndSubItem(localPositionToken, writer);
        }

        global::ProtoSerializableClasses.ProtoQuaternion rotation = obj.rotation;
        if (rotation != null)
        {
            // Field 3 tag byte is 26, and the body comes from the ProtoQuaternion writer.
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(3, global::ProtoBuf.WireType.String, writer);
            global::ProtoBuf.SubItemToken rotationToken = global::ProtoBuf.ProtoWriter.StartSubItem(rotation, writer);
            global::DataSerializer.Write(rotation, writer);
            global::ProtoBuf.ProtoWriter.EndSubItem(rotationToken, writer);
        }

        global::ProtoSerializableClasses.ProtoQuaternion localRotation = obj.localRotation;
        if (localRotation != null)
        {
            // Field 4 tag byte is 34.
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(4, global::ProtoBuf.WireType.String, writer);
            global::ProtoBuf.SubItemToken localRotationToken = global::ProtoBuf.ProtoWriter.StartSubItem(localRotation, writer);
            global::DataSerializer.Write(localRotation, writer);
            global::ProtoBuf.ProtoWriter.EndSubItem(localRotationToken, writer);
        }

        global::ProtoSerializableClasses.ProtoVector3 localScale = obj.localScale;
        if (localScale != null)
        {
            // Field 5 tag byte is 42. A scale of (1, 1, 1) gives a 15-byte body, so this field
            // takes 17 bytes, and zero scale components are omitted like any other zero float.
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(5, global::ProtoBuf.WireType.String, writer);
            global::ProtoBuf.SubItemToken localScaleToken = global::ProtoBuf.ProtoWriter.StartSubItem(localScale, writer);
            global::DataSerializer.Write(localScale, writer);
            global::ProtoBuf.ProtoWriter.EndSubItem(localScaleToken, writer);
        }

        global::ProtoSerializableClasses.ProtoVector3 localEulerAngles = obj.localEulerAngles;
        if (localEulerAngles != null)
        {
            // Field 6 tag byte is 50. The angles are a plain ProtoVector3, written as three
            // independent floats with no link to localRotation.
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(6, global::ProtoBuf.WireType.String, writer);
            global::ProtoBuf.SubItemToken localEulerAnglesToken = global::ProtoBuf.ProtoWriter.StartSubItem(localEulerAngles, writer);
            global::DataSerializer.Write(localEulerAngles, writer);
            global::ProtoBuf.ProtoWriter.EndSubItem(localEulerAnglesToken, writer);
        }
    }
}
