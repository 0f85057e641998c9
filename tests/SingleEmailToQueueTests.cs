/*
 * Runs the SingleEmailToQueue program's Main and reads back the .eml files it writes into a fixed
 * pickup folder. It checks their headers, bodies, envelope headers and attachment. Main runs once
 * with the licence flag cleared, to show it writes nothing then, and once with the flag set. Each
 * test makes a fresh temporary folder current while it runs.
 */
using System.IO;
using System.Linq;
using MailBee;
using MimeKit;
using Xunit;

public class SingleEmailToQueueTests
{
    /// <summary>
    /// An absolute path, so the current folder set by TempFolder does not change where the files
    /// are looked for.
    /// </summary>
    private const string Pickup = @"C:\MailBeeNetQueue Files\Pickup";

    /// <summary>
    /// Sets the licence flag only around Main and clears it in finally, even if Main throws. The
    /// files are sorted by subject, so index 0 is Test e-mail 1.
    /// </summary>
    private static MimeMessage[] SubmitLicensed()
    {
        Directory.CreateDirectory(Pickup);
        Helpers.InstallKey(true);
        try
        {
            Helpers.RunMain("SingleEmailToQueue");
        }
        finally
        {
            Helpers.InstallKey(false);
        }
        return Directory.GetFiles(Pickup, "*.eml").Select(f => MimeMessage.Load(f)).OrderBy(m => m.Subject).ToArray();
    }

    [Fact]
    public void SubmitsTwoMessagesOnlyBehindTheLicence()
    {
        using (new TempFolder())
        {
            Directory.CreateDirectory(Pickup);
            // Without the flag, Main throws the licence exception, which RunMain rethrows
            // unwrapped, and the pickup folder stays empty.
            Assert.Throws<MailBeeLicenseException>(() => Helpers.RunMain("SingleEmailToQueue"));
            Assert.Empty(Directory.GetFiles(Pickup));

            MimeMessage[] messages = SubmitLicensed();

            Assert.Equal(2, messages.Length);
            MimeMessage first = messages[0], second = messages[1];
            Assert.Equal("Test e-mail 1", first.Subject);
            Assert.Equal("\"Sample Sender\" <sender@mail.example>", first.From.ToString());
            Assert.Equal("\"Recipient\" <recipient1@company.example>", first.To.ToString());
            Assert.Equal("plain text body", first.TextBody.Trim());
            Assert.Equal("sender@mail.example", first.Headers["X-Sender"]);
            // The envelope recipients are read from every X-Receiver header in order, one header
            // per recipient.
            Assert.Equal(new[] { "recipient1@company.example" }, first.Headers.Where(h => h.Field == "X-Receiver").Select(h => h.Value));

            Assert.Equal("Test e-mail 2", second.Subject);
            // The second message shows no recipients in To; its two addresses appear only as
            // X-Receiver headers.
            Assert.Equal("undisclosed recipients", second.Headers["To"].Trim());
            Assert.Equal("plain text version", second.TextBody.Trim());
            Assert.Contains("<b>HTML version</b>", second.HtmlBody);
            Assert.Empty(second.Attachments);
            Assert.Equal("returnpath@mail.example", second.Headers["X-Sender"]);
            Assert.Equal(new[] { "recipient2@other-one.example", "recipient3@other-two.example" },
                second.Headers.Where(h => h.Field == "X-Receiver").Select(h => h.Value));
        }
    }

    [Fact]
    public void AttachesTheDocumentWhereItExists()
    {
        using (new TempFolder())
        {
            // Creating the document before Main runs makes the second message carry it, and the
            // attachment's content must match the text written here.
            File.WriteAllText(@"C:\Temp\document.doc", "the document");

            MimeMessage second = SubmitLicensed()[1];

            MimePart attachment = (MimePart)second.Attachments.Single();
            using (StreamReader reader = new StreamReader(attachment.Content.Open()))
                Assert.Equal("the document", reader.ReadToEnd());
        }
    }
}
