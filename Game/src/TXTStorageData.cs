/*
 * Stores typed key/value preferences in an in-memory Hashtable and saves them to an encrypted
 * one-line file under Application.persistentDataPath. The file is read once, in the constructor.
 * Setters and the defaulting getters mark the table dirty, and Flush writes it only when it is
 * dirty. Each entry is saved as its key, value text and runtime type name, joined by separators
 * and encrypted with PreloadCSVConfigsManager.Cryptography; loading reverses this and rebuilds
 * each value from its type name. HasFile also converts a plain .txt file of the same name into the
 * encrypted .shtxt form.
 */
using System.IO;
using UnityDebugging;
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Text;

public class TXTStorageData : IStorageData
{
	private const int CAPACITY_FOR_BUILDER = 1000000;
	/// <summary>
	/// Both separators are written with a space on each side, so the saved text uses " ; " between
	/// entries and " : " within one.
	/// </summary>
	private const string PARAMETERS_SEPERATOR = ";";
	private const string KEY_VALUE_SEPERATOR = ":";


	private Hashtable playerPrefsHashtable;
	/// <summary>
	/// Dirty flag: set by any change and cleared by Flush and FlushAndCloneTo.
	/// </summary>
	private bool hashTableChanged;
	/// <summary>
	/// Name without folder or extension; CurrentFullFileName adds persistentDataPath and .shtxt.
	/// </summary>
	private string currentFileName;


	#region Server Config

	private static Dictionary<string, int> qc;

	#endregion

	#region Constructors

	public TXTStorageData() : this("Preferences", null) { }

	public TXTStorageData(string fileName) : this(fileName, null) { }

	public TXTStorageData(string fileName, TXTStorageData preferenceSource)
	{
		this.currentFileName = fileName;

		if (HasFile(currentFileName))
		{
			// Only the first line is read, because the save methods write the whole table as one
			// encrypted line.
			StreamReader streamReader = new StreamReader(CurrentFullFileName);

			playerPrefsHashtable = DeserializeFromString(streamReader.ReadLine());

			streamReader.Close();
		}
		else
		{
			// With no file, the table starts as a copy of the source's entries (the Hashtable copy
			// constructor copies key and value references) or empty. It is marked dirty so the
			// first Flush creates the file.
			playerPrefsHashtable = preferenceSource != null ? new Hashtable(preferenceSource.playerPrefsHashtable) 
				: new Hashtable();

			hashTableChanged = true;
		}

	}

	#endregion

	#region Methods

	public static bool HasFile(string fileName)
	{
		// A plain .txt file is taken as unencrypted. Its first line is encrypted into the .shtxt
		// file, overwriting it, and the .txt is deleted, so this check converts the file as a side
		// effect.
		var ourFile = Application.persistentDataPath + "/" + fileName + ".txt";

		var encFile = Application.persistentDataPath + "/" + fileName + ".shtxt";

		if (File.Exists(ourFile))
		{
			StreamReader fileStream = new StreamReader(ourFile);

			using (StreamWriter writer = new StreamWriter(encFile, false))
			{
				writer.WriteLine(PreloadCSVConfigsManager.Cryptography.Encrypt(fileStream.ReadLine()));
				writer.Close();
			}
			fileStream.Close();

			File.Delete(ourFile);
		}

		// The result reflects only the .shtxt file, which is the one CurrentFullFileName points
		// to.
		return File.Exists(encFile);
	}

	public bool IsCurrentFileNameEqual(string fileName)
	{
		return currentFileName.Equals(fileName);
	}

	public void DestroyFile()
	{
		File.Delete(CurrentFullFileName);
	}

	public void Flush()
	{
		if (hashTableChanged)
		{
			using (var writer = new StreamWriter(CurrentFullFileName, false))
			{
				writer.WriteLine(SerializeToString(playerPrefsHashtable));
				writer.Close();
			}
		}

		hashTableChanged = false;
	}

	public void FlushAndCloneTo(string destinationFileName)
	{
		// The current file is written unconditionally, dirty or not, before the instance is
		// renamed.
		using (var writer = new StreamWriter(CurrentFullFileName, false))
		{
			writer.WriteLine(SerializeToString(playerPrefsHashtable));
			writer.Close();
		}

		// From here on this instance reads and writes the destination file. HasFile may first
		// convert a .txt of that name, and any existing file is deleted before the table is
		// written to it.
		currentFileName = destinationFileName;

		if (HasFile(currentFileName))
		{
			File.Delete(CurrentFullFileName);
		}

		using (var writer = new StreamWriter(CurrentFullFileName, false))
		{
			writer.WriteLine(SerializeToString(playerPrefsHashtable));
			writer.Close();
		}

		hashTableChanged = false;
	}

