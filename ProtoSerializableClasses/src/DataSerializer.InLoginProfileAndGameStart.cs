/*
 * Hand-written protobuf-net encode and decode routines for the login, account-activation,
 * profile-update, friends, order and game-start messages, as part of a TypeModel subclass. Each
 * Write emits only fields that differ from their default (non-null strings and objects, non-zero
 * numbers, true booleans, non-Success enums) and rejects subclasses, so the wire layout is always
 * that of the exact type. Each Read loops over field headers, creates the target lazily on the
 * first header, dispatches on the field number, skips unknown fields, and still returns a fresh
 * instance when the message is empty. Nested messages are bracketed by StartSubItem/EndSubItem and
 * handed to the matching overload of Write or Read.
 */
using System.Collections.Generic;
using ProtoBuf;
using ProtoBuf.Meta;
using ProtoSerializableClasses;

public sealed partial class DataSerializer : TypeModel
{
    /// <summary>
    /// Decodes field 1 into message; when the field is absent the object keeps the message it
    /// already had, which for a new instance is the empty string from its field initializer.
    /// </summary>
    private static InProtoAuthenticationError Read(InProtoAuthenticationError obj, ProtoReader reader)
    {
        int field;
        // ReadFieldHeader returns 0 at the end of the current message or sub-message, which ends
        // the loop.
        while ((field = reader.ReadFieldHeader()) > 0)
        {
            // The instance is created only once a field actually arrives, and it is registered
            // with the reader right after construction, before any field is stored.
            if (obj == null)
            {
                obj = new InProtoAuthenticationError();
                ProtoReader.NoteObject(obj, reader);
            }
            if (field == 1)
            {
                string message = reader.ReadString();
                // A null string leaves the previous value in place.
                if (message != null)
                {
                    obj.message = message;
                }
            }
            else
            {
                // Unknown field numbers are consumed and discarded, so a sender that adds fields
                // does not break this reader.
                reader.SkipField();
            }
        }
        // An empty payload reaches here with obj still null; creating the instance here means the
        // method never returns null.
        if (obj == null)
        {
            obj = new InProtoAuthenticationError();
            ProtoReader.NoteObject(obj, reader);
        }
        return obj;
    }

    /// <summary>
    /// Encodes result as field 1 and token as field 2. Success is the enum's zero value and is
    /// omitted, so a reader gets Success whether or not it was written.
    /// </summary>
    private static void Write(InProtoActivateUserResult obj, ProtoWriter writer)
    {
        // Only the exact type is accepted; a derived instance goes to ThrowUnexpectedSubtype
        // instead of being written with this type's fields.
        if (obj.GetType() != typeof(InProtoActivateUserResult))
        {
            ThrowUnexpectedSubtype(typeof(InProtoActivateUserResult), obj.GetType());
        }
        InProtoActivateUserResult.ActivateUserResult result = obj.result;
        if (result != InProtoActivateUserResult.ActivateUserResult.Success)
        {
            ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
            // The switch checks the value against the defined members; Success is listed even
            // though the if above excludes it. A cast value such as (ActivateUserResult)9 falls to
            // the default branch and ThrowEnumException.
            switch (result)
            {
                case InProtoActivateUserResult.ActivateUserResult.UnknownError:
                case InProtoActivateUserResult.ActivateUserResult.Success:
                case InProtoActivateUserResult.ActivateUserResult.InvalidToken:
                case InProtoActivateUserResult.ActivateUserResult.AlreadyActivated:
                case InProtoActivateUserResult.ActivateUserResult.UserNotFound:
                    // UnknownError is -1 and is sent as a varint int32, which protobuf encodes in
                    // ten bytes because negative int32 values are sign-extended to 64 bits.
                    ProtoWriter.WriteInt32((int)result, writer);
                    break;
                default:
                    ProtoWriter.ThrowEnumException(writer, result);
                    break;
            }
        }
        string token = obj.token;
        // Only null is skipped, so an empty token is still written as a zero-length string.
        if (token != null)
        {
            ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
            ProtoWriter.WriteString(token, writer);
        }
    }

