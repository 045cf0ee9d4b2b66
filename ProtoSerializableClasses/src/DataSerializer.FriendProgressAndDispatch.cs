/*
 * Serializes and deserializes FriendProgress messages with protobuf-net. Its two string fields
 * travel as fields 1 and 2. The same code also answers the TypeModel hooks that turn a type into
 * an integer key and dispatch on that key. The library calls GetKeyImpl to get a key from
 * knownTypes, then calls Serialize or Deserialize with that key, and a switch casts the value and
 * calls the matching static Write or Read overload. The key numbering in knownTypes and in both
 * switches must stay in step. Deserialize sends keys 109, 111 and 112 through helpers that turn a
 * null value into default(T) before calling Read.
 */
#pragma warning disable CS1591, CS0612, NV002
#region Designer generated code

using ProtoBuf;
using ProtoBuf.Meta;
using System.Collections.Generic;

public sealed partial class DataSerializer : TypeModel
{
    /// <summary>
    /// Emits only the fields of a FriendProgress. No length prefix or outer message header is
    /// written here, so the result is just the field bytes for fields 1 and 2.
    /// </summary>
    static void Write(ProtoSerializableClasses.InProtoFriendsProgress.FriendProgress obj, ProtoBuf.ProtoWriter dest)
    {
        // The exact-type comparison rejects subclasses of FriendProgress, since this writer knows
        // only fields 1 and 2 and would drop anything a subclass adds. Such objects go to
        // ThrowUnexpectedSubtype. Calling GetType also makes a non-null obj a precondition: a null
        // obj throws NullReferenceException here, before any bytes are written.
        if (obj.GetType() != typeof(ProtoSerializableClasses.InProtoFriendsProgress.FriendProgress)) ThrowUnexpectedSubtype(typeof(ProtoSerializableClasses.InProtoFriendsProgress.FriendProgress), obj.GetType());
        {
            // Each field is copied to a local and written only when it is non-null. A null userId
            // therefore produces no bytes at all, and a reader leaves that property at whatever
            // its instance already holds.
            string val = obj.userId;
            if (val != null)
            {
                // WireType.String is protobuf's length-delimited wire type 2, so the header is the
                // varint (1 << 3) | 2 = 10. WriteString then emits the UTF-8 byte length followed
                // by the bytes. Field number 1 must match case 1 in Read below, or the value would
                // land in the wrong property or be skipped.
                ProtoBuf.ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
                ProtoBuf.ProtoWriter.WriteString(val, dest);
            }
        }
        {
            // Field 2 follows the same null rule as field 1, so either field can be absent from
            // the output independently of the other.
            string val = obj.currentLevel;
            if (val != null)
            {
                // The header here is (2 << 3) | 2 = 18, then the length and bytes. Fields are
                // written in number order, but Read accepts them in any order.
                ProtoBuf.ProtoWriter.WriteFieldHeader(2, WireType.String, dest);
                ProtoBuf.ProtoWriter.WriteString(val, dest);
            }
        }
    }
    /// <summary>
    /// Merges a FriendProgress from the reader into obj. When obj is non-null its properties are
    /// overwritten in place and the same instance is returned. When obj is null, an instance is
    /// created lazily: on the first header seen, or after the loop if there were none. The result
    /// is never null.
    /// </summary>
    static ProtoSerializableClasses.InProtoFriendsProgress.FriendProgress Read(ProtoSerializableClasses.InProtoFriendsProgress.FriendProgress obj, ProtoBuf.ProtoReader source)
    {
        int num;
        // ReadFieldHeader yields the field number of the next field, and the loop stops at zero or
        // less. For a header byte of 18 the number is 18 >> 3 = 2, which selects case 2. A field
        // number seen twice is assigned twice, so the last occurrence wins.
        while ((num = source.ReadFieldHeader()) > 0)
            switch (num)
            {
                case 1:
                    if(obj == null)
                    {
                        var tmp = new ProtoSerializableClasses.InProtoFriendsProgress.FriendProgress();
                        // NoteObject registers the new instance with the reader as soon as it
                        // exists, before any field is read into it. The same
                        // create-register-assign steps recur in every branch and after the loop,
                        // because any field may turn up first.
                        ProtoReader.NoteObject(tmp, source);
                        obj = tmp;
                    }
                    {
                        // ReadString consumes the length prefix and the string bytes, leaving the
                        // reader positioned at the next field header.
                        string val = source.ReadString();
                        // A null result from ReadString leaves the existing userId untouched
                        // rather than clearing it, which matters when merging into a non-null obj.
                        if (val != null) obj.userId = val;
                    }
                    break;
                // Case 2 needs its own lazy creation because a message may carry field 2 without
                // field 1, or carry it first.
                case 2:
                    if(obj == null)
                    {
                        var tmp = new ProtoSerializableClasses.InProtoFriendsProgress.FriendProgress();
                        ProtoReader.NoteObject(tmp, source);
                        obj = tmp;
                    }
                    {
                        string val = source.ReadString();
                        // Same rule as userId: only a non-null string replaces currentLevel.
                        if (val != null) obj.currentLevel = val;
                    }
                    break;
                // Field numbers other than 1 and 2 still force the instance into existence, so a
                // message holding only unknown fields yields an empty FriendProgress, not null.
                default:
                    if(obj == null)
                    {
                        var tmp = new ProtoSerializableClasses.InProtoFriendsProgress.FriendProgress();
                        ProtoReader.NoteObject(tmp, source);
                        obj = tmp;
                    }
                    // SkipField consumes the unknown field's payload according to its wire type.
                    // Without it, the next ReadFieldHeader would parse payload bytes as a header
                    // and fall out of step with the stream. The skipped data is discarded, not
                    // kept on obj.
                    source.SkipField();
                    break;
            }
        // obj is still null here only when the loop ran zero times, that is, for an empty message
        // with no instance passed in. Creating one here keeps Read from ever returning null.
        if(obj == null)
        {
            var tmp = new ProtoSerializableClasses.InProtoFriendsProgress.FriendProgress();
            ProtoReader.NoteObject(tmp, source);
            obj = tmp;
        }
        // Returns the caller's own instance when one was given, otherwise the one built above.
        // Callers should use this return value in both cases.
        return obj;
    }

