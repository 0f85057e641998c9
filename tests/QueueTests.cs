/*
 * Exercises the queue service and its runner against an SMTP test server on loopback. Each test
 * points the settings at that server, drops message files into the pickup folder and runs the
 * queue. It then checks what the server received and which files remain in pickup or bad. xUnit
 * builds a new instance for each test, so every test gets its own temporary root, server and
 * settings. Dispose removes them and clears the licence flag and the settings file. Service
 * methods that are not public are reached through reflection.
 */
using System;
using System.IO;
using System.Reflection;
using System.Threading;
using MailBee.Queue;
using MailBee.SmtpMail;
using Xunit;

public class QueueTests : IDisposable
{
    /// <summary>
    /// Field initialisers run before the constructor body, so the new root is already current and
    /// the server is listening when its port is read below.
    /// </summary>
    private readonly TempFolder root = new TempFolder();
    private readonly TestSmtpServer server = new TestSmtpServer();
    private readonly Config config = new Config();

    public QueueTests()
    {
        config.Queue.RootFolder = root.Path;
        // The test server starts as the only entry, with priority 0; tests add or change entries
        // before calling Runner.
        config.Queue.SmtpServers.Add(new SmtpServer("127.0.0.1", server.Port, 0));
        Helpers.InstallKey(true);
    }

    public void Dispose()
    {
        Helpers.InstallKey(false);
        File.Delete(Helpers.SettingsPath);
        server.Dispose();
        root.Dispose();
    }

    /// <summary>
    /// The service's runner over these settings, with its folders.
    /// </summary>
    private QueueRunner Runner()
    {
        // The settings are saved before the runner is built, because the service reads them from
        // this file; later changes to config don't reach the file.
        config.Save(Helpers.SettingsPath);
        QueueRunner runner = new QueueRunner(true);
        runner.CreateDirectoryStructure();
        return runner;
    }

    private string Drop(string name)
    {
        // The name is joined to the pickup folder and its directory is created, so a name with a
        // subfolder works too.
        string path = Path.Combine(QueueConfig.GetPickupFolderPath(root.Path), name);
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        // X-Sender and X-Receiver carry the envelope, which the first test expects back as MAIL
        // FROM and RCPT TO. The subject repeats the file name so each message can be told apart.
        File.WriteAllText(path, "X-Sender: from@example.test\r\nX-Receiver: to@example.test\r\nFrom: x@example.test\r\nTo: y@example.test\r\nSubject: "
            + name + "\r\n\r\nbody\r\n");
        return path;
    }

    /// <summary>
    /// Arguments pass through params object[], so OnStart's string array must be wrapped in its own
    /// object[] to arrive as one argument.
    /// </summary>
    private static void Call(MessageQueue service, string method, params object[] args)
    {
        typeof(MessageQueue).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(service, args);
    }

    [Fact]
    public void ServiceSendsADroppedFileWithItsEnvelope()
    {
        config.Save(Helpers.SettingsPath);
        string file = Drop("a.eml");
        using (MessageQueue service = new MessageQueue())
        {
            Call(service, "OnStart", new object[] { new string[0] });
            try
            {
                // The file leaving pickup shows the service has taken it. SpinUntil gives up after
                // 20 seconds and returns false, which fails the assert.
                Assert.True(SpinWait.SpinUntil(() => !File.Exists(file), 20000));
            }
            finally
            {
                // In finally so the service stops even when the wait times out.
                Call(service, "OnStop");
            }
        }
        Received message = Assert.Single(server.Received);
        Assert.Equal("from@example.test", message.From);
        Assert.Equal(new[] { "to@example.test" }, message.To);
        Assert.Contains("Subject: a.eml", message.Data);
        // The envelope headers are expected to be stripped from the data that is sent.
        Assert.DoesNotContain("X-Sender", message.Data);
    }

