/*
 * Builds two e-mails with MailBee on one Smtp object and writes each into a queue pickup folder
 * instead of connecting to a mail server. The first is plain text to one recipient. The second has
 * plain-text and HTML bodies, an attachment if the file can be read, and envelope recipients given
 * apart from its headers.
 */
using System;
using MailBee;
using MailBee.SmtpMail;


namespace SingleEmailToQueue
{
    class Program
    {
        static void Main(string[] args)
        {
            string pickupFolder = @"C:\MailBeeNetQueue Files\Pickup";
            
            Global.LicenseKey = ""; // Fill in in real projects.


            // Both e-mails share this object's Message, so the second keeps any field it does not
            // overwrite.
            Smtp smtp = new Smtp();

            smtp.Message.From.DisplayName = "Sample Sender";
            smtp.Message.From.Email = "sender@mail.example";
            smtp.Message.To.Add("recipient1@company.example", "Recipient");
            smtp.Message.Subject = "Test e-mail 1";
            smtp.Message.BodyPlainText = "plain text body";
           
            // Submit the first e-mail
            Console.WriteLine("Will submit simple e-mail to queue\r\n");

            smtp.SubmitToPickupFolder(pickupFolder, false);

            Console.WriteLine("Simple e-mail submitted, proceed to e-mail with attachment\r\n");


            // Prepare the second e-mail
            smtp.Message.From.AsString = "Sample Sender <sender@mail.example>";
            // Only the To header text is set here; the real recipients and a return path are
            // passed to the second submit call instead.
            smtp.Message.To.AsString = "undisclosed recipients";
            smtp.Message.Subject = "Test e-mail 2";
            smtp.Message.BodyPlainText = "plain text version";
            smtp.Message.BodyHtmlText = "<html><body><b>HTML version</b></body></html>";
            
            // This file most likely don't exist, so add it in try block and catch possible MailBeeIOException
            try
            {
                smtp.Message.Attachments.Add(@"C:\Temp\document.doc");
            }
            catch (MailBee.MailBeeIOException)
            {
                Console.WriteLine(@"C:\Temp\document.doc doesn't exist or not accessible for reading.");
                Console.WriteLine("For now, the e-mail will be sent without attachments.\r\n");
            }

            // Submit the second e-mail
            smtp.SubmitToPickupFolder(pickupFolder, null, "returnpath@mail.example", "recipient2@other-one.example, recipient3@other-two.example", false);

            Console.WriteLine("All done");
        }
    }
}