    /// <summary>
    /// Decodes the two fields written by the matching Write. When field 1 is absent, obj.result is
    /// not touched, and a new instance reads back as Success.
    /// </summary>
    private static InProtoActivateUserResult Read(InProtoActivateUserResult obj, ProtoReader reader)
    {
        // Holds the last accepted enum value, which is assigned to obj.result after each
        // occurrence of field 1.
        InProtoActivateUserResult.ActivateUserResult result = default(InProtoActivateUserResult.ActivateUserResult);
        int field;
        while ((field = reader.ReadFieldHeader()) > 0)
        {
            if (obj == null)
            {
                obj = new InProtoActivateUserResult();
                ProtoReader.NoteObject(obj, reader);
            }
            if (field == 1)
            {
                int value = reader.ReadInt32();
                // Accepts exactly the numeric values -1 to 3. For example, 2 becomes
                // AlreadyActivated, while 4 goes to ThrowEnumException.
                switch (value)
                {
                    case -1:
                    case 0:
                    case 1:
                    case 2:
                    case 3:
                        result = (InProtoActivateUserResult.ActivateUserResult)value;
                        break;
                    default:
                        reader.ThrowEnumException(typeof(InProtoActivateUserResult.ActivateUserResult), value);
                        break;
                }
                obj.result = result;
            }
            else if (field == 2)
            {
                string token = reader.ReadString();
                if (token != null)
                {
                    obj.token = token;
                }
            }
            else
            {
                reader.SkipField();
            }
        }
        if (obj == null)
        {
            obj = new InProtoActivateUserResult();
            ProtoReader.NoteObject(obj, reader);
        }
        return obj;
    }

    /// <summary>
    /// Uses the same scheme as the activation result: field 1 carries result unless it is Success,
    /// field 2 carries loginRequestKey and field 3 carries token, each string only when non-null.
    /// </summary>
    private static void Write(InProtoLoginResult obj, ProtoWriter writer)
    {
        if (obj.GetType() != typeof(InProtoLoginResult))
        {
            ThrowUnexpectedSubtype(typeof(InProtoLoginResult), obj.GetType());
        }
        InProtoLoginResult.LoginResult result = obj.result;
        if (result != InProtoLoginResult.LoginResult.Success)
        {
            ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
            // The accepted members are UnknownError through ConfirmationRequired (-1 to 4); any
            // other numeric value reaches ThrowEnumException.
            switch (result)
            {
                case InProtoLoginResult.LoginResult.UnknownError:
                case InProtoLoginResult.LoginResult.Success:
                case InProtoLoginResult.LoginResult.WrongCredentials:
                case InProtoLoginResult.LoginResult.UserNotActivated:
                case InProtoLoginResult.LoginResult.UserBanned:
                case InProtoLoginResult.LoginResult.ConfirmationRequired:
                    ProtoWriter.WriteInt32((int)result, writer);
                    break;
                default:
                    ProtoWriter.ThrowEnumException(writer, result);
                    break;
            }
        }
        string loginRequestKey = obj.loginRequestKey;
        if (loginRequestKey != null)
        {
            ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
            ProtoWriter.WriteString(loginRequestKey, writer);
        }
        string token = obj.token;
        if (token != null)
        {
            ProtoWriter.WriteFieldHeader(3, WireType.String, writer);
            ProtoWriter.WriteString(token, writer);
        }
    }

    /// <summary>
    /// Reverses the Write above. If a field appears more than once, the last occurrence wins for
    /// each field here.
    /// </summary>
    private static InProtoLoginResult Read(InProtoLoginResult obj, ProtoReader reader)
    {
        InProtoLoginResult.LoginResult result = default(InProtoLoginResult.LoginResult);
        int field;
        while ((field = reader.ReadFieldHeader()) > 0)
        {
            if (obj == null)
            {
                obj = new InProtoLoginResult();
                ProtoReader.NoteObject(obj, reader);
            }
            if (field == 1)
            {
                int value = reader.ReadInt32();
                // The accepted range here is -1 to 4, one wider than the activation result because
                // of ConfirmationRequired = 4.
                switch (value)
                {
                    case -1:
                    case 0:
                    case 1:
                    case 2:
                    case 3:
                    case 4:
                        result = (InProtoLoginResult.LoginResult)value;
                        break;
                    default:
                        reader.ThrowEnumException(typeof(InProtoLoginResult.LoginResult), value);
                        break;
                }
                obj.result = result;
            }
            else if (field == 2)
            {
                string loginRequestKey = reader.ReadString();
                if (loginRequestKey != null)
                {
                    obj.loginRequestKey = loginRequestKey;
                }
            }
            else if (field == 3)
            {
                string token = reader.ReadString();
                if (token != null)
                {
                    obj.token = token;
                }
            }
            else
            {
                reader.SkipField();
            }
        }
        if (obj == null)
        {
            obj = new InProtoLoginResult();
            ProtoReader.NoteObject(obj, reader);
        }
        return obj;
    }

