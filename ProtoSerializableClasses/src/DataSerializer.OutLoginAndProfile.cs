/*
 * Hand-written protobuf-net serialization for login, logout, activation, profile-update and small
 * status messages, as part of the DataSerializer type model. Each message type has a Write
 * overload and a Read overload, except ProtoLogInfo, which has only Read. Write checks the exact
 * runtime type and then emits the non-default fields in ascending field-number order. Read merges
 * whatever fields arrive into an instance supplied by the caller. Nested player profiles and
 * reason entries travel as length-delimited sub-items through the Write and Read overloads for
 * those types. Two static helpers are shared across the messages: WriteStringField for every
 * string field, and AppendReasons for the two reason lists.
 */
using System.Collections.Generic;
using ProtoBuf;
using ProtoBuf.Meta;
using ProtoSerializableClasses;

public sealed partial class DataSerializer : TypeModel
{
    /// <summary>
    /// Merges fields from the current message into the given instance and never allocates one, so a
    /// null instance reaches ThrowCannotCreateInstance as soon as a field is seen. Field 1 sets
    /// eventName and field 2 sets timeMarker. Any other field number is skipped so unrecognized
    /// data is passed over rather than misread.
    /// </summary>
    private static ProtoLogInfo Read(ProtoLogInfo instance, ProtoReader reader)
    {
        int field;
        // ReadFieldHeader yields 0 at the end of the message or of the current sub-item, which
        // ends the loop; every Read overload in this class uses the same loop.
        while ((field = reader.ReadFieldHeader()) > 0)
        {
            if (instance == null)
            {
                ThrowCannotCreateInstance(typeof(ProtoLogInfo));
            }
            switch (field)
            {
                case 1:
                    string eventName = reader.ReadString();
                    // A null string leaves the existing eventName in place instead of clearing it;
                    // the same null guard recurs for every string field in the other Read
                    // overloads.
                    if (eventName != null)
                    {
                        instance.eventName = eventName;
                    }
                    break;
                case 2:
                    instance.timeMarker = reader.ReadSingle();
                    break;
                default:
                    reader.SkipField();
                    break;
            }
        }
        // Covers an empty message: with no fields the loop body never runs, so a null instance is
        // only caught here.
        if (instance == null)
        {
            ThrowCannotCreateInstance(typeof(ProtoLogInfo));
        }
        return instance;
    }

    /// <summary>
    /// The exact type comparison means a derived instance goes to ThrowUnexpectedSubtype before
    /// anything is written. Because WriteStringField omits null strings, a null token produces no
    /// field 1 at all.
    /// </summary>
    private static void Write(OutProtoActivateUser instance, ProtoWriter writer)
    {
        if (instance.GetType() != typeof(OutProtoActivateUser))
        {
            ThrowUnexpectedSubtype(typeof(OutProtoActivateUser), instance.GetType());
        }
        WriteStringField(1, instance.token, writer);
        WriteStringField(2, instance.deviceId, writer);
    }

    /// <summary>
    /// Follows the same merge pattern as the ProtoLogInfo Read: field 1 is token and field 2 is
    /// deviceId, and other numbers are skipped. If a field appears twice, the later value wins.
    /// </summary>
    private static OutProtoActivateUser Read(OutProtoActivateUser instance, ProtoReader reader)
    {
        int field;
        while ((field = reader.ReadFieldHeader()) > 0)
        {
            if (instance == null)
            {
                ThrowCannotCreateInstance(typeof(OutProtoActivateUser));
            }
            string value;
            switch (field)
            {
                case 1:
                    value = reader.ReadString();
                    if (value != null)
                    {
                        instance.token = value;
                    }
                    break;
                case 2:
                    value = reader.ReadString();
                    if (value != null)
                    {
                        instance.deviceId = value;
                    }
                    break;
                default:
                    reader.SkipField();
                    break;
            }
        }
        if (instance == null)
        {
            ThrowCannotCreateInstance(typeof(OutProtoActivateUser));
        }
        return instance;
    }