	#endregion

	#region Getters & Setters

	public bool HasKey(string key)
	{
		return playerPrefsHashtable.ContainsKey(key);
	}

	public void SetString(string key, string value)
	{
		// Each setter replaces the value whether or not the key exists, and marks the table dirty
		// even when the value is unchanged.
		if (!playerPrefsHashtable.ContainsKey(key))
		{
			playerPrefsHashtable.Add(key, value);
		}
		else
		{
			playerPrefsHashtable[key] = value;  
		}

		hashTableChanged = true;
	}

	public void SetInt(string key, int value)
	{
		if (!playerPrefsHashtable.ContainsKey(key))
		{
			playerPrefsHashtable.Add(key, value);
		}
		else
		{
			playerPrefsHashtable[key] = value;  
		}

		hashTableChanged = true;
	}

	public void SetLong(string key, long value)
	{
		if (!playerPrefsHashtable.ContainsKey(key))
		{
			playerPrefsHashtable.Add(key, value);
		}
		else
		{
			playerPrefsHashtable[key] = value;  
		}

		hashTableChanged = true;
	}

	public void SetFloat(string key, float value)
	{
		if (!playerPrefsHashtable.ContainsKey(key))
		{
			playerPrefsHashtable.Add(key, value);
		}
		else
		{
			playerPrefsHashtable[key] = value;  
		}

		hashTableChanged = true;
	}

	public void SetBool(string key, bool value)
	{
		if (!playerPrefsHashtable.ContainsKey(key))
		{
			playerPrefsHashtable.Add(key, value);
		}
		else
		{
			playerPrefsHashtable[key] = value;  
		}

		hashTableChanged = true;
	}

	public string GetString(string key)
	{
		// Any stored type is returned through ToString; a missing key yields null and leaves the
		// table unchanged.
		return playerPrefsHashtable.ContainsKey(key) ? playerPrefsHashtable[key].ToString() : null;
	}

	public string GetString(string key, string defaultValue)
	{
		if (playerPrefsHashtable.ContainsKey(key))
		{
			return playerPrefsHashtable[key].ToString();
		}

		// A missing key is added with the default and the table is marked dirty, so the default is
		// saved by the next Flush; every defaulting getter below does the same.
		playerPrefsHashtable.Add(key, defaultValue);
		
		hashTableChanged = true;

		return defaultValue;
	}

	public int GetInt(string key)
	{
		// The cast unboxes, so the stored value must be exactly an int: a value stored by SetLong
		// or SetFloat under this key throws InvalidCastException instead of converting.
		return playerPrefsHashtable.ContainsKey(key) ? (int) playerPrefsHashtable[key] : 0;
	}

	public int GetInt(string key, int defaultValue)
	{
		if (playerPrefsHashtable.ContainsKey(key))
		{
			return (int) playerPrefsHashtable[key];
		}

		playerPrefsHashtable.Add(key, defaultValue);
		
		hashTableChanged = true;

		return defaultValue;
	}

	public long GetLong(string key)
	{
		return playerPrefsHashtable.ContainsKey(key) ? (long) playerPrefsHashtable[key] : 0;
	}

	public long GetLong(string key, long defaultValue)
	{
		if (playerPrefsHashtable.ContainsKey(key))
		{
			return (long) playerPrefsHashtable[key];
		}

		playerPrefsHashtable.Add(key, defaultValue);
		
		hashTableChanged = true;

		return defaultValue;
	}

	public float GetFloat(string key)
	{
		// Missing keys give 0 here; the getters below return their own fallbacks, such as
		// Vector2.zero, Quaternion.identity and Color.white.
		return playerPrefsHashtable.ContainsKey(key) ? (float) playerPrefsHashtable[key] : 0;
	}

	public float GetFloat(string key, float defaultValue)
	{
		if (playerPrefsHashtable.ContainsKey(key))
		{
			return (float) playerPrefsHashtable[key];
		}

		playerPrefsHashtable.Add(key, defaultValue);
		
		hashTableChanged = true;

		return defaultValue;
	}

