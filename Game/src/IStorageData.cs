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

	void SetFloat(string key, float value);

	float GetFloat(string key, float defaultValue);

	void SetBool(string key, bool value);

	bool GetBool(string key, bool defaultValue);
}