    /// <summary>
    /// Writes the nested profile as a length-prefixed sub-message in field 1, then the change
    /// string, rank, rate and forceRewrite flag as fields 2 to 5, each skipped at its default.
    /// </summary>
    private static void Write(InProtoUpdatePlayerProfile obj, ProtoWriter writer)
    {
        if (obj.GetType() != typeof(InProtoUpdatePlayerProfile))
        {
            ThrowUnexpectedSubtype(typeof(InProtoUpdatePlayerProfile), obj.GetType());
        }
        ProtoPlayerProfile profile = obj.profile;
        if (profile != null)
        {
            ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
            // StartSubItem opens the length-delimited block and EndSubItem closes it after the
            // nested Write finishes; the returned token must go back to EndSubItem on the same
            // writer.
            SubItemToken token = ProtoWriter.StartSubItem(profile, writer);
            Write(profile, writer);
            ProtoWriter.EndSubItem(token, writer);
        }
        string lastChandeData = obj.lastChandeData;
        if (lastChandeData != null)
        {
            ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
            ProtoWriter.WriteString(lastChandeData, writer);
        }
        int currentMultiplayerRank = obj.currentMultiplayerRank;
        if (currentMultiplayerRank != 0)
        {
            ProtoWriter.WriteFieldHeader(3, WireType.Variant, writer);
            ProtoWriter.WriteInt32(currentMultiplayerRank, writer);
        }
        float rankRatePercent = obj.rankRatePercent;
        // Because -0f == 0f, a negative zero is omitted just like 0f and reads back as 0.
        if (rankRatePercent != 0f)
        {
            // Fixed32 matches the property's FixedSize data format, so the float is sent as four
            // raw bytes.
            ProtoWriter.WriteFieldHeader(4, WireType.Fixed32, writer);
            ProtoWriter.WriteSingle(rankRatePercent, writer);
        }
        bool forceRewrite = obj.forceRewrite;
        // Only true is written; false is the default and is left off the wire.
        if (forceRewrite)
        {
            ProtoWriter.WriteFieldHeader(5, WireType.Variant, writer);
            ProtoWriter.WriteBoolean(forceRewrite, writer);
        }
    }

    /// <summary>
    /// Scalar fields overwrite unconditionally, while the profile and the string replace the
    /// current value only when the read produced non-null.
    /// </summary>
    private static InProtoUpdatePlayerProfile Read(InProtoUpdatePlayerProfile obj, ProtoReader reader)
    {
        int field;
        while ((field = reader.ReadFieldHeader()) > 0)
        {
            if (obj == null)
            {
                obj = new InProtoUpdatePlayerProfile();
                ProtoReader.NoteObject(obj, reader);
            }
            switch (field)
            {
                case 1:
                    {
                        SubItemToken token = ProtoReader.StartSubItem(reader);
                        // The current profile is handed to the nested Read, and the result
                        // replaces it only when it is non-null.
                        ProtoPlayerProfile profile = Read(obj.profile, reader);
                        ProtoReader.EndSubItem(token, reader);
                        if (profile != null)
                        {
                            obj.profile = profile;
                        }
                        break;
                    }
                case 2:
                    {
                        string lastChandeData = reader.ReadString();
                        if (lastChandeData != null)
                        {
                            obj.lastChandeData = lastChandeData;
                        }
                        break;
                    }
                case 3:
                    obj.currentMultiplayerRank = reader.ReadInt32();
                    break;
                case 4:
                    obj.rankRatePercent = reader.ReadSingle();
                    break;
                case 5:
                    obj.forceRewrite = reader.ReadBoolean();
                    break;
                default:
                    reader.SkipField();
                    break;
            }
        }
        if (obj == null)
        {
            obj = new InProtoUpdatePlayerProfile();
            ProtoReader.NoteObject(obj, reader);
        }
        return obj;
    }

