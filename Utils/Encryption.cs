/*
 * Provides string helpers: an MD5 digest rendered as hex, and a reversible pair where Encrypt
 * turns ASCII text into Base64 and Decrypt turns it back. Token builds its tokens with this pair.
 */
using System;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;

namespace Utils
{
	public class Encryption
    {
        public static string GetMD5Hash(string valor)
        {
            try
            {
                MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
                // The 16-byte digest becomes 32 uppercase hex digits once BitConverter's dash
                // separators are removed.
                return BitConverter.ToString(md5.ComputeHash(Encoding.UTF8.GetBytes(valor))).Replace("-", string.Empty);
            }

            catch (Exception erro)
            {
                throw new Exception("Erro ao encriptar - " + erro.Message);
            }
        }

        public static string Encrypt(string DecryptedStr)
        {
            return Convert.ToBase64String(Encoding.ASCII.GetBytes(DecryptedStr));
        }

        public static string Decrypt(string CryptedStr)
        {
            var base64EncodedBytes = Convert.FromBase64String(CryptedStr);
            return Encoding.ASCII.GetString(base64EncodedBytes);
        }
    }
}
