// Stand-in for the outside MailBee library, not the real one: pickup files written with MimeKit,
// and sending through MailKit's SmtpClient over a pool of sessions for each server.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using MailKit.Net.Smtp;
using MailKit.Security;
using MimeKit;

namespace MailBee.SmtpMail
{
    public class Smtp
    {
        private static readonly SecureSocketOptions[] SslOptions =
        {
            SecureSocketOptions.None, SecureSocketOptions.SslOnConnect,
            SecureSocketOptions.StartTlsWhenAvailable, SecureSocketOptions.StartTls
        };
        private static readonly string[] SaslNames = { null, null, "LOGIN", "PLAIN", "NTLM", "GSSAPI" };

        private readonly Dictionary<string, Sessions> pools = new Dictionary<string, Sessions>();
        private CancellationTokenSource abort = new CancellationTokenSource();
        private volatile bool jobsStopped;
        private volatile bool busy;

        public Smtp()
        {
            Global.CheckInstalledKey();
        }

        public MailMessage Message { get; } = new MailMessage();

        /// <summary>
        /// True while SendJobs runs.
        /// </summary>
        public bool IsBusy
        {
            get { return busy; }
        }

        public void SubmitToPickupFolder(string pickupFolder, bool unusedFlag)
        {
            InternetAddressList to;
            InternetAddressList.TryParse(Message.To.AsString, out to);
            SubmitToPickupFolder(pickupFolder, null, Message.From.Email,
                string.Join(",", (to ?? new InternetAddressList()).Mailboxes.Select(m => m.Address)), unusedFlag);
        }

        /// <summary>
        /// Writes the envelope (X-Sender and X-Receiver lines) and the message as one .eml file,
        /// which gets that name only once it is whole.
        /// </summary>
        public void SubmitToPickupFolder(string pickupFolder, string fileName, string senderEmail, string recipientEmails, bool unusedFlag)
        {
            string path = Path.Combine(pickupFolder, fileName ?? Guid.NewGuid().ToString("N") + ".eml");
            StringBuilder envelope = new StringBuilder("X-Sender: " + senderEmail + "\r\n");
            foreach (string recipient in recipientEmails.Split(','))
                envelope.Append("X-Receiver: " + recipient.Trim() + "\r\n");

            using (FileStream stream = File.Create(path + ".tmp"))
            {
                byte[] bytes = Encoding.UTF8.GetBytes(envelope.ToString());
                stream.Write(bytes, 0, bytes.Length);
                Message.ToMimeMessage().WriteTo(stream);
            }
            File.Move(path + ".tmp", path);
        }

        /// <summary>
        /// Reads the envelope of a pickup file into recipients and returns its sender: the X-Sender
        /// and X-Receiver lines, or without them the From and the To and Cc addresses.
        /// </summary>
        public static string GetEnvelope(string emlPath, List<string> recipients)
        {
            MimeMessage message = MimeMessage.Load(emlPath);
            recipients.AddRange(message.Headers.Where(h => h.Field == "X-Receiver").Select(h => h.Value.Trim()));
            if (recipients.Count == 0)
                recipients.AddRange(message.To.Mailboxes.Concat(message.Cc.Mailboxes).Select(m => m.Address));
            string sender = message.Headers["X-Sender"];
            return sender != null ? sender.Trim() : message.From.Mailboxes.First().Address;
        }

        /// <summary>
        /// Calls job for each item, threadCount at once (-1: no limit), until StopJobs, then closes
        /// the sessions left open.
        /// </summary>
        public void SendJobs<T>(IEnumerable<T> jobs, int threadCount, Action<T> job)
        {
            jobsStopped = false;
            abort = new CancellationTokenSource();
            busy = true;
            try
            {
                Parallel.ForEach(jobs, new ParallelOptions { MaxDegreeOfParallelism = threadCount }, (item, state) =>
                {
                    if (jobsStopped)
                        state.Stop();
                    else
                        job(item);
                });
            }
            finally
            {
                lock (pools)
                {
                    foreach (Sessions pool in pools.Values)
                        foreach (Session session in pool.Idle)
                            Close(session.Client);
                    pools.Clear();
                }
                busy = false;
            }
        }

