using System;
using MailBee;
using MailBee.DnsMX;
using MailBee.Queue;
using MailBee.SmtpMail;

class Program
{
    static void Main(string[] args)
    {
        Console.WriteLine(@"This sample configures MailBee.NET Queue in different ways by modifying its app.config file.

In the end, it restores the original app.config into the same state as it had been prior to running the sample (thus, in the end it won't affect your MailBee.NET Queue configuration).
");

        string queueDir = @"C:\MailBeeNetQueue";
        string configPath = System.IO.Path.Combine(queueDir, "app.config");

        Console.WriteLine("Will load \"" + configPath + "\" config");
        Config config = Config.Load(configPath);
        Console.WriteLine("Config loaded");

        // Loaded separately from the same file before any change, so this copy keeps the untouched
        // settings and can be written back at the end.
        Config originalConfig = Config.Load(configPath);

        // These per-server settings only reach servers already listed in the file; the list is
        // cleared further down.
        foreach (MailBee.SmtpMail.SmtpServer smtpServer in config.Queue.SmtpServers)
            smtpServer.SmtpOptions = MailBee.SmtpMail.ExtendedSmtpOptions.Pipelining;

        config.MaxThreadCount = -1;

        //If traffic is rather high - limit the maximum number of connections to each server (and set priorities)
        foreach (MailBee.SmtpMail.SmtpServer smtpServer in config.Queue.SmtpServers)
        {
            smtpServer.MaxConnectionCount = 5;
            smtpServer.MaxSendPerSessionCount = 1;
            smtpServer.PauseInterval = 500; //Pause between each send operation in milliseconds, you can also set the pause between messages on queue level (config.Queue.PauseInterval)
        }

        // Disable all SMTP servers, and go around them by directly delivering e-mail to recipients' MX servers
        config.Queue.SmtpServers.Clear();
        // With the relay list emptied, delivery goes straight to recipients' MX hosts, which needs
        // DNS servers to look them up.
        config.Queue.DnsServers.Autodetect();

        MailBee.SmtpMail.SmtpServer queueServer1 = new MailBee.SmtpMail.SmtpServer("mail1.domain.com", 25, 0);
        MailBee.SmtpMail.SmtpServer queueServer2 = new MailBee.SmtpMail.SmtpServer("mail2.domain.com", 25, 0);
        queueServer2.AuthMethods = AuthenticationMethods.Auto;
        queueServer2.AccountName = "user@domain.com";
        queueServer2.Password = "secret";
        // The second relay gets an explicit priority and credentials; the first keeps its
        // constructor defaults.
        queueServer2.Priority = 1;
        config.Queue.SmtpServers.Add(queueServer1);
        config.Queue.SmtpServers.Add(queueServer2);

        foreach (MailBee.DnsMX.DnsServer dnsServer in config.Queue.DnsServers)
            dnsServer.Priority = 2;

        Console.WriteLine("Will save config");
        config.Save(configPath);
        Console.WriteLine("Config saved, press any key to restore the original config and exit");
        // Waits so the saved file can be inspected before it is overwritten.
        Console.ReadKey();
        // Writes back the settings read before any change, undoing the save above.
        originalConfig.Save(configPath);
        Console.WriteLine("The config restored to the original state");
    }
}
