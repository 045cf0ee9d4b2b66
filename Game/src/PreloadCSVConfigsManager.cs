/*
 * Resolves config CSV bytes from three sources and keeps the local copies current. LoadCsvFile
 * first migrates a plain .csv in the persistent data folder into the DES-encrypted .shcsv form,
 * then returns the decrypted .shcsv if present, otherwise the raw Resources TextAsset. SaveCsvFile
 * is the only writer of .shcsv files, and Start and the other loaders pass it the bytes delivered
 * to LoadFromWWWManager callbacks, so downloaded data only reaches callers through a later
 * LoadCsvFile call.
 */
using UnityEngine;
using System.IO;
using UnityDebugging;
using System.Security.Cryptography;
using System.Text;
using System;
using ReadWriteCsv;

public class PreloadCSVConfigsManager : MonoBehaviour {
    [SerializeField]
    private string[] fileNames;
    public class Cryptography {
        // An all-zero key is a known weak DES key, which .NET refuses to use.
        private static byte[] key = new byte[8] { 0x01, 0x23, 0x45, 0x67, 0x89, 0xAB, 0xCD, 0xEF };
        private static byte[] iv = new byte[8] { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };

        /// <summary>
        /// Strings are turned into bytes with Encoding.Unicode (UTF-16) before encryption and into
        /// Base64 after it, and Decrypt(string) undoes both in the reverse order.
        /// </summary>
        public static string Encrypt(string s) {
            return Encrypt(Encoding.Unicode.GetBytes(s));
        }

        public static string Encrypt(byte[] inputbuffer) {
            return Convert.ToBase64String(EncryptToBytes(inputbuffer));
        }

        /// <summary>
        /// DES.Create defaults to CBC mode with PKCS7 padding, so the output is rounded up to the
        /// next multiple of 8 bytes and always grows: 10 input bytes give 16, and 16 give 24.
        /// </summary>
        public static byte[] EncryptToBytes(byte[] inputbuffer) {
            return DES.Create().CreateEncryptor(key, iv).TransformFinalBlock(inputbuffer, 0, inputbuffer.Length);
        }

        public static string Decrypt(string s) {
            return Decrypt(Convert.FromBase64String(s));
        }

        public static string Decrypt(byte[] inputbuffer) {
            return Encoding.Unicode.GetString(DecryptToBytes(inputbuffer));
        }

        /// <summary>
        /// The input length must be a multiple of 8 bytes, as EncryptToBytes produces, otherwise
        /// TransformFinalBlock throws.
        /// </summary>
        public static byte[] DecryptToBytes(byte[] inputbuffer) {
            return DES.Create().CreateDecryptor(key, iv).TransformFinalBlock(inputbuffer, 0, inputbuffer.Length);
        }
    }

    public static byte[] LoadCsvFile(string fileName) {
        byte[] bytes = new byte[0];

        // Only the last path segment names the persistent files, while Resources.Load below uses
        // the full path: "Configs/EnemyTypes" looks for EnemyTypes.csv and EnemyTypes.shcsv but
        // loads the resource Configs/EnemyTypes.
        var fileNameParts = fileName.Split('/');
        string persistentDataPath = Application.persistentDataPath + "/" + fileNameParts[fileNameParts.Length - 1] + ".csv";
        if (File.Exists(persistentDataPath)) {
            using (var fileStream = new FileStream(persistentDataPath, FileMode.Open, FileAccess.Read)) {
                using (var reader = new BinaryReader(fileStream)) {
                    bytes = reader.ReadBytes((int)new FileInfo(persistentDataPath).Length);
                }
            }
            // The plain file is deleted only after it has been saved in encrypted form, so a
            // failed save leaves it in place for the next call.
            if (SaveCsvFile(fileName, bytes)) {
                File.Delete(persistentDataPath);
            }
        }

        persistentDataPath = Application.persistentDataPath + "/" + fileNameParts[fileNameParts.Length - 1] + ".shcsv";
        if (File.Exists(persistentDataPath)) {
            using (var fileStream = new FileStream(persistentDataPath, FileMode.Open, FileAccess.Read)) {
                using (var reader = new BinaryReader(fileStream)) {
                    bytes = reader.ReadBytes((int)new FileInfo(persistentDataPath).Length);
                }
            }
        }
        else {
            // Bundled fallback whose bytes are returned without decryption, so bundled CSVs are
            // plain text while persistent copies are encrypted.
            TextAsset file = Resources.Load<TextAsset>(fileName);
            if (file != null) {
                bytes = file.bytes;
                Resources.UnloadAsset(file);
                return bytes;
            }
        }

        return Cryptography.DecryptToBytes(bytes);
    }

