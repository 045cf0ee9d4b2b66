/*
 * Keeps a key/value store in memory as a ProtoValuesRoot mapping string keys to serialized byte
 * arrays, and persists it through ProtoLoader to "<name>.data" under
 * Application.persistentDataPath. Typed setters wrap a value in the matching Proto*Value class,
 * serialize it and store the bytes; typed getters deserialize the bytes back into that wrapper. A
 * rootChanged flag marks unsaved edits, and only Flush and FlushAndCloneTo write the file, so
 * edits are not on disk until one of them runs. Getters that take a default also write that
 * default into the store when the key is missing, so a read can mark the store changed.
 */
using UnityEngine;
using System;
using System.IO;

public class ProtoStorageData : IStorageData 
{
	/// <summary>
	/// The in-memory store every accessor reads and writes; the file gets its contents only on a
	/// flush.
	/// </summary>
	ProtoSerializableClasses.ProtoValuesRoot root;
	/// <summary>
	/// True while the root holds edits not yet written; stores not loaded from a file start true,
	/// so their first Flush creates the file.
	/// </summary>
	bool rootChanged;

	/// <summary>
	/// Bare name without directory or extension; both path builders add the persistentDataPath
	/// prefix and ".data".
	/// </summary>
	string currentFileName;

	private string CurrentFullFileName
	{
		get
		{
			return Application.persistentDataPath + "/" + currentFileName + ".data";
		}
	}
	
	public ProtoStorageData() : this("Storage", null) { }

	public ProtoStorageData(string fileName) : this(fileName, null) { }

	/// <summary>
	/// An existing file always wins: its contents are loaded, storageSource is ignored and
	/// rootChanged stays false. Otherwise the root is built from storageSource through the
	/// ProtoValuesRoot copy constructor, or starts empty, and is marked changed.
	/// </summary>
	public ProtoStorageData(string fileName, ProtoStorageData storageSource)
	{
		this.currentFileName = fileName;

		if(ProtoStorageData.HasFile(this.currentFileName))
		{
			this.root = ProtoLoader.LoadObjectFromPath<ProtoSerializableClasses.ProtoValuesRoot>(CurrentFullFileName);
			return;
		}
		
		if(storageSource != null)
		{
			this.root = new ProtoSerializableClasses.ProtoValuesRoot(storageSource.root);
		}
		else
		{
			this.root = new ProtoSerializableClasses.ProtoValuesRoot();
		}
		
		this.rootChanged = true;
	}
	
	/// <summary>
	/// Builds the same path as CurrentFullFileName, so the static check and an instance agree on
	/// where a named store lives.
	/// </summary>
	public static bool HasFile(string fileName)
	{
		return File.Exists(Application.persistentDataPath + "/" + fileName + ".data");
	}

	/// <summary>
	/// string.Equals with a string argument compares ordinally and case-sensitively, so "storage"
	/// does not match "Storage".
	/// </summary>
	public bool IsCurrentFileNameEqual(string fileName)
	{
		return this.currentFileName.Equals(fileName);
	}
	
	/// <summary>
	/// Only the file is removed; the in-memory root and rootChanged stay as they are, so a later
	/// Flush writes the file again only if there are unsaved edits.
	/// </summary>
	public void DestroyFile()
	{
		File.Delete(CurrentFullFileName);
	}

	public void Flush()
	{
		// The write is skipped when nothing changed since the last load or flush; clearing the
		// flag afterwards makes repeated calls write nothing.
		if(this.rootChanged)
		{
			ProtoLoader.SaveObjectToPath(Application.persistentDataPath + "/", this.currentFileName + ".data", this.root);
		}
		
		this.rootChanged = false;
	}
	
	/// <summary>
	/// Always writes the current file, changed or not, then points this instance at
	/// destinationFileName and writes the same root there.
	/// </summary>
	public void FlushAndCloneTo(string destinationFileName)
	{
		// This is for save source file (current file)
		ProtoLoader.SaveObjectToPath(Application.persistentDataPath + "/", this.currentFileName + ".data", this.root);
		
		// Remove cloned destination file first
		this.currentFileName = destinationFileName;
		
		if(ProtoStorageData.HasFile(this.currentFileName))
			File.Delete(CurrentFullFileName);
		
		// From here on, Flush and DestroyFile act on the destination file, not the source.
		ProtoLoader.SaveObjectToPath(Application.persistentDataPath + "/", this.currentFileName + ".data", this.root);
		this.rootChanged = false;
	}