    /// <summary>
    /// Emits each non-null entry of friendsList as its own field 1 sub-message, a repeated,
    /// unpacked field. Null entries are dropped, so [a, null, b] is sent as two entries and reads
    /// back as an array of length 2.
    /// </summary>
    private static void Write(InProtoFriendsProgress obj, ProtoWriter writer)
    {
        if (obj.GetType() != typeof(InProtoFriendsProgress))
        {
            ThrowUnexpectedSubtype(typeof(InProtoFriendsProgress), obj.GetType());
        }
        InProtoFriendsProgress.FriendProgress[] friendsList = obj.friendsList;
        if (friendsList != null)
        {
            foreach (InProtoFriendsProgress.FriendProgress friend in friendsList)
            {
                if (friend == null)
                {
                    continue;
                }
                ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
                SubItemToken token = ProtoWriter.StartSubItem(friend, writer);
                Write(friend, writer);
                ProtoWriter.EndSubItem(token, writer);
            }
        }
    }

    /// <summary>
    /// Collects consecutive field 1 entries into a list and appends them to any array already in
    /// obj.friendsList instead of replacing it.
    /// </summary>
    private static InProtoFriendsProgress Read(InProtoFriendsProgress obj, ProtoReader reader)
    {
        int field;
        while ((field = reader.ReadFieldHeader()) > 0)
        {
            if (obj == null)
            {
                obj = new InProtoFriendsProgress();
                ProtoReader.NoteObject(obj, reader);
            }
            if (field == 1)
            {
                InProtoFriendsProgress.FriendProgress[] existing = obj.friendsList;
                List<InProtoFriendsProgress.FriendProgress> items = new List<InProtoFriendsProgress.FriendProgress>();
                // Kept so that TryReadFieldHeader consumes further entries only while the next
                // header has the same field number.
                int fieldNumber = reader.FieldNumber;
                do
                {
                    // Each entry is read starting from null, so every element is a new instance
                    // rather than a merge into an earlier one.
                    InProtoFriendsProgress.FriendProgress empty = null;
                    SubItemToken token = ProtoReader.StartSubItem(reader);
                    InProtoFriendsProgress.FriendProgress item = Read(empty, reader);
                    ProtoReader.EndSubItem(token, reader);
                    items.Add(item);
                } while (reader.TryReadFieldHeader(fieldNumber));
                // Example: an existing array of 2 plus 3 newly read entries gives a combined array
                // of 5, with the old items at 0..1 and the new ones at 2..4. A null existing array
                // counts as length 0.
                int existingCount = existing == null ? 0 : existing.Length;
                InProtoFriendsProgress.FriendProgress[] combined = new InProtoFriendsProgress.FriendProgress[existingCount + items.Count];
                if (existingCount != 0)
                {
                    existing.CopyTo(combined, 0);
                }
                items.CopyTo(combined, existingCount);
                obj.friendsList = combined;
            }
            else
            {
                reader.SkipField();
            }
        }
        if (obj == null)
        {
            obj = new InProtoFriendsProgress();
            ProtoReader.NoteObject(obj, reader);
        }
        return obj;
    }

    /// <summary>
    /// Writes productId as field 1 only when non-null and quantity as field 2 only when non-zero,
    /// so a quantity of 0 reads back as the default 0.
    /// </summary>
    private static void Write(InProtoNewOrder obj, ProtoWriter writer)
    {
        if (obj.GetType() != typeof(InProtoNewOrder))
        {
            ThrowUnexpectedSubtype(typeof(InProtoNewOrder), obj.GetType());
        }
        string productId = obj.productId;
        if (productId != null)
        {
            ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
            ProtoWriter.WriteString(productId, writer);
        }
        int quantity = obj.quantity;
        if (quantity != 0)
        {
            ProtoWriter.WriteFieldHeader(2, WireType.Variant, writer);
            ProtoWriter.WriteInt32(quantity, writer);
        }
    }

    /// <summary>
    /// Fields missing from the payload keep their current values; a new instance starts with
    /// productId null and quantity 0.
    /// </summary>
    private static InProtoNewOrder Read(InProtoNewOrder obj, ProtoReader reader)
    {
        int field;
        while ((field = reader.ReadFieldHeader()) > 0)
        {
            if (obj == null)
            {
                obj = new InProtoNewOrder();
                ProtoReader.NoteObject(obj, reader);
            }
            if (field == 1)
            {
                string productId = reader.ReadString();
                if (productId != null)
                {
                    obj.productId = productId;
                }
            }
            else if (field == 2)
            {
                obj.quantity = reader.ReadInt32();
            }
            else
            {
                reader.SkipField();
            }
        }
        if (obj == null)
        {
            obj = new InProtoNewOrder();
            ProtoReader.NoteObject(obj, reader);
        }
        return obj;
    }