    /// <summary>
    /// Maps a runtime type to the integer key that Serialize and Deserialize switch on, by looking
    /// it up in knownTypes. The numbering there must agree with the case labels below. For example,
    /// FriendProgress reaches its Write overload only if knownTypes gives it 113.
    /// </summary>
    protected override int GetKeyImpl(System.Type type)
    {
        int key;
        if(knownTypes.TryGetValue(type, out key)) return key;
        // Key 0 is a real entry (ProtoValuesRoot), so -1 is the not-found marker. An unregistered
        // type gets -1, which matches no case in either switch.
        return -1;
    }

    /// <summary>
    /// Writes value with the static Write overload chosen at compile time by the cast in each case.
    /// The cast must match the type registered under key, or it throws InvalidCastException. A key
    /// outside 0 to 113 matches no case and writes nothing, without any error.
    /// </summary>
    protected override void Serialize(int key, object value, ProtoBuf.ProtoWriter dest)
    {
        // Keys run 0 to 27 for the shared Proto-prefixed types, 28 to 73 for Out-prefixed
        // messages, 74 to 108 for In-prefixed messages, and 109 to 113 for the generic pair and
        // the nested types. Deserialize uses the same numbering.
        switch (key)
        {
            case 0: Write((ProtoSerializableClasses.ProtoValuesRoot)value, dest); break;
            case 1: Write((ProtoSerializableClasses.ProtoStringValue)value, dest); break;
            case 2: Write((ProtoSerializableClasses.ProtoIntValue)value, dest); break;
            case 3: Write((ProtoSerializableClasses.ProtoLongValue)value, dest); break;
            case 4: Write((ProtoSerializableClasses.ProtoFloatValue)value, dest); break;
            case 5: Write((ProtoSerializableClasses.ProtoDoubleValue)value, dest); break;
            case 6: Write((ProtoSerializableClasses.ProtoBoolValue)value, dest); break;
            case 7: Write((ProtoSerializableClasses.ProtoVector2Value)value, dest); break;
            case 8: Write((ProtoSerializableClasses.ProtoVector3Value)value, dest); break;
            case 9: Write((ProtoSerializableClasses.ProtoVector4Value)value, dest); break;
            case 10: Write((ProtoSerializableClasses.ProtoQuaternionValue)value, dest); break;
            case 11: Write((ProtoSerializableClasses.ProtoColorValue)value, dest); break;
            case 12: Write((ProtoSerializableClasses.ProtoVector2)value, dest); break;
            case 13: Write((ProtoSerializableClasses.ProtoVector3)value, dest); break;
            case 14: Write((ProtoSerializableClasses.ProtoVector4)value, dest); break;
            case 15: Write((ProtoSerializableClasses.ProtoQuaternion)value, dest); break;
            case 16: Write((ProtoSerializableClasses.ProtoColor)value, dest); break;
            case 17: Write((ProtoSerializableClasses.ProtoTransform)value, dest); break;
            case 18: Write((ProtoSerializableClasses.ProtoBoxCollider)value, dest); break;
            case 19: Write((ProtoSerializableClasses.ProtoSphereCollider)value, dest); break;
            case 20: Write((ProtoSerializableClasses.ProtoCapsuleCollider)value, dest); break;
            case 21: Write((ProtoSerializableClasses.ProtoPairNameArgs)value, dest); break;
            case 22: Write((ProtoSerializableClasses.ProtoPersonPosition)value, dest); break;
            case 23: Write((ProtoSerializableClasses.ProtoUserInfo)value, dest); break;
            case 24: Write((ProtoSerializableClasses.ProtoLeaderboardUserInfo)value, dest); break;
            case 25: Write((ProtoSerializableClasses.ProtoReason)value, dest); break;
            case 26: Write((ProtoSerializableClasses.ProtoPlayerProfile)value, dest); break;
            case 27: Write((ProtoSerializableClasses.ProtoLogInfo)value, dest); break;
            case 28: Write((ProtoSerializableClasses.OutProtoActivateUser)value, dest); break;
            case 29: Write((ProtoSerializableClasses.OutProtoApplicationBackgroundActivity)value, dest); break;
            case 30: Write((ProtoSerializableClasses.OutProtoLoginVia4Game)value, dest); break;
            case 31: Write((ProtoSerializableClasses.OutProtoLogoutVia4Game)value, dest); break;
            case 32: Write((ProtoSerializableClasses.OutProtoLoginViaFacebook)value, dest); break;
            case 33: Write((ProtoSerializableClasses.OutProtoLogoutViaFacebook)value, dest); break;
            case 34: Write((ProtoSerializableClasses.OutProtoPlayerProfileChanged)value, dest); break;
            case 35: Write((ProtoSerializableClasses.OutProtoPlayerProfileRewrite)value, dest); break;
            case 36: Write((ProtoSerializableClasses.OutProtoGetFriendsProgress)value, dest); break;
            case 37: Write((ProtoSerializableClasses.OutProtoCurrentGameId)value, dest); break;
            case 38: Write((ProtoSerializableClasses.OutProtoConfirmOrderDelivery)value, dest); break;
            case 39: Write((ProtoSerializableClasses.OutProtoFindMultiplayerGame)value, dest); break;
            case 40: Write((ProtoSerializableClasses.OutProtoCancelFindMultiplayerGame)value, dest); break;
            case 41: Write((ProtoSerializableClasses.OutProtoFindCooperativeGame)value, dest); break;
            case 42: Write((ProtoSerializableClasses.OutProtoCancelFindCooperativeGame)value, dest); break;
            case 43: Write((ProtoSerializableClasses.OutProtoChatMessage)value, dest); break;
            case 44: Write((ProtoSerializableClasses.OutProtoMainHeroSpawned)value, dest); break;
            case 45: Write((ProtoSerializableClasses.OutProtoMainHeroIsDead)value, dest); break;
            case 46: Write((ProtoSerializableClasses.OutProtoEnemyIsDead)value, dest); break;
            case 47: Write((ProtoSerializableClasses.OutProtoAttackTargetChanged)value, dest); break;
            case 48: Write((ProtoSerializableClasses.OutProtoAimOfPersecutionChanged)value, dest); break;
            case 49: Write((ProtoSerializableClasses.OutProtoMoveDestination)value, dest); break;
            case 50: Write((ProtoSerializableClasses.OutProtoAttackHitResult)value, dest); break;
            case 51: Write((ProtoSerializableClasses.OutProtoSendDamage)value, dest); break;
            case 52: Write((ProtoSerializableClasses.OutProtoPlayAttackAnimation)value, dest); break;
            case 53: Write((ProtoSerializableClasses.OutProtoHeroUseAbility)value, dest); break;
            case 54: Write((ProtoSerializableClasses.OutProtoAddEffect)value, dest); break;
            case 55: Write((ProtoSerializableClasses.OutProtoRemoveEffect)value, dest); break;
            case 56: Write((ProtoSerializableClasses.OutProtoReadyToStart)value, dest); break;
            case 57: Write((ProtoSerializableClasses.OutProtoPersonCreatedOnMap)value, dest); break;
            case 58: Write((ProtoSerializableClasses.OutProtoPersonDestroyedOnMap)value, dest); break;
            case 59: Write((ProtoSerializableClasses.OutProtoPositionsChanged)value, dest); break;
            case 60: Write((ProtoSerializableClasses.OutProtoHealthValueChanged)value, dest); break;
            case 61: Write((ProtoSerializableClasses.OutProtoManaValueChanged)value, dest); break;
            case 62: Write((ProtoSerializableClasses.OutProtoExperienceValueChanged)value, dest); break;
            case 63: Write((ProtoSerializableClasses.OutProtoLevelValueChanged)value, dest); break;
            case 64: Write((ProtoSerializableClasses.OutProtoBaseHasBeenDestroyed)value, dest); break;
            case 65: Write((ProtoSerializableClasses.OutProtoGameSessionLeave)value, dest); break;
            case 66: Write((ProtoSerializableClasses.OutProtoLogStartGameSession)value, dest); break;
            case 67: Write((ProtoSerializableClasses.OutProtoGameSessionComplete)value, dest); break;
            case 68: Write((ProtoSerializableClasses.OutProtoActivateTrouble)value, dest); break;
            case 69: Write((ProtoSerializableClasses.OutProtoLogStartEnemyWave)value, dest); break;
            case 70: Write((ProtoSerializableClasses.OutProtoLogEndEnemyWave)value, dest); break;
            case 71: Write((ProtoSerializableClasses.OutProtoLogSpawnEnemy)value, dest); break;
            case 72: Write((ProtoSerializableClasses.OutProtoLogKillEnemy)value, dest); break;
            case 73: Write((ProtoSerializableClasses.OutProtoLogKillHero)value, dest); break;
            case 74: Write((ProtoSerializableClasses.InProtoAuthenticationError)value, dest); break;
            case 75: Write((ProtoSerializableClasses.InProtoActivateUserResult)value, dest); break;
            case 76: Write((ProtoSerializableClasses.InProtoLoginResult)value, dest); break;
            case 77: Write((ProtoSerializableClasses.InProtoUpdatePlayerProfile)value, dest); break;
            case 78: Write((ProtoSerializableClasses.InProtoFriendsProgress)value, dest); break;
            case 79: Write((ProtoSerializableClasses.InProtoNewOrder)value, dest); break;
            case 80: Write((ProtoSerializableClasses.InProtoRunMultiplayerGame)value, dest); break;
            case 81: Write((ProtoSerializableClasses.InProtoRunCooperativeGame)value, dest); break;
            case 82: Write((ProtoSerializableClasses.InProtoChatActivity)value, dest); break;
            case 83: Write((ProtoSerializableClasses.InProtoGameServerStatus)value, dest); break;
            case 84: Write((ProtoSerializableClasses.InProtoSpawnMainBase)value, dest); break;
            case 85: Write((ProtoSerializableClasses.InProtoSpawnMainHero)value, dest); break;
            case 86: Write((ProtoSerializableClasses.InProtoSpawnAllyHero)value, dest); break;
            case 87: Write((ProtoSerializableClasses.InProtoDestroyAllyHero)value, dest); break;
            case 88: Write((ProtoSerializableClasses.InProtoSpawnEnemy)value, dest); break;
            case 89: Write((ProtoSerializableClasses.InProtoDestroyEnemy)value, dest); break;
            case 90: Write((ProtoSerializableClasses.InProtoSetAttackTarget)value, dest); break;
            case 91: Write((ProtoSerializableClasses.InProtoSetAimOfPersecution)value, dest); break;
            case 92: Write((ProtoSerializableClasses.InProtoSetMoveTo)value, dest); break;
            case 93: Write((ProtoSerializableClasses.InProtoAttackResult)value, dest); break;
            case 94: Write((ProtoSerializableClasses.InProtoSetDamage)value, dest); break;
            case 95: Write((ProtoSerializableClasses.InProtoPlayAttackAnimation)value, dest); break;
            case 96: Write((ProtoSerializableClasses.InProtoApplyHeroAbility)value, dest); break;
            case 97: Write((ProtoSerializableClasses.InProtoAddEffect)value, dest); break;
            case 98: Write((ProtoSerializableClasses.InProtoRemoveEffect)value, dest); break;
            case 99: Write((ProtoSerializableClasses.InProtoStartGame)value, dest); break;
            case 100: Write((ProtoSerializableClasses.InProtoNeedCreatePersonOnMap)value, dest); break;
            case 101: Write((ProtoSerializableClasses.InProtoNeedDestroyPersonOnMap)value, dest); break;
            case 102: Write((ProtoSerializableClasses.InProtoNeedUpdatePositions)value, dest); break;
            case 103: Write((ProtoSerializableClasses.InProtoUpdateHealthValue)value, dest); break;
            case 104: Write((ProtoSerializableClasses.InProtoUpdateManaValue)value, dest); break;
            case 105: Write((ProtoSerializableClasses.InProtoUpdateExperienceValue)value, dest); break;
            case 106: Write((ProtoSerializableClasses.InProtoUpdateLevelValue)value, dest); break;
            case 107: Write((ProtoSerializableClasses.InProtoYouAreWin)value, dest); break;
            case 108: Write((ProtoSerializableClasses.InProtoActivateTrouble)value, dest); break;
            // KeyValuePair<string, byte[]> is a struct, so this cast unboxes. value must be a
            // boxed pair of exactly that type, and a null value throws NullReferenceException
            // here.
            case 109:
                Write((System.Collections.Generic.KeyValuePair<string,byte[]>)value, dest);
                break;
                
            case 110:
                Write((ProtoSerializableClasses.ProtoPlayerProfile.HeroProgressInfo)value, dest);
                break;
                
            case 111:
                Write((ProtoSerializableClasses.InProtoActivateUserResult.ActivateUserResult)value, dest);
                break;
            
            case 112:
                Write((ProtoSerializableClasses.InProtoLoginResult.LoginResult)value, dest);
                break;
            
            case 113:
                // Routes to the FriendProgress Write at the top of this file. Its exact-type check
                // rejects subclasses even though this cast would accept them.
                Write((ProtoSerializableClasses.InProtoFriendsProgress.FriendProgress)value, dest);
                break;
        }
    }