	public bool HasKey(string key)
	{
		return this.root.HasKey(key);
	}
	
	public void SetBytes(string key, Byte[] value)
	{
		root[key] = value;
		this.rootChanged = true;
	}

	/// <summary>
	/// Returns false and stores nothing when ProtoLoader does not support T; the typed setters
	/// below ignore this result.
	/// </summary>
	public bool SetObject<T>(string key, T value)
	{
		if(false == ProtoLoader.IsSupport(typeof(T)))
			return false;

		this.SetBytes(key, ProtoLoader.Serialize(value));
		return true;
	}

	public void SetString(string key, String value)
	{
		this.SetObject(key, new ProtoSerializableClasses.ProtoStringValue(value));
	}

	/// <summary>
	/// For example SetInt("coins", 5) stores the serialized ProtoIntValue(5), and GetInt("coins")
	/// deserializes it back to 5.
	/// </summary>
	public void SetInt(string key, Int32 value)
	{
		this.SetObject(key, new ProtoSerializableClasses.ProtoIntValue(value));
	}

	public void SetLong(string key, Int64 value)
	{
		this.SetObject(key, new ProtoSerializableClasses.ProtoLongValue(value));
	}

	public void SetFloat(string key, Single value)
	{
		this.SetObject(key, new ProtoSerializableClasses.ProtoFloatValue(value));
	}

	public void SetDouble(string key, Double value)
	{
		this.SetObject(key, new ProtoSerializableClasses.ProtoDoubleValue(value));
	}

	public void SetBool(string key, Boolean value)
	{
		this.SetObject(key, new ProtoSerializableClasses.ProtoBoolValue(value));
	}

	public void SetVector2(string key, Vector2 value)
	{
		this.SetObject(key, new ProtoSerializableClasses.ProtoVector2Value(value));
	}

	public void SetVector3(string key, Vector3 value)
	{
		this.SetObject(key, new ProtoSerializableClasses.ProtoVector3Value(value));
	}

	public void SetVector4(string key, Vector4 value)
	{
		this.SetObject(key, new ProtoSerializableClasses.ProtoVector4Value(value));
	}

	public void SetQuaternion(string key, Quaternion value)
	{
		this.SetObject(key, new ProtoSerializableClasses.ProtoQuaternionValue(value));
	}

	public void SetColor(string key, Color value)
	{
		this.SetObject(key, new ProtoSerializableClasses.ProtoColorValue(value));
	}

	/// <summary>
	/// A missing key and an unsupported type both give default(T), which is null for the wrapper
	/// classes; the typed getters below test for that null.
	/// </summary>
	public T GetObject<T>(string key)
	{
		if(!this.root.HasKey(key) || !ProtoLoader.IsSupport(typeof(T)))
			return default(T);

		return ProtoLoader.Deserialize<T>(root[key]);
	}

	/// <summary>
	/// Unlike the one-argument form, a missing key stores defaultValue and marks the store changed.
	/// An unsupported T returns default(T), not defaultValue, and stores nothing.
	/// </summary>
	public T GetObject<T>(string key, T defaultValue)
	{
		if(false == ProtoLoader.IsSupport(typeof(T)))
			return default(T);

		if(this.root.HasKey(key))
			return ProtoLoader.Deserialize<T>(root[key]);

		root[key] = ProtoLoader.Serialize(defaultValue);
		this.rootChanged = true;
		return defaultValue;
	}

	public Byte[] GetBytes(string key)
	{
		return this.root.HasKey(key) ? root[key] : null;
	}
	
	/// <summary>
	/// A missing key stores defaultValue and marks the store changed, whereas GetBytes(key) returns
	/// null and leaves the store alone.
	/// </summary>
	public Byte[] GetBytes(string key, Byte[] defaultValue)
	{
		if(this.root.HasKey(key))
			return root[key];
		
		root[key] = defaultValue;
		this.rootChanged = true;
		return defaultValue;
	}