    private static void Write(OutProtoApplicationBackgroundActivity instance, ProtoWriter writer)
    {
        if (instance.GetType() != typeof(OutProtoApplicationBackgroundActivity))
        {
            ThrowUnexpectedSubtype(typeof(OutProtoApplicationBackgroundActivity), instance.GetType());
        }
        // Only true is written. False is the default and produces no bytes, so an instance whose
        // state is false serializes to an empty message.
        bool state = instance.state;
        if (state)
        {
            ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
            ProtoWriter.WriteBoolean(state, writer);
        }
    }

    private static OutProtoApplicationBackgroundActivity Read(OutProtoApplicationBackgroundActivity instance, ProtoReader reader)
    {
        int field;
        while ((field = reader.ReadFieldHeader()) > 0)
        {
            if (instance == null)
            {
                ThrowCannotCreateInstance(typeof(OutProtoApplicationBackgroundActivity));
            }
            // state is assigned only when field 1 appears. A message without it leaves the
            // instance's current state untouched rather than setting it to false.
            if (field == 1)
            {
                instance.state = reader.ReadBoolean();
            }
            else
            {
                reader.SkipField();
            }
        }
        if (instance == null)
        {
            ThrowCannotCreateInstance(typeof(OutProtoApplicationBackgroundActivity));
        }
        return instance;
    }

    /// <summary>
    /// Four optional strings, each written only when non-null, in field order 1 to 4; the Read
    /// below maps the same numbers back to the same members.
    /// </summary>
    private static void Write(OutProtoLoginVia4Game instance, ProtoWriter writer)
    {
        if (instance.GetType() != typeof(OutProtoLoginVia4Game))
        {
            ThrowUnexpectedSubtype(typeof(OutProtoLoginVia4Game), instance.GetType());
        }
        WriteStringField(1, instance.signInCode, writer);
        WriteStringField(2, instance.signature, writer);
        WriteStringField(3, instance.deviceId, writer);
        WriteStringField(4, instance.loginRequestKey, writer);
    }

    /// <summary>
    /// Field numbers here must stay in step with the Write above. Swapping, for example, signInCode
    /// and signature between 1 and 2 on only one side would silently exchange their values on a
    /// round trip.
    /// </summary>
    private static OutProtoLoginVia4Game Read(OutProtoLoginVia4Game instance, ProtoReader reader)
    {
        int field;
        while ((field = reader.ReadFieldHeader()) > 0)
        {
            if (instance == null)
            {
                ThrowCannotCreateInstance(typeof(OutProtoLoginVia4Game));
            }
            string value;
            switch (field)
            {
                case 1:
                    value = reader.ReadString();
                    if (value != null)
                    {
                        instance.signInCode = value;
                    }
                    break;
                case 2:
                    value = reader.ReadString();
                    if (value != null)
                    {
                        instance.signature = value;
                    }
                    break;
                case 3:
                    value = reader.ReadString();
                    if (value != null)
                    {
                        instance.deviceId = value;
                    }
                    break;
                case 4:
                    value = reader.ReadString();
                    if (value != null)
                    {
                        instance.loginRequestKey = value;
                    }
                    break;
                default:
                    reader.SkipField();
                    break;
            }
        }
        if (instance == null)
        {
            ThrowCannotCreateInstance(typeof(OutProtoLoginVia4Game));
        }
        return instance;
    }

    /// <summary>
    /// deviceId is field 2 here, not field 3 as in the login message, so the two message types are
    /// not interchangeable on the wire.
    /// </summary>
    private static void Write(OutProtoLogoutVia4Game instance, ProtoWriter writer)
    {
        if (instance.GetType() != typeof(OutProtoLogoutVia4Game))
        {
            ThrowUnexpectedSubtype(typeof(OutProtoLogoutVia4Game), instance.GetType());
        }
        WriteStringField(1, instance.signInCode, writer);
        WriteStringField(2, instance.deviceId, writer);
    }

