/*
 * Drives the Control Panel form through reflection. The test writes a settings file with one
 * server, opens the form and checks that it shows that server. It then edits the form's private
 * controls, calls the private save method and reloads the file to check each value. A second pair
 * of forms checks that the authentication choice at index 6 survives a save and a reload. The
 * licence flag and the settings file are reset in finally.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using MailBee;
using MailBee.Queue;
using MailBee.Security;
using MailBee.SmtpMail;
using Xunit;

public class ControlPanelTests
{

    /// <summary>
    /// Reads a private instance field of the form by name. A misspelt name makes GetField return
    /// null and this line throw NullReferenceException, so each control name used here must match a
    /// field of the form exactly.
    /// </summary>
    private static T Field<T>(ControlPanel form, string name)
    {
        return (T)typeof(ControlPanel).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
    }

    /// <summary>
    /// Invokes the form's private SaveDataToConfig with no arguments and unboxes its bool result,
    /// which the test expects to be true. An exception thrown inside it arrives wrapped in
    /// TargetInvocationException.
    /// </summary>
    private static bool Save(ControlPanel form)
    {
        return (bool)typeof(ControlPanel).GetMethod("SaveDataToConfig", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, null);
    }

    [Fact]
    public void SaveWritesTheEditedSettings()
    {
        using (TempFolder root = new TempFolder())
        {
            // The queue folders are created under the temporary root, which TempFolder deletes
            // with everything in it on dispose.
            Directory.CreateDirectory(QueueConfig.GetPickupFolderPath(root.Path));
            Directory.CreateDirectory(QueueConfig.GetBadFolderPath(root.Path));
            Directory.CreateDirectory(QueueConfig.GetLogsFolderPath(root.Path));
            Config config = new Config();
            config.Queue.RootFolder = root.Path;
            config.Queue.SmtpServers.Add(new SmtpServer("old.example", 25, 0));
            // The file is written before the form is constructed, because the first form is
            // expected to show old.example from this file.
            config.Save(Helpers.SettingsPath);
            // The form saves app.config in the current folder, as when it is started from its own.
            Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
            Helpers.InstallKey(true);
            try
            {
                using (ControlPanel form = new ControlPanel())
                {
                    // Form.Show raises Load, so the form runs its load handling before its
                    // controls are read; the next assert proves the file was loaded.
                    form.Show();
                    Assert.Equal("old.example", Field<TextBox>(form, "tbServerName").Text);

                    Field<TextBox>(form, "tbServerName").Text = "smtp.example";
                    Field<TextBox>(form, "tbPort").Text = "587";
                    // Index 3 of comboSsl and index 2 of comboAuth are expected back as
                    // UseStartTls and SaslLogin in the saved server.
                    Field<ComboBox>(form, "comboSsl").SelectedIndex = 3;
                    Field<ComboBox>(form, "comboAuth").SelectedIndex = 2;
                    Field<TextBox>(form, "tbUserName").Text = "user";
                    Field<TextBox>(form, "tbPassword").Text = "secret";
                    Field<TextBox>(form, "tbMaxSendsPerSession").Text = "5";
                    Field<CheckBox>(form, "cbDisableChunking").Checked = true;
                    // NumericUpDown throws ArgumentOutOfRangeException for a value below its
                    // Minimum, so this line also requires the control to accept -1, which comes
                    // back as MaxThreadCount.
                    Field<NumericUpDown>(form, "nMaxThreads").Value = -1;
                    Field<CheckBox>(form, "cbEnableLogging").Checked = true;
                    Field<TextBox>(form, "tbLogFilename").Text = "queue-{yyyy}.log";

                    Assert.True(Save(form));
                }

                // The file is read back through Config rather than through the form, so the checks
                // cover what actually reached disk.
                Config saved = Config.Load(Helpers.SettingsPath);
                Assert.Equal("", saved.LicenseKey);
                Assert.Equal(-1, saved.MaxThreadCount);
                Assert.Equal(root.Path, saved.Queue.RootFolder);
                SmtpServer server = Assert.Single(saved.Queue.SmtpServers);
                // Both sides are compared as arrays, so one assert covers every server field. The
                // text 587 and 5 come back as numbers, and the checked chunking box becomes
                // NoChunking.
                Assert.Equal(new object[] { "smtp.example", 587, SslStartupMode.UseStartTls, AuthenticationMethods.SaslLogin, "user", "secret", 5, ExtendedSmtpOptions.NoChunking },
                    new object[] { server.Name, server.Port, server.SslMode, server.AuthMethods, server.AccountName, server.Password, server.MaxSendPerSessionCount, server.SmtpOptions });
                Assert.True(saved.Logging.Enabled);
                Assert.Equal("queue-{yyyy}.log", saved.Logging.Filename);

                // An integrated Windows method saves no user name, so a reload selects it again.
                using (ControlPanel form = new ControlPanel())
                {
                    form.Show();
                    // Only the authentication choice changes; every other field keeps what the
                    // previous save wrote.
                    Field<ComboBox>(form, "comboAuth").SelectedIndex = 6;
                    Assert.True(Save(form));
                }
                using (ControlPanel form = new ControlPanel())
                {
                    form.Show();
                    // A new form loads the file afresh, so index 6 here comes from the saved
                    // settings and not from the previous form.
                    Assert.Equal(6, Field<ComboBox>(form, "comboAuth").SelectedIndex);
                }
            }
            finally
            {
                // Runs even when an assert fails, so later tests start with no key installed and
                // no settings file.
                Helpers.InstallKey(false);
                File.Delete(Helpers.SettingsPath);
            }
        }
    }
}
