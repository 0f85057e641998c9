/*
 * Keeps the queue's settings as one object tree that XmlSerializer reads from and writes to a
 * single file, and derives the queue's folder and log-file paths from a root folder. Load and Save
 * each handle the whole tree at once, including the nested queue and logging sections and their
 * lists. The static path helpers take the root as an argument, so callers can use them without a
 * loaded QueueConfig. The instance helpers pass in RootFolder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using System.Xml.Serialization;
using MailBee.DnsMX;
using MailBee.SmtpMail;

namespace MailBee.Queue
{
    /// <summary>
    /// The queue's settings, kept in a plain XML file.
    /// </summary>
    public class Config
    {
        /// <summary>
        /// Built once and shared by Load and Save.
        /// </summary>
        private static readonly XmlSerializer Serializer = new XmlSerializer(typeof(Config));

        public string LicenseKey { get; set; } = "";
        /// <summary>-1: no limit.</summary>
        public int MaxThreadCount { get; set; } = 1;
        /// <summary>
        /// Initialised here so that a new Config, or a file that lacks this element, still has a
        /// non-null section after deserialising.
        /// </summary>
        public QueueConfig Queue { get; set; } = new QueueConfig();
        public LoggingConfig Logging { get; set; } = new LoggingConfig();

        public static Config Load(string path)
        {
            // File.OpenRead throws if the file is missing, so callers check that it exists first.
            using (FileStream stream = File.OpenRead(path))
                return (Config)Serializer.Deserialize(stream);
        }

        public void Save(string path)
        {
            // File.Create truncates an existing file, so Save always replaces the whole file.
            using (FileStream stream = File.Create(path))
                Serializer.Serialize(stream, this);
        }
    }

    public class QueueConfig
    {
        /// <summary>
        /// Has no default, so it is null until set, and Path.Combine throws on a null argument.
        /// </summary>
        public string RootFolder { get; set; }
        public List<SmtpServer> SmtpServers { get; set; } = new List<SmtpServer>();
        public DnsServerCollection DnsServers { get; set; } = new DnsServerCollection();

        public string GetPickupFolderPath()
        {
            return GetPickupFolderPath(RootFolder);
        }

        public string GetBadFolderPath()
        {
            return GetBadFolderPath(RootFolder);
        }

        public static string GetPickupFolderPath(string rootFolder)
        {
            // For example, root "/queue" gives "/queue/Pickup" on Unix.
            return Path.Combine(rootFolder, "Pickup");
        }

        public static string GetBadFolderPath(string rootFolder)
        {
            return Path.Combine(rootFolder, "Bad");
        }

        public static string GetLogsFolderPath(string rootFolder)
        {
            return Path.Combine(rootFolder, "Logs");
        }
    }

    public class LoggingConfig
    {
        public bool Enabled { get; set; }
        /// <summary>
        /// With the default, each day writes to its own file.
        /// </summary>
        public string Filename { get; set; } = "{yyyy-MM-dd}.txt";

        /// <summary>
        /// Each {pattern} in the name becomes the current date and time in that format; a relative
        /// name lands in the root's Logs folder, an absolute one stays where it says.
        /// </summary>
        public static string GetActualLogFilePath(string filename, string rootFolder)
        {
            // The text inside each brace pair is used as a DateTime format string. For example,
            // "log-{yyyy}.txt" becomes "log-" plus the current year plus ".txt". An unclosed brace
            // is left as it is.
            string name = Regex.Replace(filename, @"\{([^}]*)\}", m => DateTime.Now.ToString(m.Groups[1].Value));
            // Path.Combine returns the second path alone when that path is rooted, which is how
            // absolute names skip the Logs folder.
            return Path.Combine(QueueConfig.GetLogsFolderPath(rootFolder), name);
        }
    }
}