    private static OutProtoLogoutVia4Game Read(OutProtoLogoutVia4Game instance, ProtoReader reader)
    {
        int field;
        while ((field = reader.ReadFieldHeader()) > 0)
        {
            if (instance == null)
            {
                ThrowCannotCreateInstance(typeof(OutProtoLogoutVia4Game));
            }
            string value;
            switch (field)
            {
                case 1:
                    value = reader.ReadString();
                    if (value != null)
                    {
                        instance.signInCode = value;
                    }
                    break;
                case 2:
                    value = reader.ReadString();
                    if (value != null)
                    {
                        instance.deviceId = value;
                    }
                    break;
                default:
                    reader.SkipField();
                    break;
            }
        }
        if (instance == null)
        {
            ThrowCannotCreateInstance(typeof(OutProtoLogoutVia4Game));
        }
        return instance;
    }

    /// <summary>
    /// Uses the same four-field layout as the 4Game login pair, with fbUserId in field 1 and
    /// fbAccessToken in field 2.
    /// </summary>
    private static void Write(OutProtoLoginViaFacebook instance, ProtoWriter writer)
    {
        if (instance.GetType() != typeof(OutProtoLoginViaFacebook))
        {
            ThrowUnexpectedSubtype(typeof(OutProtoLoginViaFacebook), instance.GetType());
        }
        WriteStringField(1, instance.fbUserId, writer);
        WriteStringField(2, instance.fbAccessToken, writer);
        WriteStringField(3, instance.deviceId, writer);
        WriteStringField(4, instance.loginRequestKey, writer);
    }

    /// <summary>
    /// Reads field numbers 1 to 4 back into fbUserId, fbAccessToken, deviceId and loginRequestKey,
    /// and skips any other number.
    /// </summary>
    private static OutProtoLoginViaFacebook Read(OutProtoLoginViaFacebook instance, ProtoReader reader)
    {
        int field;
        while ((field = reader.ReadFieldHeader()) > 0)
        {
            if (instance == null)
            {
                ThrowCannotCreateInstance(typeof(OutProtoLoginViaFacebook));
            }
            string value;
            switch (field)
            {
                case 1:
                    value = reader.ReadString();
                    if (value != null)
                    {
                        instance.fbUserId = value;
                    }
                    break;
                case 2:
                    value = reader.ReadString();
                    if (value != null)
                    {
                        instance.fbAccessToken = value;
                    }
                    break;
                case 3:
                    value = reader.ReadString();
                    if (value != null)
                    {
                        instance.deviceId = value;
                    }
                    break;
                case 4:
                    value = reader.ReadString();
                    if (value != null)
                    {
                        instance.loginRequestKey = value;
                    }
                    break;
                default:
                    reader.SkipField();
                    break;
            }
        }
        if (instance == null)
        {
            ThrowCannotCreateInstance(typeof(OutProtoLoginViaFacebook));
        }
        return instance;
    }

    /// <summary>
    /// As in the 4Game logout message, deviceId sits in field 2 after the user identifier in field
    /// 1.
    /// </summary>
    private static void Write(OutProtoLogoutViaFacebook instance, ProtoWriter writer)
    {
        if (instance.GetType() != typeof(OutProtoLogoutViaFacebook))
        {
            ThrowUnexpectedSubtype(typeof(OutProtoLogoutViaFacebook), instance.GetType());
        }
        WriteStringField(1, instance.fbUserId, writer);
        WriteStringField(2, instance.deviceId, writer);
    }

