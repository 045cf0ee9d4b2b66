/*
 * Reads and writes CSV bytes, preferring a copy in persistentDataPath over the one built into
 * Resources. Only the last segment of the name is used for the file path: "Configs/Localization"
 * maps to persistentDataPath/Localization.csv. Resources, however, is searched with the full name.
 */
using System;
using System.IO;

using UnityDebugging;

using Object = UnityEngine.Object;

namespace ReadWriteCsv
{
	public static class CsvLoader
	{
		public static Byte[] LoadCsvFile(String fileName)
		{
			// Returned as is when neither source exists, so callers get an empty array rather than
			// null.
			Byte[] data = new Byte[0];

			String[] splitted = fileName.Split('/');
			String path = UnityEngine.Application.persistentDataPath + "/" + splitted[splitted.Length - 1] + ".csv";

			if(File.Exists(path))
			{
				using(var fileStream = new FileStream(path, FileMode.Open, FileAccess.Read))
				{
					using(var reader = new BinaryReader(fileStream))
					{
						data = reader.ReadBytes((Int32)new FileInfo(path).Length);
					}
				}
			}
			else
			{
				UnityEngine.TextAsset textAsset = UnityEngine.Resources.Load<UnityEngine.TextAsset>(fileName);

				if(textAsset != null)
				{
					data = textAsset.bytes;
					// The bytes are already copied out, so the asset can be released.
					UnityEngine.Resources.UnloadAsset(textAsset);
				}
			}

			return data;
		}

		public static Boolean SaveCsvFile(String fileName, Byte[] data)
		{
			Boolean success = false;

			// Null or empty data is refused and logged, which leaves any existing file intact.
			if(data == null || data.Length == 0)
			{
				Debugging.DebugLogWarning("PreferencesLoader", String.Format("SaveCsvFile( {0}, data )", fileName), "Data is empty");
				return success;
			}

			String[] splitted = fileName.Split('/');
			String path = UnityEngine.Application.persistentDataPath + "/" + splitted[splitted.Length - 1] + ".csv";

			try
			{
				// FileMode.Create replaces an existing file.
				using(var fileStream = new FileStream(path, FileMode.Create, FileAccess.Write))
				{
					using(var writer = new BinaryWriter(fileStream))
					{
						writer.Write(data);
						success = true;
						Debugging.DebugLog("PreferencesLoader", String.Format("SaveCsvFile( {0}, data )", fileName), "Save done");
					}
				}
			}
			catch(Exception e)
			{
				Debugging.DebugLogError("PreferencesLoader", String.Format("SaveCsvFile( {0}, data )", fileName), e.Message);
			}

			return success;
		}
	}
}
