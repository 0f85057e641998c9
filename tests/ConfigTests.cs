/*
 * Holds two xUnit tests. The first runs the ConfigSample program as a child process. It reads the
 * settings file while the sample waits for a key, then checks that after the key the file matches
 * its earlier text exactly. The second checks how log file names are expanded and placed. The
 * first test depends on the shared C:\MailBeeNetQueue\app.config path, a Unix script command,
 * mono, and the machine having DNS servers.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using MailBee;
using MailBee.DnsMX;
using MailBee.Queue;
using MailBee.SmtpMail;
using Xunit;

public class ConfigTests
{
    [Fact]
    public void SampleRewritesTheSettingsWhileItWaitsThenRestoresThem()
    {
        using (TempFolder folder = new TempFolder())
        {
            string configPath = Path.Combine(@"C:\MailBeeNetQueue", "app.config");
            Directory.CreateDirectory(@"C:\MailBeeNetQueue");
            // Writes a known starting file with one server, so the restore can be compared as
            // text.
            Config original = new Config();
            original.Queue.SmtpServers.Add(new SmtpServer("relay.example", 2525, 3));
            original.Save(configPath);
            string originalText = File.ReadAllText(configPath);

            // The sample waits for a key only on a terminal, so it runs under script's one.
            string sample = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ConfigSample.exe");
            // Runs the sample through script: -q suppresses its messages, -e passes on the child's
            // exit code, -c gives the command, and /dev/null discards the typescript.
            ProcessStartInfo start = new ProcessStartInfo("script", "-qec \"mono '" + sample + "'\" /dev/null")
            {
                UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true, WorkingDirectory = folder.Path
            };
            // Gives the child's terminal a type.
            start.EnvironmentVariables["TERM"] = "xterm";
            using (Process process = Process.Start(start))
            {
                string line;
                // Reads output until the prompt line. A null line means the output ended with no
                // prompt, and the next assertion reports that.
                do
                    line = process.StandardOutput.ReadLine();
                while (line != null && !line.Contains("press any key"));
                Assert.NotNull(line);

                // Read while the sample is still waiting, so the file holds its rewritten
                // settings.
                Config saved = Config.Load(configPath);
                Assert.Equal(-1, saved.MaxThreadCount);
                Assert.Equal(2, saved.Queue.SmtpServers.Count);
                SmtpServer first = saved.Queue.SmtpServers[0], second = saved.Queue.SmtpServers[1];
                // Comparing whole arrays makes one assertion report every mismatched field at
                // once.
                Assert.Equal(new object[] { "mail1.domain.com", 25, 0, AuthenticationMethods.None, null },
                    new object[] { first.Name, first.Port, first.Priority, first.AuthMethods, first.AccountName });
                Assert.Equal(new object[] { "mail2.domain.com", 25, 1, AuthenticationMethods.Auto, "user@domain.com", "secret" },
                    new object[] { second.Name, second.Port, second.Priority, second.AuthMethods, second.AccountName, second.Password });
                // The expected DNS servers are found the same way Autodetect finds them, so both
                // lists must match in address and order.
                DnsServerCollection machine = new DnsServerCollection();
                machine.Autodetect();
                Assert.NotEmpty(machine);
                Assert.Equal(machine.Select(s => s.Address), saved.Queue.DnsServers.Select(s => s.Address));
                Assert.All(saved.Queue.DnsServers, s => Assert.Equal(2, s.Priority));

                // Any key lets the sample continue. The test then allows 30 seconds for it to
                // exit.
                process.StandardInput.Write("x");
                process.StandardInput.Flush();
                Assert.True(process.WaitForExit(30000));
            }
            // After exit, the file must match the original text exactly.
            Assert.Equal(originalText, File.ReadAllText(configPath));
        }
    }

    [Fact]
    public void LogFileNameTakesTheDateAndLandsInLogsUnlessAbsolute()
    {
        Assert.Equal(Path.Combine("/queue", "Logs", "log-" + DateTime.Now.ToString("yyyy-MM-dd") + ".txt"),
            LoggingConfig.GetActualLogFilePath("log-{yyyy-MM-dd}.txt", "/queue"));
        // A rooted name keeps its own folder, and only its {yyyy} part is expanded.
        Assert.Equal("/var/log/" + DateTime.Now.ToString("yyyy") + "/queue.txt",
            LoggingConfig.GetActualLogFilePath("/var/log/{yyyy}/queue.txt", "/queue"));
    }
}