    private static OutProtoLogoutViaFacebook Read(OutProtoLogoutViaFacebook instance, ProtoReader reader)
    {
        int field;
        while ((field = reader.ReadFieldHeader()) > 0)
        {
            if (instance == null)
            {
                ThrowCannotCreateInstance(typeof(OutProtoLogoutViaFacebook));
            }
            string value;
            switch (field)
            {
                case 1:
                    value = reader.ReadString();
                    if (value != null)
                    {
                        instance.fbUserId = value;
                    }
                    break;
                case 2:
                    value = reader.ReadString();
                    if (value != null)
                    {
                        instance.deviceId = value;
                    }
                    break;
                default:
                    reader.SkipField();
                    break;
            }
        }
        if (instance == null)
        {
            ThrowCannotCreateInstance(typeof(OutProtoLogoutViaFacebook));
        }
        return instance;
    }

    /// <summary>
    /// Each nested message follows the sequence header, StartSubItem, nested Write, EndSubItem. The
    /// token must be closed by EndSubItem before the next item starts so the sub-item's length
    /// prefix is completed. That is why the single token variable can be reused for every nested
    /// item.
    /// </summary>
    private static void Write(OutProtoPlayerProfileChanged instance, ProtoWriter writer)
    {
        if (instance.GetType() != typeof(OutProtoPlayerProfileChanged))
        {
            ThrowUnexpectedSubtype(typeof(OutProtoPlayerProfileChanged), instance.GetType());
        }
        SubItemToken token;
        ProtoPlayerProfile profile = instance.profile;
        // A null profile writes nothing, so field 1 is simply absent.
        if (profile != null)
        {
            ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
            token = ProtoWriter.StartSubItem(profile, writer);
            Write(profile, writer);
            ProtoWriter.EndSubItem(token, writer);
        }
        ProtoReason[] goldReasons = instance.goldReasonList;
        if (goldReasons != null)
        {
            // Each non-null reason becomes its own field-2 entry rather than a packed block. Null
            // entries are dropped, so an array [a, null, b] is read back as two elements.
            foreach (ProtoReason reason in goldReasons)
            {
                if (reason != null)
                {
                    ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
                    token = ProtoWriter.StartSubItem(reason, writer);
                    Write(reason, writer);
                    ProtoWriter.EndSubItem(token, writer);
                }
            }
        }
        // Rune reasons use the same layout under field 3. On reading, only the field number keeps
        // the two lists apart.
        ProtoReason[] runeReasons = instance.runeReasonList;
        if (runeReasons != null)
        {
            foreach (ProtoReason reason in runeReasons)
            {
                if (reason != null)
                {
                    ProtoWriter.WriteFieldHeader(3, WireType.String, writer);
                    token = ProtoWriter.StartSubItem(reason, writer);
                    Write(reason, writer);
                    ProtoWriter.EndSubItem(token, writer);
                }
            }
        }
        // lastChangeData goes last to keep the ascending field order.
        WriteStringField(4, instance.lastChangeData, writer);
    }

    private static OutProtoPlayerProfileChanged Read(OutProtoPlayerProfileChanged instance, ProtoReader reader)
    {
        int field;
        while ((field = reader.ReadFieldHeader()) > 0)
        {
            if (instance == null)
            {
                ThrowCannotCreateInstance(typeof(OutProtoPlayerProfileChanged));
            }
            switch (field)
            {
                case 1:
                    // The current profile is handed to the nested Read, which lets a repeated
                    // field 1 fill the existing object. The result replaces instance.profile only
                    // when it is non-null.
                    ProtoPlayerProfile current = instance.profile;
                    // StartSubItem limits the reader to the nested message's length, so the nested
                    // Read's loop stops at its end. EndSubItem must follow to restore the outer
                    // limit before the next header is read.
                    SubItemToken token = ProtoReader.StartSubItem(reader);
                    ProtoPlayerProfile profile = Read(current, reader);
                    ProtoReader.EndSubItem(token, reader);
                    if (profile != null)
                    {
                        instance.profile = profile;
                    }
                    break;
                case 2:
                    // Repeated fields append rather than overwrite. AppendReasons consumes a run
                    // of consecutive field-2 entries and returns a new, longer array, so gold
                    // entries split across the stream accumulate.
                    instance.goldReasonList = AppendReasons(instance.goldReasonList, reader);
                    break;
                case 3:
                    instance.runeReasonList = AppendReasons(instance.runeReasonList, reader);
                    break;
                case 4:
                    string lastChangeData = reader.ReadString();
                    if (lastChangeData != null)
                    {
                        instance.lastChangeData = lastChangeData;
                    }
                    break;
                default:
                    reader.SkipField();
                    break;
            }
        }
        if (instance == null)
        {
            ThrowCannotCreateInstance(typeof(OutProtoPlayerProfileChanged));
        }
        return instance;
    }

