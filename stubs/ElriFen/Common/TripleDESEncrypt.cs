// Stand-in for the maker's ElriFen.Common library (not part of this product): real TripleDES keyed from a string.
using System;
using System.Security.Cryptography;
using System.Text;

namespace ElriFen.Common.Encrypt
{
    public static class TripleDESEncrypt
    {
        public static string Encrypt(string text, string key)
        {
            using (TripleDES des = Create(key))
            using (ICryptoTransform transform = des.CreateEncryptor())
            {
                byte[] data = Encoding.UTF8.GetBytes(text);
                return Convert.ToBase64String(transform.TransformFinalBlock(data, 0, data.Length));
            }
        }

        /// <summary>Throws on null, malformed or wrongly keyed input.</summary>
        public static string Decrypt(string text, string key)
        {
            using (TripleDES des = Create(key))
            using (ICryptoTransform transform = des.CreateDecryptor())
            {
                byte[] data = Convert.FromBase64String(text);
                return Encoding.UTF8.GetString(transform.TransformFinalBlock(data, 0, data.Length));
            }
        }

        private static TripleDES Create(string key)
        {
            using (SHA256 sha = SHA256.Create())
            {
                byte[] hash = sha.ComputeHash(Encoding.UTF8.GetBytes(key));
                TripleDES des = TripleDES.Create();
                byte[] desKey = new byte[24], iv = new byte[8];
                Array.Copy(hash, 0, desKey, 0, 24);
                Array.Copy(hash, 24, iv, 0, 8);
                des.Key = desKey;
                des.IV = iv;
                des.Mode = CipherMode.CBC;
                des.Padding = PaddingMode.PKCS7;
                return des;
            }
        }
    }
}
