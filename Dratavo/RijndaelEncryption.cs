/*
 * Encrypts bytes with Rijndael in CBC mode under a fresh random 16-byte IV. It returns the IV
 * followed by the ciphertext, so the output alone carries what is needed besides the key to
 * decrypt it.
 */
using System;
using System.Text;
using System.Security.Cryptography;
using System.IO;

namespace Dratavo
{
    public static class RijndaelEncryption
    {
        public static byte[] Encrypt(byte[] pEncryptionKey, byte[] pData)
        {
            RijndaelManaged aes = new RijndaelManaged();
            aes.Mode = CipherMode.CBC;

            // Generate random IV
            RNGCryptoServiceProvider prov = new RNGCryptoServiceProvider();
            // 16 bytes matches RijndaelManaged's default 128-bit block size, which CBC requires
            // the IV to equal.
            byte[] randomIv = new byte[16];
            prov.GetBytes(randomIv);

            // The key must be a length Rijndael accepts, such as 16, 24 or 32 bytes, or
            // CreateEncryptor throws.
            ICryptoTransform encryptor = aes.CreateEncryptor(pEncryptionKey, randomIv);

            byte[] encryptedData;

            // Encrypt

            using (MemoryStream encryptionStream = new MemoryStream())
            {
                using (CryptoStream encrypt = new CryptoStream(encryptionStream, encryptor, CryptoStreamMode.Write))
                {
                    encrypt.Write(pData, 0, pData.Length);
                    // Writes the final block with the default PKCS7 padding; without it the last
                    // partial block would be lost. For example, 20 bytes of data become 32 bytes
                    // of ciphertext.
                    encrypt.FlushFinalBlock();
                    encryptedData = encryptionStream.ToArray();
                }
            }

            // Result = IV + encrypted data
            byte[] result = new byte[randomIv.Length + encryptedData.Length];
            // Layout is IV in bytes 0 to 15, then ciphertext. With 20 input bytes the result is 16
            // + 32 = 48 bytes, and a decryptor must take its IV from the first 16.
            Buffer.BlockCopy(randomIv, 0, result, 0, randomIv.Length);
            Buffer.BlockCopy(encryptedData, 0, result, randomIv.Length, encryptedData.Length);

            return result;
        }

    }
}
