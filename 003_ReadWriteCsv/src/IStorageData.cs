using UnityEngine;

/// <summary>
/// A player's key-value store kept in a file (TXTStorageData, ProtoStorageData). Get without a
/// default returns the type's default for a missing key.
/// </summary>
public interface IStorageData
{
	/// <summary>
	/// Whether this store reads and writes the file of that name.
	/// </summary>
	bool IsCurrentFileNameEqual(string fileName);

	void DestroyFile();

	/// <summary>
	/// Writes the values to the store's file.
	/// </summary>
	void Flush();

	/// <summary>
	/// Writes the values to another file.
	/// </summary>
	void FlushAndCloneTo(string destinationFileName);

	bool HasKey(string key);

	void DeleteKey(string key);

	void DeleteAll();

	void SetString(string key, string value);

	string GetString(string key);

	string GetString(string key, string defaultValue);

	void SetInt(string key, int value);

	int GetInt(string key);

	int GetInt(string key, int defaultValue);

	void SetLong(string key, long value);

	long GetLong(string key);

	long GetLong(string key, long defaultValue);

	void SetFloat(string key, float value);

	float GetFloat(string key);

	float GetFloat(string key, float defaultValue);

	void SetDouble(string key, double value);

	double GetDouble(string key);

	double GetDouble(string key, double defaultValue);

	void SetBool(string key, bool value);

	bool GetBool(string key);

	bool GetBool(string key, bool defaultValue);

	void SetBytes(string key, byte[] value);

	byte[] GetBytes(string key);

	byte[] GetBytes(string key, byte[] defaultValue);

	void SetVector2(string key, Vector2 value);

	Vector2 GetVector2(string key);

	Vector2 GetVector2(string key, Vector2 defaultValue);

	void SetVector3(string key, Vector3 value);

	Vector3 GetVector3(string key);

	Vector3 GetVector3(string key, Vector3 defaultValue);

	void SetVector4(string key, Vector4 value);

	Vector4 GetVector4(string key);

	Vector4 GetVector4(string key, Vector4 defaultValue);

	void SetQuaternion(string key, Quaternion value);

	Quaternion GetQuaternion(string key);

	Quaternion GetQuaternion(string key, Quaternion defaultValue);

	void SetColor(string key, Color value);

	Color GetColor(string key);

	Color GetColor(string key, Color defaultValue);

	bool SetObject<T>(string key, T value);

	T GetObject<T>(string key);

	T GetObject<T>(string key, T defaultValue);
}
