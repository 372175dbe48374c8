/*
 * Unit tests for the Utils helpers that need no database: MD5 hashing, the reversible Encrypt and
 * Decrypt pair, token generation and reading, and the flattening of exception messages.
 */
using System;
using Utils;
using Xunit;

namespace QuaritoTests
{
    public class UtilsTests
    {
        [Fact]
        public void Md5IsUpperHexAndBase64RoundTrips()
        {
            Assert.Equal("5EF50BDFAEBA5BE9DABDC9804099A663", Encryption.GetMD5Hash("secret"));
            Assert.Equal("cXVhcml0bw==", Encryption.Encrypt("quarito"));
            Assert.Equal("quarito", Encryption.Decrypt(Encryption.Encrypt("quarito")));
        }

        [Fact]
        public void TokenReadsBackItsDateAndData()
        {
            string Generated = Token.GenerateSafeToken();
            Token Info = Token.GetTokenInfo(Generated);
            // The token's date falls within the last minute.
            Assert.InRange(Info.Date, DateTime.Now.AddMinutes(-1), DateTime.Now);
            Assert.Equal(Encryption.Decrypt(Generated), Info.TokenData);
            // TokenData is Base64 that decodes to 24 bytes.
            Assert.Equal(24, Convert.FromBase64String(Info.TokenData).Length);
            // Two calls give different tokens.
            Assert.NotEqual(Generated, Token.GenerateSafeToken());
        }

        [Fact]
        public void ExceptionDetailsTakeTheInnerMessages()
        {
            // With no inner exception, the outer message is returned.
            Assert.Equal("outer", ExceptionTreatment.GetExceptionDetails(new Exception("outer")));
            Assert.Equal("inner", ExceptionTreatment.GetExceptionDetails(new Exception("outer", new Exception("inner"))));
            // The outermost message is dropped, and the inner messages are joined with " - ".
            Assert.Equal("inner - deepest", ExceptionTreatment.GetExceptionDetails(new Exception("outer", new Exception("inner", new Exception("deepest")))));
        }
    }
}
