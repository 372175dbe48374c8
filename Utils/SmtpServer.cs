/*
 * Sends the portal's HTML e-mails from one fixed sender account. Each template is a string built
 * once, when the class is first initialized, with the logo address already inserted. Its doubled
 * braces survive as {0}, {1} and so on, which string.Format fills per message. Every send method
 * builds a MailMessage, sets its subject and body, and hands it to a fresh SmtpClient, disposing
 * both afterward. Failures come back as a plain Exception carrying only a message, which is built
 * by ExceptionTreatment except in the attachment method.
 */
using System;
using System.Net.Mail;
using System.IO;

namespace Utils
{
	public class SmtpServer
	{
        /// <summary>
        /// Sender address of every message built below.
        /// </summary>
        private static string Account { get; } = "contact@portal.example";

        /// <summary>
        /// The templates read this value only while they are being initialized, so setting it later
        /// does not change the logo in any of them.
        /// </summary>
        private static string Img { get; set; } = "https://images.example/logo.jpg";

        /// Template de e-mail de Registro.
        private static string RegisterEmail { get; } = $@"<p>Olá, {{0}}!</p><p>Seu cadastro foi registrado com sucesso. Aproveite o melhor do sistema QUARITO.</p><br /><p>Atenciosamente,</p><p><img src=""{Img}""width=""50"" height=""50"">Equipe QUARITO<a href='http://portal.example/'>Acesse já!</a></p>";

        /// Template de e-mail de "Esqueci minha senha"
        private static string ForgotPassword { get; } = $@"<p>Olá, {{0}}!</p> <p> Para redefinir sua senha, acesso o link clicando <a href='http://portal.example/UserLogin/ResetPassword?Token={{1}}'>aqui</a>, e insira uma nova senha!</p> <br /><p>Atenciosamente,</p><p><img src=""{Img}""width=""50"" height=""50"">Equipe QUARITO<a href='http://portal.example/'>Acesse já!</a></p>";

        /// Template de e-mail para requisição de acesso Premium
        private static string NewRequest { get; } = $@"<p>Olá, {{0}}!</p> <p>Sua requisição de acesso Premium foi feita com sucesso! Agora basta aguardar a aprovação</p> <br /><p>Atenciosamente,</p><p><img src=""{Img}""width=""50"" height=""50"">Equipe QUARITO<a href='http://portal.example/'>Acesse já!</a></p>";

        /// Template de e-mail para aprovação da requisição de acesso Premium
        private static string RequestApproved { get; } = $@"<p>Olá, {{0}}!</p> <p>Sua requisição de acesso Premium foi aprovada!<br />Estamos felizes em poder trabalhar com o Sr(a).</p> <br /><p>Atenciosamente,</p><p><img src=""{Img}""width=""50"" height=""50"">Equipe QUARITO<a href='http://portal.example/'>Acesse já!</a></p>";

        /// Template de e-mail para reprovar requisição de acesso Premium
        private static string RequestDenied { get; } = $@"<p>Olá, {{0}}!</p> <p>Sua requisição de acesso Premium foi negada!</p> <br /><p>Atenciosamente,</p><p><img src=""{Img}""width=""50"" height=""50"">Equipe QUARITO<a href='http://portal.example/'>Acesse já!</a></p>";

        /// Template de e-mail quando um administrador responde uma mensagem
        private static string ResponseEmail { get; } = $@"<p>Olá, {{0}}!</p><p>Em relação ao seus contato:</p><p>Data: {{1}};</p><p>Assunto: {{2}};</p><p>Mensagem: {{3}};</p><p>Resposta:</p><p>{{4}}</p></br><p>Atenciosamente,</p><p><img src=""{Img}""width=""50"" height=""50"">Equipe QUARITO<a href='http://portal.example/'>Acesse já!</a></p>";

        ///Método que envia o e-mail quando um novo usuário se registra.
        public static void SendEmailWelcome(string UserEmail, string Name)
        {
            try
            {
                using (MailMessage myMessage = new MailMessage(Account, UserEmail))
                {
                    myMessage.Subject = "Bem Vindo";
                    myMessage.Body = string.Format(RegisterEmail, Name);
                    myMessage.IsBodyHtml = true;
                    // A parameterless SmtpClient takes its host, port and credentials from the
                    // application's mail configuration, so no server is named here.
                    using (SmtpClient smtp = new SmtpClient())
                    {
                        // Send blocks until the server accepts the message or throws.
                        smtp.Send(myMessage);
                    }
                }
            }

            catch (Exception Exceptione)
            {
                // The original exception is not kept as the inner exception, so callers see only
                // the condensed message.
                throw new Exception(ExceptionTreatment.GetExceptionDetails(Exceptione));
            }
        }