	/// <summary>
	/// A missing key gives String.Empty, not null; the other one-argument getters fall back to 0,
	/// false, zero vectors, Quaternion.identity and Color.white.
	/// </summary>
	public String GetString(string key)
	{
		var polyMorphicSerializable = this.GetObject<ProtoSerializableClasses.ProtoStringValue>(key);
		return polyMorphicSerializable != null ? polyMorphicSerializable.Value : String.Empty;
	}

	/// <summary>
	/// Two-argument typed getters skip GetObject and its support check and deserialize directly; on
	/// a miss they store the default in its wrapper, so GetString("name", "guest") on an empty
	/// store returns "guest", and a later GetString("name") returns it too.
	/// </summary>
	public String GetString(string key, String defaultValue)
	{
		if(this.root.HasKey(key))
			return ProtoLoader.Deserialize<ProtoSerializableClasses.ProtoStringValue>(root[key]).Value;
		
		root[key] = ProtoLoader.Serialize(new ProtoSerializableClasses.ProtoStringValue(defaultValue));
		this.rootChanged = true;
		return defaultValue;
	}

	public Int32 GetInt(string key)
	{
		var polyMorphicSerializable = this.GetObject<ProtoSerializableClasses.ProtoIntValue>(key);
		return polyMorphicSerializable != null ? polyMorphicSerializable.Value : 0;
	}
	
	public Int32 GetInt(string key, Int32 defaultValue)
	{
		if(this.root.HasKey(key))
			return ProtoLoader.Deserialize<ProtoSerializableClasses.ProtoIntValue>(root[key]).Value;
		
		root[key] = ProtoLoader.Serialize(new ProtoSerializableClasses.ProtoIntValue(defaultValue));
		this.rootChanged = true;
		return defaultValue;
	}

	public Int64 GetLong(string key)
	{
		var polyMorphicSerializable = this.GetObject<ProtoSerializableClasses.ProtoLongValue>(key);
		return polyMorphicSerializable != null ? polyMorphicSerializable.Value : 0L;
	}
	
	public Int64 GetLong(string key, Int64 defaultValue)
	{
		if(this.root.HasKey(key))
			return ProtoLoader.Deserialize<ProtoSerializableClasses.ProtoLongValue>(root[key]).Value;
		
		root[key] = ProtoLoader.Serialize(new ProtoSerializableClasses.ProtoLongValue(defaultValue));
		this.rootChanged = true;
		return defaultValue;
	}

	public Single GetFloat(string key)
	{
		var polyMorphicSerializable = this.GetObject<ProtoSerializableClasses.ProtoFloatValue>(key);
		return polyMorphicSerializable != null ? polyMorphicSerializable.Value : 0f;
	}
	
	public Single GetFloat(string key, Single defaultValue)
	{
		if(this.root.HasKey(key))
			return ProtoLoader.Deserialize<ProtoSerializableClasses.ProtoFloatValue>(root[key]).Value;
		
		root[key] = ProtoLoader.Serialize(new ProtoSerializableClasses.ProtoFloatValue(defaultValue));
		this.rootChanged = true;
		return defaultValue;
	}

	public Double GetDouble(string key)
	{
		var polyMorphicSerializable = this.GetObject<ProtoSerializableClasses.ProtoDoubleValue>(key);
		return polyMorphicSerializable != null ? polyMorphicSerializable.Value : 0d;
	}
	
	public Double GetDouble(string key, Double defaultValue)
	{
		if(this.root.HasKey(key))
			return ProtoLoader.Deserialize<ProtoSerializableClasses.ProtoDoubleValue>(root[key]).Value;
		
		root[key] = ProtoLoader.Serialize(new ProtoSerializableClasses.ProtoDoubleValue(defaultValue));
		this.rootChanged = true;
		return defaultValue;
	}

	public Boolean GetBool(string key)
	{
		var polyMorphicSerializable = this.GetObject<ProtoSerializableClasses.ProtoBoolValue>(key);
		return  polyMorphicSerializable != null ? polyMorphicSerializable.Value : false;
	}

	public Boolean GetBool(string key, Boolean defaultValue)
	{
		if(this.root.HasKey(key))
			return ProtoLoader.Deserialize<ProtoSerializableClasses.ProtoBoolValue>(root[key]).Value;
		
		root[key] = ProtoLoader.Serialize(new ProtoSerializableClasses.ProtoBoolValue(defaultValue));
		this.rootChanged = true;
		return defaultValue;
	}