    /// <summary>
    /// Encrypts data and overwrites the .shcsv copy, returning true on success; null or empty data
    /// is rejected with a warning, and exceptions from writing are logged and reported as false.
    /// </summary>
    public static bool SaveCsvFile(string fileName, byte[] data) {
        bool isSuccess = false;
        if (data == null || data.Length == 0) {
            Debugging.DebugLogWarning("PreferencesLoader", string.Format("SaveCsvFile( {0}, data )", fileName), "Data is empty");
            return isSuccess;
        }

        var fileNameParts = fileName.Split('/');
        string persistentDataPath = Application.persistentDataPath + "/" + fileNameParts[fileNameParts.Length - 1] + ".shcsv";
		try {
            using (var fileStream = new FileStream(persistentDataPath, FileMode.Create, FileAccess.Write)) {
                using (var writer = new BinaryWriter(fileStream)) {
                    writer.Write(Cryptography.EncryptToBytes(data));
                    isSuccess = true;
                    Debugging.DebugLog("PreferencesLoader", string.Format("SaveCsvFile( {0}, data )", fileName), "Save done");
                }
            }
        }
        catch (Exception exception) {
            Debugging.DebugLogError("PreferencesLoader", string.Format("SaveCsvFile( {0}, data )", fileName), exception.Message);
        }

        return isSuccess;
    }

    /// <summary>
    /// Each loader hands config names to LoadFromWWWManager and saves whatever its callback
    /// delivers; a saved file takes effect at the next LoadCsvFile call for that name.
    /// </summary>
    void Start() {
        LoadEnemiesCosts();
        LoadEnemyTypes();
        LoadHeroCoef();
        LoadWavesPresets();
        LoadThingsManager();
        LoadThingsManager();

        LoatFromDirectory();
    }

    private void LoadWavesPresets() {
		LoadFromWWWManager.LoadDataRequest("screenplay", delegate(byte[] data) {
            SaveCsvFile("screenplay", data);
        });

        LoadFromWWWManager.LoadDataRequest("waves_presets", delegate(byte[] data) {
            SaveCsvFile("waves_presets", data);
        });

        LoadFromWWWManager.LoadDataRequest("tutorial_waves_presets", delegate(byte[] data) {
            SaveCsvFile("tutorial_waves_presets", data);
        });
    }

    private void LoadBuildConfigs() {
		LoadFromWWWManager.LoadDataRequest("build_configs", delegate(byte[] data) {
			SaveCsvFile("build_configs", data);        
		});
	}
	
	private void LoadEnemiesCosts() {
		LoadFromWWWManager.LoadDataRequest("EnemiesCosts", delegate(byte[] data) {
			SaveCsvFile("EnemiesCosts", data);        
		});
	}
    
	private void LoadEnemyTypes() {
        LoadFromWWWManager.LoadDataRequest("EnemyTypes", delegate(byte[] data) {
			SaveCsvFile("EnemyTypes", data);
        });

        LoadFromWWWManager.LoadDataRequest("MultiplayerEnemyTypes", delegate(byte[] data) {
            SaveCsvFile("MultiplayerEnemyTypes", data);
        });
    }

    private void LoadHeroCoef() {
        LoadFromWWWManager.LoadDataRequest("HeroesCoef", delegate(byte[] data) {
            SaveCsvFile("HeroesCoef", data);
        });
    }

    private void LoadThingsManager() {
        LoadFromWWWManager.LoadDataRequest("ThingsManager", delegate(byte[] data) {
            SaveCsvFile("ThingsManager", data);
        });

        LoadFromWWWManager.LoadDataRequest("ThingsReferences", delegate(byte[] data) {
            SaveCsvFile("ThingsReferences", data);
        });

	}

    private void LoatFromDirectory() {
        foreach (var fileName in fileNames) {
            // Copied into a per-iteration local so that each callback saves under its own name
            // instead of sharing the loop variable.
            var fullName = fileName;
            LoadFromWWWManager.LoadDataRequest(fullName, delegate (byte[] data) {
                SaveCsvFile(fullName, data);
            });
        }

    }
}
