/*
 * Encodes and decodes four message types in protobuf wire format through direct calls on
 * protobuf-net's ProtoWriter and ProtoReader, inside a TypeModel subclass. Each Write overload
 * emits the object's fields in ascending field-number order, leaving out any int or float that is
 * zero and any string that is null. Each Read overload loops over field headers, dispatches on the
 * field number, assigns the decoded value and skips numbers it does not know. The leaderboard and
 * profile readers create their instance lazily and register it with the reader, while the reason
 * reader refuses to create one and needs a caller-supplied instance. Player profiles nest hero
 * progress entries as repeated length-prefixed sub-messages, which the profile Write and Read hand
 * to the matching HeroProgressInfo overloads.
 */
using System;
using ProtoBuf;
using System.Collections.Generic;

using ProtoSerializableClasses;

    public sealed partial class DataSerializer : ProtoBuf.Meta.TypeModel {
        /// <summary>
        /// Emits up to nine fields, numbered 1 to 9, in ascending order. Integers go out with the
        /// Variant wire type and strings with the String wire type, which is a length prefix
        /// followed by UTF-8 bytes. A field whose int is 0 or whose string is null produces no
        /// bytes at all, so a reader that sees nothing for that number keeps whatever value its
        /// instance already holds.
        /// </summary>
        private static void Write(global::ProtoSerializableClasses.ProtoLeaderboardUserInfo obj, ProtoBuf.ProtoWriter writer) {
        // The type test is exact, so an instance of a derived class is rejected with an exception
        // instead of being written with only the base fields. A null obj fails here on GetType
        // with a NullReferenceException, so callers must pass a non-null instance.
        if (obj.GetType() != typeof(global::ProtoSerializableClasses.ProtoLeaderboardUserInfo)) {
            ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::ProtoSerializableClasses.ProtoLeaderboardUserInfo), obj.GetType());
        }
            // Zero is the protobuf default and is skipped. For example, placeNumber 5 becomes the
            // tag byte 0x08 (field 1 shifted left three bits, wire type 0) followed by the varint
            // 0x05, while placeNumber 0 writes nothing.
            int num2 = obj.placeNumber;
        if (num2 != 0) {
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, writer);
            ProtoBuf.ProtoWriter.WriteInt32(num2, writer);
        } else {
        }
            // Only null is tested here. For example, userName "Ann" is written as tag 0x12 (field
            // 2, wire type 2), then length 3, then its three bytes.
            string str = obj.userName;
        if (str == null) {
        } else {
            ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, writer);
            ProtoBuf.ProtoWriter.WriteString(str, writer);
        }
            string str2 = obj.fbId;
        if (str2 == null) {
        } else {
            ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.String, writer);
            ProtoBuf.ProtoWriter.WriteString(str2, writer);
        }
            // A negative points value is still written, because the test is against zero only.
            // Under Variant encoding a negative int32 is sign-extended and takes ten bytes on the
            // wire.
            int num3 = obj.points;
        if (num3 != 0) {
            ProtoBuf.ProtoWriter.WriteFieldHeader(4, ProtoBuf.WireType.Variant, writer);
            ProtoBuf.ProtoWriter.WriteInt32(num3, writer);
        } else {
        }
            string str3 = obj.country;
        if (str3 == null) {
        } else {
            ProtoBuf.ProtoWriter.WriteFieldHeader(5, ProtoBuf.WireType.String, writer);
            ProtoBuf.ProtoWriter.WriteString(str3, writer);
        }
            int num4 = obj.battles;
        if (num4 != 0) {
            ProtoBuf.ProtoWriter.WriteFieldHeader(6, ProtoBuf.WireType.Variant, writer);
            ProtoBuf.ProtoWriter.WriteInt32(num4, writer);
        } else {
        }
            int num5 = obj.wins;
        if (num5 != 0) {
            ProtoBuf.ProtoWriter.WriteFieldHeader(7, ProtoBuf.WireType.Variant, writer);
            ProtoBuf.ProtoWriter.WriteInt32(num5, writer);
        } else {
        }
            int num6 = obj.losses;
        if (num6 != 0) {
            ProtoBuf.ProtoWriter.WriteFieldHeader(8, ProtoBuf.WireType.Variant, writer);
            ProtoBuf.ProtoWriter.WriteInt32(num6, writer);
        } else {
        }
            // Written as field 9, which the Read overload below assigns through the @dynamic
            // spelling of the same member.
            int num7 = obj.dynamic;
        if (num7 != 0) {
            ProtoBuf.ProtoWriter.WriteFieldHeader(9, ProtoBuf.WireType.Variant, writer);
            ProtoBuf.ProtoWriter.WriteInt32(num7, writer);
        } else {
        }
        }
        /// <summary>
        /// Decodes into obj, which may be null or an existing instance. Fields present in the
        /// stream overwrite the matching members and absent fields leave them untouched, so the
        /// method merges data into an existing object. If the same field number appears twice, the
        /// later value wins.
        /// </summary>
        private static global::ProtoSerializableClasses.ProtoLeaderboardUserInfo Read(global::ProtoSerializableClasses.ProtoLeaderboardUserInfo obj, ProtoBuf.ProtoReader reader) {
            int num;
        // ReadFieldHeader returns the next field number, or 0 once the message or the enclosing
        // sub-item has no more bytes, which ends the loop.
        while ((num = reader.ReadFieldHeader()) > 0) {
            // Each if tests one field number and falls through to the next test on a mismatch. A
            // matching branch ends in continue, so exactly one branch handles each header.
            if (num != 1) {
            } else {
                // The instance is created on the first recognised field. NoteObject registers it
                // with the reader before any member is set.
                if (obj == null) {
                    ProtoBuf.ProtoReader.NoteObject(obj = new ProtoSerializableClasses.ProtoLeaderboardUserInfo(), reader);
                }
                int num2 = reader.ReadInt32();
                obj.placeNumber = num2;
                continue;
            }
                // Shared by every string branch below. Each ReadString result is assigned only
                // when it is non-null.
                string key;
            if (num != 2) {
            } else {
                if (obj == null) {
                    ProtoBuf.ProtoReader.NoteObject(obj = new ProtoSerializableClasses.ProtoLeaderboardUserInfo(), reader);
                }
            key = reader.ReadString();
            if (key != null) {
                obj.userName = key;
            }
                continue;
            }
            if (num != 3) {
            } else {
                if (obj == null) {
                    ProtoBuf.ProtoReader.NoteObject(obj = new ProtoSerializableClasses.ProtoLeaderboardUserInfo(), reader);
                }
            key = reader.ReadString();
            if (key != null) {
                obj.fbId = key;
            }
                continue;
            }
            if (num != 4) {
            } else {
                if (obj == null) {
                    ProtoBuf.ProtoReader.NoteObject(obj = new ProtoSerializableClasses.ProtoLeaderboardUserInfo(), reader);
                }
                int num3 = reader.ReadInt32();
                obj.points = num3;
                continue;
            }
            if (num != 5) {
            } else {
                if (obj == null) {
                    ProtoBuf.ProtoReader.NoteObject(obj = new ProtoSerializableClasses.ProtoLeaderboardUserInfo(), reader);
                }
            key = reader.ReadString();
            if (key != null) {
                obj.country = key;
            }
                continue;
            }
            if (num != 6) {
            } else {
                if (obj == null) {
                    ProtoBuf.ProtoReader.NoteObject(obj = new ProtoSerializableClasses.ProtoLeaderboardUserInfo(), reader);
                }
                int num4 = reader.ReadInt32();
                obj.battles = num4;
                continue;
            }
            if (num != 7) {
            } else {
                if (obj == null) {
                    ProtoBuf.ProtoReader.NoteObject(obj = new ProtoSerializableClasses.ProtoLeaderboardUserInfo(), reader);
                }
                int num5 = reader.ReadInt32();
                obj.wins = num5;
                continue;
            }
            if (num != 8) {
            } else {
                if (obj == null) {
                    ProtoBuf.ProtoReader.NoteObject(obj = new ProtoSerializableClasses.ProtoLeaderboardUserInfo(), reader);
                }
                int num6 = reader.ReadInt32();
                obj.losses = num6;
                continue;
            }
            if (num != 9) {
            } else {
                if (obj == null) {
                    ProtoBuf.ProtoReader.NoteObject(obj = new ProtoSerializableClasses.ProtoLeaderboardUserInfo(), reader);
                }
                int num7 = reader.ReadInt32();
                // The @ prefix names the same member that Write reads as obj.dynamic.
                obj.@dynamic = num7;
                continue;
            }
            // Reached for any field number outside 1 to 9. The instance is still created, so a
            // message that holds only unknown fields yields an object. SkipField consumes the
            // payload according to its wire type, which keeps the next ReadFieldHeader aligned on
            // a header.
            if (obj == null) {
                ProtoBuf.ProtoReader.NoteObject(obj = new ProtoSerializableClasses.ProtoLeaderboardUserInfo(), reader);
            }
            reader.SkipField();
        }
            // Covers a message with no fields at all. A null obj then becomes a fresh, empty
            // instance, so this method returns a new object rather than null.
            if (obj == null) {
                ProtoBuf.ProtoReader.NoteObject(obj = new ProtoSerializableClasses.ProtoLeaderboardUserInfo(), reader);
            }
            return obj;
        }
        /// <summary>
        /// Writes three fields: two Variant ints as fields 1 and 2, and the string as field 3. The
        /// same rules apply: zero ints and a null string are omitted.
        /// </summary>
        private static void Write(global::ProtoSerializableClasses.ProtoReason obj, ProtoBuf.ProtoWriter writer) {
        if (obj.GetType() != typeof(global::ProtoSerializableClasses.ProtoReason)) {
            ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::ProtoSerializableClasses.ProtoReason), obj.GetType());
        }
            int num2 = obj.currentValue;
        if (num2 != 0) {
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, writer);
            ProtoBuf.ProtoWriter.WriteInt32(num2, writer);
        } else {
        }
            // changeAmount may well be negative, and any nonzero value is written. For example, -1
            // costs ten bytes after the tag under Variant encoding, while +1 costs one.
            int num3 = obj.changeAmount;
        if (num3 != 0) {
            ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, writer);
            ProtoBuf.ProtoWriter.WriteInt32(num3, writer);
        } else {
        }
            string str = obj.reason;
        if (str == null) {
        } else {
            ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.String, writer);
            ProtoBuf.ProtoWriter.WriteString(str, writer);
        }
        }
        /// <summary>
        /// Unlike the other readers, this one never creates a ProtoReason itself. Every path that
        /// would construct an instance calls ThrowCannotCreateInstance instead, so callers must
        /// pass a non-null obj. Decoded fields then overwrite its members in place.
        /// </summary>
        private static global::ProtoSerializableClasses.ProtoReason Read(global::ProtoSerializableClasses.ProtoReason obj, ProtoBuf.ProtoReader reader) {
            int num;
        while ((num = reader.ReadFieldHeader()) > 0) {
            if (num != 1) {
            } else {
                // With a null obj the first recognised field throws here, before any value is read
                // from the stream.
                if (obj == null) {
                    ProtoBuf.Meta.TypeModel.ThrowCannotCreateInstance(typeof(global::ProtoSerializableClasses.ProtoReason));
                }
                int num2 = reader.ReadInt32();
                obj.currentValue = num2;
                continue;
            }
            if (num != 2) {
            } else {
                if (obj == null) {
                    ProtoBuf.Meta.TypeModel.ThrowCannotCreateInstance(typeof(global::ProtoSerializableClasses.ProtoReason));
                }
                int num3 = reader.ReadInt32();
                obj.changeAmount = num3;
                continue;
            }
            if (num != 3) {
            } else {
                if (obj == null) {
                    ProtoBuf.Meta.TypeModel.ThrowCannotCreateInstance(typeof(global::ProtoSerializableClasses.ProtoReason));
                }
                string key = reader.ReadString();
                if (key != null) {
                    obj.reason = key;
                }
                continue;
            }
            // An unknown field number with a null obj also throws, rather than skipping the field
            // first.
            if (obj == null) {
                ProtoBuf.Meta.TypeModel.ThrowCannotCreateInstance(typeof(global::ProtoSerializableClasses.ProtoReason));
            }
            reader.SkipField();
        }
            // Even an empty message throws when obj is null, because there is no instance to
            // return.
            if (obj == null) {
                ProtoBuf.Meta.TypeModel.ThrowCannotCreateInstance(typeof(global::ProtoSerializableClasses.ProtoReason));
            }
            return obj;
        }
        /// <summary>
        /// Writes fields 1 to 26 in order. Field 10 carries hero progress entries as repeated
        /// sub-messages, and every other field is a plain int or string, omitted when it is zero or
        /// null.
        /// </summary>
        private static void Write(global::ProtoSerializableClasses.ProtoPlayerProfile obj, ProtoBuf.ProtoWriter writer) {
        if (obj.GetType() != typeof(global::ProtoSerializableClasses.ProtoPlayerProfile)) {
            ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::ProtoSerializableClasses.ProtoPlayerProfile), obj.GetType());
        }
            string str = obj.userName;
        if (str == null) {
        } else {
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
            ProtoBuf.ProtoWriter.WriteString(str, writer);
        }
            string str2 = obj.fbId;
        if (str2 == null) {
        } else {
            ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, writer);
            ProtoBuf.ProtoWriter.WriteString(str2, writer);
        }
            string str3 = obj.fourGameId;
        if (str3 == null) {
        } else {
            ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.String, writer);
            ProtoBuf.ProtoWriter.WriteString(str3, writer);
        }
            string str4 = obj.locationCountry;
        if (str4 == null) {
        } else {
            ProtoBuf.ProtoWriter.WriteFieldHeader(4, ProtoBuf.WireType.String, writer);
            ProtoBuf.ProtoWriter.WriteString(str4, writer);
        }
            int num2 = obj.userAge;
        if (num2 != 0) {
            ProtoBuf.ProtoWriter.WriteFieldHeader(5, ProtoBuf.WireType.Variant, writer);
            ProtoBuf.ProtoWriter.WriteInt32(num2, writer);
        } else {
        }
            int num3 = obj.userGender;
        if (num3 != 0) {
            ProtoBuf.ProtoWriter.WriteFieldHeader(6, ProtoBuf.WireType.Variant, writer);
            ProtoBuf.ProtoWriter.WriteInt32(num3, writer);
        } else {
        }
            int num4 = obj.userGameExperienceYears;
        if (num4 != 0) {
            ProtoBuf.ProtoWriter.WriteFieldHeader(7, ProtoBuf.WireType.Variant, writer);
            ProtoBuf.ProtoWriter.WriteInt32(num4, writer);
        } else {
        }
            int num5 = obj.userLevel;
        if (num5 != 0) {
            ProtoBuf.ProtoWriter.WriteFieldHeader(8, ProtoBuf.WireType.Variant, writer);
            ProtoBuf.ProtoWriter.WriteInt32(num5, writer);
        } else {
        }
            int num6 = obj.userExperience;
        if (num6 != 0) {
            ProtoBuf.ProtoWriter.WriteFieldHeader(9, ProtoBuf.WireType.Variant, writer);
            ProtoBuf.ProtoWriter.WriteInt32(num6, writer);
        } else {
        }
            // A null array writes nothing. Otherwise each element becomes its own field 10 entry,
            // written unpacked, one after another.
            global::ProtoSerializableClasses.ProtoPlayerProfile.HeroProgressInfo[] a2 = obj.heroProgressList;
        if (a2 == null) {
        } else {
            for (int i = 0; i < a2.Length; i++) {
                global::ProtoSerializableClasses.ProtoPlayerProfile.HeroProgressInfo obj2 = a2[i];
            // Null elements are dropped silently. For example, [a, null, b] is written as two
            // field 10 entries and reads back as a two-element array [a, b], so element positions
            // are not preserved.
            if (obj2 == null) {
            } else {
                // Sub-messages use the String wire type because they are length-delimited, just
                // like strings.
                ProtoBuf.ProtoWriter.WriteFieldHeader(10, ProtoBuf.WireType.String, writer);
                // StartSubItem opens a length-prefixed region and returns a token, and EndSubItem
                // closes it and fixes up the length. The two must be called in pairs with the same
                // token, with nothing else written in between, except the nested Write.
                SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(obj2, writer);
                // Overload resolution picks the HeroProgressInfo Write from the static type of
                // obj2, so the nested fields are encoded by that overload rather than by this one.
                Write(obj2, writer);
                ProtoBuf.ProtoWriter.EndSubItem(token, writer);
            }
            }
        }
            // A string field that follows the repeated field 10, so all of this message's fields
            // still appear in ascending number order.
            string str5 = obj.bag;
        if (str5 == null) {
        } else {
            ProtoBuf.ProtoWriter.WriteFieldHeader(11, ProtoBuf.WireType.String, writer);
            ProtoBuf.ProtoWriter.WriteString(str5, writer);
        }
            int num7 = obj.runeCount;
        if (num7 != 0) {
            ProtoBuf.ProtoWriter.WriteFieldHeader(12, ProtoBuf.WireType.Variant, writer);
            ProtoBuf.ProtoWriter.WriteInt32(num7, writer);
        } else {
        }
            int num8 = obj.goldCount;
        if (num8 != 0) {
            ProtoBuf.ProtoWriter.WriteFieldHeader(13, ProtoBuf.WireType.Variant, writer);
            ProtoBuf.ProtoWriter.WriteInt32(num8, writer);
        } else {
        }
            string str6 = obj.boosts;
        if (str6 == null) {
        } else {
            ProtoBuf.ProtoWriter.WriteFieldHeader(14, ProtoBuf.WireType.String, writer);
            ProtoBuf.ProtoWriter.WriteString(str6, writer);
        }
            string str7 = obj.chests;
        if (str7 == null) {
        } else {
            ProtoBuf.ProtoWriter.WriteFieldHeader(15, ProtoBuf.WireType.String, writer);
            ProtoBuf.ProtoWriter.WriteString(str7, writer);
        }
            string str8 = obj.lastOpenChest;
        if (str8 == null) {
        } else {
            ProtoBuf.ProtoWriter.WriteFieldHeader(16, ProtoBuf.WireType.String, writer);
            ProtoBuf.ProtoWriter.WriteString(str8, writer);
        }
            string str9 = obj.deviceId;
        if (str9 == null) {
        } else {
            ProtoBuf.ProtoWriter.WriteFieldHeader(17, ProtoBuf.WireType.String, writer);
            ProtoBuf.ProtoWriter.WriteString(str9, writer);
        }
            string str10 = obj.adventureProgress;
        if (str10 == null) {
        } else {
            ProtoBuf.ProtoWriter.WriteFieldHeader(18, ProtoBuf.WireType.String, writer);
            ProtoBuf.ProtoWriter.WriteString(str10, writer);
        }
            // Field 19 holds the member spelled curentLevel, and Read below assigns the same
            // member from field 19.
            string str11 = obj.curentLevel;
        if (str11 == null) {
        } else {
            ProtoBuf.ProtoWriter.WriteFieldHeader(19, ProtoBuf.WireType.String, writer);
            ProtoBuf.ProtoWriter.WriteString(str11, writer);
        }
            int num9 = obj.adventureModeGamesPlayed;
        if (num9 != 0) {
            ProtoBuf.ProtoWriter.WriteFieldHeader(20, ProtoBuf.WireType.Variant, writer);
            ProtoBuf.ProtoWriter.WriteInt32(num9, writer);
        } else {
        }
            int num10 = obj.adventureModeGamesWinned;
        if (num10 != 0) {
            ProtoBuf.ProtoWriter.WriteFieldHeader(21, ProtoBuf.WireType.Variant, writer);
            ProtoBuf.ProtoWriter.WriteInt32(num10, writer);
        } else {
        }
            int num11 = obj.adventureModeGamesLosses;
        if (num11 != 0) {
            ProtoBuf.ProtoWriter.WriteFieldHeader(22, ProtoBuf.WireType.Variant, writer);
            ProtoBuf.ProtoWriter.WriteInt32(num11, writer);
        } else {
        }
            int num12 = obj.multiplayerModeGamesPlayed;
        if (num12 != 0) {
            ProtoBuf.ProtoWriter.WriteFieldHeader(23, ProtoBuf.WireType.Variant, writer);
            ProtoBuf.ProtoWriter.WriteInt32(num12, writer);
        } else {
        }
            int num13 = obj.multiplayerModeGamesWinned;
        if (num13 != 0) {
            ProtoBuf.ProtoWriter.WriteFieldHeader(24, ProtoBuf.WireType.Variant, writer);
            ProtoBuf.ProtoWriter.WriteInt32(num13, writer);
        } else {
        }
            int num14 = obj.multiplayerModeGamesLosses;
        if (num14 != 0) {
            ProtoBuf.ProtoWriter.WriteFieldHeader(25, ProtoBuf.WireType.Variant, writer);
            ProtoBuf.ProtoWriter.WriteInt32(num14, writer);
        } else {
        }
            string str12 = obj.mapChests;
        if (str12 == null) {
        } else {
            ProtoBuf.ProtoWriter.WriteFieldHeader(26, ProtoBuf.WireType.String, writer);
            ProtoBuf.ProtoWriter.WriteString(str12, writer);
        }
        }
        /// <summary>
        /// Merges decoded fields into obj, creating and registering a new instance on the first
        /// field header if obj is null. It returns a new empty instance for an empty message and
        /// skips unknown numbers. Field 10 appends hero entries to any array already present
        /// instead of replacing it.
        /// </summary>
        private static global::ProtoSerializableClasses.ProtoPlayerProfile Read(global::ProtoSerializableClasses.ProtoPlayerProfile obj, ProtoBuf.ProtoReader reader) {
            int num;
        while ((num = reader.ReadFieldHeader()) > 0) {
                // One string temporary is reused by every string branch, each of which assigns
                // only a non-null result.
                string key;
            if (num != 1) {
            } else {
                if (obj == null) {
                    ProtoBuf.ProtoReader.NoteObject(obj = new ProtoSerializableClasses.ProtoPlayerProfile(), reader);
                }
                key = reader.ReadString();
                if (key != null) {
                    obj.userName = key;
                }
                continue;
            }
            if (num != 2) {
            } else {
                if (obj == null) {
                    ProtoBuf.ProtoReader.NoteObject(obj = new ProtoSerializableClasses.ProtoPlayerProfile(), reader);
                }
            key = reader.ReadString();
            if (key != null) {
                obj.fbId = key;
            }
                continue;
            }
            if (num != 3) {
            } else {
                if (obj == null) {
                    ProtoBuf.ProtoReader.NoteObject(obj = new ProtoSerializableClasses.ProtoPlayerProfile(), reader);
                }
                key = reader.ReadString();
                if (key != null) {
                    obj.fourGameId = key;
                }
                continue;
            }
            if (num != 4) {
            } else {
                if (obj == null) {
                    ProtoBuf.ProtoReader.NoteObject(obj = new ProtoSerializableClasses.ProtoPlayerProfile(), reader);
                }
            key = reader.ReadString();
            if (key != null) {
                obj.locationCountry = key;
            }
                continue;
            }
                // One int temporary serves every integer branch, and the field 10 branch also uses
                // it, first for the field number and then for the copy offset.
                int num4;
            if (num != 5) {
            } else {
                if (obj == null) {
                    ProtoBuf.ProtoReader.NoteObject(obj = new ProtoSerializableClasses.ProtoPlayerProfile(), reader);
                }
                num4 = reader.ReadInt32();
                obj.userAge = num4;
                continue;
            }
            if (num != 6) {
            } else {
                if (obj == null) {
                    ProtoBuf.ProtoReader.NoteObject(obj = new ProtoSerializableClasses.ProtoPlayerProfile(), reader);
                }
                num4 = reader.ReadInt32();
                obj.userGender = num4;
                continue;
            }
            if (num != 7) {
            } else {
                if (obj == null) {
                    ProtoBuf.ProtoReader.NoteObject(obj = new ProtoSerializableClasses.ProtoPlayerProfile(), reader);
                }
                num4 = reader.ReadInt32();
                obj.userGameExperienceYears = num4;
                continue;
            }
            if (num != 8) {
            } else {
                if (obj == null) {
                    ProtoBuf.ProtoReader.NoteObject(obj = new ProtoSerializableClasses.ProtoPlayerProfile(), reader);
                }
                num4 = reader.ReadInt32();
                obj.userLevel = num4;
                continue;
            }
            if (num != 9) {
            } else {
                if (obj == null) {
                    ProtoBuf.ProtoReader.NoteObject(obj = new ProtoSerializableClasses.ProtoPlayerProfile(), reader);
                }
                num4 = reader.ReadInt32();
                obj.userExperience = num4;
                continue;
            }
            // Temporaries used only by the field 10 branch: the existing array, the new list, the
            // old length and the merged array.
            global::ProtoSerializableClasses.ProtoPlayerProfile.HeroProgressInfo[] a2;
            int num5;
            global::ProtoSerializableClasses.ProtoPlayerProfile.HeroProgressInfo[] a3;
            List<global::ProtoSerializableClasses.ProtoPlayerProfile.HeroProgressInfo> list;
            if (num != 10) {
            } else {
                if (obj == null) {
                    ProtoBuf.ProtoReader.NoteObject(obj = new ProtoSerializableClasses.ProtoPlayerProfile(), reader);
                }
                // The current array is captured so the new entries can be appended after it.
                a2 = obj.heroProgressList;
                // Collects one contiguous run of field 10 entries before a single array is built.
                list = new List<global::ProtoSerializableClasses.ProtoPlayerProfile.HeroProgressInfo>();
                // Records the field number so the loop below accepts only further headers with
                // that same number.
                num4 = reader.FieldNumber;
                // The first header was already consumed by the outer loop, so the body runs at
                // least once. TryReadFieldHeader consumes the next header only if it matches this
                // number, and otherwise leaves it for the outer loop to handle.
                do {
                    // StartSubItem limits the reader to this entry's length-prefixed bytes, so the
                    // nested Read's header loop ends at the entry boundary. Passing null makes the
                    // nested Read produce a fresh HeroProgressInfo for every entry.
                    SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(reader); global::ProtoSerializableClasses.ProtoPlayerProfile.HeroProgressInfo item = Read((global::ProtoSerializableClasses.ProtoPlayerProfile.HeroProgressInfo)null, reader);
                    ProtoBuf.ProtoReader.EndSubItem(token, reader);
                    list.Add(item);
                } while (reader.TryReadFieldHeader(num4));
                // The old length is taken as 0 when no array exists yet.
                a3 = a2;
                if (a3 != null) {
                    num5 = a3.Length;
                } else {
                    num5 = 0;
                }
                num4 = num5;
                // The merged array is sized for old plus new entries. For example, an existing
                // array of 2 and a run of 3 gives length 5, with old items at indexes 0 and 1 and
                // new items at 2 to 4.
                global::ProtoSerializableClasses.ProtoPlayerProfile.HeroProgressInfo[] array = new global::ProtoSerializableClasses.ProtoPlayerProfile.HeroProgressInfo[num5 + list.Count];
                // The copy is skipped when the old length is 0, which also avoids calling CopyTo
                // on a null array.
                if (num4 != 0) {
                    a2.CopyTo(array, 0);
                }
                // New entries start right after the old ones. If field 10 runs are interleaved
                // with other fields in the stream, each run re-enters this branch and appends to
                // the array built by the previous run.
                list.CopyTo(array, num4);
                a3 = array;
                if (a3 != null) {
                    obj.heroProgressList = a3;
                }
                continue;
            }
            if (num != 11) {
            } else {
                if (obj == null) {
                    ProtoBuf.ProtoReader.NoteObject(obj = new ProtoSerializableClasses.ProtoPlayerProfile(), reader);
                }
            key = reader.ReadString();
            if (key != null) {
                obj.bag = key;
            }
                continue;
            }
            if (num != 12) {
            } else {
                if (obj == null) {
                    ProtoBuf.ProtoReader.NoteObject(obj = new ProtoSerializableClasses.ProtoPlayerProfile(), reader);
                }
                num4 = reader.ReadInt32();
                obj.runeCount = num4;
                continue;
            }
            if (num != 13) {
            } else {
                if (obj == null) {
                    ProtoBuf.ProtoReader.NoteObject(obj = new ProtoSerializableClasses.ProtoPlayerProfile(), reader);
                }
                num4 = reader.ReadInt32();
                obj.goldCount = num4;
                continue;
            }
            if (num != 14) {
            } else {
                if (obj == null) {
                    ProtoBuf.ProtoReader.NoteObject(obj = new ProtoSerializableClasses.ProtoPlayerProfile(), reader);
                }
            key = reader.ReadString();
            if (key != null) {
                obj.boosts = key;
            }
                continue;
            }
            if (num != 15) {
            } else {
                if (obj == null) {
                    ProtoBuf.ProtoReader.NoteObject(obj = new ProtoSerializableClasses.ProtoPlayerProfile(), reader);
                }
            key = reader.ReadString();
            if (key != null) {
                obj.chests = key;
            }
                continue;
            }
            if (num != 16) {
            } else {
                if (obj == null) {
                    ProtoBuf.ProtoReader.NoteObject(obj = new ProtoSerializableClasses.ProtoPlayerProfile(), reader);
                }
            key = reader.ReadString();
            if (key != null) {
                obj.lastOpenChest = key;
            }
                continue;
            }
            if (num != 17) {
            } else {
                if (obj == null) {
                    ProtoBuf.ProtoReader.NoteObject(obj = new ProtoSerializableClasses.ProtoPlayerProfile(), reader);
                }
            key = reader.ReadString();
            if (key != null) {
                obj.deviceId = key;
            }
                continue;
            }
            if (num != 18) {
            } else {
                if (obj == null) {
                    ProtoBuf.ProtoReader.NoteObject(obj = new ProtoSerializableClasses.ProtoPlayerProfile(), reader);
                }
            key = reader.ReadString();
            if (key != null) {
                obj.adventureProgress = key;
            }
                continue;
            }
            if (num != 19) {
            } else {
                if (obj == null) {
                    ProtoBuf.ProtoReader.NoteObject(obj = new ProtoSerializableClasses.ProtoPlayerProfile(), reader);
                }
                key = reader.ReadString();
                if (key != null) {
                    obj.curentLevel = key;
                }
                continue;
            }
            if (num != 20) {
            } else {
                if (obj == null) {
                    ProtoBuf.ProtoReader.NoteObject(obj = new ProtoSerializableClasses.ProtoPlayerProfile(), reader);
                }
                num4 = reader.ReadInt32();
                obj.adventureModeGamesPlayed = num4;
                continue;
            }
            if (num != 21) {
            } else {
                if (obj == null) {
                    ProtoBuf.ProtoReader.NoteObject(obj = new ProtoSerializableClasses.ProtoPlayerProfile(), reader);
                }
                num4 = reader.ReadInt32();
                obj.adventureModeGamesWinned = num4;
                continue;
            }
            if (num != 22) {
            } else {
                if (obj == null) {
                    ProtoBuf.ProtoReader.NoteObject(obj = new ProtoSerializableClasses.ProtoPlayerProfile(), reader);
                }
                num4 = reader.ReadInt32();
                obj.adventureModeGamesLosses = num4;
                continue;
            }
            if (num != 23) {
            } else {
                if (obj == null) {
                    ProtoBuf.ProtoReader.NoteObject(obj = new ProtoSerializableClasses.ProtoPlayerProfile(), reader);
                }
                num4 = reader.ReadInt32();
                obj.multiplayerModeGamesPlayed = num4;
                continue;
            }
            if (num != 24) {
            } else {
                if (obj == null) {
                    ProtoBuf.ProtoReader.NoteObject(obj = new ProtoSerializableClasses.ProtoPlayerProfile(), reader);
                }
                num4 = reader.ReadInt32();
                obj.multiplayerModeGamesWinned = num4;
                continue;
            }
            if (num != 25) {
            } else {
                if (obj == null) {
                    ProtoBuf.ProtoReader.NoteObject(obj = new ProtoSerializableClasses.ProtoPlayerProfile(), reader);
                }
                num4 = reader.ReadInt32();
                obj.multiplayerModeGamesLosses = num4;
                continue;
            }
            if (num != 26) {
            } else {
                if (obj == null) {
                    ProtoBuf.ProtoReader.NoteObject(obj = new ProtoSerializableClasses.ProtoPlayerProfile(), reader);
                }
                key = reader.ReadString();
                if (key != null) {
                    obj.mapChests = key;
                }
                continue;
            }
            // Any field number outside 1 to 26 lands here. The instance is still created and
            // registered, then the payload is skipped by its wire type.
            if (obj == null) {
                ProtoBuf.ProtoReader.NoteObject(obj = new ProtoSerializableClasses.ProtoPlayerProfile(), reader);
            }
            reader.SkipField();
        }
            // An empty message with a null obj yields a new instance, so this method returns a new
            // object rather than null.
            if (obj == null) {
                ProtoBuf.ProtoReader.NoteObject(obj = new ProtoSerializableClasses.ProtoPlayerProfile(), reader);
            }
            return obj;
        }
        /// <summary>
        /// Writes the event name as string field 1 and the time marker as field 2 in fixed 32-bit
        /// form. Each is omitted when it is null or zero.
        /// </summary>
        private static void Write(global::ProtoSerializableClasses.ProtoLogInfo obj, ProtoBuf.ProtoWriter writer) {
        if (obj.GetType() != typeof(global::ProtoSerializableClasses.ProtoLogInfo)) {
            ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::ProtoSerializableClasses.ProtoLogInfo), obj.GetType());
        }
            string str = obj.eventName;
        if (str == null) {
        } else {
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
            ProtoBuf.ProtoWriter.WriteString(str, writer);
        }
            // Fixed32 with WriteSingle stores the float as four little-endian IEEE 754 bytes
            // rather than a varint. For example, 1.5f becomes tag 0x15 (field 2, wire type 5)
            // followed by four bytes.
            float num2 = obj.timeMarker;
        // The comparison treats -0f as equal to 0f, so negative zero is also omitted. NaN compares
        // unequal to zero, so a NaN value is written.
        if (num2 != 0f) {
            ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Fixed32, writer);
            ProtoBuf.ProtoWriter.WriteSingle(num2, writer);
        } else {
        }
        }
    }
