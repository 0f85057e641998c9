using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using MailBee.SmtpMail;

namespace MailBee.Queue
{
    /// <summary>
    /// The queue's folders and its delivery, with the settings of app.config in the program's own
    /// folder.
    /// </summary>
    public class QueueRunner
    {
        private readonly string csidl;
        private readonly object logLock = new object();

        /// <summary>
        /// The service's runner (service true) takes the licence and creates Mailer; the Control
        /// Panel's only loads and saves the settings.
        /// </summary>
        /// <param name="csidl">An Environment.SpecialFolder name or number that holds the default
        /// root folder; null for the root of the program's drive.</param>
        public QueueRunner(bool service, string csidl = null)
        {
            this.csidl = csidl;
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "app.config");
            ServiceConfig = File.Exists(path) ? Config.Load(path) : new Config();
            if (service)
            {
                if (!string.IsNullOrEmpty(ServiceConfig.LicenseKey))
                    Global.LicenseKey = ServiceConfig.LicenseKey;
                Mailer = new Smtp();
            }
        }

        public Config ServiceConfig { get; private set; }
        public Smtp Mailer { get; private set; }
        /// <summary>
        /// When set, a run's errors are written to it.
        /// </summary>
        public EventLog EventLogger { get; set; }

        private QueueConfig Queue
        {
            get { return ServiceConfig.Queue; }
        }

        public string GetDefaultRootFolder()
        {
            string parent = csidl == null
                ? Path.GetPathRoot(AppDomain.CurrentDomain.BaseDirectory)
                : Environment.GetFolderPath((Environment.SpecialFolder)Enum.Parse(typeof(Environment.SpecialFolder), csidl, true));
            return Path.Combine(parent, "MailBeeNetQueue Files");
        }

        public void SetRootFolderIfNotSet()
        {
            if (Queue.RootFolder == null)
                Queue.RootFolder = GetDefaultRootFolder();
        }

        public bool RootDirectoryExists()
        {
            return Directory.Exists(Queue.RootFolder);
        }

        /// <summary>
        /// Creates the root folder and its Pickup, Bad and Logs; an empty root takes the default first.
        /// </summary>
        public void CreateDirectoryStructure()
        {
            if (string.IsNullOrEmpty(Queue.RootFolder))
                Queue.RootFolder = GetDefaultRootFolder();
            AssertPickupFolder();
            AssertBadFolder();
            AssertLogsFolder();
        }

        public void AssertPickupFolder()
        {
            Directory.CreateDirectory(Queue.GetPickupFolderPath());
        }

        public void AssertBadFolder()
        {
            Directory.CreateDirectory(Queue.GetBadFolderPath());
        }

        public void AssertLogsFolder()
        {
            Directory.CreateDirectory(QueueConfig.GetLogsFolderPath(Queue.RootFolder));
        }

        public int GetPickupCount()
        {
            return Directory.GetFiles(Queue.GetPickupFolderPath()).Length;
        }

        public int GetBadCount()
        {
            return Directory.GetFiles(Queue.GetBadFolderPath()).Length;
        }

        /// <summary>
        /// Moves every file of Bad back to Pickup.
        /// </summary>
        public void RetryBads()
        {
            foreach (string file in Directory.GetFiles(Queue.GetBadFolderPath()))
                File.Move(file, Path.Combine(Queue.GetPickupFolderPath(), Path.GetFileName(file)));
        }

        /// <summary>
        /// One pass over the .eml files in Pickup, MaxThreadCount at once: a file that is sent is
        /// deleted, one that fails on every server moves to Bad. No error escapes.
        /// </summary>
        public void Run()
        {
            try
            {
                List<SmtpServer> servers = Queue.SmtpServers.OrderBy(s => s.Priority).ToList();
                if (servers.Count == 0 && Queue.DnsServers.Count == 0)
                    Queue.DnsServers.Autodetect();
                Mailer.SendJobs(Directory.GetFiles(Queue.GetPickupFolderPath(), "*.eml"), ServiceConfig.MaxThreadCount,
                    file => Deliver(file, servers));
            }
            catch (Exception ex)
            {
                WriteError(ex.ToString());
            }
        }

        /// <summary>
        /// Sends the file through the servers, or with none listed to each recipient domain's MX
        /// hosts on port 25.
        /// </summary>
        private void Deliver(string file, List<SmtpServer> servers)
        {
            List<string> recipients = new List<string>();
            string result = "Sent";
            try
            {
                string sender = Smtp.GetEnvelope(file, recipients);
                if (servers.Count > 0)
                    SendThroughFirst(servers, file, sender, recipients);
                else
                    foreach (IGrouping<string, string> domain in recipients.GroupBy(r => r.Substring(r.IndexOf('@') + 1)))
                        SendThroughFirst(Queue.DnsServers.GetMXHosts(domain.Key).Select(host => new SmtpServer(host, 25, 0)).ToList(),
                            file, sender, domain.ToList());
                File.Delete(file);
            }
            catch (OperationCanceledException)
            {
                // Aborted: the file stays in Pickup.
                return;
            }
            catch (Exception ex)
            {
                result = "Error: " + ex.Message;
                File.Move(file, Path.Combine(Queue.GetBadFolderPath(), Path.GetFileName(file)));
                WriteError(Path.GetFileName(file) + ": " + ex.Message);
            }

            if (ServiceConfig.Logging.Enabled)
            {
                lock (logLock)
                    File.AppendAllText(LoggingConfig.GetActualLogFilePath(ServiceConfig.Logging.Filename, Queue.RootFolder),
                        DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "\t" + Path.GetFileName(file) + "\t"
                        + string.Join(", ", recipients) + "\t" + result + Environment.NewLine);
            }
        }

        /// <summary>
        /// Tries the servers in their order until one takes the message.
        /// </summary>
        private void SendThroughFirst(List<SmtpServer> servers, string file, string sender, List<string> recipients)
        {
            Exception error = new IOException("No SMTP server to send to");
            foreach (SmtpServer server in servers)
            {
                try
                {
                    Mailer.SendPickupFile(file, server, sender, recipients);
                    return;
                }
                catch (Exception ex) when (!(ex is OperationCanceledException))
                {
                    error = ex;
                }
            }
            throw error;
        }

        private void WriteError(string message)
        {
            if (EventLogger != null)
                EventLogger.WriteEntry(message, EventLogEntryType.Error);
        }
    }
}