	public bool GetBool(string key)
	{
		return playerPrefsHashtable.ContainsKey(key) ? (bool) playerPrefsHashtable[key] : false;
	}

	public bool GetBool(string key, bool defaultValue)
	{
		if (playerPrefsHashtable.ContainsKey(key))
		{
			return (bool) playerPrefsHashtable[key];
		}

		playerPrefsHashtable.Add(key, defaultValue);

		hashTableChanged = true;

		return defaultValue;
	}



	public void DeleteKey(string key)
	{
		// The dirty flag is set only when something is removed, here and in DeleteAll, so deleting
		// from an empty table leaves no pending write.
		if (playerPrefsHashtable.ContainsKey(key))
		{
			playerPrefsHashtable.Remove(key);

			hashTableChanged = true;
		}
	}

	public void DeleteAll() 
	{
		if (playerPrefsHashtable.Count > 0)
		{
			playerPrefsHashtable.Clear();

			hashTableChanged = true;
		}

	}

	#endregion

	#region Objects Getters & Setters

	public bool SetObject<T>(string key, T value)
	{
		// Any type can be stored, but only the types GetTypeValue lists survive a save and reload.
		// Another type is written with its ToString text, comes back as null with an error logged,
		// and is then dropped at the next save because null values are skipped.
		if (!playerPrefsHashtable.ContainsKey(key))
		{
			playerPrefsHashtable.Add(key, value);
		}
		else
		{
			playerPrefsHashtable[key] = value;  
		}
		hashTableChanged = true;

		return true;
	}

	public void SetBytes(string key, byte[] value) 
	{
		if (!playerPrefsHashtable.ContainsKey(key))
		{
			playerPrefsHashtable.Add(key, value);
		}
		else
		{
			playerPrefsHashtable[key] = value;  
		}

		hashTableChanged = true;
	}

	public void SetDouble(string key, double value)
	{
		if (!playerPrefsHashtable.ContainsKey(key))
		{
			playerPrefsHashtable.Add(key, value);
		}
		else
		{
			playerPrefsHashtable[key] = value;  
		}

		hashTableChanged = true;
	}

	public void SetVector2(string key, Vector2 value)
	{
		if (!playerPrefsHashtable.ContainsKey(key))
		{
			playerPrefsHashtable.Add(key, value);
		}
		else
		{
			playerPrefsHashtable[key] = value;  
		}

		hashTableChanged = true;
	}

	public void SetVector3(string key, Vector3 value)
	{
		if (!playerPrefsHashtable.ContainsKey(key))
		{
			playerPrefsHashtable.Add(key, value);
		}
		else
		{
			playerPrefsHashtable[key] = value;  
		}

		hashTableChanged = true;
	}

	public void SetVector4(string key, Vector4 value)
	{
		if (!playerPrefsHashtable.ContainsKey(key))
		{
			playerPrefsHashtable.Add(key, value);
		}
		else
		{
			playerPrefsHashtable[key] = value;  
		}

		hashTableChanged = true;
	}

	public void SetQuaternion(string key, Quaternion value)
	{
		if (!playerPrefsHashtable.ContainsKey(key))
		{
			playerPrefsHashtable.Add(key, value);
		}
		else
		{
			playerPrefsHashtable[key] = value;  
		}
		
		hashTableChanged = true;
	}

	public void SetColor(string key, Color value)
	{
		if (!playerPrefsHashtable.ContainsKey(key))
		{
			playerPrefsHashtable.Add(key, value);
		}
		else
		{
			playerPrefsHashtable[key] = value;  
		}

		hashTableChanged = true;
	}


	public T GetObject<T>(string key)
	{
		// The same exact-type cast rule applies to T; a missing key yields default(T).
		return playerPrefsHashtable.ContainsKey(key) ? (T) playerPrefsHashtable[key] : default(T);
	}

	public T GetObject<T>(string key, T defaultValue)
	{
		if (playerPrefsHashtable.ContainsKey(key))
		{
			return (T) playerPrefsHashtable[key];
		}

		playerPrefsHashtable.Add(key, defaultValue);
		
		hashTableChanged = true;

		return defaultValue;
	}

	public byte[] GetBytes(string key)
	{
		return playerPrefsHashtable.ContainsKey(key) ? (byte[]) playerPrefsHashtable[key] : null;
	}