    [Fact]
    public void ServersAreTriedByPriorityUntilOneTakesTheMessage()
    {
        using (TestSmtpServer refusing = new TestSmtpServer { Refuse = true })
        {
            // The priorities are 0 for port 1, 1 for the refusing server and 2 for the accepting
            // one. One session on the refusing server plus one delivery shows that priority 1 was
            // tried before 2 and that trying stopped once a server took the message.
            config.Queue.SmtpServers[0].Priority = 2;
            config.Queue.SmtpServers.Add(new SmtpServer("127.0.0.1", refusing.Port, 1));
            config.Queue.SmtpServers.Add(new SmtpServer("127.0.0.1", 1, 0));
            QueueRunner runner = Runner();
            Drop("a.eml");

            runner.Run();

            Assert.Equal(1, refusing.Sessions);
            Assert.Single(server.Received);
            Assert.Equal(0, runner.GetPickupCount() + runner.GetBadCount());
        }
    }

    [Fact]
    public void RefusedMessageGoesToBadAndIsSentAfterRetryBadsWithALogLineEach()
    {
        config.Logging.Enabled = true;
        config.Logging.Filename = "queue.log";
        server.Refuse = true;
        QueueRunner runner = Runner();
        Drop("a.eml");

        runner.Run();
        // The 554 reply to MAIL FROM moves the file from pickup to bad.
        Assert.Equal(1, runner.GetBadCount());
        Assert.Equal(0, runner.GetPickupCount());

        server.Refuse = false;
        // RetryBads only moves the file back to pickup; the Run that follows sends it.
        runner.RetryBads();
        Assert.Equal(1, runner.GetPickupCount());
        runner.Run();

        Assert.Single(server.Received);
        Assert.Equal(0, runner.GetPickupCount() + runner.GetBadCount());
        // The log sits in the Logs folder under the root, with one tab-separated line per attempt:
        // time, file name, recipient and outcome. The error line ends with the server's reply
        // text.
        string[] log = File.ReadAllLines(Path.Combine(root.Path, "Logs", "queue.log"));
        Assert.Equal(2, log.Length);
        Assert.Matches(@"^\d{4}-\d\d-\d\d \d\d:\d\d:\d\d\ta\.eml\tto@example\.test\tError: .*refused$", log[0]);
        Assert.EndsWith("\ta.eml\tto@example.test\tSent", log[1]);
    }

    [Fact]
    public void SessionsEndAfterMaxSendPerSessionCount()
    {
        config.Queue.SmtpServers[0].MaxSendPerSessionCount = 2;
        QueueRunner runner = Runner();
        Drop("a.eml");
        Drop("b.eml");
        Drop("c.eml");

        // Three messages with at most two per session need ceil(3 / 2) = 2 connections: a and b in
        // the first, c in the second.
        runner.Run();

        Assert.Equal(3, server.Received.Count);
        Assert.Equal(2, server.Sessions);
    }

    [Fact]
    public void StopJobsLeavesTheRestInPickupUntilTheNextRun()
    {
        QueueRunner runner = Runner();
        Drop("a.eml");
        Drop("b.eml");
        Drop("c.eml");
        // OnMessage runs on a server thread before the first message is answered, so StopJobs is
        // called while that send is under way. That message still arrives, and the other two stay
        // in pickup.
        server.OnMessage = () => runner.Mailer.StopJobs();

        runner.Run();
        Assert.Single(server.Received);
        Assert.Equal(2, runner.GetPickupCount());

        server.OnMessage = null;
        // With the hook cleared, the same runner sends the two left over, making three in all.
        runner.Run();
        Assert.Equal(3, server.Received.Count);
    }

    [Fact]
    public void CommandLineReportsTheStatusAndRefusesBadArguments()
    {
        // The status comes back as the int value of ServiceStatus, and an unknown switch returns
        // 1.
        Assert.Equal((int)ServiceStatus.NotInstalled, Helpers.RunMain("MailBeeNetQueue", "-s"));
        Assert.Equal(1, Helpers.RunMain("MailBeeNetQueue", "/x"));
    }
}
