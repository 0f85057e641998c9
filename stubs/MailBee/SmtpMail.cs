// Stand-in for the outside MailBee library, not the real one: the message and the SMTP server
// settings, composed with MimeKit.
using System;
using System.IO;
using MailBee.Security;
using MimeKit;

namespace MailBee.SmtpMail
{
    public class EmailAddress
    {
        public string DisplayName { get; set; }
        public string Email { get; set; }

        public string AsString
        {
            get { return new MailboxAddress(DisplayName ?? "", Email ?? "").ToString(); }
            set
            {
                MailboxAddress address = MailboxAddress.Parse(value);
                DisplayName = address.Name;
                Email = address.Address;
            }
        }
    }

    /// <summary>
    /// Kept as the text of the header, which need not hold any address.
    /// </summary>
    public class EmailAddressCollection
    {
        public string AsString { get; set; } = "";

        public void Add(string email, string displayName)
        {
            string address = new MailboxAddress(displayName, email).ToString();
            AsString = AsString.Length == 0 ? address : AsString + ", " + address;
        }
    }

    public class AttachmentCollection
    {
        private readonly MimeKit.AttachmentCollection items;

        internal AttachmentCollection(MimeKit.AttachmentCollection items)
        {
            this.items = items;
        }

        public void Add(string filename)
        {
            try
            {
                items.Add(filename);
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
            {
                throw new MailBeeIOException(ex.Message, ex);
            }
        }
    }

    public class MailMessage
    {
        private readonly BodyBuilder body = new BodyBuilder();

        public MailMessage()
        {
            Attachments = new AttachmentCollection(body.Attachments);
        }

        public EmailAddress From { get; } = new EmailAddress();
        public EmailAddressCollection To { get; } = new EmailAddressCollection();
        public string Subject { get; set; }
        public AttachmentCollection Attachments { get; }

        public string BodyPlainText
        {
            get { return body.TextBody; }
            set { body.TextBody = value; }
        }

        public string BodyHtmlText
        {
            get { return body.HtmlBody; }
            set { body.HtmlBody = value; }
        }

        internal MimeMessage ToMimeMessage()
        {
            MimeMessage message = new MimeMessage();
            message.Headers.Replace(HeaderId.From, From.AsString);
            message.Headers.Replace(HeaderId.To, To.AsString);
            message.Subject = Subject;
            message.Body = body.ToMessageBody();
            return message;
        }
    }

    [Flags]
    public enum ExtendedSmtpOptions { None = 0, Pipelining = 1, NoChunking = 2 }

    public class SmtpServer
    {
        public SmtpServer()
        {
        }

        public SmtpServer(string name, int port, int priority)
        {
            Name = name;
            Port = port;
            Priority = priority;
        }

        public string Name { get; set; }
        public int Port { get; set; } = 25;
        public SslStartupMode SslMode { get; set; }
        public AuthenticationMethods AuthMethods { get; set; }
        public string AccountName { get; set; }
        public string Password { get; set; }
        /// <summary>-1: no limit.</summary>
        public int MaxConnectionCount { get; set; } = -1;
        /// <summary>-1: no limit.</summary>
        public int MaxSendPerSessionCount { get; set; } = -1;
        /// <summary>Milliseconds between two sessions with this server.</summary>
        public int PauseInterval { get; set; }
        public ExtendedSmtpOptions SmtpOptions { get; set; }
        /// <summary>Lower values are tried first.</summary>
        public int Priority { get; set; }
    }
}
