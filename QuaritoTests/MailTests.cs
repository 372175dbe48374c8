/*
 * Sends real messages through SmtpServer and checks what the local SMTP server stores. Each test
 * uses fresh random recipients, finds the stored message whose envelope header names that
 * recipient, and compares its decoded subject and body. Received polls, because the file may
 * appear only after the send call returns. The last test changes the SMTP port in the loaded
 * configuration and restores it afterwards.
 */
using System;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Net.Configuration;
using System.Text;
using System.Text.RegularExpressions;
using Utils;
using Xunit;

namespace QuaritoTests
{
    /// <summary>
    /// Each e-mail is read back from the Maildir that the SMTP server of scripts/start-services.sh
    /// writes: its subject and its decoded body.
    /// </summary>
    public class MailTests
    {
        /// <summary>
        /// Tries up to 50 times, 100 ms apart (about 5 seconds), and returns subject then body; it
        /// throws if no file for the recipient appears.
        /// </summary>
        private static string[] Received(string To)
        {
            for (int i = 0; i < 50; i++)
            {
                // Matches on the X-RcptTo header the server writes, so each test needs unique
                // addresses or it could pick up an older mail.
                string Path = Directory.GetFiles("/tmp/quarito-mail/new").FirstOrDefault(x => File.ReadAllText(x).Contains("X-RcptTo: " + To));
                if (Path != null)
                {
                    string Text = File.ReadAllText(Path);
                    // Takes the Subject header together with its folded continuation lines, which
                    // start with a space.
                    string Subject = Regex.Match(Text, @"^Subject: (.*(\r?\n .*)*)", RegexOptions.Multiline).Groups[1].Value;
                    // Each UTF-8 Q encoded word is decoded: =XX becomes that byte, an underscore
                    // becomes a space and any other character is its own byte, and the bytes are
                    // then read as UTF-8, so =C3=A7 becomes ç. A folding break matches with an
                    // empty group and so is removed.
                    Subject = Regex.Replace(Subject, @"=\?utf-8\?Q\?([^?]*)\?=|\r?\n ", x => Encoding.UTF8.GetString(Regex.Matches(x.Groups[1].Value, "=..|.")
                        .Cast<System.Text.RegularExpressions.Match>().Select(c => c.Value.Length == 3 ? Convert.ToByte(c.Value.Substring(1), 16) : c.Value == "_" ? (byte)32 : (byte)c.Value[0]).ToArray()), RegexOptions.IgnoreCase);
                    // The body is everything after the first blank line, which ends the headers.
                    string Body = Text.Substring(Regex.Match(Text, @"\r?\n\r?\n").Index).Trim();
                    // The body is base64-decoded whenever that transfer-encoding header appears
                    // anywhere in the file.
                    return new[] { Subject, Text.Contains("Content-Transfer-Encoding: base64") ? Encoding.UTF8.GetString(Convert.FromBase64String(Body)) : Body };
                }
                System.Threading.Thread.Sleep(100);
            }
            throw new Exception("No mail for " + To);
        }

        private static string NewAddress()
        {
            return Guid.NewGuid().ToString("N") + "@test.example";
        }

        [Fact]
        public void WelcomeAndResetCarryTheNameAndToken()
        {
            string To = NewAddress(), Reset = NewAddress();
            SmtpServer.SendEmailWelcome(To, "Ana");
            SmtpServer.SendEmailResetPassword(Reset, "Bia", "TOKEN+1/2=");
            string[] Welcome = Received(To);
            Assert.Equal("Bem Vindo", Welcome[0]);
            Assert.Contains("Olá, Ana!", Welcome[1]);
            string[] Link = Received(Reset);
            Assert.Equal("Redefinição de senha", Link[0]);
            Assert.Contains("Olá, Bia!", Link[1]);
            // The token must come back unchanged after URL decoding, so its +, / and = characters
            // have to be escaped in the link.
            string Href = Regex.Match(Link[1], "href='([^']*ResetPassword[^']*)'").Groups[1].Value;
            Assert.StartsWith("http://portal.example/UserLogin/ResetPassword?Token=", Href);
            Assert.Equal("TOKEN+1/2=", System.Net.WebUtility.UrlDecode(Href.Substring(Href.IndexOf("Token=") + 6)));
        }

        [Fact]
        public void RequestTextDependsOnItsType()
        {
            string New = NewAddress(), Approved = NewAddress(), Denied = NewAddress();
            // Type 0 reads as a new request, 1 as approved and any other value, 7 here, as denied,
            // as the texts asserted below show.
            SmtpServer.SendEmailRequest(New, "Ana", 0);
            SmtpServer.SendEmailRequest(Approved, "Ana", 1);
            SmtpServer.SendEmailRequest(Denied, "Ana", 7);
            Assert.Equal("Requisição de Acesso Premium", Received(New)[0]);
            Assert.Contains("foi feita com sucesso", Received(New)[1]);
            Assert.Contains("foi aprovada", Received(Approved)[1]);
            Assert.Contains("foi negada", Received(Denied)[1]);
        }

        [Fact]
        public void ResponseQuotesTheMessageAndAttachmentIsAPdf()
        {
            string To = NewAddress(), Attached = NewAddress();
            SmtpServer.SendEmailResponse("Ana", new DateTime(2026, 3, 4, 15, 6, 0), "Horario", "Quando abre?", "As 8h", To);
            SmtpServer.SendMessageAttachment(new MemoryStream(Encoding.ASCII.GetBytes("%PDF-1.4")), Attached, "<p>Sua chave</p>", "Chave");
            string[] Response = Received(To);
            Assert.Equal("RES:Horario", Response[0]);
            // The reply quotes the original date in day/month/year hour:minute form, then the
            // subject and message, then the answer.
            Assert.Contains("<p>Data: 04/03/2026 15:06;</p><p>Assunto: Horario;</p><p>Mensagem: Quando abre?;</p><p>Resposta:</p><p>As 8h</p>", Response[1]);
            string[] Key = Received(Attached);
            Assert.Equal("Chave", Key[0]);
            Assert.Contains("<p>Sua chave</p>", Key[1]);
            // The attachment is named after the subject with .pdf, and its bytes appear in base64.
            Assert.Contains("content-disposition: attachment; filename=Chave.pdf", Key[1]);
            Assert.Contains(Convert.ToBase64String(Encoding.ASCII.GetBytes("%PDF-1.4")), Key[1]);
        }

        [Fact]
        public void WithNoServerListeningTheCallThrowsTheDetail()
        {
            // This edits the SMTP settings that ConfigurationManager loaded, in memory only;
            // nothing listens on port 9, so every send fails. The finally block restores the port
            // so that later mail tests still reach the server.
            SmtpNetworkElement Network = ((SmtpSection)ConfigurationManager.GetSection("system.net/mailSettings/smtp")).Network;
            int Port = Network.Port;
            Network.Port = 9;
            try
            {
                Exception Error = Assert.Throws<Exception>(() => SmtpServer.SendEmailWelcome(NewAddress(), "Ana"));
                // The welcome send passes the connection-refused detail through in its message,
                // while the attachment send puts its own prefix first.
                Assert.Contains("refused", Error.Message, StringComparison.OrdinalIgnoreCase);
                Error = Assert.Throws<Exception>(() => SmtpServer.SendMessageAttachment(new MemoryStream(), NewAddress(), "", ""));
                Assert.StartsWith("Erro ao enviar email ", Error.Message);
            }
            finally
            {
                Network.Port = Port;
            }
        }
    }
}
