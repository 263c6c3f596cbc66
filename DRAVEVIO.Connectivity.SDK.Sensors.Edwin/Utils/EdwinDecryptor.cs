/*
 * Decrypts a 24-byte advertisement payload with AES-128 in ECB mode in two overlapping steps.
 * Bytes 8–23 are decrypted first. The first eight bytes of that result are joined with the
 * original bytes 0–7, and this block is decrypted to give output bytes 0–15. Output bytes 16–23
 * are the last eight bytes of the first step.
 */
using System;
using System.Security.Cryptography;

namespace DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Utils
{
    internal static class EdwinDecryptor
    {
        public static byte[] DecryptEdwinAdvertisementData(byte[] data, byte[] key)
        {
            using (var algo = new AesCryptoServiceProvider())
            {
                algo.KeySize = 128;
                algo.BlockSize = 128;
                algo.Key = key;
                algo.Mode = CipherMode.ECB;
                algo.Padding = PaddingMode.Zeros;
                var decryptor = algo.CreateDecryptor();

                // When bytes 8–15 sum to zero, the input is returned as it came, without
                // decryption.
                if (!IsDataValid(data))
                    return data;

                var secondBlock = decryptor.TransformFinalBlock(data, 8, 16);
                var payload = new byte[16];
                Array.Copy(data, 0, payload, 0, 8);
                Array.Copy(secondBlock, 0, payload, 8, 8);
                var decryptPayload = decryptor.TransformFinalBlock(payload, 0, 16);
                var result = new byte[24];
                Array.Copy(decryptPayload, 0, result, 0, 16);
                Array.Copy(secondBlock, 8, result, 16, 8);
                return result;
            }
        }

        /// <summary>
        /// Needs at least 16 bytes; the byte sum of 8–15 is zero only when every one of those bytes
        /// is zero.
        /// </summary>
        private static bool IsDataValid(byte[] data)
        {
            var result = 0;
            for (var i = 8; i < 16; i++)
            {
                result += data[i];
            }

            return result != 0;
        }
    }
}
