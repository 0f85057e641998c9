/*
 * Runs a small SMTP server for the queue tests. A background thread accepts connections on a
 * loopback port chosen by the system and hands each one to its own background thread. That thread
 * answers commands line by line and records each completed DATA transfer as a Received with its
 * envelope. Sessions, Refuse, OnMessage and Received are shared between the test thread and the
 * session threads. Dispose stops the listener, which ends the accept loop.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

/// <summary>
/// An SMTP server on 127.0.0.1 for the tests: it keeps each message with its envelope, counts
/// sessions, and refuses senders while Refuse is set.
/// </summary>
sealed class TestSmtpServer : IDisposable
{
    /// <summary>
    /// Port 0 lets the system pick a free port; Port reads the chosen one once Start has run.
    /// </summary>
    private readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
    public readonly List<Received> Received = new List<Received>();
    /// <summary>
    /// Incremented once per accepted connection, whether or not any mail is sent in it.
    /// </summary>
    public int Sessions;
    /// <summary>
    /// volatile so a change made on the test thread is seen by each session thread at its next MAIL
    /// FROM.
    /// </summary>
    public volatile bool Refuse;
    /// <summary>Called as each message arrives, before the server answers it.</summary>
    public Action OnMessage;

    public TestSmtpServer()
    {
        listener.Start();
        new Thread(() =>
        {
            try
            {
                // AcceptTcpClient throws SocketException once Stop is called, and the empty catch
                // turns that into the end of this thread.
                while (true)
                {
                    TcpClient client = listener.AcceptTcpClient();
                    // Background threads don't keep the test process alive when a client never
                    // sends QUIT.
                    new Thread(() => Serve(client)) { IsBackground = true }.Start();
                }
            }
            catch (SocketException)
            {
            }
        }) { IsBackground = true }.Start();
    }

    public int Port
    {
        get { return ((IPEndPoint)listener.LocalEndpoint).Port; }
    }

    public void Dispose()
    {
        listener.Stop();
    }

    private void Serve(TcpClient client)
    {
        Interlocked.Increment(ref Sessions);
        using (client)
        {
            StreamReader reader = new StreamReader(client.GetStream(), Encoding.ASCII);
            StreamWriter writer = new StreamWriter(client.GetStream(), Encoding.ASCII) { AutoFlush = true, NewLine = "\r\n" };
            writer.WriteLine("220 test");
            Received message = null;
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                // Only the upper-cased copy is matched, so commands are recognised in any case,
                // while addresses are taken from the original line.
                string command = line.ToUpperInvariant();
                if (command.StartsWith("MAIL FROM:"))
                {
                    // A new record starts at each MAIL FROM, even a refused one; it is added to
                    // Received only after a DATA.
                    message = new Received { From = Address(line) };
                    writer.WriteLine(Refuse ? "554 refused" : "250 ok");
                }
                else if (command.StartsWith("RCPT TO:"))
                {
                    message.To.Add(Address(line));
                    writer.WriteLine("250 ok");
                }
                else if (command == "DATA")
                {
                    writer.WriteLine("354 go on");
                    StringBuilder data = new StringBuilder();
                    // Lines are collected until a lone dot or the end of the stream, and the
                    // closing dot is not kept.
                    while ((line = reader.ReadLine()) != null && line != ".")
                        data.AppendLine(line);
                    message.Data = data.ToString();
                    // The hook runs before the message is stored and before the 250 reply, so the
                    // client is still waiting while it runs.
                    if (OnMessage != null)
                        OnMessage();
                    // Locked because several session threads may add at the same time.
                    lock (Received)
                        Received.Add(message);
                    writer.WriteLine("250 queued");
                }
                else if (command == "QUIT")
                {
                    writer.WriteLine("221 bye");
                    return;
                }
                else
                    writer.WriteLine("250 ok");
            }
        }
    }

    /// <summary>
    /// Returns the text between the first '&lt;' and the first '&gt;'. For MAIL FROM:&lt;a@b&gt;,
    /// '&lt;' is at index 10, so start is 11; '&gt;' is at 14, so the length is 3 and the result is
    /// a@b.
    /// </summary>
    private static string Address(string line)
    {
        int start = line.IndexOf('<') + 1;
        return line.Substring(start, line.IndexOf('>') - start);
    }
}

/// <summary>
/// One message as the server saw it: the envelope sender, the recipients in RCPT order, and the
/// data lines joined by AppendLine.
/// </summary>
class Received
{
    public string From;
    public readonly List<string> To = new List<string>();
    public string Data;
}
