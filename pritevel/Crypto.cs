/*
 * Encrypt and Decrypt are inverses: Decrypt expects exactly the byte layout that Encrypt returns,
 * under the same key.
 */
using System.Linq;
using System.Security.Cryptography;

namespace pritevel
{
    /// <summary>
    /// AES (CBC, PKCS7) with a random IV that travels in front of the encrypted bytes.
    /// </summary>
    public static class Crypto
    {
        public static byte[] Encrypt(byte[] data, byte[] key)
        {
            using (var aes = Aes.Create())
            {
                aes.Key = key;
                using (var encryptor = aes.CreateEncryptor())
                    return aes.IV.Concat(encryptor.TransformFinalBlock(data, 0, data.Length)).ToArray();
            }
        }

        public static byte[] Decrypt(byte[] data, byte[] key)
        {
            using (var aes = Aes.Create())
            {
                aes.Key = key;
                // Reads back the 16-byte IV that Encrypt prepended and decrypts only the bytes
                // after it.
                aes.IV = data.Take(16).ToArray();
                using (var decryptor = aes.CreateDecryptor())
                    return decryptor.TransformFinalBlock(data, 16, data.Length - 16);
            }
        }
    }
}