    /// <summary>
    /// Reads a value for key, using value as the starting instance when it is non-null. Whatever
    /// the Read overload returns is handed back boxed as object. Callers should use that result
    /// rather than the value they passed in, because for the struct key 109 the result is a new
    /// box.
    /// </summary>
    protected override object Deserialize(int key, object value, ProtoBuf.ProtoReader source)
    {
        // Uses the same numbering as Serialize; a key added to knownTypes needs a case in both
        // switches to round-trip.
        switch (key)
        {
            case 0: return Read((ProtoSerializableClasses.ProtoValuesRoot)value, source);
            case 1: return Read((ProtoSerializableClasses.ProtoStringValue)value, source);
            case 2: return Read((ProtoSerializableClasses.ProtoIntValue)value, source);
            case 3: return Read((ProtoSerializableClasses.ProtoLongValue)value, source);
            case 4: return Read((ProtoSerializableClasses.ProtoFloatValue)value, source);
            case 5: return Read((ProtoSerializableClasses.ProtoDoubleValue)value, source);
            case 6: return Read((ProtoSerializableClasses.ProtoBoolValue)value, source);
            case 7: return Read((ProtoSerializableClasses.ProtoVector2Value)value, source);
            case 8: return Read((ProtoSerializableClasses.ProtoVector3Value)value, source);
            case 9: return Read((ProtoSerializableClasses.ProtoVector4Value)value, source);
            case 10: return Read((ProtoSerializableClasses.ProtoQuaternionValue)value, source);
            case 11: return Read((ProtoSerializableClasses.ProtoColorValue)value, source);
            case 12: return Read((ProtoSerializableClasses.ProtoVector2)value, source);
            case 13: return Read((ProtoSerializableClasses.ProtoVector3)value, source);
            case 14: return Read((ProtoSerializableClasses.ProtoVector4)value, source);
            case 15: return Read((ProtoSerializableClasses.ProtoQuaternion)value, source);
            case 16: return Read((ProtoSerializableClasses.ProtoColor)value, source);
            case 17: return Read((ProtoSerializableClasses.ProtoTransform)value, source);
            case 18: return Read((ProtoSerializableClasses.ProtoBoxCollider)value, source);
            case 19: return Read((ProtoSerializableClasses.ProtoSphereCollider)value, source);
            case 20: return Read((ProtoSerializableClasses.ProtoCapsuleCollider)value, source);
            case 21: return Read((ProtoSerializableClasses.ProtoPairNameArgs)value, source);
            case 22: return Read((ProtoSerializableClasses.ProtoPersonPosition)value, source);
            case 23: return Read((ProtoSerializableClasses.ProtoUserInfo)value, source);
            case 24: return Read((ProtoSerializableClasses.ProtoLeaderboardUserInfo)value, source);
            case 25: return Read((ProtoSerializableClasses.ProtoReason)value, source);
            case 26: return Read((ProtoSerializableClasses.ProtoPlayerProfile)value, source);
            case 27: return Read((ProtoSerializableClasses.ProtoLogInfo)value, source);
            case 28: return Read((ProtoSerializableClasses.OutProtoActivateUser)value, source);
            case 29: return Read((ProtoSerializableClasses.OutProtoApplicationBackgroundActivity)value, source);
            case 30: return Read((ProtoSerializableClasses.OutProtoLoginVia4Game)value, source);
            case 31: return Read((ProtoSerializableClasses.OutProtoLogoutVia4Game)value, source);
            case 32: return Read((ProtoSerializableClasses.OutProtoLoginViaFacebook)value, source);
            case 33: return Read((ProtoSerializableClasses.OutProtoLogoutViaFacebook)value, source);
            case 34: return Read((ProtoSerializableClasses.OutProtoPlayerProfileChanged)value, source);
            case 35: return Read((ProtoSerializableClasses.OutProtoPlayerProfileRewrite)value, source);
            case 36: return Read((ProtoSerializableClasses.OutProtoGetFriendsProgress)value, source);
            case 37: return Read((ProtoSerializableClasses.OutProtoCurrentGameId)value, source);
            case 38: return Read((ProtoSerializableClasses.OutProtoConfirmOrderDelivery)value, source);
            case 39: return Read((ProtoSerializableClasses.OutProtoFindMultiplayerGame)value, source);
            case 40: return Read((ProtoSerializableClasses.OutProtoCancelFindMultiplayerGame)value, source);
            case 41: return Read((ProtoSerializableClasses.OutProtoFindCooperativeGame)value, source);
            case 42: return Read((ProtoSerializableClasses.OutProtoCancelFindCooperativeGame)value, source);
            case 43: return Read((ProtoSerializableClasses.OutProtoChatMessage)value, source);
            case 44: return Read((ProtoSerializableClasses.OutProtoMainHeroSpawned)value, source);
            case 45: return Read((ProtoSerializableClasses.OutProtoMainHeroIsDead)value, source);
            case 46: return Read((ProtoSerializableClasses.OutProtoEnemyIsDead)value, source);
            case 47: return Read((ProtoSerializableClasses.OutProtoAttackTargetChanged)value, source);
            case 48: return Read((ProtoSerializableClasses.OutProtoAimOfPersecutionChanged)value, source);
            case 49: return Read((ProtoSerializableClasses.OutProtoMoveDestination)value, source);
            case 50: return Read((ProtoSerializableClasses.OutProtoAttackHitResult)value, source);
            case 51: return Read((ProtoSerializableClasses.OutProtoSendDamage)value, source);
            case 52: return Read((ProtoSerializableClasses.OutProtoPlayAttackAnimation)value, source);
            case 53: return Read((ProtoSerializableClasses.OutProtoHeroUseAbility)value, source);
            case 54: return Read((ProtoSerializableClasses.OutProtoAddEffect)value, source);
            case 55: return Read((ProtoSerializableClasses.OutProtoRemoveEffect)value, source);
            case 56: return Read((ProtoSerializableClasses.OutProtoReadyToStart)value, source);
            case 57: return Read((ProtoSerializableClasses.OutProtoPersonCreatedOnMap)value, source);
            case 58: return Read((ProtoSerializableClasses.OutProtoPersonDestroyedOnMap)value, source);
            case 59: return Read((ProtoSerializableClasses.OutProtoPositionsChanged)value, source);
            case 60: return Read((ProtoSerializableClasses.OutProtoHealthValueChanged)value, source);
            case 61: return Read((ProtoSerializableClasses.OutProtoManaValueChanged)value, source);
            case 62: return Read((ProtoSerializableClasses.OutProtoExperienceValueChanged)value, source);
            case 63: return Read((ProtoSerializableClasses.OutProtoLevelValueChanged)value, source);
            case 64: return Read((ProtoSerializableClasses.OutProtoBaseHasBeenDestroyed)value, source);
            case 65: return Read((ProtoSerializableClasses.OutProtoGameSessionLeave)value, source);
            case 66: return Read((ProtoSerializableClasses.OutProtoLogStartGameSession)value, source);
            case 67: return Read((ProtoSerializableClasses.OutProtoGameSessionComplete)value, source);
            case 68: return Read((ProtoSerializableClasses.OutProtoActivateTrouble)value, source);
            case 69: return Read((ProtoSerializableClasses.OutProtoLogStartEnemyWave)value, source);
            case 70: return Read((ProtoSerializableClasses.OutProtoLogEndEnemyWave)value, source);
            case 71: return Read((ProtoSerializableClasses.OutProtoLogSpawnEnemy)value, source);
            case 72: return Read((ProtoSerializableClasses.OutProtoLogKillEnemy)value, source);
            case 73: return Read((ProtoSerializableClasses.OutProtoLogKillHero)value, source);
            case 74: return Read((ProtoSerializableClasses.InProtoAuthenticationError)value, source);
            case 75: return Read((ProtoSerializableClasses.InProtoActivateUserResult)value, source);
            case 76: return Read((ProtoSerializableClasses.InProtoLoginResult)value, source);
            case 77: return Read((ProtoSerializableClasses.InProtoUpdatePlayerProfile)value, source);
            case 78: return Read((ProtoSerializableClasses.InProtoFriendsProgress)value, source);
            case 79: return Read((ProtoSerializableClasses.InProtoNewOrder)value, source);
            case 80: return Read((ProtoSerializableClasses.InProtoRunMultiplayerGame)value, source);
            case 81: return Read((ProtoSerializableClasses.InProtoRunCooperativeGame)value, source);
            case 82: return Read((ProtoSerializableClasses.InProtoChatActivity)value, source);
            case 83: return Read((ProtoSerializableClasses.InProtoGameServerStatus)value, source);
            case 84: return Read((ProtoSerializableClasses.InProtoSpawnMainBase)value, source);
            case 85: return Read((ProtoSerializableClasses.InProtoSpawnMainHero)value, source);
            case 86: return Read((ProtoSerializableClasses.InProtoSpawnAllyHero)value, source);
            case 87: return Read((ProtoSerializableClasses.InProtoDestroyAllyHero)value, source);
            case 88: return Read((ProtoSerializableClasses.InProtoSpawnEnemy)value, source);
            case 89: return Read((ProtoSerializableClasses.InProtoDestroyEnemy)value, source);
            case 90: return Read((ProtoSerializableClasses.InProtoSetAttackTarget)value, source);
            case 91: return Read((ProtoSerializableClasses.InProtoSetAimOfPersecution)value, source);
            case 92: return Read((ProtoSerializableClasses.InProtoSetMoveTo)value, source);
            case 93: return Read((ProtoSerializableClasses.InProtoAttackResult)value, source);
            case 94: return Read((ProtoSerializableClasses.InProtoSetDamage)value, source);
            case 95: return Read((ProtoSerializableClasses.InProtoPlayAttackAnimation)value, source);
            case 96: return Read((ProtoSerializableClasses.InProtoApplyHeroAbility)value, source);
            case 97: return Read((ProtoSerializableClasses.InProtoAddEffect)value, source);
            case 98: return Read((ProtoSerializableClasses.InProtoRemoveEffect)value, source);
            case 99: return Read((ProtoSerializableClasses.InProtoStartGame)value, source);
            case 100: return Read((ProtoSerializableClasses.InProtoNeedCreatePersonOnMap)value, source);
            case 101: return Read((ProtoSerializableClasses.InProtoNeedDestroyPersonOnMap)value, source);
            case 102: return Read((ProtoSerializableClasses.InProtoNeedUpdatePositions)value, source);
            case 103: return Read((ProtoSerializableClasses.InProtoUpdateHealthValue)value, source);
            case 104: return Read((ProtoSerializableClasses.InProtoUpdateManaValue)value, source);
            case 105: return Read((ProtoSerializableClasses.InProtoUpdateExperienceValue)value, source);
            case 106: return Read((ProtoSerializableClasses.InProtoUpdateLevelValue)value, source);
            case 107: return Read((ProtoSerializableClasses.InProtoYouAreWin)value, source);
            case 108: return Read((ProtoSerializableClasses.InProtoActivateTrouble)value, source);
            // Routed through ReadKeyValuePair rather than cast inline because value may be null, and
            // a null cannot be unboxed to KeyValuePair.
            case 109: return ReadKeyValuePair(value, source);
            
            
            case 110: return Read((ProtoSerializableClasses.ProtoPlayerProfile.HeroProgressInfo)value, source);
            
            // Routed through ReadActivateUserResult so that a null value never reaches a direct cast
            // to ActivateUserResult.
            case 111: return ReadActivateUserResult(value, source);
            
            // Routed through ReadLoginResult so that a null value never reaches a direct cast to
            // LoginResult.
            case 112: return ReadLoginResult(value, source);
            
            // FriendProgress is a class, since its Read compares obj with null. A null value
            // therefore passes this cast as null, and Read creates the instance.
            case 113: return Read((ProtoSerializableClasses.InProtoFriendsProgress.FriendProgress)value, source);
            // Unregistered keys, including the -1 that GetKeyImpl returns for an unknown type,
            // deserialize to null rather than throwing.
            default: return null;

        }
    }
    /// <summary>
    /// A null value becomes default(KeyValuePair&lt;string, byte[]&gt;), whose Key and Value are
    /// both null, and Read starts from that. Because the pair is a struct passed by value, Read
    /// cannot change the caller's boxed pair. The pair it returns is boxed afresh when converted to
    /// object.
    /// </summary>
    internal static object ReadKeyValuePair(object value, ProtoReader source)
    {
        // A non-null value is unboxed into a copy, so the box the caller holds keeps its old
        // contents whatever Read does.
        if (value != null) return Read((System.Collections.Generic.KeyValuePair<string,byte[]>)value, source);
        return Read(default(System.Collections.Generic.KeyValuePair<string,byte[]>), source);
    }
    /// <summary>
    /// Same null guard as ReadKeyValuePair. Unboxing a null value would throw if ActivateUserResult
    /// is a value type, and for a reference type default(T) is just null.
    /// </summary>
    internal static object ReadActivateUserResult(object value, ProtoReader source)
    {
        // A non-null value is cast and passed on as Read's starting point. The object Read
        // returns, not value itself, is what Deserialize hands back for key 111.
        if (value != null) return Read((ProtoSerializableClasses.InProtoActivateUserResult.ActivateUserResult)value, source);
        return Read(default(ProtoSerializableClasses.InProtoActivateUserResult.ActivateUserResult), source);
    }
    /// <summary>
    /// Same null guard as ReadKeyValuePair, applied to LoginResult.
    /// </summary>
    internal static object ReadLoginResult(object value, ProtoReader source)
    {
        // With no value, Read starts from default(LoginResult). The object it returns is what
        // Deserialize hands back for key 112.
        if (value != null) return Read((ProtoSerializableClasses.InProtoLoginResult.LoginResult)value, source);
        return Read(default(ProtoSerializableClasses.InProtoLoginResult.LoginResult), source);
    }
}
#endregion
#pragma warning restore CS1591, CS0612, NV002
