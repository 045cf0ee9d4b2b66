/*
 * Provides a device-bound key-value store with encrypted keys, and an encrypted string wrapper,
 * both serialized by protobuf. Cryptography turns strings into Base64 TripleDES ciphertext and
 * back. ProtoValuesRoot runs every lookup key through it with a secret built from Unity's device
 * identifier, so the same plain key always reaches the same entry on that device. ProtoStringValue
 * keeps DES ciphertext in its serialized field and decrypts only through Value.
 */
using ProtoBuf;
using UnityEngine;
using System.Security.Cryptography;
using System.Collections.Generic;
using System.Text;

namespace ProtoSerializableClasses
{
    public static class Cryptography
    {
        public static string Encrypt(string source, bool useHashing, string secretKey)
        {
            byte[] keyArray;
            // With hashing, MD5 gives a 16-byte key for any secret. Without it, the secret's UTF-8
            // bytes must already be a length TripleDES accepts, or setting Key throws.
            if (useHashing)
            {
                using (var md5 = new MD5CryptoServiceProvider())
                {
                    keyArray = md5.ComputeHash(Encoding.UTF8.GetBytes(secretKey));
                }
            }
            else
            {
                keyArray = Encoding.UTF8.GetBytes(secretKey);
            }

            using (var tdes = new TripleDESCryptoServiceProvider())
            {
                tdes.Key = keyArray;
                // ECB uses no IV, so equal input and key always give equal output, which is what
                // lets encrypted keys be matched. A 4-byte key such as "gold" pads to one 8-byte
                // block, which is 12 Base64 chars.
                tdes.Mode = CipherMode.ECB;
                tdes.Padding = PaddingMode.PKCS7;
                var sourceArray = Encoding.UTF8.GetBytes(source);
                var result = tdes.CreateEncryptor().TransformFinalBlock(sourceArray, 0, sourceArray.Length);
                var output = System.Convert.ToBase64String(result, 0, result.Length);
                return output;
            }
        }

        /// <summary>
        /// Must get the same useHashing flag and secret as Encrypt; otherwise the padding check
        /// usually throws, or the bytes come out wrong.
        /// </summary>
        public static string Decrypt(string source, bool useHashing, string secretKey)
        {
            byte[] keyArray;
            if (useHashing)
            {
                using (var md5 = new MD5CryptoServiceProvider())
                {
                    keyArray = md5.ComputeHash(Encoding.UTF8.GetBytes(secretKey));
                }
            }
            else
            {
                keyArray = Encoding.UTF8.GetBytes(secretKey);
            }

            using (var tdes = new TripleDESCryptoServiceProvider())
            {
                tdes.Key = keyArray;
                tdes.Mode = CipherMode.ECB;
                tdes.Padding = PaddingMode.PKCS7;
                var sourceArray = System.Convert.FromBase64String(source);
                var result = tdes.CreateDecryptor().TransformFinalBlock(sourceArray, 0, sourceArray.Length);
                var output = Encoding.UTF8.GetString(result);
                return output;
            }
        }
    }

    /// <summary>
    /// Only the dictionary's keys are ciphertext; the byte values are stored as given.
    /// </summary>
    [ProtoContract]
    public class ProtoValuesRoot
    {
        [ProtoMember(1)]
        public Dictionary<string, byte[]> storage;

        public ProtoValuesRoot()
        {
            storage = new Dictionary<string, byte[]>();
        }

        public ProtoValuesRoot(Dictionary<string, byte[]> storage)
        {
            this.storage = storage;
        }

        /// <summary>
        /// Shares the source's dictionary instead of copying it, so changes made through either
        /// object show in both.
        /// </summary>
        public ProtoValuesRoot(ProtoValuesRoot source)
        {
            storage = source.storage;
        }

        public bool HasKey(string key)
        {
            return storage.ContainsKey(EncryptKey(key));
        }

        public bool TryRemoveKey(string key)
        {
            return storage.Remove(EncryptKey(key));
        }

        /// <summary>
        /// Returns false when the store is already empty, and true after clearing entries.
        /// </summary>
        public bool TryRemoveAllKey()
        {
            if (storage.Count > 0)
            {
                storage.Clear();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Never overwrites: an existing entry leaves the storage unchanged and returns false,
        /// while the indexer setter replaces it.
        /// </summary>
        public bool TryAddKey(string key, byte[] data)
        {
            key = EncryptKey(key);
            if (!storage.ContainsKey(key))
            {
                storage.Add(key, data);
                return true;
            }
            return false;
        }

        public byte[] this[string key]
        {
            get
            {
                key = EncryptKey(key);
                // A null result means either no entry or a stored null; HasKey tells the two
                // apart.
                return !storage.ContainsKey(key) ? null : storage[key];
            }
            set
            {
                key = EncryptKey(key);
                if (storage.ContainsKey(key))
                {
                    storage[key] = value;
                }
                else
                {
                    storage.Add(key, value);
                }
            }
        }

        private static string EncryptKey(string key)
        {
            // The secret comes from the device identifier, so a store serialized on one device
            // matches none of its keys on another: HasKey gives false and the indexer gives null.
            return Cryptography.Encrypt(key, true, SystemInfo.deviceUniqueIdentifier + "-key");
        }
    }

    [ProtoContract]
    public class ProtoStringValue
    {
        [ProtoMember(1)]
        public string value;

        public ProtoStringValue()
        {
            value = null;
        }

        /// <summary>
        /// The field always holds ciphertext; a null argument throws because GetBytes rejects null.
        /// </summary>
        public ProtoStringValue(string value)
        {
            this.value = EncryptValue(value);
        }

        public string Value
        {
            // Reading Value while the field is null, as after the parameterless constructor,
            // throws because FromBase64String rejects null.
            get { return DecryptValue(value); }
            set { this.value = EncryptValue(value); }
        }

        /// <summary>
        /// DES takes an 8-byte key and an 8-byte IV; encryption and decryption must use this same
        /// static pair.
        /// </summary>
        private static byte[] key = {1, 2, 3, 4, 5, 6, 7, 8};
        private static byte[] iv = {8, 7, 6, 5, 4, 3, 2, 1};

        private static string EncryptValue(string value)
        {
            // Encoding.Unicode uses two bytes per char, and DES.Create defaults to PKCS7 padding.
            // "abc" is 6 bytes, padded to 8, which is 12 Base64 chars; "abcd" is 8 bytes and gains
            // a full padding block, which is 24 chars.
            var arrayValue = System.Text.Encoding.Unicode.GetBytes(value);
            var encryptedArrayValue = System.Security.Cryptography.DES.Create()
                .CreateEncryptor(key, iv).TransformFinalBlock(arrayValue, 0, arrayValue.Length);
            return System.Convert.ToBase64String(encryptedArrayValue);
        }

        private static string DecryptValue(string value)
        {
            var arrayValue = System.Convert.FromBase64String(value);
            var decryptedArrayValue = System.Security.Cryptography.DES.Create()
                .CreateDecryptor(key, iv).TransformFinalBlock(arrayValue, 0, arrayValue.Length);
            return System.Text.Encoding.Unicode.GetString(decryptedArrayValue);
        }
    }
}