	public byte[] GetBytes(string key, byte[] defaultValue) 
	{
		if (playerPrefsHashtable.ContainsKey(key))
		{
			return (byte[]) playerPrefsHashtable[key];
		}

		playerPrefsHashtable.Add(key, defaultValue);

		hashTableChanged = true;

		return defaultValue;
	}

	public double GetDouble(string key)
	{
		return playerPrefsHashtable.ContainsKey(key) ? (double) playerPrefsHashtable[key] : 0.0d;
	}

	public double GetDouble(string key, double defaultValue)
	{
		if (playerPrefsHashtable.ContainsKey(key))
		{
			return (double) playerPrefsHashtable[key];
		}

		playerPrefsHashtable.Add(key, defaultValue);
		
		hashTableChanged = true;

		return defaultValue;
	}

	public Vector2 GetVector2(string key)
	{
		return playerPrefsHashtable.ContainsKey(key) ? (Vector2) playerPrefsHashtable[key] : Vector2.zero;
	}

	public Vector2 GetVector2(string key, Vector2 defaultValue)
	{
		if (playerPrefsHashtable.ContainsKey(key))
		{
			return (Vector2) playerPrefsHashtable[key];
		}

		playerPrefsHashtable.Add(key, defaultValue);
		
		hashTableChanged = true;

		return defaultValue;
	}

	public Vector3 GetVector3(string key)
	{
		return playerPrefsHashtable.ContainsKey(key) ? (Vector3) playerPrefsHashtable[key] : Vector3.zero;
	}

	public Vector3 GetVector3(string key, Vector3 defaultValue)
	{
		if (playerPrefsHashtable.ContainsKey(key))
		{
			return (Vector3) playerPrefsHashtable[key];
		}

		playerPrefsHashtable.Add(key, defaultValue);
		
		hashTableChanged = true;

		return defaultValue;
	}

	public Vector4 GetVector4(string key)
	{
		return playerPrefsHashtable.ContainsKey(key) ? (Vector4) playerPrefsHashtable[key] : Vector4.zero;
	}

	public Vector4 GetVector4(string key, Vector4 defaultValue)
	{
		if (playerPrefsHashtable.ContainsKey(key))
		{
			return (Vector4) playerPrefsHashtable[key];
		}

		playerPrefsHashtable.Add(key, defaultValue);
		
		hashTableChanged = true;

		return defaultValue;
	}

	public Quaternion GetQuaternion(string key)
	{
		return playerPrefsHashtable.ContainsKey(key) ? (Quaternion) playerPrefsHashtable[key] : Quaternion.identity;
	}

	public Quaternion GetQuaternion(string key, Quaternion defaultValue)
	{
		if (playerPrefsHashtable.ContainsKey(key))
		{
			return (Quaternion) playerPrefsHashtable[key];
		}

		playerPrefsHashtable.Add(key, defaultValue);
		
		hashTableChanged = true;

		return defaultValue;
	}

	public Color GetColor(string key)
	{
		return playerPrefsHashtable.ContainsKey(key) ? (Color) playerPrefsHashtable[key] : Color.white;
	}

	public Color GetColor(string key, Color defaultValue)
	{
		if (playerPrefsHashtable.ContainsKey(key))
		{
			return (Color) playerPrefsHashtable[key];
		}

		playerPrefsHashtable.Add(key, defaultValue);
		
		hashTableChanged = true;

		return defaultValue;
	}