        /// <summary>
        /// Ends the jobs in progress after the messages in hand.
        /// </summary>
        public void StopJobs()
        {
            jobsStopped = true;
        }

        /// <summary>
        /// Cuts the connections in progress: their sends end in OperationCanceledException.
        /// </summary>
        public void Abort()
        {
            jobsStopped = true;
            abort.Cancel();
        }

        /// <summary>
        /// Sends the pickup file, less its envelope lines, through a session with the server: at
        /// most MaxConnectionCount sessions at once, MaxSendPerSessionCount messages each, and
        /// PauseInterval ms before each new session after the first.
        /// </summary>
        public void SendPickupFile(string emlPath, SmtpServer server, string sender, IEnumerable<string> recipients)
        {
            MimeMessage message = MimeMessage.Load(emlPath);
            message.Headers.RemoveAll("X-Sender");
            message.Headers.RemoveAll("X-Receiver");

            Sessions pool;
            Session session = null;
            lock (pools)
            {
                string key = server.Name + ":" + server.Port;
                if (!pools.TryGetValue(key, out pool))
                    pools[key] = pool = new Sessions();
                while (pool.Idle.Count == 0 && server.MaxConnectionCount > 0 && pool.Open >= server.MaxConnectionCount)
                    Monitor.Wait(pools);
                if (pool.Idle.Count > 0)
                    session = pool.Idle.Pop();
                else
                    pool.Open++;
            }

            bool reuse = false;
            try
            {
                if (session == null)
                {
                    if (Interlocked.Increment(ref pool.Started) > 1)
                        Thread.Sleep(server.PauseInterval);
                    session = new Session { Client = Connect(server) };
                }
                session.Client.Send(message, new MailboxAddress("", sender),
                    recipients.Select(r => new MailboxAddress("", r)), abort.Token);
                session.Sent++;
                reuse = server.MaxSendPerSessionCount < 0 || session.Sent < server.MaxSendPerSessionCount;
            }
            finally
            {
                if (!reuse && session != null)
                    Close(session.Client);
                lock (pools)
                {
                    if (reuse)
                        pool.Idle.Push(session);
                    else
                        pool.Open--;
                    Monitor.PulseAll(pools);
                }
            }
        }

        private SmtpClient Connect(SmtpServer server)
        {
            Client client = new Client();
            try
            {
                client.Connect(server.Name, server.Port, SslOptions[(int)server.SslMode], abort.Token);
                NetworkCredential credentials = new NetworkCredential(server.AccountName, server.Password);
                if (server.AuthMethods == AuthenticationMethods.Auto)
                    client.Authenticate(credentials, abort.Token);
                else if (server.AuthMethods != AuthenticationMethods.None)
                    client.Authenticate(SaslMechanism.Create(SaslNames[(int)server.AuthMethods], credentials), abort.Token);
            }
            catch
            {
                Close(client);
                throw;
            }
            if ((server.SmtpOptions & ExtendedSmtpOptions.Pipelining) == 0)
                client.Remove(SmtpCapabilities.Pipelining);
            if ((server.SmtpOptions & ExtendedSmtpOptions.NoChunking) != 0)
                client.Remove(SmtpCapabilities.Chunking);
            return client;
        }

        private static void Close(SmtpClient client)
        {
            try
            {
                if (client.IsConnected)
                    client.Disconnect(true);
            }
            catch (Exception)
            {
            }
            client.Dispose();
        }

        private class Client : SmtpClient
        {
            public void Remove(SmtpCapabilities capability)
            {
                Capabilities &= ~capability;
            }
        }

        private class Session
        {
            public SmtpClient Client;
            public int Sent;
        }

        private class Sessions
        {
            public readonly Stack<Session> Idle = new Stack<Session>();
            public int Open;
            public int Started;
        }
    }
}
