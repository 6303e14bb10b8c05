/*
 * Turns a string into Base64 DES ciphertext, which the tests decrypt with the same eight bytes
 * used as both key and IV.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace wlshzj_lanucher_fentania
{
    /// <summary>
    /// DES加密
    /// </summary>
    public static class DESCrypter
    {
        /// <summary>
        /// DES(CBC, PKCS7)加密，key的前8个字节作密钥和向量，返回Base64
        /// </summary>
        public static string Encrypt(string text, string key)
        {
            byte[] keyBytes = new byte[8];
            // Array.Copy throws if the key encodes to fewer than 8 UTF-8 bytes, and any bytes
            // after the eighth are ignored.
            Array.Copy(Encoding.UTF8.GetBytes(key), keyBytes, keyBytes.Length);
            byte[] data = Encoding.UTF8.GetBytes(text);
            using (DES des = DES.Create())
            {
                des.Key = keyBytes;
                des.IV = keyBytes;
                using (ICryptoTransform encryptor = des.CreateEncryptor())
                {
                    // With PKCS7 the ciphertext length is rounded up to a multiple of 8, so 12
                    // bytes of text give 16 bytes, or 24 Base64 characters.
                    return Convert.ToBase64String(encryptor.TransformFinalBlock(data, 0, data.Length));
                }
            }
        }
    }
}
