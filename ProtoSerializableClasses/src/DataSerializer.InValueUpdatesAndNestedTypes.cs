/*
 * Hand-written protobuf-net routines that turn several message types into wire fields and back:
 * position, health, mana, experience and level updates, a win summary, a trouble activation, a
 * string-to-bytes pair, a nested hero progress record and two result enums. Each Write emits only
 * fields that differ from their default, each tagged with a fixed field number and wire type. Each
 * Read loops over field headers until the reader reports the end of the current message, fills
 * matching members and skips unknown numbers. A Read either merges into the object it is given or
 * creates one on the first field. The Write and Read of a type must keep the same field numbers
 * and wire types, or data written by one will not round-trip through the other.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using ProtoBuf.Meta;
using ProtoSerializableClasses;
public sealed partial class DataSerializer : TypeModel {

    /// <summary>
    /// Reads an InProtoNeedUpdatePositions whose only known field, 1, is a repeated nested message.
    /// Each run of consecutive field-1 entries is gathered into a list and appended after any
    /// elements the array already holds, so merging into an existing object extends its array
    /// rather than replacing it.
    /// </summary>
    private static global::ProtoSerializableClasses.InProtoNeedUpdatePositions Read(global::ProtoSerializableClasses.InProtoNeedUpdatePositions obj, ProtoBuf.ProtoReader source)
    {
        int field;
        // ReadFieldHeader returns 0 at the end of the current message or sub-item, which ends the
        // loop; any positive value is a field number.
        while((field = source.ReadFieldHeader()) > 0) {
            switch(field) {
                case 1: {
                    // The object is created lazily on the first field and handed to the reader
                    // through NoteObject before its members are filled; the same pattern repeats
                    // in every case of every Read here.
                    if(obj == null) ProtoReader.NoteObject(obj = new global::ProtoSerializableClasses.InProtoNeedUpdatePositions(), source);
						// The field number is saved so TryReadFieldHeader below consumes only
						// further entries with this same number and stops at the first different
						// one.
						int fieldNumber = source.FieldNumber;
						List<global::ProtoSerializableClasses.ProtoPersonPosition> list = new List<global::ProtoSerializableClasses.ProtoPersonPosition>();
						global::ProtoSerializableClasses.ProtoPersonPosition[] oldField = obj.personPositionList;
						// Each element is length-delimited, so StartSubItem and EndSubItem must
						// bracket every nested read in pairs, or the reader loses its position in
						// the outer message.
						do {
							SubItemToken token = ProtoReader.StartSubItem(source);
							// Passing default (null) makes the ProtoPersonPosition overload create
							// a fresh element for each entry, rather than merging into an earlier
							// one.
							global::ProtoSerializableClasses.ProtoPersonPosition item = Read(default(global::ProtoSerializableClasses.ProtoPersonPosition), source);
							ProtoReader.EndSubItem(token, source);
							list.Add(item);
						}
						while(source.TryReadFieldHeader(fieldNumber));
						global::ProtoSerializableClasses.ProtoPersonPosition[] newField= oldField;
						// A missing array counts as length 0, so the first run of entries builds
						// an array holding only the new items.
						int oldLen = newField == null ? 0 : newField.Length;
						// fieldNumber is reused here as the offset where new items start, which
						// equals the old length. Example: 3 existing elements plus 2 read gives a
						// 5-slot array, old items at 0..2 and new ones at 3..4.
						fieldNumber = oldLen;
						newField= new global::ProtoSerializableClasses.ProtoPersonPosition[oldLen + list.Count];
						// With no old elements there is nothing to copy, and the copy is skipped,
						// which also avoids touching a null oldField.
						if(fieldNumber != 0) Array.Copy(oldField, newField, oldLen);
						list.CopyTo(newField, fieldNumber);
						// If other fields interleave with field 1, each later run repeats this
						// step and appends again to the array built by the previous run.
						if(newField!= null) obj.personPositionList=newField;
                    break; }
                // Unknown field numbers are skipped rather than rejected, so a message carrying
                // extra fields still parses.
                default: {
                    if(obj == null) ProtoReader.NoteObject(obj = new global::ProtoSerializableClasses.InProtoNeedUpdatePositions(), source);
                        source.SkipField();
                    break; }
            }
        }

        // A message with no fields at all still yields a new, non-null instance rather than null.
        if(obj == null) ProtoReader.NoteObject(obj = new global::ProtoSerializableClasses.InProtoNeedUpdatePositions(), source); return obj;
    }

    /// <summary>
    /// Writes the three int members as fields 1 to 3 using varint encoding. A value of 0 is not
    /// written, so the reader leaves that member at whatever the constructor or merge target holds.
    /// </summary>
    private static void Write(ProtoSerializableClasses.InProtoUpdateHealthValue obj, ProtoBuf.ProtoWriter dest)
    {
        // Only the exact type is accepted; an instance of a derived type throws instead of being
        // written without its extra members.
        if(obj.GetType() != typeof(global::ProtoSerializableClasses.InProtoUpdateHealthValue)) TypeModel.ThrowUnexpectedSubtype(typeof(global::ProtoSerializableClasses.InProtoUpdateHealthValue), obj.GetType());
        {
            int value = (obj.personId);
            if(value != (0)) {
                // WireType.Variant must match ReadInt32 on the read side; a negative int here is
                // encoded as a long varint rather than a zigzag value.
                ProtoWriter.WriteFieldHeader(1, WireType.Variant, dest);
                ProtoWriter.WriteInt32(value, dest);
            }
        }
        {
            int value = (obj.currentValue);
            if(value != (0)) {
                ProtoWriter.WriteFieldHeader(2, WireType.Variant, dest);
                ProtoWriter.WriteInt32(value, dest);
            }
        }
        {
            int value = (obj.maxValue);
            if(value != (0)) {
                ProtoWriter.WriteFieldHeader(3, WireType.Variant, dest);
                ProtoWriter.WriteInt32(value, dest);
            }
        }
    }

    /// <summary>
    /// Reads fields 1 to 3 into personId, currentValue and maxValue. If a field number appears more
    /// than once, the last value read wins.
    /// </summary>
    private static global::ProtoSerializableClasses.InProtoUpdateHealthValue Read(global::ProtoSerializableClasses.InProtoUpdateHealthValue obj, ProtoBuf.ProtoReader source)
    {
        int field;
        while((field = source.ReadFieldHeader()) > 0) {
            switch(field) {
                case 1: {
                    if(obj == null) ProtoReader.NoteObject(obj = new global::ProtoSerializableClasses.InProtoUpdateHealthValue(), source);
            int num = (source.ReadInt32());obj.personId=(num);
                    break; }
                case 2: {
                    if(obj == null) ProtoReader.NoteObject(obj = new global::ProtoSerializableClasses.InProtoUpdateHealthValue(), source);
            int num = (source.ReadInt32());obj.currentValue=(num);
                    break; }
                case 3: {
                    if(obj == null) ProtoReader.NoteObject(obj = new global::ProtoSerializableClasses.InProtoUpdateHealthValue(), source);
            int num = (source.ReadInt32());obj.maxValue=(num);
                    break; }
                default: {
                    if(obj == null) ProtoReader.NoteObject(obj = new global::ProtoSerializableClasses.InProtoUpdateHealthValue(), source);
                        source.SkipField();
                    break; }
            }
        }

        if(obj == null) ProtoReader.NoteObject(obj = new global::ProtoSerializableClasses.InProtoUpdateHealthValue(), source); return obj;
    }

    /// <summary>
    /// Same field layout as the health update: 1 personId, 2 currentValue, 3 maxValue, zeros
    /// omitted.
    /// </summary>
    private static void Write(ProtoSerializableClasses.InProtoUpdateManaValue obj, ProtoBuf.ProtoWriter dest)
    {
        if(obj.GetType() != typeof(global::ProtoSerializableClasses.InProtoUpdateManaValue)) TypeModel.ThrowUnexpectedSubtype(typeof(global::ProtoSerializableClasses.InProtoUpdateManaValue), obj.GetType());
        {
            int value = (obj.personId);
            if(value != (0)) {
                ProtoWriter.WriteFieldHeader(1, WireType.Variant, dest);
                ProtoWriter.WriteInt32(value, dest);
            }
        }
        {
            int value = (obj.currentValue);
            if(value != (0)) {
                ProtoWriter.WriteFieldHeader(2, WireType.Variant, dest);
                ProtoWriter.WriteInt32(value, dest);
            }
        }
        {
            int value = (obj.maxValue);
            if(value != (0)) {
                ProtoWriter.WriteFieldHeader(3, WireType.Variant, dest);
                ProtoWriter.WriteInt32(value, dest);
            }
        }
    }

    /// <summary>
    /// Mirrors the mana Write; a field omitted for being 0 leaves the member at its existing value
    /// when merging into a supplied object.
    /// </summary>
    private static global::ProtoSerializableClasses.InProtoUpdateManaValue Read(global::ProtoSerializableClasses.InProtoUpdateManaValue obj, ProtoBuf.ProtoReader source)
    {
        int field;
        while((field = source.ReadFieldHeader()) > 0) {
            switch(field) {
                case 1: {
                    if(obj == null) ProtoReader.NoteObject(obj = new global::ProtoSerializableClasses.InProtoUpdateManaValue(), source);
            int num = (source.ReadInt32());obj.personId=(num);
                    break; }
                case 2: {
                    if(obj == null) ProtoReader.NoteObject(obj = new global::ProtoSerializableClasses.InProtoUpdateManaValue(), source);
            int num = (source.ReadInt32());obj.currentValue=(num);
                    break; }
                case 3: {
                    if(obj == null) ProtoReader.NoteObject(obj = new global::ProtoSerializableClasses.InProtoUpdateManaValue(), source);
            int num = (source.ReadInt32());obj.maxValue=(num);
                    break; }
                default: {
                    if(obj == null) ProtoReader.NoteObject(obj = new global::ProtoSerializableClasses.InProtoUpdateManaValue(), source);
                        source.SkipField();
                    break; }
            }
        }

        if(obj == null) ProtoReader.NoteObject(obj = new global::ProtoSerializableClasses.InProtoUpdateManaValue(), source); return obj;
    }

    /// <summary>
    /// Same layout as the health and mana writers except that field 3 carries needValue instead of
    /// maxValue.
    /// </summary>
    private static void Write(ProtoSerializableClasses.InProtoUpdateExperienceValue obj, ProtoBuf.ProtoWriter dest)
    {
        if(obj.GetType() != typeof(global::ProtoSerializableClasses.InProtoUpdateExperienceValue)) TypeModel.ThrowUnexpectedSubtype(typeof(global::ProtoSerializableClasses.InProtoUpdateExperienceValue), obj.GetType());
        {
            int value = (obj.personId);
            if(value != (0)) {
                ProtoWriter.WriteFieldHeader(1, WireType.Variant, dest);
                ProtoWriter.WriteInt32(value, dest);
            }
        }
        {
            int value = (obj.currentValue);
            if(value != (0)) {
                ProtoWriter.WriteFieldHeader(2, WireType.Variant, dest);
                ProtoWriter.WriteInt32(value, dest);
            }
        }
        {
            int value = (obj.needValue);
            if(value != (0)) {
                ProtoWriter.WriteFieldHeader(3, WireType.Variant, dest);
                ProtoWriter.WriteInt32(value, dest);
            }
        }
    }

    /// <summary>
    /// Field 3 is read into needValue, matching the Write above.
    /// </summary>
    private static global::ProtoSerializableClasses.InProtoUpdateExperienceValue Read(global::ProtoSerializableClasses.InProtoUpdateExperienceValue obj, ProtoBuf.ProtoReader source)
    {
        int field;
        while((field = source.ReadFieldHeader()) > 0) {
            switch(field) {
                case 1: {
                    if(obj == null) ProtoReader.NoteObject(obj = new global::ProtoSerializableClasses.InProtoUpdateExperienceValue(), source);
            int num = (source.ReadInt32());obj.personId=(num);
                    break; }
                case 2: {
                    if(obj == null) ProtoReader.NoteObject(obj = new global::ProtoSerializableClasses.InProtoUpdateExperienceValue(), source);
            int num = (source.ReadInt32());obj.currentValue=(num);
                    break; }
                case 3: {
                    if(obj == null) ProtoReader.NoteObject(obj = new global::ProtoSerializableClasses.InProtoUpdateExperienceValue(), source);
            int num = (source.ReadInt32());obj.needValue=(num);
                    break; }
                default: {
                    if(obj == null) ProtoReader.NoteObject(obj = new global::ProtoSerializableClasses.InProtoUpdateExperienceValue(), source);
                        source.SkipField();
                    break; }
            }
        }

        if(obj == null) ProtoReader.NoteObject(obj = new global::ProtoSerializableClasses.InProtoUpdateExperienceValue(), source); return obj;
    }

    /// <summary>
    /// Only two fields, personId and currentValue, are written; there is no field 3 for this type.
    /// </summary>
    private static void Write(ProtoSerializableClasses.InProtoUpdateLevelValue obj, ProtoBuf.ProtoWriter dest)
    {
        if(obj.GetType() != typeof(global::ProtoSerializableClasses.InProtoUpdateLevelValue)) TypeModel.ThrowUnexpectedSubtype(typeof(global::ProtoSerializableClasses.InProtoUpdateLevelValue), obj.GetType());
        {
            int value = (obj.personId);
            if(value != (0)) {
                ProtoWriter.WriteFieldHeader(1, WireType.Variant, dest);
                ProtoWriter.WriteInt32(value, dest);
            }
        }
        {
            int value = (obj.currentValue);
            if(value != (0)) {
                ProtoWriter.WriteFieldHeader(2, WireType.Variant, dest);
                ProtoWriter.WriteInt32(value, dest);
            }
        }
    }

    /// <summary>
    /// A field 3 arriving for this type falls to the default case and is skipped rather than
    /// failing.
    /// </summary>
    private static global::ProtoSerializableClasses.InProtoUpdateLevelValue Read(global::ProtoSerializableClasses.InProtoUpdateLevelValue obj, ProtoBuf.ProtoReader source)
    {
        int field;
        while((field = source.ReadFieldHeader()) > 0) {
            switch(field) {
                case 1: {
                    if(obj == null) ProtoReader.NoteObject(obj = new global::ProtoSerializableClasses.InProtoUpdateLevelValue(), source);
            int num = (source.ReadInt32());obj.personId=(num);
                    break; }
                case 2: {
                    if(obj == null) ProtoReader.NoteObject(obj = new global::ProtoSerializableClasses.InProtoUpdateLevelValue(), source);
            int num = (source.ReadInt32());obj.currentValue=(num);
                    break; }
                default: {
                    if(obj == null) ProtoReader.NoteObject(obj = new global::ProtoSerializableClasses.InProtoUpdateLevelValue(), source);
                        source.SkipField();
                    break; }
            }
        }

        if(obj == null) ProtoReader.NoteObject(obj = new global::ProtoSerializableClasses.InProtoUpdateLevelValue(), source); return obj;
    }

    /// <summary>
    /// Writes an int rank as field 1 and two floats as fields 2 and 3.
    /// </summary>
    private static void Write(ProtoSerializableClasses.InProtoYouAreWin obj, ProtoBuf.ProtoWriter dest)
    {
        if(obj.GetType() != typeof(global::ProtoSerializableClasses.InProtoYouAreWin)) TypeModel.ThrowUnexpectedSubtype(typeof(global::ProtoSerializableClasses.InProtoYouAreWin), obj.GetType());
        {
            int value = (obj.currentMultiplayerRank);
            if(value != (0)) {
                ProtoWriter.WriteFieldHeader(1, WireType.Variant, dest);
                ProtoWriter.WriteInt32(value, dest);
            }
        }
        {
            float value = (obj.rankRatePercent);
            // The float is widened to double for the comparison, so both 0 and negative zero are
            // omitted, while NaN compares unequal and is written.
            if(value != 0.0) {
                // Floats use Fixed32, four little-endian bytes, which must match ReadSingle on the
                // read side.
                ProtoWriter.WriteFieldHeader(2, WireType.Fixed32, dest);
                ProtoWriter.WriteSingle(value, dest);
            }
        }
        {
            float value = (obj.percentToNextRank);
            if(value != 0.0) {
                ProtoWriter.WriteFieldHeader(3, WireType.Fixed32, dest);
                ProtoWriter.WriteSingle(value, dest);
            }
        }
    }

    /// <summary>
    /// Reads field 1 as an int and fields 2 and 3 as four-byte floats, matching the Fixed32 wire
    /// type used by the writer.
    /// </summary>
    private static global::ProtoSerializableClasses.InProtoYouAreWin Read(global::ProtoSerializableClasses.InProtoYouAreWin obj, ProtoBuf.ProtoReader source)
    {
        int field;
        while((field = source.ReadFieldHeader()) > 0) {
            switch(field) {
                case 1: {
                    if(obj == null) ProtoReader.NoteObject(obj = new global::ProtoSerializableClasses.InProtoYouAreWin(), source);
            int num = (source.ReadInt32());obj.currentMultiplayerRank=(num);
                    break; }
                case 2: {
                    if(obj == null) ProtoReader.NoteObject(obj = new global::ProtoSerializableClasses.InProtoYouAreWin(), source);
            float num = (source.ReadSingle());obj.rankRatePercent=(num);
                    break; }
                case 3: {
                    if(obj == null) ProtoReader.NoteObject(obj = new global::ProtoSerializableClasses.InProtoYouAreWin(), source);
            float num = (source.ReadSingle());obj.percentToNextRank=(num);
                    break; }
                default: {
                    if(obj == null) ProtoReader.NoteObject(obj = new global::ProtoSerializableClasses.InProtoYouAreWin(), source);
                        source.SkipField();
                    break; }
            }
        }

        if(obj == null) ProtoReader.NoteObject(obj = new global::ProtoSerializableClasses.InProtoYouAreWin(), source); return obj;
    }

    /// <summary>
    /// Writes troubleId as a length-delimited string in field 1, only when it is not null.
    /// </summary>
    private static void Write(ProtoSerializableClasses.InProtoActivateTrouble obj, ProtoBuf.ProtoWriter dest)
    {
        if(obj.GetType() != typeof(global::ProtoSerializableClasses.InProtoActivateTrouble)) TypeModel.ThrowUnexpectedSubtype(typeof(global::ProtoSerializableClasses.InProtoActivateTrouble), obj.GetType());
        {
            string value = (obj.troubleId);
            // Only null is skipped; any non-null string, of any length, is written.
            if(value != null) {
                ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
                ProtoWriter.WriteString(value, dest);
            }
        }
    }

    private static global::ProtoSerializableClasses.InProtoActivateTrouble Read(global::ProtoSerializableClasses.InProtoActivateTrouble obj, ProtoBuf.ProtoReader source)
    {
        int field;
        while((field = source.ReadFieldHeader()) > 0) {
            switch(field) {
                case 1: {
                    if(obj == null) ProtoReader.NoteObject(obj = new global::ProtoSerializableClasses.InProtoActivateTrouble(), source);
            // A null string from the reader leaves troubleId unchanged instead of clearing it.
            string str = (source.ReadString());if(str != null) obj.troubleId=(str);
                    break; }
                default: {
                    if(obj == null) ProtoReader.NoteObject(obj = new global::ProtoSerializableClasses.InProtoActivateTrouble(), source);
                        source.SkipField();
                    break; }
            }
        }

        if(obj == null) ProtoReader.NoteObject(obj = new global::ProtoSerializableClasses.InProtoActivateTrouble(), source); return obj;
    }

    /// <summary>
    /// Writes a string-to-bytes pair as field 1 key and field 2 value, each omitted when null.
    /// Being a struct, the pair needs no subtype check.
    /// </summary>
    private static void Write(KeyValuePair<string, byte[]> obj, ProtoBuf.ProtoWriter dest)
    {
        {
            string value = obj.Key;
            if(value != null) {
                ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
                ProtoWriter.WriteString(value, dest);
            }
        }
        {
            byte[] value = obj.Value;
            if(value != null) {
                ProtoWriter.WriteFieldHeader(2, WireType.String, dest);
                ProtoWriter.WriteBytes(value, dest);
            }
        }
    }

    /// <summary>
    /// Starts from the key and value of the pair passed in and returns a new pair, since the
    /// struct's Key and Value cannot be assigned in place.
    /// </summary>
    private static System.Collections.Generic.KeyValuePair<string, byte[]> Read(KeyValuePair<string, byte[]> obj, ProtoBuf.ProtoReader source)
    {
        string key = obj.Key;byte[] value = obj.Value;
        int field;
        while((field = source.ReadFieldHeader()) > 0) {
            switch(field) {
                case 1: {
                    string parsed = source.ReadString();
                    // continue behaves like break here, since the switch is the whole loop body,
                    // and returns to reading the next header.
                    if(parsed == null) continue;
                    key = parsed;
                    continue; }
                case 2: {
                    // AppendBytes adds the new bytes after the existing array, so repeated field-2
                    // entries are concatenated. Example: an existing 2-byte value followed by a
                    // 3-byte entry gives a 5-byte value.
                    byte[] parsed = ProtoReader.AppendBytes(value, source);
                    if(parsed == null) continue;
                    value = parsed;
                    continue; }
                default: {
                        // Unknown fields are skipped; unlike the class readers, there is no object
                        // to create here.
                        source.SkipField();
                    continue; }
            }
        }

        // Key or value stays null if its field was never present and the incoming pair held null.
        return new System.Collections.Generic.KeyValuePair<string, byte[]>(key, value);
    }

    /// <summary>
    /// Writes the nested progress record as three int fields, 1 to 3, and two string fields, 4 and
    /// 5, skipping zeros and nulls.
    /// </summary>
    private static void Write(ProtoSerializableClasses.ProtoPlayerProfile.HeroProgressInfo obj, ProtoBuf.ProtoWriter dest)
    {
        if(obj.GetType() != typeof(global::ProtoSerializableClasses.ProtoPlayerProfile.HeroProgressInfo)) TypeModel.ThrowUnexpectedSubtype(typeof(global::ProtoSerializableClasses.ProtoPlayerProfile.HeroProgressInfo), obj.GetType());
        {
            int value = (obj.type);
            if(value != (0)) {
                ProtoWriter.WriteFieldHeader(1, WireType.Variant, dest);
                ProtoWriter.WriteInt32(value, dest);
            }
        }
        {
            int value = (obj.level);
            if(value != (0)) {
                ProtoWriter.WriteFieldHeader(2, WireType.Variant, dest);
                ProtoWriter.WriteInt32(value, dest);
            }
        }
        {
            int value = (obj.experience);
            if(value != (0)) {
                ProtoWriter.WriteFieldHeader(3, WireType.Variant, dest);
                ProtoWriter.WriteInt32(value, dest);
            }
        }
        {
            string value = (obj.abilitiesData);
            if(value != null) {
                ProtoWriter.WriteFieldHeader(4, WireType.String, dest);
                ProtoWriter.WriteString(value, dest);
            }
        }
        {
            string value = (obj.thingsData);
            if(value != null) {
                ProtoWriter.WriteFieldHeader(5, WireType.String, dest);
                ProtoWriter.WriteString(value, dest);
            }
        }
    }

    /// <summary>
    /// Reads fields 1 to 5 into type, level, experience, abilitiesData and thingsData. Null strings
    /// are not assigned, so existing text survives a merge.
    /// </summary>
    private static global::ProtoSerializableClasses.ProtoPlayerProfile.HeroProgressInfo Read(global::ProtoSerializableClasses.ProtoPlayerProfile.HeroProgressInfo obj, ProtoBuf.ProtoReader source)
    {
        int field;
        while((field = source.ReadFieldHeader()) > 0) {
            switch(field) {
                case 1: {
                    if(obj == null) ProtoReader.NoteObject(obj = new global::ProtoSerializableClasses.ProtoPlayerProfile.HeroProgressInfo(), source);
            int num = (source.ReadInt32());obj.type=(num);
                    break; }
                case 2: {
                    if(obj == null) ProtoReader.NoteObject(obj = new global::ProtoSerializableClasses.ProtoPlayerProfile.HeroProgressInfo(), source);
            int num = (source.ReadInt32());obj.level=(num);
                    break; }
                case 3: {
                    if(obj == null) ProtoReader.NoteObject(obj = new global::ProtoSerializableClasses.ProtoPlayerProfile.HeroProgressInfo(), source);
            int num = (source.ReadInt32());obj.experience=(num);
                    break; }
                case 4: {
                    if(obj == null) ProtoReader.NoteObject(obj = new global::ProtoSerializableClasses.ProtoPlayerProfile.HeroProgressInfo(), source);
            string str = (source.ReadString());if(str != null) obj.abilitiesData=(str);
                    break; }
                case 5: {
                    if(obj == null) ProtoReader.NoteObject(obj = new global::ProtoSerializableClasses.ProtoPlayerProfile.HeroProgressInfo(), source);
            string str = (source.ReadString());if(str != null) obj.thingsData=(str);
                    break; }
                default: {
                    if(obj == null) ProtoReader.NoteObject(obj = new global::ProtoSerializableClasses.ProtoPlayerProfile.HeroProgressInfo(), source);
                        source.SkipField();
                    break; }
            }
        }

        if(obj == null) ProtoReader.NoteObject(obj = new global::ProtoSerializableClasses.ProtoPlayerProfile.HeroProgressInfo(), source); return obj;
    }

    /// <summary>
    /// Writes an enum as field 1, always emitting it, even for 0, unlike the int members above.
    /// Only the values -1 to 3 are accepted; any other value reaches ThrowEnumException.
    /// </summary>
    private static void Write(ProtoSerializableClasses.InProtoActivateUserResult.ActivateUserResult obj, ProtoBuf.ProtoWriter dest)
    {
        // The field header is written before the value is checked, so an unsupported value throws
        // after the header has already gone to the writer.
        ProtoWriter.WriteFieldHeader(1, WireType.Variant, dest);switch((int)obj) {
                case -1: {
                    ProtoWriter.WriteInt32(-1, dest);
                    break; }
                case 0: {
                    ProtoWriter.WriteInt32(0, dest);
                    break; }
                case 1: {
                    ProtoWriter.WriteInt32(1, dest);
                    break; }
                case 2: {
                    ProtoWriter.WriteInt32(2, dest);
                    break; }
                case 3: {
                    ProtoWriter.WriteInt32(3, dest);
                    break; }
                default : {
                    ProtoWriter.ThrowEnumException(dest, obj);
                    break; }
            }
    }

    /// <summary>
    /// Reads one varint and maps it to an enum value. The method reads no field header itself, so
    /// the header must already have been consumed. The obj argument is not used.
    /// </summary>
    private static global::ProtoSerializableClasses.InProtoActivateUserResult.ActivateUserResult Read(global::ProtoSerializableClasses.InProtoActivateUserResult.ActivateUserResult obj, ProtoBuf.ProtoReader source)
    {
        global::ProtoSerializableClasses.InProtoActivateUserResult.ActivateUserResult result = default(global::ProtoSerializableClasses.InProtoActivateUserResult.ActivateUserResult);

        // ReadInt32 matches the Variant wire type used by the writer; a negative value like -1
        // arrives as a sign-extended varint and decodes back to -1.
        int enumValue = source.ReadInt32();
        switch(enumValue) {
                case -1: {
                    result = (global::ProtoSerializableClasses.InProtoActivateUserResult.ActivateUserResult)(-1);
                    break; }
                case 0: {
                    result = (global::ProtoSerializableClasses.InProtoActivateUserResult.ActivateUserResult)0;
                    break; }
                case 1: {
                    result = (global::ProtoSerializableClasses.InProtoActivateUserResult.ActivateUserResult)1;
                    break; }
                case 2: {
                    result = (global::ProtoSerializableClasses.InProtoActivateUserResult.ActivateUserResult)2;
                    break; }
                case 3: {
                    result = (global::ProtoSerializableClasses.InProtoActivateUserResult.ActivateUserResult)3;
                    break; }
                default : {
                    // Any value outside -1 to 3 is passed to ThrowEnumException together with the
                    // enum type and the raw number.
                    source.ThrowEnumException(typeof(global::ProtoSerializableClasses.InProtoActivateUserResult.ActivateUserResult), enumValue);
                    break; }
            }
return result;
    }

    /// <summary>
    /// Same scheme as ActivateUserResult, but with accepted values -1 to 4, so one more case than
    /// the activation enum.
    /// </summary>
    private static void Write(ProtoSerializableClasses.InProtoLoginResult.LoginResult obj, ProtoBuf.ProtoWriter dest)
    {
        ProtoWriter.WriteFieldHeader(1, WireType.Variant, dest);switch((int)obj) {
                case -1: {
                    ProtoWriter.WriteInt32(-1, dest);
                    break; }
                case 0: {
                    ProtoWriter.WriteInt32(0, dest);
                    break; }
                case 1: {
                    ProtoWriter.WriteInt32(1, dest);
                    break; }
                case 2: {
                    ProtoWriter.WriteInt32(2, dest);
                    break; }
                case 3: {
                    ProtoWriter.WriteInt32(3, dest);
                    break; }
                case 4: {
                    ProtoWriter.WriteInt32(4, dest);
                    break; }
                default : {
                    ProtoWriter.ThrowEnumException(dest, obj);
                    break; }
            }
    }

    /// <summary>
    /// Accepts the varint values -1 to 4; any other number goes to ThrowEnumException, and the obj
    /// argument is not used.
    /// </summary>
    private static global::ProtoSerializableClasses.InProtoLoginResult.LoginResult Read(global::ProtoSerializableClasses.InProtoLoginResult.LoginResult obj, ProtoBuf.ProtoReader source)
    {
        global::ProtoSerializableClasses.InProtoLoginResult.LoginResult result = default(global::ProtoSerializableClasses.InProtoLoginResult.LoginResult);

        // The value is read directly with no field header, matching how the enum Read above
        // consumes its input.
        int enumValue = source.ReadInt32();
        switch(enumValue) {
                case -1: {
                    result = (global::ProtoSerializableClasses.InProtoLoginResult.LoginResult)(-1);
                    break; }
                case 0: {
                    result = (global::ProtoSerializableClasses.InProtoLoginResult.LoginResult)0;
                    break; }
                case 1: {
                    result = (global::ProtoSerializableClasses.InProtoLoginResult.LoginResult)1;
                    break; }
                case 2: {
                    result = (global::ProtoSerializableClasses.InProtoLoginResult.LoginResult)2;
                    break; }
                case 3: {
                    result = (global::ProtoSerializableClasses.InProtoLoginResult.LoginResult)3;
                    break; }
                case 4: {
                    result = (global::ProtoSerializableClasses.InProtoLoginResult.LoginResult)4;
                    break; }
                default : {
                    source.ThrowEnumException(typeof(global::ProtoSerializableClasses.InProtoLoginResult.LoginResult), enumValue);
                    break; }
            }
return result;
    }

}
