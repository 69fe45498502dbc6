using System;
using System.Security.Cryptography;
using System.Text;

namespace BELBELIO.AppObjects.Classes
{
    static class AES_Encryption
    {
        /// <summary>
        /// AES in CBC mode with PKCS7 padding. The key is PBKDF2 (HMAC-SHA1) of passPhrase with the
        /// ASCII salt, keySize bits long; the IV is the ASCII initVector. Returns the cipher text
        /// as Base64.
        /// </summary>
        public static string Encrypt(string plainText, string passPhrase, string saltValue, int passwordIterations, string initVector, int keySize)
        {
            byte[] key = Rfc2898DeriveBytes.Pbkdf2(passPhrase, Encoding.ASCII.GetBytes(saltValue), passwordIterations, HashAlgorithmName.SHA1, keySize / 8);
            using (Aes aes = Aes.Create())
            {
                aes.Key = key;
                return Convert.ToBase64String(aes.EncryptCbc(Encoding.UTF8.GetBytes(plainText), Encoding.ASCII.GetBytes(initVector), PaddingMode.PKCS7));
            }
        }
    }
}
