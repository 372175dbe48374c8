/*
 * Builds opaque tokens that carry their creation time and reads that time back, using the Base64
 * pair in Encryption as the outer layer.
 */
using System;
using System.Linq;

namespace Utils
{
	public class Token
	{
        public string TokenData { get; set; }
        public DateTime Date { get; set; }

        public static string GenerateSafeToken()
        {
            try
            {
                DateTime Date = DateTime.Now;

                byte[] DateByte = BitConverter.GetBytes(Date.ToBinary());
                byte[] GuidByte = Guid.NewGuid().ToByteArray();
                // 8 time bytes plus 16 GUID bytes give 24 bytes, which Base64 turns into 32
                // characters. Encrypt then encodes those 32 again, giving a 44-character token.
                return Encryption.Encrypt(Convert.ToBase64String(DateByte.Concat(GuidByte).ToArray()));
            }
            catch (Exception Exceptione)
            {
                throw new Exception(ExceptionTreatment.GetExceptionDetails(Exceptione));
            }
        }

        public static Token GetTokenInfo(string Token)
        {
            try
            {
                Token TokenInfo = new Token();
                Token = Encryption.Decrypt(Token);
                byte[] TokenByte = Convert.FromBase64String(Token);
                // The first 8 bytes are the time written by GenerateSafeToken. TokenData keeps the
                // inner Base64 string, not the token passed in.
                TokenInfo.Date = DateTime.FromBinary(BitConverter.ToInt64(TokenByte, 0));
                TokenInfo.TokenData = Token;
                return TokenInfo;
            }
            catch (Exception Exceptione)
            {
                throw new Exception(ExceptionTreatment.GetExceptionDetails(Exceptione));
            }
        }
    }
}