        ///Método que envia o e-mail ao usuário que esqueceu a senha e tenta recupera-la.
        public static void SendEmailResetPassword(string UserEmail, string Name, string Token)
        {
            try
            {
                using (MailMessage myMessage = new MailMessage(Account, UserEmail))
                {
                    myMessage.Subject = "Redefinição de senha";
                    // The token is escaped because it goes into the link's query string, and
                    // Base64 tokens can contain '+', '/' and '=' characters.
                    myMessage.Body = string.Format(ForgotPassword, Name, Uri.EscapeDataString(Token));
                    myMessage.IsBodyHtml = true;
                    using (SmtpClient smtp = new SmtpClient())
                    {
                        smtp.Send(myMessage);
                    }
                }
            }

            catch (Exception Exceptione)
            {
                throw new Exception(ExceptionTreatment.GetExceptionDetails(Exceptione));
            }
        }

        ///Método que envia informativo de acesso Premium ao usuário.
        public static void SendEmailRequest(string UserEmail, string Name, int Type)
        {
            try
            {
                using (MailMessage myMessage = new MailMessage(Account, UserEmail))
                {
                    myMessage.Subject = "Requisição de Acesso Premium";
                    // Type chooses the template: 1 gives the approved one, 0 the new-request one,
                    // and any other value, such as 2 or -1, the denied one. The subject is the
                    // same for all three.
                    myMessage.Body = string.Format((Type == 1) ? RequestApproved : ((Type == 0) ? NewRequest : RequestDenied), Name);
                    myMessage.IsBodyHtml = true;
                    using (SmtpClient smtp = new SmtpClient())
                    {
                        smtp.Send(myMessage);
                    }
                }
            }

            catch (Exception Exceptione)
            {
                throw new Exception(ExceptionTreatment.GetExceptionDetails(Exceptione));
            }
        }

        ///Método que envia ao usuário a resposta do administrador sobre a mensagem enviada.
        public static void SendEmailResponse(string User, DateTime Date, string Subject, string MessageContent, string MessageResponse, string UserEmail)
        {
            try
            {
                using (MailMessage myMessage = new MailMessage(Account, UserEmail))
                {
                    // The reply reuses the user's original subject behind an "RES:" prefix, and
                    // the same subject is repeated in the body.
                    myMessage.Subject = "RES:" + Subject;
                    // Placeholders fill in order: {0} user name, {1} date as day/month/year with
                    // 24-hour time, {2} subject, {3} original message, {4} administrator's reply.
                    myMessage.Body = string.Format(ResponseEmail, User, Date.ToString("dd/MM/yyyy HH:mm"), Subject, MessageContent, MessageResponse);
                    myMessage.IsBodyHtml = true;
                    using (SmtpClient smtp = new SmtpClient())
                    {
                        smtp.Send(myMessage);
                    }
                }
            }

            catch (Exception Exceptione)
            {
                throw new Exception(ExceptionTreatment.GetExceptionDetails(Exceptione));
            }
        }

        ///Método que envia com opção de anexo para o cliente.
        public static void SendMessageAttachment(Stream File, string UserEmail, string Message, string Subject)
        {
            try
            {
                using (MailMessage myMessage = new MailMessage(Account, UserEmail))
                {
                    myMessage.Subject = Subject;
                    // The caller's text is sent as the whole HTML body, with no template around
                    // it.
                    myMessage.Body = Message;
                    myMessage.IsBodyHtml = true;
                    // The attachment is always named Chave.pdf and typed as PDF, whatever the
                    // stream holds. Disposing the message later disposes this attachment and, with
                    // it, the caller's stream.
                    myMessage.Attachments.Add(new Attachment(File, "Chave.pdf", "application/pdf"));
                    using (SmtpClient smtp = new SmtpClient())
                    {
                        smtp.Send(myMessage);
                    }
                }
            }
            catch (Exception Exceptione)
            {
                // Unlike the other senders, this wraps only the outer exception's message behind a
                // fixed prefix.
                throw new Exception("Erro ao enviar email " + Exceptione.Message);
            }
        }
    }
}