	public ProtoStorageData GetProtoCopy()
	{
		// No copy is made without a file name.
		if(currentFileName.IsNullOrEmpty())
			return null;

		var data = new ProtoStorageData(currentFileName);

		foreach(var key in playerPrefsHashtable.Keys)
		{
			var newValue = playerPrefsHashtable[key];

			// Entries are matched on exact runtime type; null values and types outside this list,
			// such as objects stored through SetObject, are skipped.
			if (newValue == null)
				continue;

			if(newValue.GetType().Equals(typeof(string)))
			{
				// Keys are cast to string because every key in the table comes from a string
				// parameter or from parsed text.
				data.SetString((string)key, (string)newValue);
			}
			else if(newValue.GetType().Equals(typeof(int)))
			{
				data.SetInt((string)key, (int)newValue);
			}
			else if(newValue.GetType().Equals(typeof(long)))
			{
				data.SetLong((string)key, (long)newValue);
			}
			else if(newValue.GetType().Equals(typeof(float)))
			{
				data.SetFloat((string)key, (float)newValue);
			}
			else if(newValue.GetType().Equals(typeof(bool)))
			{
				data.SetBool((string)key, (bool)newValue);
			}
			else if(newValue.GetType().Equals(typeof(byte[])))
			{
				data.SetBytes((string)key, (byte[])newValue);
			}
			else if(newValue.GetType().Equals(typeof(double)))
			{
				data.SetDouble((string)key, (double)newValue);
			}
			else if(newValue.GetType().Equals(typeof(Vector2)))
			{
				data.SetVector2((string)key, (Vector2)newValue);
			}
			else if(newValue.GetType().Equals(typeof(Vector3)))
			{
				data.SetVector3((string)key, (Vector3)newValue);
			}
			else if(newValue.GetType().Equals(typeof(Vector4)))
			{
				data.SetVector4((string)key, (Vector4)newValue);
			}
			else if(newValue.GetType().Equals(typeof(Quaternion)))
			{
				data.SetQuaternion((string)key, (Quaternion)newValue);
			}
			else if(newValue.GetType().Equals(typeof(Color)))
			{
				data.SetColor((string)key, (Color)newValue);
			}
		}

		return data;
	}

	#endregion

	#region ParametersConvertion

	private string CurrentFullFileName
	{
		get { return Application.persistentDataPath + "/" + currentFileName + ".shtxt"; }
	}

	private string SerializeToString(Hashtable inputPlayerPrefsHashtable) 
	{
		string serializedOutput = string.Empty;

		if (inputPlayerPrefsHashtable != null)
		{
			IDictionaryEnumerator enumerator = inputPlayerPrefsHashtable.GetEnumerator();
			StringBuilder serializedStringBuilder = new StringBuilder(CAPACITY_FOR_BUILDER);
			// Example: an int 5 under "coins" and a string "a:b" under "name" serialize as "coins
			// : 5 : System.Int32 ; name : a\:b : System.String" before encryption; Hashtable
			// enumeration order is not fixed.
			string parametersSeperator = " " + PARAMETERS_SEPERATOR + " ";
			string keyValueSeperator = " " + KEY_VALUE_SEPERATOR + " ";

			while (enumerator.MoveNext()) 
			{
				// Keys that hold null are left out, so they are gone after a reload.
				if (enumerator.Value == null)
				{
					continue;
				}

				// The entry separator goes only between entries, never before the first.
				if (serializedStringBuilder.Length != 0)
				{
					serializedStringBuilder.Append(parametersSeperator);
				}
				
				serializedStringBuilder.Append(EscapeNonSeperators(enumerator.Key.ToString()));
				serializedStringBuilder.Append(keyValueSeperator);
				serializedStringBuilder.Append(EscapeNonSeperators(ValueToString(enumerator.Value)));
				serializedStringBuilder.Append(keyValueSeperator);
				// The type's full name, such as System.Int32 or UnityEngine.Vector3, is what
				// GetTypeValue switches on when loading.
				serializedStringBuilder.Append(enumerator.Value.GetType());
			}
			
			serializedOutput = serializedStringBuilder.ToString();
		}
		else
		{
			Debugging.DebugLogWarning(this.GetType(), "SerializeToString()", "InputPlayerPrefsHashtable is null"); 
		}

		return PreloadCSVConfigsManager.Cryptography.Encrypt(serializedOutput);
	}

	private Hashtable DeserializeFromString(string serializedInput)
	{
		// Decryption comes first; an empty result gives an empty table and a warning.
		serializedInput = PreloadCSVConfigsManager.Cryptography.Decrypt(serializedInput);

		Hashtable deserializedHashTableOutput = new Hashtable();

		if (!serializedInput.IsNullOrEmpty())
		{
			string[] parameterSeperator = new string[] { " " + PARAMETERS_SEPERATOR + " " };
			string[] keyValueSeperator = new string[] { " " + KEY_VALUE_SEPERATOR + " " };

			string[] parameters = serializedInput.Split(parameterSeperator, StringSplitOptions.None);

			foreach(var currentParameter in parameters)
			{
				string[] parameterContent = currentParameter.Split(keyValueSeperator, StringSplitOptions.None);

				// A valid entry splits into exactly key, value and type; anything else is logged
				// and skipped. Escaping turns text like " : " into " \: ", which no longer matches
				// the separator, so keys and values can contain these characters without adding
				// parts.
				if (parameterContent.Length == 3)
				{
					deserializedHashTableOutput.Add(DeEscapeNonSeperators(parameterContent[0]), 
					                                GetTypeValue(parameterContent[2], DeEscapeNonSeperators(parameterContent[1])));
				}
				else
				{
					Debugging.DebugLogWarning(this.GetType(), "DeserializeFromString()", "ParameterContent has", parameterContent.Length, "elements"); 
				}
			}
		}
		else
		{
			Debugging.DebugLogWarning(this.GetType(), "DeserializeFromString()", "SerializedInput is null"); 
		}

		return deserializedHashTableOutput;
	}