    private static void Write(OutProtoPlayerProfileRewrite instance, ProtoWriter writer)
    {
        if (instance.GetType() != typeof(OutProtoPlayerProfileRewrite))
        {
            ThrowUnexpectedSubtype(typeof(OutProtoPlayerProfileRewrite), instance.GetType());
        }
        ProtoPlayerProfile profile = instance.profile;
        if (profile != null)
        {
            ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
            SubItemToken token = ProtoWriter.StartSubItem(profile, writer);
            Write(profile, writer);
            ProtoWriter.EndSubItem(token, writer);
        }
        WriteStringField(2, instance.lastChangeData, writer);
    }

    private static OutProtoPlayerProfileRewrite Read(OutProtoPlayerProfileRewrite instance, ProtoReader reader)
    {
        int field;
        while ((field = reader.ReadFieldHeader()) > 0)
        {
            if (instance == null)
            {
                ThrowCannotCreateInstance(typeof(OutProtoPlayerProfileRewrite));
            }
            switch (field)
            {
                case 1:
                    // Same nested-profile handling as in OutProtoPlayerProfileChanged: reads
                    // inside a StartSubItem/EndSubItem pair, and a null result keeps the old
                    // profile.
                    ProtoPlayerProfile current = instance.profile;
                    SubItemToken token = ProtoReader.StartSubItem(reader);
                    ProtoPlayerProfile profile = Read(current, reader);
                    ProtoReader.EndSubItem(token, reader);
                    if (profile != null)
                    {
                        instance.profile = profile;
                    }
                    break;
                case 2:
                    string lastChangeData = reader.ReadString();
                    if (lastChangeData != null)
                    {
                        instance.lastChangeData = lastChangeData;
                    }
                    break;
                default:
                    reader.SkipField();
                    break;
            }
        }
        if (instance == null)
        {
            ThrowCannotCreateInstance(typeof(OutProtoPlayerProfileRewrite));
        }
        return instance;
    }

    /// <summary>
    /// Each id is written as a separate field-1 string. WriteStringField drops null ids, so they do
    /// not survive a round trip.
    /// </summary>
    private static void Write(OutProtoGetFriendsProgress instance, ProtoWriter writer)
    {
        if (instance.GetType() != typeof(OutProtoGetFriendsProgress))
        {
            ThrowUnexpectedSubtype(typeof(OutProtoGetFriendsProgress), instance.GetType());
        }
        string[] userFbIds = instance.userFbIds;
        if (userFbIds != null)
        {
            foreach (string userFbId in userFbIds)
            {
                WriteStringField(1, userFbId, writer);
            }
        }
    }