    /// <summary>
    /// Writes the opponent as a nested sub-message in field 1 and gameId in field 2; a null
    /// opponent or a zero gameId is omitted.
    /// </summary>
    private static void Write(InProtoRunMultiplayerGame obj, ProtoWriter writer)
    {
        if (obj.GetType() != typeof(InProtoRunMultiplayerGame))
        {
            ThrowUnexpectedSubtype(typeof(InProtoRunMultiplayerGame), obj.GetType());
        }
        ProtoUserInfo opponentInfo = obj.opponentInfo;
        if (opponentInfo != null)
        {
            ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
            SubItemToken token = ProtoWriter.StartSubItem(opponentInfo, writer);
            Write(opponentInfo, writer);
            ProtoWriter.EndSubItem(token, writer);
        }
        int gameId = obj.gameId;
        if (gameId != 0)
        {
            ProtoWriter.WriteFieldHeader(2, WireType.Variant, writer);
            ProtoWriter.WriteInt32(gameId, writer);
        }
    }

    /// <summary>
    /// Reads the opponent through the ProtoUserInfo overload, passing the current opponentInfo, and
    /// stores the result unless that read returns null.
    /// </summary>
    private static InProtoRunMultiplayerGame Read(InProtoRunMultiplayerGame obj, ProtoReader reader)
    {
        int field;
        while ((field = reader.ReadFieldHeader()) > 0)
        {
            if (obj == null)
            {
                obj = new InProtoRunMultiplayerGame();
                ProtoReader.NoteObject(obj, reader);
            }
            if (field == 1)
            {
                SubItemToken token = ProtoReader.StartSubItem(reader);
                ProtoUserInfo opponentInfo = Read(obj.opponentInfo, reader);
                ProtoReader.EndSubItem(token, reader);
                if (opponentInfo != null)
                {
                    obj.opponentInfo = opponentInfo;
                }
            }
            else if (field == 2)
            {
                obj.gameId = reader.ReadInt32();
            }
            else
            {
                reader.SkipField();
            }
        }
        if (obj == null)
        {
            obj = new InProtoRunMultiplayerGame();
            ProtoReader.NoteObject(obj, reader);
        }
        return obj;
    }

    /// <summary>
    /// Opponents and allies are two repeated sub-message fields, 1 and 2, with a header for each
    /// element; null elements and null arrays are skipped. gameId (field 3) and isGameServer (field
    /// 4) follow only when non-default.
    /// </summary>
    private static void Write(InProtoRunCooperativeGame obj, ProtoWriter writer)
    {
        if (obj.GetType() != typeof(InProtoRunCooperativeGame))
        {
            ThrowUnexpectedSubtype(typeof(InProtoRunCooperativeGame), obj.GetType());
        }
        // One token variable is reused because each sub-item is opened and closed before the next
        // one starts, so the tokens never overlap.
        SubItemToken token;
        ProtoUserInfo[] opponentsInfo = obj.opponentsInfo;
        if (opponentsInfo != null)
        {
            foreach (ProtoUserInfo opponent in opponentsInfo)
            {
                if (opponent == null)
                {
                    continue;
                }
                ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
                token = ProtoWriter.StartSubItem(opponent, writer);
                Write(opponent, writer);
                ProtoWriter.EndSubItem(token, writer);
            }
        }
        ProtoUserInfo[] alliesInfo = obj.alliesInfo;
        if (alliesInfo != null)
        {
            foreach (ProtoUserInfo ally in alliesInfo)
            {
                if (ally == null)
                {
                    continue;
                }
                ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
                token = ProtoWriter.StartSubItem(ally, writer);
                Write(ally, writer);
                ProtoWriter.EndSubItem(token, writer);
            }
        }
        int gameId = obj.gameId;
        if (gameId != 0)
        {
            ProtoWriter.WriteFieldHeader(3, WireType.Variant, writer);
            ProtoWriter.WriteInt32(gameId, writer);
        }
        bool isGameServer = obj.isGameServer;
        if (isGameServer)
        {
            ProtoWriter.WriteFieldHeader(4, WireType.Variant, writer);
            ProtoWriter.WriteBoolean(isGameServer, writer);
        }
    }
}
