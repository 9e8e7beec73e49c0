using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace ToolsHelper.Tool
{
    /// <summary>
    /// AES with the program's own key, for the values that it keeps in its config file.
    /// isBase64 says how the cipher text is written: Base64 when true, hex when false.
    /// </summary>
    public static class AESManage
    {
        private static readonly byte[] Key = Encoding.UTF8.GetBytes("TransferUI.Config.Values.AES.Key");
        private static readonly byte[] IV = Encoding.UTF8.GetBytes("TransferUI.IV.16");

        /// <summary>
        /// The cipher text of plainText, or "" when it fails.
        /// </summary>
        public static string AESEncrypt(string plainText, bool isBase64)
        {
            try
            {
                byte[] plain = Encoding.UTF8.GetBytes(plainText);
                using (Aes aes = Aes.Create())
                using (ICryptoTransform encryptor = aes.CreateEncryptor(Key, IV))
                {
                    byte[] cipher = encryptor.TransformFinalBlock(plain, 0, plain.Length);
                    return isBase64 ? Convert.ToBase64String(cipher) : BitConverter.ToString(cipher).Replace("-", "");
                }
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// The plain text of cipherText, or "" when it does not decrypt.
        /// </summary>
        public static string AESDecrypt(string cipherText, bool isBase64)
        {
            try
            {
                byte[] cipher = isBase64
                    ? Convert.FromBase64String(cipherText)
                    : Enumerable.Range(0, cipherText.Length / 2).Select(i => Convert.ToByte(cipherText.Substring(i * 2, 2), 16)).ToArray();
                using (Aes aes = Aes.Create())
                using (ICryptoTransform decryptor = aes.CreateDecryptor(Key, IV))
                {
                    return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(cipher, 0, cipher.Length));
                }
            }
            catch
            {
                return "";
            }
        }
    }
}