	public Vector2 GetVector2(string key)
	{
		var polyMorphicSerializable = this.GetObject<ProtoSerializableClasses.ProtoVector2Value>(key);
		return polyMorphicSerializable != null ? (Vector2)polyMorphicSerializable.value : Vector2.zero;
	}
	
	public Vector2 GetVector2(string key, Vector2 defaultValue)
	{
		if(this.root.HasKey(key))
			return (Vector2)ProtoLoader.Deserialize<ProtoSerializableClasses.ProtoVector2Value>(root[key]).value;
		
		root[key] = ProtoLoader.Serialize(new ProtoSerializableClasses.ProtoVector2Value(defaultValue));
		this.rootChanged = true;
		return defaultValue;
	}

	public Vector3 GetVector3(string key)
	{
		var polyMorphicSerializable = this.GetObject<ProtoSerializableClasses.ProtoVector3Value>(key);
		return polyMorphicSerializable != null ? (Vector3)polyMorphicSerializable.value : Vector3.zero;
	}
	
	public Vector3 GetVector3(string key, Vector3 defaultValue)
	{
		if(this.root.HasKey(key))
			return (Vector3)ProtoLoader.Deserialize<ProtoSerializableClasses.ProtoVector3Value>(root[key]).value;
		
		root[key] = ProtoLoader.Serialize(new ProtoSerializableClasses.ProtoVector3Value(defaultValue));
		this.rootChanged = true;
		return defaultValue;
	}

	public Vector4 GetVector4(string key)
	{
		var polyMorphicSerializable = this.GetObject<ProtoSerializableClasses.ProtoVector4Value>(key);
		return polyMorphicSerializable != null ? (Vector4)polyMorphicSerializable.value : Vector4.zero;
	}
	
	public Vector4 GetVector4(string key, Vector4 defaultValue)
	{
		if(this.root.HasKey(key))
			return (Vector4)ProtoLoader.Deserialize<ProtoSerializableClasses.ProtoVector4Value>(root[key]).value;
		
		root[key] = ProtoLoader.Serialize(new ProtoSerializableClasses.ProtoVector4Value(defaultValue));
		this.rootChanged = true;
		return defaultValue;
	}

	public Quaternion GetQuaternion(string key)
	{
		var polyMorphicSerializable = this.GetObject<ProtoSerializableClasses.ProtoQuaternionValue>(key);
		return polyMorphicSerializable != null ? (Quaternion)polyMorphicSerializable.value : Quaternion.identity;
	}
	
	public Quaternion GetQuaternion(string key, Quaternion defaultValue)
	{
		if(this.root.HasKey(key))
			return (Quaternion)ProtoLoader.Deserialize<ProtoSerializableClasses.ProtoQuaternionValue>(root[key]).value;
		
		root[key] = ProtoLoader.Serialize(new ProtoSerializableClasses.ProtoQuaternionValue(defaultValue));
		this.rootChanged = true;
		return defaultValue;
	}

	public Color GetColor(string key)
	{
		var polyMorphicSerializable = this.GetObject<ProtoSerializableClasses.ProtoColorValue>(key);
		return polyMorphicSerializable != null ? (Color)polyMorphicSerializable.value : Color.white;
	}
	
	public Color GetColor(string key, Color defaultValue)
	{
		if(this.root.HasKey(key))
			return (Color)ProtoLoader.Deserialize<ProtoSerializableClasses.ProtoColorValue>(root[key]).value;
		
		root[key] = ProtoLoader.Serialize(new ProtoSerializableClasses.ProtoColorValue(defaultValue));
		this.rootChanged = true;
		return defaultValue;
	}

	/// <summary>
	/// The OR keeps the flag set when earlier edits are unsaved, and a removal that TryRemoveKey
	/// reports as false leaves an unchanged store unchanged.
	/// </summary>
	public void DeleteKey(string key)
	{
		this.rootChanged |= root.TryRemoveKey(key);
	}

	public void DeleteAll()
	{
		this.rootChanged |= root.TryRemoveAllKey();
	}
}
