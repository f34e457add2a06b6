/*
 * Encrypts and decrypts strings with a password. The text becomes UTF-16 bytes, a Rijndael key and
 * IV are derived from the password by Rfc2898DeriveBytes with a fixed 13-byte salt, and the
 * ciphertext is carried as Base64. A round trip works only because both public methods derive the
 * key and IV with the same calls in the same order.
 */
using System;
using System.Linq;
using System.Text;
using System.Security.Cryptography;
using System.IO;

namespace UI.Common
{
    public class ClientSideEncryptionUtils
    {
        /// <summary>
        /// Writes the plaintext through an encrypting CryptoStream into memory. Close flushes the
        /// final padded block, so the buffer is read only after it.
        /// </summary>
        private static byte[] Encrypt(byte[] clearData, byte[] Key, byte[] IV)
        {
            MemoryStream ms = new MemoryStream();

            Rijndael alg = Rijndael.Create();
            alg.Key = Key;
            alg.IV = IV;
            CryptoStream cs = new CryptoStream(ms, alg.CreateEncryptor(), CryptoStreamMode.Write);
            cs.Write(clearData, 0, clearData.Length);
            cs.Close();
            byte[] encryptedData = ms.ToArray();
            return encryptedData;
        }

        private static byte[] Decrypt(byte[] cipherData, byte[] Key, byte[] IV)
        {
            MemoryStream ms = new MemoryStream();
            Rijndael alg = Rijndael.Create();

            alg.Key = Key;
            alg.IV = IV;

            CryptoStream cs = new CryptoStream(ms, alg.CreateDecryptor(), CryptoStreamMode.Write);

            cs.Write(cipherData, 0, cipherData.Length);

            cs.Close();

            byte[] decryptedData = ms.ToArray();

            return decryptedData;
        }

        public static string Encrypt(string clearText, string Password)
        {
            byte[] clearBytes = Encoding.Unicode.GetBytes(clearText);

            byte[] salt = new byte[13] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13 };
            Rfc2898DeriveBytes pdb = new Rfc2898DeriveBytes(Password, salt);

            // Successive GetBytes calls continue one derived stream, so the 32-byte key and the
            // 16-byte IV are different bytes. Decrypt must repeat these two calls in this order.
            byte[] encryptedData = Encrypt(clearBytes, pdb.GetBytes(32), pdb.GetBytes(16));

            return Convert.ToBase64String(encryptedData);
        }
        public static string Decrypt(string cipherText, string Password)
        {
            byte[] cipherBytes = Convert.FromBase64String(cipherText);

            byte[] salt = new byte[13] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13 };
            Rfc2898DeriveBytes pdb = new Rfc2898DeriveBytes(Password, salt);

            byte[] cipherData = Decrypt(cipherBytes, pdb.GetBytes(32), pdb.GetBytes(16));

            return Encoding.Unicode.GetString(cipherData);
        }
    }
}