    private static OutProtoGetFriendsProgress Read(OutProtoGetFriendsProgress instance, ProtoReader reader)
    {
        int field;
        while ((field = reader.ReadFieldHeader()) > 0)
        {
            if (instance == null)
            {
                ThrowCannotCreateInstance(typeof(OutProtoGetFriendsProgress));
            }
            if (field == 1)
            {
                // Reads the current field-1 value, then keeps consuming while the next header is
                // also field 1. TryReadFieldHeader leaves a header with a different number unread
                // for the outer loop to handle.
                List<string> read = new List<string>();
                int fieldNumber = reader.FieldNumber;
                do
                {
                    read.Add(reader.ReadString());
                } while (reader.TryReadFieldHeader(fieldNumber));
                // New ids go after any already present. With 2 existing and 3 read, merged has
                // length 5, the old ids at indexes 0–1 and the new ones at 2–4.
                string[] existing = instance.userFbIds;
                int offset = existing == null ? 0 : existing.Length;
                string[] merged = new string[offset + read.Count];
                // When existing is null, offset is 0 and the copy is skipped, so no null array is
                // dereferenced.
                if (offset != 0)
                {
                    existing.CopyTo(merged, 0);
                }
                read.CopyTo(merged, offset);
                instance.userFbIds = merged;
            }
            else
            {
                reader.SkipField();
            }
        }
        if (instance == null)
        {
            ThrowCannotCreateInstance(typeof(OutProtoGetFriendsProgress));
        }
        return instance;
    }

    private static void Write(OutProtoCurrentGameId instance, ProtoWriter writer)
    {
        if (instance.GetType() != typeof(OutProtoCurrentGameId))
        {
            ThrowUnexpectedSubtype(typeof(OutProtoCurrentGameId), instance.GetType());
        }
        // Zero is the default and is not written. Read only assigns gameId when field 1 is
        // present, so an omitted 0 leaves whatever value the instance already held.
        int gameId = instance.gameId;
        if (gameId != 0)
        {
            ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
            ProtoWriter.WriteInt32(gameId, writer);
        }
    }

    private static OutProtoCurrentGameId Read(OutProtoCurrentGameId instance, ProtoReader reader)
    {
        int field;
        while ((field = reader.ReadFieldHeader()) > 0)
        {
            if (instance == null)
            {
                ThrowCannotCreateInstance(typeof(OutProtoCurrentGameId));
            }
            if (field == 1)
            {
                instance.gameId = reader.ReadInt32();
            }
            else
            {
                reader.SkipField();
            }
        }
        if (instance == null)
        {
            ThrowCannotCreateInstance(typeof(OutProtoCurrentGameId));
        }
        return instance;
    }

    /// <summary>
    /// Shared by every Write in this class. A null value emits neither header nor payload, so null
    /// is represented only by the field's absence. Non-null strings go out as length-delimited data
    /// (WireType.String).
    /// </summary>
    private static void WriteStringField(int fieldNumber, string value, ProtoWriter writer)
    {
        if (value != null)
        {
            ProtoWriter.WriteFieldHeader(fieldNumber, WireType.String, writer);
            ProtoWriter.WriteString(value, writer);
        }
    }

    /// <summary>
    /// Serves both the gold list (field 2) and the rune list (field 3). fieldNumber is captured
    /// from the header just read, so the loop takes only consecutive entries with that number and
    /// stops at the first other header. Every entry read is added and placed after the existing
    /// elements in a new array.
    /// </summary>
    private static ProtoReason[] AppendReasons(ProtoReason[] existing, ProtoReader reader)
    {
        List<ProtoReason> read = new List<ProtoReason>();
        int fieldNumber = reader.FieldNumber;
        do
        {
            SubItemToken token = ProtoReader.StartSubItem(reader);
            // The cast selects the ProtoReason Read overload, and null means no existing object is
            // supplied to fill. Each entry is bracketed by its own StartSubItem/EndSubItem so its
            // length limit applies only to it.
            ProtoReason reason = Read((ProtoReason)null, reader);
            ProtoReader.EndSubItem(token, reader);
            read.Add(reason);
        } while (reader.TryReadFieldHeader(fieldNumber));
        // Example: 1 existing reason plus a run of 2 yields a 3-element array, with the existing
        // reason at index 0 and the run at 1–2. With existing null, offset is 0 and only the run
        // is copied.
        int offset = existing == null ? 0 : existing.Length;
        ProtoReason[] merged = new ProtoReason[offset + read.Count];
        if (offset != 0)
        {
            existing.CopyTo(merged, 0);
        }
        read.CopyTo(merged, offset);
        return merged;
    }
}
