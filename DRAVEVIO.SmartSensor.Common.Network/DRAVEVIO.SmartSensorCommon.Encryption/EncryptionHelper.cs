using System;
using System.Security.Cryptography;
using System.Text;

namespace DRAVEVIO.SmartSensorCommon.Encryption
{
    /// <summary>
    /// AES encryption of short secrets (sensor passkeys, authentication ids) with a key string:
    /// base64 of a random IV followed by the cipher text.
    /// </summary>
    public static class EncryptionHelper
    {
        /// <summary>
        /// The result is the IV bytes followed by the cipher text, as base64. Aes.Create makes a
        /// fresh random IV, so the same text encrypts differently on every call.
        /// </summary>
        public static string Encrypt(string plainText, string key)
        {
            using (var aes = CreateAes(key))
            using (var encryptor = aes.CreateEncryptor())
            {
                var plain = Encoding.UTF8.GetBytes(plainText);
                var cipher = encryptor.TransformFinalBlock(plain, 0, plain.Length);
                var result = new byte[aes.IV.Length + cipher.Length];
                aes.IV.CopyTo(result, 0);
                cipher.CopyTo(result, aes.IV.Length);
                return Convert.ToBase64String(result);
            }
        }

        public static string Decrypt(string cipherText, string key)
        {
            var data = Convert.FromBase64String(cipherText);
            using (var aes = CreateAes(key))
            {
                // The IV length is the block size in bytes: 128 bits gives 16. The bytes after it
                // are the cipher text.
                aes.IV = data.AsSpan(0, aes.BlockSize / 8).ToArray();
                using (var decryptor = aes.CreateDecryptor())
                {
                    var plain = decryptor.TransformFinalBlock(data, aes.IV.Length, data.Length - aes.IV.Length);
                    return Encoding.UTF8.GetString(plain);
                }
            }
        }

        private static Aes CreateAes(string key)
        {
            var aes = Aes.Create();
            // SHA-256 of the key string gives 32 bytes, so every key string becomes a 256-bit key.
            aes.Key = SHA256.HashData(Encoding.UTF8.GetBytes(key));
            return aes;
        }
    }
}
