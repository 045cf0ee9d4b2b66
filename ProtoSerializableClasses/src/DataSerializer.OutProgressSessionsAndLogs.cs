/*
 * Encodes and decodes a set of game event and log messages in the protobuf wire format, with one
 * static Write and Read pair per message type inside a partial TypeModel. Each Write first rejects
 * any object whose runtime type is not exactly the declared type, then emits each non-default
 * field with its field number and wire type. Each Read loops over field headers until the message
 * ends, assigns known fields into the instance it is given, and skips unknown ones. Nested log
 * entries travel as length-delimited sub-items handled by the ProtoLogInfo overloads, and decoded
 * entries are appended to any array the target already holds. Read never constructs an instance,
 * so callers must pass an existing object.
 */
using System;
using ProtoBuf;
using ProtoBuf.Meta;
using ProtoSerializableClasses;

public sealed partial class DataSerializer : TypeModel {

	/// <summary>
	/// Writes the three Int32 fields as varints under field numbers 1 to 3, in ascending order. A
	/// field equal to 0 is left out entirely, so a reader sees it as absent and keeps whatever
	/// value its target already has.
	/// </summary>
	private static void Write(ProtoSerializableClasses.OutProtoExperienceValueChanged obj, ProtoWriter dest) {

		// The comparison is exact, so a subclass instance is rejected instead of being written
		// with only the fields this method knows about.
		if (obj.GetType() != typeof(ProtoSerializableClasses.OutProtoExperienceValueChanged)) {

			TypeModel.ThrowUnexpectedSubtype(typeof(ProtoSerializableClasses.OutProtoExperienceValueChanged), obj.GetType());

		}

		Int32 personId = obj.personId;

		// Zero is the default and is omitted. A negative id such as -1 is still written, and as a
		// varint int32 it takes ten bytes because the sign is extended to 64 bits.
		if (personId != 0) {

			ProtoWriter.WriteFieldHeader(1, WireType.Variant, dest);

			ProtoWriter.WriteInt32(personId, dest);

		}

		Int32 currentValue = obj.currentValue;

		if (currentValue != 0) {

			ProtoWriter.WriteFieldHeader(2, WireType.Variant, dest);

			ProtoWriter.WriteInt32(currentValue, dest);

		}

		Int32 needValue = obj.needValue;

		// If currentValue is 5 and needValue is 0, only fields 1 and 2 reach the stream, and a
		// reader's target keeps its old needValue.
		if (needValue != 0) {

			ProtoWriter.WriteFieldHeader(3, WireType.Variant, dest);

			ProtoWriter.WriteInt32(needValue, dest);

		}

	}
	/// <summary>
	/// Fills the caller's instance from the current message by reading each header, matching its
	/// field number and assigning the value. ReadFieldHeader yields 0 at the end of the message or
	/// enclosing sub-item, which ends the loop. A field number seen twice keeps the last value, and
	/// fields absent from the stream leave the instance untouched.
	/// </summary>
	private static ProtoSerializableClasses.OutProtoExperienceValueChanged Read(ProtoSerializableClasses.OutProtoExperienceValueChanged obj, ProtoReader source) {

		Int32 fieldNumber;

		while ((fieldNumber = source.ReadFieldHeader()) > 0) {

			if (fieldNumber == 1) {

				// No instance is ever constructed here, so a null target raises the cannot-create
				// error on the first recognised field instead of being filled.
				if (obj == null) {

					TypeModel.ThrowCannotCreateInstance(typeof(ProtoSerializableClasses.OutProtoExperienceValueChanged));

					obj = null;

				}

				// ReadInt32 consumes the varint that matches the Variant wire type used by the
				// Write overload above.
				Int32 personIdActionParameter = source.ReadInt32();

				obj.personId = personIdActionParameter;

				continue;

			}

			if (fieldNumber == 2) {

				if (obj == null) {

					TypeModel.ThrowCannotCreateInstance(typeof(ProtoSerializableClasses.OutProtoExperienceValueChanged));

					obj = null;

				}

				Int32 currentValueActionParameter = source.ReadInt32();

				obj.currentValue = currentValueActionParameter;

				continue;

			}

			if (fieldNumber == 3) {

				if (obj == null) {

					TypeModel.ThrowCannotCreateInstance(typeof(ProtoSerializableClasses.OutProtoExperienceValueChanged));

					obj = null;

				}

				Int32 needValueActionParameter = source.ReadInt32();

				obj.needValue = needValueActionParameter;

				continue;

			}

			// Any other field number, such as a field 4, is skipped whole so the reader stays
			// aligned with the next header. The null check runs first, so even an unknown field
			// fails on a null target.
			if (obj == null) {

				TypeModel.ThrowCannotCreateInstance(typeof(ProtoSerializableClasses.OutProtoExperienceValueChanged));

				obj = null;

			}

			source.SkipField();

		}

		// Reached after the last header. Because the loop body never runs for an empty message,
		// this check is what makes an empty message fail on a null target as well.
		if (obj == null) {

			TypeModel.ThrowCannotCreateInstance(typeof(ProtoSerializableClasses.OutProtoExperienceValueChanged));

			obj = null;

		}

		return obj;

	}
	/// <summary>
	/// Same scheme as the experience message but with only personId as field 1 and currentValue as
	/// field 2.
	/// </summary>
	private static void Write(ProtoSerializableClasses.OutProtoLevelValueChanged obj, ProtoWriter dest) {

		if (obj.GetType() != typeof(ProtoSerializableClasses.OutProtoLevelValueChanged)) {

			TypeModel.ThrowUnexpectedSubtype(typeof(ProtoSerializableClasses.OutProtoLevelValueChanged), obj.GetType());

		}

		Int32 personId = obj.personId;

		if (personId != 0) {

			ProtoWriter.WriteFieldHeader(1, WireType.Variant, dest);

			ProtoWriter.WriteInt32(personId, dest);

		}

		Int32 currentValue = obj.currentValue;

		if (currentValue != 0) {

			ProtoWriter.WriteFieldHeader(2, WireType.Variant, dest);

			ProtoWriter.WriteInt32(currentValue, dest);

		}

	}
	/// <summary>
	/// Reads fields 1 and 2 of the level message. A field 3 in the stream, as the experience
	/// message would carry, falls through to SkipField and is ignored.
	/// </summary>
	private static ProtoSerializableClasses.OutProtoLevelValueChanged Read(ProtoSerializableClasses.OutProtoLevelValueChanged obj, ProtoReader source) {

		Int32 fieldNumber;

		while ((fieldNumber = source.ReadFieldHeader()) > 0) {

			if (fieldNumber == 1) {

				if (obj == null) {

					TypeModel.ThrowCannotCreateInstance(typeof(ProtoSerializableClasses.OutProtoLevelValueChanged));

					obj = null;

				}

				Int32 personIdActionParameter = source.ReadInt32();

				obj.personId = personIdActionParameter;

				continue;

			}

			if (fieldNumber == 2) {

				if (obj == null) {

					TypeModel.ThrowCannotCreateInstance(typeof(ProtoSerializableClasses.OutProtoLevelValueChanged));

					obj = null;

				}

				Int32 currentValueActionParameter = source.ReadInt32();

				obj.currentValue = currentValueActionParameter;

				continue;

			}

			if (obj == null) {

				TypeModel.ThrowCannotCreateInstance(typeof(ProtoSerializableClasses.OutProtoLevelValueChanged));

				obj = null;

			}

			source.SkipField();

		}

		if (obj == null) {

			TypeModel.ThrowCannotCreateInstance(typeof(ProtoSerializableClasses.OutProtoLevelValueChanged));

			obj = null;

		}

		return obj;

	}
	/// <summary>
	/// Writes the float timeMarker as field 1 and each log entry as its own field 2 record, so the
	/// array becomes a repeated field with one header per element.
	/// </summary>
	private static void Write(ProtoSerializableClasses.OutProtoBaseHasBeenDestroyed obj, ProtoWriter dest) {

		if (obj.GetType() != typeof(ProtoSerializableClasses.OutProtoBaseHasBeenDestroyed)) {

			TypeModel.ThrowUnexpectedSubtype(typeof(ProtoSerializableClasses.OutProtoBaseHasBeenDestroyed), obj.GetType());

		}

		Single timeMarker = obj.timeMarker;

		// The float is compared with 0, so both 0 and -0 are omitted, while NaN compares unequal
		// and is written. Fixed32 always spends four bytes on the value.
		if (timeMarker != 0) {

			ProtoWriter.WriteFieldHeader(1, WireType.Fixed32, dest);

			ProtoWriter.WriteSingle(timeMarker, dest);

		}

		ProtoSerializableClasses.ProtoLogInfo[] logDump = obj.logDump;

		// A null array writes nothing, and so does an empty one. The reader cannot tell them apart
		// and leaves its existing array as it was.
		if (logDump != null) {

			ProtoSerializableClasses.ProtoLogInfo[] values = logDump;

			foreach (ProtoSerializableClasses.ProtoLogInfo currentValue in values) {

				// Null elements are dropped, so an array of three with one null reads back as two
				// entries, and the positions of later entries shift down by one.
				if (currentValue == null) {

					continue;

				}

				ProtoWriter.WriteFieldHeader(2, WireType.String, dest);

				// StartSubItem and EndSubItem must bracket the nested write so the entry is
				// length-prefixed under WireType.String. The token from the start call has to
				// reach the matching end call.
				SubItemToken subItemToken = ProtoWriter.StartSubItem(currentValue, dest);

				// Overload resolution picks the ProtoLogInfo Write, which encodes the entry's own
				// fields inside the sub-item.
				Write(currentValue, dest);

				ProtoWriter.EndSubItem(subItemToken, dest);

			}

		}

	}
	/// <summary>
	/// Reads the timeMarker and merges log entries into the target's existing logDump array instead
	/// of replacing its contents.
	/// </summary>
	private static ProtoSerializableClasses.OutProtoBaseHasBeenDestroyed Read(ProtoSerializableClasses.OutProtoBaseHasBeenDestroyed obj, ProtoReader source) {

		Int32 fieldNumber;

		while ((fieldNumber = source.ReadFieldHeader()) > 0) {

			if (fieldNumber == 1) {

				if (obj == null) {

					TypeModel.ThrowCannotCreateInstance(typeof(ProtoSerializableClasses.OutProtoBaseHasBeenDestroyed));

					obj = null;

				}

				// ReadSingle takes the four Fixed32 bytes written by the matching Write.
				Single timeMarkerActionParameter = source.ReadSingle();

				obj.timeMarker = timeMarkerActionParameter;

				continue;

			}

			if (fieldNumber == 2) {

				if (obj == null) {

					TypeModel.ThrowCannotCreateInstance(typeof(ProtoSerializableClasses.OutProtoBaseHasBeenDestroyed));

					obj = null;

				}

				// The current array is captured before decoding so that new entries can be
				// appended after it.
				ProtoSerializableClasses.ProtoLogInfo[] existingLogDump = obj.logDump;

				ProtoSerializableClasses.ProtoLogInfo[] value;

				System.Collections.Generic.List<ProtoSerializableClasses.ProtoLogInfo> newLogDumpItems = new System.Collections.Generic.List<ProtoSerializableClasses.ProtoLogInfo>();

				// Remembered so the loop below keeps consuming entries only while the next header
				// carries this same field number.
				Int32 repeatedFieldNumber = source.FieldNumber;

				// Each pass opens the length-delimited sub-item, decodes one entry, and closes the
				// sub-item so the reader resumes exactly after that entry's bytes.
				do {
					System.Collections.Generic.List<global::ProtoSerializableClasses.ProtoLogInfo> decodedItems;

					global::ProtoSerializableClasses.ProtoLogInfo decodedItem;

					decodedItems = newLogDumpItems;

					ProtoBuf.SubItemToken itemToken = ProtoReader.StartSubItem(source);

					// The ProtoLogInfo Read overload is given null, so that overload decides how
					// the entry instance is obtained.
					decodedItem = Read((global::ProtoSerializableClasses.ProtoLogInfo)null, source);

					ProtoReader.EndSubItem(itemToken, source);

					decodedItems.Add(decodedItem);

				} while (source.TryReadFieldHeader(repeatedFieldNumber));

				// For example, a target holding 2 entries and a run of 3 decoded ones gives an
				// array of 5, with the old entries at indexes 0 and 1 and the new ones at 2 to 4.
				ProtoSerializableClasses.ProtoLogInfo[] previousLogDump = existingLogDump;

				Int32 existingCount;

				if (previousLogDump == null) {

					existingCount = 0;

				} else {

					existingCount = previousLogDump.Length;

				}

				// A fresh array is allocated each time, so the previous array object is not
				// modified and is simply replaced on the target.
				value = new ProtoSerializableClasses.ProtoLogInfo[existingCount + newLogDumpItems.Count];

				if (existingCount != 0) {

					existingLogDump.CopyTo(value, 0);

				}

				// When field 2 runs are split by another field, as in the order 2, 2, 1, 2, this
				// block runs twice and the second run is appended after the first.
				newLogDumpItems.CopyTo(value, existingCount);

				if (value != null) {

					obj.logDump = value;

				}

				continue;

			}

			if (obj == null) {

				TypeModel.ThrowCannotCreateInstance(typeof(ProtoSerializableClasses.OutProtoBaseHasBeenDestroyed));

				obj = null;

			}

			// Unknown fields are skipped by their wire type so any later logDump run is still
			// found.
			source.SkipField();

		}

		if (obj == null) {

			TypeModel.ThrowCannotCreateInstance(typeof(ProtoSerializableClasses.OutProtoBaseHasBeenDestroyed));

			obj = null;

		}

		return obj;

	}
	/// <summary>
	/// Only timeMarker is carried, so a zero value produces an empty message body.
	/// </summary>
	private static void Write(ProtoSerializableClasses.OutProtoGameSessionLeave obj, ProtoWriter dest) {

		if (obj.GetType() != typeof(ProtoSerializableClasses.OutProtoGameSessionLeave)) {

			TypeModel.ThrowUnexpectedSubtype(typeof(ProtoSerializableClasses.OutProtoGameSessionLeave), obj.GetType());

		}

		Single timeMarker = obj.timeMarker;

		if (timeMarker != 0) {

			ProtoWriter.WriteFieldHeader(1, WireType.Fixed32, dest);

			ProtoWriter.WriteSingle(timeMarker, dest);

		}

	}
	/// <summary>
	/// Reads field 1 as a float and skips every other field.
	/// </summary>
	private static ProtoSerializableClasses.OutProtoGameSessionLeave Read(ProtoSerializableClasses.OutProtoGameSessionLeave obj, ProtoReader source) {

		Int32 fieldNumber;

		while ((fieldNumber = source.ReadFieldHeader()) > 0) {

			if (fieldNumber == 1) {

				if (obj == null) {

					TypeModel.ThrowCannotCreateInstance(typeof(ProtoSerializableClasses.OutProtoGameSessionLeave));

					obj = null;

				}

				Single timeMarkerActionParameter = source.ReadSingle();

				obj.timeMarker = timeMarkerActionParameter;

				continue;

			}

			if (obj == null) {

				TypeModel.ThrowCannotCreateInstance(typeof(ProtoSerializableClasses.OutProtoGameSessionLeave));

				obj = null;

			}

			source.SkipField();

		}

		if (obj == null) {

			TypeModel.ThrowCannotCreateInstance(typeof(ProtoSerializableClasses.OutProtoGameSessionLeave));

			obj = null;

		}

		return obj;

	}
	/// <summary>
	/// Same single-float layout as the leave message. The bytes are identical for equal timeMarker
	/// values, so the two are told apart only by the type the caller picks to decode them.
	/// </summary>
	private static void Write(ProtoSerializableClasses.OutProtoLogStartGameSession obj, ProtoWriter dest) {

		if (obj.GetType() != typeof(ProtoSerializableClasses.OutProtoLogStartGameSession)) {

			TypeModel.ThrowUnexpectedSubtype(typeof(ProtoSerializableClasses.OutProtoLogStartGameSession), obj.GetType());

		}

		Single timeMarker = obj.timeMarker;

		if (timeMarker != 0) {

			ProtoWriter.WriteFieldHeader(1, WireType.Fixed32, dest);

			ProtoWriter.WriteSingle(timeMarker, dest);

		}

	}
	/// <summary>
	/// Accepts the same bytes the leave reader does and fills timeMarker alone.
	/// </summary>
	private static ProtoSerializableClasses.OutProtoLogStartGameSession Read(ProtoSerializableClasses.OutProtoLogStartGameSession obj, ProtoReader source) {

		Int32 fieldNumber;

		while ((fieldNumber = source.ReadFieldHeader()) > 0) {

			if (fieldNumber == 1) {

				if (obj == null) {

					TypeModel.ThrowCannotCreateInstance(typeof(ProtoSerializableClasses.OutProtoLogStartGameSession));

					obj = null;

				}

				Single timeMarkerActionParameter = source.ReadSingle();

				obj.timeMarker = timeMarkerActionParameter;

				continue;

			}

			if (obj == null) {

				TypeModel.ThrowCannotCreateInstance(typeof(ProtoSerializableClasses.OutProtoLogStartGameSession));

				obj = null;

			}

			source.SkipField();

		}

		if (obj == null) {

			TypeModel.ThrowCannotCreateInstance(typeof(ProtoSerializableClasses.OutProtoLogStartGameSession));

			obj = null;

		}

		return obj;

	}
	/// <summary>
	/// Same layout as the destroyed-base message: float field 1 plus repeated length-delimited log
	/// entries under field 2.
	/// </summary>
	private static void Write(ProtoSerializableClasses.OutProtoGameSessionComplete obj, ProtoWriter dest) {

		if (obj.GetType() != typeof(ProtoSerializableClasses.OutProtoGameSessionComplete)) {

			TypeModel.ThrowUnexpectedSubtype(typeof(ProtoSerializableClasses.OutProtoGameSessionComplete), obj.GetType());

		}

		Single timeMarker = obj.timeMarker;

		if (timeMarker != 0) {

			ProtoWriter.WriteFieldHeader(1, WireType.Fixed32, dest);

			ProtoWriter.WriteSingle(timeMarker, dest);

		}

		ProtoSerializableClasses.ProtoLogInfo[] logDump = obj.logDump;

		if (logDump != null) {

			ProtoSerializableClasses.ProtoLogInfo[] values = logDump;

			foreach (ProtoSerializableClasses.ProtoLogInfo currentValue in values) {

				if (currentValue == null) {

					continue;

				}

				ProtoWriter.WriteFieldHeader(2, WireType.String, dest);

				SubItemToken subItemToken = ProtoWriter.StartSubItem(currentValue, dest);

				Write(currentValue, dest);

				ProtoWriter.EndSubItem(subItemToken, dest);

			}

		}

	}
	/// <summary>
	/// Uses the same merging read as the destroyed-base message, so decoding into an instance that
	/// already has logDump entries appends to them instead of resetting them.
	/// </summary>
	private static ProtoSerializableClasses.OutProtoGameSessionComplete Read(ProtoSerializableClasses.OutProtoGameSessionComplete obj, ProtoReader source) {

		Int32 fieldNumber;

		while ((fieldNumber = source.ReadFieldHeader()) > 0) {

			if (fieldNumber == 1) {

				if (obj == null) {

					TypeModel.ThrowCannotCreateInstance(typeof(ProtoSerializableClasses.OutProtoGameSessionComplete));

					obj = null;

				}

				Single timeMarkerActionParameter = source.ReadSingle();

				obj.timeMarker = timeMarkerActionParameter;

				continue;

			}

			if (fieldNumber == 2) {

				if (obj == null) {

					TypeModel.ThrowCannotCreateInstance(typeof(ProtoSerializableClasses.OutProtoGameSessionComplete));

					obj = null;

				}

				ProtoSerializableClasses.ProtoLogInfo[] existingLogDump = obj.logDump;

				ProtoSerializableClasses.ProtoLogInfo[] value;

				System.Collections.Generic.List<ProtoSerializableClasses.ProtoLogInfo> newLogDumpItems = new System.Collections.Generic.List<ProtoSerializableClasses.ProtoLogInfo>();

				// A later header with any other number ends this run and returns control to the
				// outer loop.
				Int32 repeatedFieldNumber = source.FieldNumber;

				do {
					System.Collections.Generic.List<global::ProtoSerializableClasses.ProtoLogInfo> decodedItems;

					global::ProtoSerializableClasses.ProtoLogInfo decodedItem;

					decodedItems = newLogDumpItems;

					ProtoBuf.SubItemToken itemToken = ProtoReader.StartSubItem(source);

					decodedItem = Read((global::ProtoSerializableClasses.ProtoLogInfo)null, source);

					ProtoReader.EndSubItem(itemToken, source);

					decodedItems.Add(decodedItem);

				} while (source.TryReadFieldHeader(repeatedFieldNumber));

				ProtoSerializableClasses.ProtoLogInfo[] previousLogDump = existingLogDump;

				Int32 existingCount;

				if (previousLogDump == null) {

					existingCount = 0;

				} else {

					existingCount = previousLogDump.Length;

				}

				// Sized to the old count plus the new count. With no previous array existingCount
				// is 0, and the copy of old entries is skipped.
				value = new ProtoSerializableClasses.ProtoLogInfo[existingCount + newLogDumpItems.Count];

				if (existingCount != 0) {

					existingLogDump.CopyTo(value, 0);

				}

				newLogDumpItems.CopyTo(value, existingCount);

				if (value != null) {

					obj.logDump = value;

				}

				continue;

			}

			if (obj == null) {

				TypeModel.ThrowCannotCreateInstance(typeof(ProtoSerializableClasses.OutProtoGameSessionComplete));

				obj = null;

			}

			source.SkipField();

		}

		if (obj == null) {

			TypeModel.ThrowCannotCreateInstance(typeof(ProtoSerializableClasses.OutProtoGameSessionComplete));

			obj = null;

		}

		return obj;

	}
	/// <summary>
	/// Writes timeMarker and, when present, the troubleId string as length-delimited UTF-8 under
	/// field 2.
	/// </summary>
	private static void Write(ProtoSerializableClasses.OutProtoActivateTrouble obj, ProtoWriter dest) {

		if (obj.GetType() != typeof(ProtoSerializableClasses.OutProtoActivateTrouble)) {

			TypeModel.ThrowUnexpectedSubtype(typeof(ProtoSerializableClasses.OutProtoActivateTrouble), obj.GetType());

		}

		Single timeMarker = obj.timeMarker;

		if (timeMarker != 0) {

			ProtoWriter.WriteFieldHeader(1, WireType.Fixed32, dest);

			ProtoWriter.WriteSingle(timeMarker, dest);

		}

		// Only null is left out. An empty string is still written as a header with zero length,
		// which the reader turns back into an empty string.
		if (obj.troubleId != null) {

			ProtoWriter.WriteFieldHeader(2, WireType.String, dest);

			ProtoWriter.WriteString(obj.troubleId, dest);

		}

	}
	private static ProtoSerializableClasses.OutProtoActivateTrouble Read(ProtoSerializableClasses.OutProtoActivateTrouble obj, ProtoReader source) {

		Int32 fieldNumber;

		while ((fieldNumber = source.ReadFieldHeader()) > 0) {

			if (fieldNumber == 1) {

				if (obj == null) {

					TypeModel.ThrowCannotCreateInstance(typeof(ProtoSerializableClasses.OutProtoActivateTrouble));

					obj = null;

				}

				Single timeMarkerActionParameter = source.ReadSingle();

				obj.timeMarker = timeMarkerActionParameter;

				continue;

			}

			if (fieldNumber == 2) {

				if (obj == null) {

					TypeModel.ThrowCannotCreateInstance(typeof(ProtoSerializableClasses.OutProtoActivateTrouble));

					obj = null;

				}

				// The length-prefixed bytes are decoded into a new string.
				String troubleIdActionParameter = source.ReadString();

				// The null check means the target's current troubleId is replaced only by a
				// non-null string.
				if (troubleIdActionParameter != null) {

					obj.troubleId = troubleIdActionParameter;

				}

				continue;

			}

			if (obj == null) {

				TypeModel.ThrowCannotCreateInstance(typeof(ProtoSerializableClasses.OutProtoActivateTrouble));

				obj = null;

			}

			source.SkipField();

		}

		if (obj == null) {

			TypeModel.ThrowCannotCreateInstance(typeof(ProtoSerializableClasses.OutProtoActivateTrouble));

			obj = null;

		}

		return obj;

	}
	/// <summary>
	/// Writes the float timeMarker as field 1, then waveId as field 2 and enemyCount as field 3 as
	/// varints, each omitted when zero.
	/// </summary>
	private static void Write(ProtoSerializableClasses.OutProtoLogStartEnemyWave obj, ProtoWriter dest) {

		if (obj.GetType() != typeof(ProtoSerializableClasses.OutProtoLogStartEnemyWave)) {

			TypeModel.ThrowUnexpectedSubtype(typeof(ProtoSerializableClasses.OutProtoLogStartEnemyWave), obj.GetType());

		}

		Single timeMarker = obj.timeMarker;

		if (timeMarker != 0) {

			ProtoWriter.WriteFieldHeader(1, WireType.Fixed32, dest);

			ProtoWriter.WriteSingle(timeMarker, dest);

		}

		Int32 waveId = obj.waveId;

		if (waveId != 0) {

			ProtoWriter.WriteFieldHeader(2, WireType.Variant, dest);

			ProtoWriter.WriteInt32(waveId, dest);

		}

		Int32 enemyCount = obj.enemyCount;

		if (enemyCount != 0) {

			ProtoWriter.WriteFieldHeader(3, WireType.Variant, dest);

			ProtoWriter.WriteInt32(enemyCount, dest);

		}

	}
	/// <summary>
	/// A wave with waveId 0 and enemyCount 0 arrives as timeMarker only, and both counts stay at
	/// whatever the target held.
	/// </summary>
	private static ProtoSerializableClasses.OutProtoLogStartEnemyWave Read(ProtoSerializableClasses.OutProtoLogStartEnemyWave obj, ProtoReader source) {

		Int32 fieldNumber;

		while ((fieldNumber = source.ReadFieldHeader()) > 0) {

			if (fieldNumber == 1) {

				if (obj == null) {

					TypeModel.ThrowCannotCreateInstance(typeof(ProtoSerializableClasses.OutProtoLogStartEnemyWave));

					obj = null;

				}

				Single timeMarkerActionParameter = source.ReadSingle();

				obj.timeMarker = timeMarkerActionParameter;

				continue;

			}

			if (fieldNumber == 2) {

				if (obj == null) {

					TypeModel.ThrowCannotCreateInstance(typeof(ProtoSerializableClasses.OutProtoLogStartEnemyWave));

					obj = null;

				}

				Int32 waveIdActionParameter = source.ReadInt32();

				obj.waveId = waveIdActionParameter;

				continue;

			}

			if (fieldNumber == 3) {

				if (obj == null) {

					TypeModel.ThrowCannotCreateInstance(typeof(ProtoSerializableClasses.OutProtoLogStartEnemyWave));

					obj = null;

				}

				Int32 enemyCountActionParameter = source.ReadInt32();

				obj.enemyCount = enemyCountActionParameter;

				continue;

			}

			if (obj == null) {

				TypeModel.ThrowCannotCreateInstance(typeof(ProtoSerializableClasses.OutProtoLogStartEnemyWave));

				obj = null;

			}

			source.SkipField();

		}

		if (obj == null) {

			TypeModel.ThrowCannotCreateInstance(typeof(ProtoSerializableClasses.OutProtoLogStartEnemyWave));

			obj = null;

		}

		return obj;

	}
	/// <summary>
	/// Carries timeMarker and waveId only, with the same byte layout as the spawn and kill-enemy
	/// messages below.
	/// </summary>
	private static void Write(ProtoSerializableClasses.OutProtoLogEndEnemyWave obj, ProtoWriter dest) {

		if (obj.GetType() != typeof(ProtoSerializableClasses.OutProtoLogEndEnemyWave)) {

			TypeModel.ThrowUnexpectedSubtype(typeof(ProtoSerializableClasses.OutProtoLogEndEnemyWave), obj.GetType());

		}

		Single timeMarker = obj.timeMarker;

		if (timeMarker != 0) {

			ProtoWriter.WriteFieldHeader(1, WireType.Fixed32, dest);

			ProtoWriter.WriteSingle(timeMarker, dest);

		}

		Int32 waveId = obj.waveId;

		if (waveId != 0) {

			ProtoWriter.WriteFieldHeader(2, WireType.Variant, dest);

			ProtoWriter.WriteInt32(waveId, dest);

		}

	}
	/// <summary>
	/// Reads float field 1 and varint field 2. A field 3 sent by the start-wave writer would be
	/// skipped here.
	/// </summary>
	private static ProtoSerializableClasses.OutProtoLogEndEnemyWave Read(ProtoSerializableClasses.OutProtoLogEndEnemyWave obj, ProtoReader source) {

		Int32 fieldNumber;

		while ((fieldNumber = source.ReadFieldHeader()) > 0) {

			if (fieldNumber == 1) {

				if (obj == null) {

					TypeModel.ThrowCannotCreateInstance(typeof(ProtoSerializableClasses.OutProtoLogEndEnemyWave));

					obj = null;

				}

				Single timeMarkerActionParameter = source.ReadSingle();

				obj.timeMarker = timeMarkerActionParameter;

				continue;

			}

			if (fieldNumber == 2) {

				if (obj == null) {

					TypeModel.ThrowCannotCreateInstance(typeof(ProtoSerializableClasses.OutProtoLogEndEnemyWave));

					obj = null;

				}

				Int32 waveIdActionParameter = source.ReadInt32();

				obj.waveId = waveIdActionParameter;

				continue;

			}

			if (obj == null) {

				TypeModel.ThrowCannotCreateInstance(typeof(ProtoSerializableClasses.OutProtoLogEndEnemyWave));

				obj = null;

			}

			source.SkipField();

		}

		if (obj == null) {

			TypeModel.ThrowCannotCreateInstance(typeof(ProtoSerializableClasses.OutProtoLogEndEnemyWave));

			obj = null;

		}

		return obj;

	}
	/// <summary>
	/// Carries the same two fields as the end-wave message under the same numbers.
	/// </summary>
	private static void Write(ProtoSerializableClasses.OutProtoLogSpawnEnemy obj, ProtoWriter dest) {

		if (obj.GetType() != typeof(ProtoSerializableClasses.OutProtoLogSpawnEnemy)) {

			TypeModel.ThrowUnexpectedSubtype(typeof(ProtoSerializableClasses.OutProtoLogSpawnEnemy), obj.GetType());

		}

		Single timeMarker = obj.timeMarker;

		if (timeMarker != 0) {

			ProtoWriter.WriteFieldHeader(1, WireType.Fixed32, dest);

			ProtoWriter.WriteSingle(timeMarker, dest);

		}

		Int32 waveId = obj.waveId;

		if (waveId != 0) {

			ProtoWriter.WriteFieldHeader(2, WireType.Variant, dest);

			ProtoWriter.WriteInt32(waveId, dest);

		}

	}
	/// <summary>
	/// Fills timeMarker and waveId, and leaves every other member of the target unchanged.
	/// </summary>
	private static ProtoSerializableClasses.OutProtoLogSpawnEnemy Read(ProtoSerializableClasses.OutProtoLogSpawnEnemy obj, ProtoReader source) {

		Int32 fieldNumber;

		while ((fieldNumber = source.ReadFieldHeader()) > 0) {

			if (fieldNumber == 1) {

				if (obj == null) {

					TypeModel.ThrowCannotCreateInstance(typeof(ProtoSerializableClasses.OutProtoLogSpawnEnemy));

					obj = null;

				}

				Single timeMarkerActionParameter = source.ReadSingle();

				obj.timeMarker = timeMarkerActionParameter;

				continue;

			}

			if (fieldNumber == 2) {

				if (obj == null) {

					TypeModel.ThrowCannotCreateInstance(typeof(ProtoSerializableClasses.OutProtoLogSpawnEnemy));

					obj = null;

				}

				Int32 waveIdActionParameter = source.ReadInt32();

				obj.waveId = waveIdActionParameter;

				continue;

			}

			if (obj == null) {

				TypeModel.ThrowCannotCreateInstance(typeof(ProtoSerializableClasses.OutProtoLogSpawnEnemy));

				obj = null;

			}

			source.SkipField();

		}

		if (obj == null) {

			TypeModel.ThrowCannotCreateInstance(typeof(ProtoSerializableClasses.OutProtoLogSpawnEnemy));

			obj = null;

		}

		return obj;

	}
	/// <summary>
	/// Same two-field layout as the spawn message.
	/// </summary>
	private static void Write(ProtoSerializableClasses.OutProtoLogKillEnemy obj, ProtoWriter dest) {

		if (obj.GetType() != typeof(ProtoSerializableClasses.OutProtoLogKillEnemy)) {

			TypeModel.ThrowUnexpectedSubtype(typeof(ProtoSerializableClasses.OutProtoLogKillEnemy), obj.GetType());

		}

		Single timeMarker = obj.timeMarker;

		if (timeMarker != 0) {

			ProtoWriter.WriteFieldHeader(1, WireType.Fixed32, dest);

			ProtoWriter.WriteSingle(timeMarker, dest);

		}

		Int32 waveId = obj.waveId;

		if (waveId != 0) {

			ProtoWriter.WriteFieldHeader(2, WireType.Variant, dest);

			ProtoWriter.WriteInt32(waveId, dest);

		}

	}
	/// <summary>
	/// Reads fields 1 and 2 of the kill-enemy message and skips the rest.
	/// </summary>
	private static ProtoSerializableClasses.OutProtoLogKillEnemy Read(ProtoSerializableClasses.OutProtoLogKillEnemy obj, ProtoReader source) {

		Int32 fieldNumber;

		while ((fieldNumber = source.ReadFieldHeader()) > 0) {

			if (fieldNumber == 1) {

				if (obj == null) {

					TypeModel.ThrowCannotCreateInstance(typeof(ProtoSerializableClasses.OutProtoLogKillEnemy));

					obj = null;

				}

				Single timeMarkerActionParameter = source.ReadSingle();

				obj.timeMarker = timeMarkerActionParameter;

				continue;

			}

			if (fieldNumber == 2) {

				if (obj == null) {

					TypeModel.ThrowCannotCreateInstance(typeof(ProtoSerializableClasses.OutProtoLogKillEnemy));

					obj = null;

				}

				Int32 waveIdActionParameter = source.ReadInt32();

				obj.waveId = waveIdActionParameter;

				continue;

			}

			if (obj == null) {

				TypeModel.ThrowCannotCreateInstance(typeof(ProtoSerializableClasses.OutProtoLogKillEnemy));

				obj = null;

			}

			source.SkipField();

		}

		if (obj == null) {

			TypeModel.ThrowCannotCreateInstance(typeof(ProtoSerializableClasses.OutProtoLogKillEnemy));

			obj = null;

		}

		return obj;

	}
	/// <summary>
	/// Carries timeMarker alone, with the same layout as the session start and leave messages.
	/// </summary>
	private static void Write(ProtoSerializableClasses.OutProtoLogKillHero obj, ProtoWriter dest) {

		if (obj.GetType() != typeof(ProtoSerializableClasses.OutProtoLogKillHero)) {

			TypeModel.ThrowUnexpectedSubtype(typeof(ProtoSerializableClasses.OutProtoLogKillHero), obj.GetType());

		}

		Single timeMarker = obj.timeMarker;

		if (timeMarker != 0) {

			ProtoWriter.WriteFieldHeader(1, WireType.Fixed32, dest);

			ProtoWriter.WriteSingle(timeMarker, dest);

		}

	}
	/// <summary>
	/// Reads only the float field 1 and skips any other field number.
	/// </summary>
	private static ProtoSerializableClasses.OutProtoLogKillHero Read(ProtoSerializableClasses.OutProtoLogKillHero obj, ProtoReader source) {

		Int32 fieldNumber;

		while ((fieldNumber = source.ReadFieldHeader()) > 0) {

			if (fieldNumber == 1) {

				if (obj == null) {

					TypeModel.ThrowCannotCreateInstance(typeof(ProtoSerializableClasses.OutProtoLogKillHero));

					obj = null;

				}

				Single timeMarkerActionParameter = source.ReadSingle();

				obj.timeMarker = timeMarkerActionParameter;

				continue;

			}

			if (obj == null) {

				TypeModel.ThrowCannotCreateInstance(typeof(ProtoSerializableClasses.OutProtoLogKillHero));

				obj = null;

			}

			source.SkipField();

		}

		if (obj == null) {

			TypeModel.ThrowCannotCreateInstance(typeof(ProtoSerializableClasses.OutProtoLogKillHero));

			obj = null;

		}

		return obj;

	}
	/// <summary>
	/// Writes the message text as length-delimited field 1, omitting it when null, after the same
	/// exact-type check the other writers use.
	/// </summary>
	private static void Write(ProtoSerializableClasses.InProtoAuthenticationError obj, ProtoWriter dest) {

		if (obj.GetType() != typeof(ProtoSerializableClasses.InProtoAuthenticationError)) {

			TypeModel.ThrowUnexpectedSubtype(typeof(ProtoSerializableClasses.InProtoAuthenticationError), obj.GetType());

		}

		if (obj.message != null) {

			ProtoWriter.WriteFieldHeader(1, WireType.String, dest);

			ProtoWriter.WriteString(obj.message, dest);

		}

	}
}