	/// <summary>
	/// Bytes are written as Base64, and vectors, quaternions and colours as their four components
	/// separated by spaces, so that GetTypeValue reads them back whole. Other values use ToString.
	/// </summary>
	private string ValueToString(object value)
	{
		if (value is byte[])
			return Convert.ToBase64String((byte[])value);

		Vector4 components;
		// Vector2 and Vector3 convert to Vector4 with the missing components set to 0, and Color
		// converts as r, g, b, a, so every case yields four numbers.
		if (value is Vector2) components = (Vector2)value;
		else if (value is Vector3) components = (Vector3)value;
		else if (value is Vector4) components = (Vector4)value;
		else if (value is Color) components = (Color)value;
		else if (value is Quaternion) components = new Vector4(((Quaternion)value).x, ((Quaternion)value).y, ((Quaternion)value).z, ((Quaternion)value).w);
		else return value.ToString();

		// Example: Vector3(1, 2, 3) becomes "1 2 3 0"; GetTypeValue reads four components back,
		// and its Vector3 cast drops the trailing 0.
		return components.x + " " + components.y + " " + components.z + " " + components.w;
	}

	private Vector4 ToVector4(string value)
	{
		// Exactly four space-separated numbers are expected; with fewer, the indexing throws.
		string[] components = value.Split(' ');
		return new Vector4(Convert.ToSingle(components[0]), Convert.ToSingle(components[1]), Convert.ToSingle(components[2]), Convert.ToSingle(components[3]));
	}

	private string EscapeNonSeperators(string inputToEscape)
	{
		// Only ':' and ';' get a backslash in front; DeEscapeNonSeperators reverses these two
		// replacements.
		inputToEscape = inputToEscape.Replace(":", "\\:");
		inputToEscape = inputToEscape.Replace(";", "\\;");

		return inputToEscape;
	}

	private string DeEscapeNonSeperators(string inputToDeEscape)
	{
		inputToDeEscape = inputToDeEscape.Replace("\\:", ":");
		inputToDeEscape = inputToDeEscape.Replace("\\;", ";");

		return inputToDeEscape;
	}

	/// <summary>
	/// Only these type names are recognised. Any other logs an error and yields null.
	/// </summary>
	private object GetTypeValue(string typeName, string value)
	{
		switch (typeName)
		{
		case "System.String":
			return Convert.ToString(value);
		case "System.Int32":
			return Convert.ToInt32(value);
		case "System.Int64":
			return Convert.ToInt64(value);
		case "System.Boolean":
			return Convert.ToBoolean(value);
		case "System.Single":
			return Convert.ToSingle(value);
		case "System.Double":
			return Convert.ToDouble(value);
		case "System.Byte[]":
			return Convert.FromBase64String(value);
		case "UnityEngine.Vector2":
			// Vector2 and Vector3 are cut down from the parsed Vector4, and Quaternion takes its
			// components in x, y, z, w order, the order ValueToString writes them.
			return (Vector2)ToVector4(value);
		case "UnityEngine.Vector3":
			return (Vector3)ToVector4(value);
		case "UnityEngine.Vector4":
			return ToVector4(value);
		case "UnityEngine.Quaternion":
			Vector4 components = ToVector4(value);
			return new Quaternion(components.x, components.y, components.z, components.w);
		case "UnityEngine.Color":
			return (Color)ToVector4(value);
		default:
			Debugging.DebugLogError(this.GetType(), "GetTypeValue()", "Unsupported type:", typeName);
			return null;
		}
	}

	#endregion
}
