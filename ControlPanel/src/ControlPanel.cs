/*
 * Runs a Windows Forms settings panel for a mail queue service. It loads the service configuration
 * through a QueueRunner into the controls, validates edits and writes them back to app.config, and
 * starts or stops the service by running MailBeeNetQueue.exe from the panel's own folder and
 * reading its exit code. Every edit handler raises _changed, and editing the queue root also
 * raises _queueRootChanged, which blanks the folder info and disables retrying bad files until a
 * save; LoadDataFromConfig and SaveDataToConfig clear both flags once they have refilled the
 * controls. A one-second timer polls the service status and every fifth tick recounts the pickup
 * and bad folders, while two file system watchers adjust those counts between recounts.
 */
using System;
using System.IO;
using System.IO.Pipes;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Diagnostics;
using System.Threading;
using MailBee;
using MailBee.SmtpMail;
using MailBee.Security;
using MailBee.Queue;

public partial class ControlPanel : Form
{
    /// <summary>
    /// Shown in the license box instead of a key when the config holds no key but constructing Smtp
    /// still succeeds. SaveDataToConfig never writes this text to the config, and the validation
    /// code treats it as "check the existing license" rather than as a key.
    /// </summary>
    private const string LicenseKeyInRegistry = "{Valid license key found in the registry}";
    /// <summary>
    /// Counts the one-second timer ticks so that the folder recount runs only on every fifth tick.
    /// </summary>
    private int timerTickCount = 0;

    /// <summary>
    /// Positions of the items in comboAuth, in the order the designer adds them. The two IWA
    /// entries share their SASL method with the plain NTLM and GSSAPI entries and differ only in
    /// having no user name.
    /// </summary>
    private const int AuthComboIndexAnonym = 0;
    private const int AuthComboIndexAuto = 1;
    private const int AuthComboIndexLogin = 2;
    private const int AuthComboIndexPlain = 3;
    private const int AuthComboIndexNtlm = 4;
    private const int AuthComboIndexGssApi = 5;
    private const int AuthComboIndexIwaNtlm = 6;
    private const int AuthComboIndexIwaGssApi = 7;

    public ControlPanel()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
        // The components container owns the timer, so disposing it stops the ticks before the form
        // goes away.
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    private System.Windows.Forms.TabControl tcControlPanel;
    private System.Windows.Forms.TabPage tpMain;
    private System.Windows.Forms.TabPage tpSmtp;
    private System.Windows.Forms.TextBox tbActualLogFilePath;
    private System.Windows.Forms.Label label17;
    private System.Windows.Forms.TextBox tbLogFilename;
    private System.Windows.Forms.Label label16;
    private System.Windows.Forms.Label label15;
    private System.Windows.Forms.Label label14;
    private System.Windows.Forms.Label label13;
    private System.Windows.Forms.Label label12;
    private System.Windows.Forms.Label label11;
    private System.Windows.Forms.Label label10;
    private System.Windows.Forms.Button btnBrowse;
    private System.Windows.Forms.TextBox tbQueueRoot;
    private System.Windows.Forms.Label label2;
    private System.Windows.Forms.TextBox tbLicenseKey;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.Button btnSaveSettings;
    private System.Windows.Forms.TextBox tbPassword;
    private System.Windows.Forms.TextBox tbUserName;
    private System.Windows.Forms.ComboBox comboAuth;
    private System.Windows.Forms.ComboBox comboSsl;
    private System.Windows.Forms.TextBox tbPort;
    private System.Windows.Forms.TextBox tbServerName;
    private System.Windows.Forms.Label lBadFiles;
    private System.Windows.Forms.TextBox tbBadFolder;
    private System.Windows.Forms.Label label6;
    private System.Windows.Forms.Label lPickupFiles;
    private System.Windows.Forms.TextBox tbPickupFolder;
    private System.Windows.Forms.Label label3;
    private System.Windows.Forms.Button btnStop;
    private System.Windows.Forms.Button btnStart;
    private System.Windows.Forms.Label lServiceStatus;
    private System.Windows.Forms.Label label7;
    private System.Windows.Forms.NumericUpDown nMaxThreads;
    private System.Windows.Forms.Label label9;
    private System.Windows.Forms.TabPage tpLogging;
    private System.Windows.Forms.Button btnClearLog;
    private System.Windows.Forms.Button btnViewLog;
    private System.Windows.Forms.CheckBox cbEnableLogging;
    private System.Windows.Forms.Button btnTest;
    private System.Windows.Forms.Button btnRetryBads;
    private System.Windows.Forms.FolderBrowserDialog folderSelect;
    private System.Windows.Forms.Timer timer;
    private System.Windows.Forms.Label label4;
    private System.Windows.Forms.Label label5;
    /// <summary>
    /// Created in LoadDataFromConfig. Nearly every helper reads _qr.ServiceConfig, so none of them
    /// may run before the form's Load event.
    /// </summary>
    private MailBee.Queue.QueueRunner _qr;
    private FileSystemWatcher fswPickup;
    private FileSystemWatcher fswBad;
    /// <summary>
    /// Running counts behind lPickupFiles and lBadFiles. InitFileSystemWatch sets them, and the
    /// watcher handlers move them by one per file event.
    /// </summary>
    private int pickupFileCount;
    private int badFileCount;

	/// <summary>
	/// The main entry point for the control panel.
	/// </summary>
	[STAThread]
	static void Main()
	{
		// WinForms needs the STA thread that the attribute above provides, for dialogs such as the
		// folder browser.
		Application.Run(new ControlPanel());
	}

    /// <summary>
    /// Maps the config's SSL mode to the comboSsl item order. Any mode not listed falls back to
    /// item 0, "No SSL".
    /// </summary>
    int GetSslComboIndexByEnumValue(SslStartupMode sslMode)
    {
        switch (sslMode)
        {
            case SslStartupMode.Manual:
                return 0;
                
            case SslStartupMode.OnConnect:
                return 1;
                
            case SslStartupMode.UseStartTlsIfSupported:
                return 2;

            case SslStartupMode.UseStartTls:
                return 3;

            default:
                return 0;
        }
    }

    /// <summary>
    /// The reverse mapping. An index of -1 (nothing selected) or any unknown index yields Manual,
    /// matching item 0.
    /// </summary>
    SslStartupMode GetSslEnumValueByComboIndex(int comboIndex)
    {
        switch (comboIndex)
        {
            case 0:
                return SslStartupMode.Manual;

            case 1:
                return SslStartupMode.OnConnect;

            case 2:
                return SslStartupMode.UseStartTlsIfSupported;

            case 3:
                return SslStartupMode.UseStartTls;

            default:
                return SslStartupMode.Manual;
        }
    }

    /// <summary>
    /// The config stores only the SASL method, so the user name decides between the plain and IWA
    /// entries. For example, SaslNtlm with an empty name gives index 6 ("IWA over NTLM"), and with
    /// a name it gives index 4.
    /// </summary>
    int GetAuthComboIndexByEnumValue(AuthenticationMethods authMethods, string userName)
    {
        switch (authMethods)
        {
            case AuthenticationMethods.None:
                return AuthComboIndexAnonym;

            case AuthenticationMethods.Auto:
                return AuthComboIndexAuto;

            case AuthenticationMethods.SaslLogin:
                return AuthComboIndexLogin;

            case AuthenticationMethods.SaslPlain:
                return AuthComboIndexPlain;

            case AuthenticationMethods.SaslNtlm:
                if (string.IsNullOrEmpty(userName))
                    return AuthComboIndexIwaNtlm;

                return AuthComboIndexNtlm;

            case AuthenticationMethods.SaslGssApi:
                if (string.IsNullOrEmpty(userName))
                    return AuthComboIndexIwaGssApi;

                return AuthComboIndexGssApi;

            default:
                return AuthComboIndexAnonym;
        }
    }

    /// <summary>
    /// Collapses the eight combo entries onto six enum values. The IWA distinction is kept only
    /// through the empty AccountName that SaveDataToConfig writes.
    /// </summary>
    AuthenticationMethods GetAuthEnumValueByComboIndex(int comboIndex)
    {
        switch (comboIndex)
        {
            case AuthComboIndexAnonym:
                return AuthenticationMethods.None;

            case AuthComboIndexAuto:
                return AuthenticationMethods.Auto;

            case AuthComboIndexLogin:
                return AuthenticationMethods.SaslLogin;

            case AuthComboIndexPlain:
                return AuthenticationMethods.SaslPlain;

            case AuthComboIndexNtlm:
            case AuthComboIndexIwaNtlm:
                return AuthenticationMethods.SaslNtlm;

            case AuthComboIndexGssApi:
            case AuthComboIndexIwaGssApi:
                return AuthenticationMethods.SaslGssApi;

            default:
                return AuthenticationMethods.None;
        }
    }

    /// <summary>
    /// True for the entries that send credentials. Its false cases are the same three indexes for
    /// which EnableUserNameAndPasswordControlsByCombo disables the boxes.
    /// </summary>
    bool IsAuthUsernameRequiredByComboIndex(int comboIndex)
    {
        switch (comboIndex)
        {
            case AuthComboIndexAnonym:
            case AuthComboIndexIwaNtlm:
            case AuthComboIndexIwaGssApi:
                return false;

            default:
                return true;
        }
    }

    void EnableUserNameAndPasswordControlsByCombo(int selectedIndex)
    {
        bool enable = (selectedIndex == AuthComboIndexAnonym || selectedIndex == AuthComboIndexIwaNtlm
            || selectedIndex == AuthComboIndexIwaGssApi) ? false : true;

        tbUserName.Enabled = enable;
        tbPassword.Enabled = enable;

    }

    void EnableLogFilenameByCheckbox(bool isChecked)
    {
        tbLogFilename.Enabled = isChecked;
    }

    /// <summary>
    /// Resolves the filename pattern against the saved config root folder, not against tbQueueRoot,
    /// so an unsaved root edit does not change the preview.
    /// </summary>
    void SetActualLogFilePath()
    {
        tbActualLogFilePath.Text = LoggingConfig.GetActualLogFilePath(tbLogFilename.Text, _qr.ServiceConfig.Queue.RootFolder);
    }

    /// <summary>
    /// Writing Text back raises each box's TextChanged handler, so trimming may set _changed even
    /// when nothing visible changed.
    /// </summary>
    void TrimTextBox(params TextBox[] items)
    {
        foreach (TextBox item in items)
            item.Text = item.Text.Trim();
    }

    /// <summary>
    /// Builds both paths from the edited root text, so they can disagree with the saved config
    /// until the next save.
    /// </summary>
    void SetPickupAndBadFoldersByQueueRoot()
    {
        tbPickupFolder.Text = QueueConfig.GetPickupFolderPath(tbQueueRoot.Text);
        tbBadFolder.Text = QueueConfig.GetBadFolderPath(tbQueueRoot.Text);
    }

    /// <summary>
    /// Returns true when the queue root exists or the user agreed to create it, and false when the
    /// user chose No. LoadDataFromConfig passes the result on as showErrors, so a declined prompt
    /// brings no follow-up error boxes.
    /// </summary>
    bool CreateDirectoryStructureIfNeeded()
    {
        _qr.SetRootFolderIfNotSet();

        if (!_qr.RootDirectoryExists())
        {
            string createFolder = _qr.ServiceConfig.Queue.RootFolder;
            // An empty configured root is replaced here only for the message text; the folder
            // actually created comes from CreateDirectoryStructure.
            if (createFolder == string.Empty)
                createFolder = _qr.GetDefaultRootFolder();

            if (MessageBox.Show("In order to function properly, MailBee.NET Queue needs a set of folders on your computer:\r\n"
                    + "- the pickup folder where your applications will drop .EML files to be sent\r\n"
                    + "- the bad e-mails folders where MailBee.NET Queue will move .EML files which could not be sent\r\n"
                    + "- log files folder\r\n"
                    + "All these folders will be sub-folders of so called Queue Root folder.\r\n\r\n"
                    + "MailBee.NET Queue can now create \"" + createFolder + "\" Queue Root folder and its sub-folders Pickup, Bad, Logs.\r\n\r\n"
                    + "Click Yes to create these folders.\r\n\r\n"
                    + "Click No to use other name for the Queue Root folder (you'll need to create all the folders manually and then change the Queue Root in MailBee.NET Queue Control Panel.",
                    "Set working folders",
                    MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                _qr.CreateDirectoryStructure();
                return true;
            }
            return false;
        }

        return true;
    }

    /// <summary>
    /// Each folder has its own try block, so a failure on the pickup folder still lets the bad
    /// folder's count and watcher be set. The labels are then recomputed with fresh counts, showing
    /// "?" for a folder that does not exist.
    /// </summary>
    void InitFileSystemWatch(bool showErrors)
    {
        try
        {
            // The count is taken before the watcher path is set, so an IOException here leaves the
            // watcher on its previous folder.
            pickupFileCount = _qr.GetPickupCount();
            fswPickup.Path = _qr.ServiceConfig.Queue.GetPickupFolderPath();
        }
        catch (IOException ex)
        {
            if (showErrors)
                ShowError(ex.Message);

        }

        try
        {
            badFileCount = _qr.GetBadCount();
            fswBad.Path = _qr.ServiceConfig.Queue.GetBadFolderPath();
        }
        catch (IOException ex)
        {
            if (showErrors)
                ShowError(ex.Message);
        }


        if (Directory.Exists(_qr.ServiceConfig.Queue.GetPickupFolderPath()))
            lPickupFiles.Text = _qr.GetPickupCount().ToString();
        else
            lPickupFiles.Text = "?";

        if (Directory.Exists(_qr.ServiceConfig.Queue.GetBadFolderPath()))
            lBadFiles.Text = _qr.GetBadCount().ToString();
        else
            lBadFiles.Text = "?";

    }

    void LoadDataFromConfig()
    {
        // Loads the service configuration. The false argument is passed as the QueueRunner
        // constructor requires.
        _qr = new QueueRunner(false);
        Config cfg = _qr.ServiceConfig;

        // With no key in the config, the panel probes the license by constructing Smtp; a
        // MailBeeLicenseException means no usable license, so the box is left empty.
        if (string.IsNullOrEmpty(cfg.LicenseKey))
        {
            try
            {
                Smtp smtpTestLic = new Smtp();
                tbLicenseKey.Text = LicenseKeyInRegistry;
            }
            catch (MailBeeLicenseException)
            {
                tbLicenseKey.Text = string.Empty;
            }
        }
        else
        {
            tbLicenseKey.Text = cfg.LicenseKey;
        }

        // Runs before the folder controls are filled, so the prompt can create the folders that
        // the counts below read.
        bool queueRootExists = CreateDirectoryStructureIfNeeded();

        // If the text differs, this raises tbQueueRoot_TextChanged, which writes placeholders and
        // disables Retry Bads. The next two calls overwrite the placeholders, and the flag resets
        // at the end undo the rest.
        tbQueueRoot.Text = cfg.Queue.RootFolder;
        SetPickupAndBadFoldersByQueueRoot();
        InitFileSystemWatch(queueRootExists);

        // NumericUpDown throws if the stored count lies outside its designer range of -1 to 60.
        nMaxThreads.Value = cfg.MaxThreadCount;
        // Only the first SMTP server is shown or edited; with none configured, the SMTP tab keeps
        // its designer defaults.
        if (cfg.Queue.SmtpServers.Count > 0)
        {
            SmtpServer smtpServer = cfg.Queue.SmtpServers[0];
            tbServerName.Text = smtpServer.Name;
            tbPort.Text = smtpServer.Port.ToString();
            comboSsl.SelectedIndex = GetSslComboIndexByEnumValue(smtpServer.SslMode);
            // The index is chosen from AccountName before the text boxes are filled, because an
            // empty name is what selects the IWA entries.
            comboAuth.SelectedIndex = GetAuthComboIndexByEnumValue(smtpServer.AuthMethods, smtpServer.AccountName);
            tbUserName.Text = smtpServer.AccountName;
            tbPassword.Text = smtpServer.Password;
            EnableUserNameAndPasswordControlsByCombo(comboAuth.SelectedIndex);

            tbMaxSimultConnections.Text = smtpServer.MaxConnectionCount.ToString();
            tbMaxSendsPerSession.Text = smtpServer.MaxSendPerSessionCount.ToString();
            tbPause.Text = smtpServer.PauseInterval.ToString();

            // Only the NoChunking bit is tested; any other option bits are kept as they are and
            // saved unchanged.
            cbDisableChunking.Checked = ((smtpServer.SmtpOptions & ExtendedSmtpOptions.NoChunking) > 0);
        }

        cbEnableLogging.Checked = cfg.Logging.Enabled;
        EnableLogFilenameByCheckbox(cbEnableLogging.Checked);
        tbLogFilename.Text = cfg.Logging.Filename;                
        SetActualLogFilePath();

        // Setting the controls above fired their change handlers, so the flags are cleared only
        // after all of them have run.
        _changed = false;
        _queueRootChanged = false;
        btnRetryBads.Enabled = true;
    }

    /// <summary>
    /// Returns false after the first failing check, with one error box. It may also rewrite
    /// controls: it trims text, swaps between an empty key and the placeholder, and selects item 0
    /// in combos that have no selection.
    /// </summary>
    bool ValidateData()
    {
        int port;

        TrimTextBox(tbLicenseKey, tbServerName, tbQueueRoot, tbUserName, tbPassword, tbLogFilename);

        try
        {
            // Assigning Global.LicenseKey throws MailBeeLicenseException for a rejected key; the
            // placeholder instead re-runs the Smtp probe.
            if (tbLicenseKey.Text != LicenseKeyInRegistry)
            {
                Global.LicenseKey = tbLicenseKey.Text;
            }
            else
            {
                Smtp smtpTestLic = new Smtp();
            }
        }
        catch (MailBeeLicenseException)
        {
            ShowError("The specified license key is incorrect");
            if (tbLicenseKey.Text == LicenseKeyInRegistry)
                tbLicenseKey.Text = string.Empty;

            return false;
        }

        // A key that passed while empty means the license was found without a typed key, so the
        // box shows the placeholder instead.
        if (tbLicenseKey.Text == string.Empty)
            tbLicenseKey.Text = LicenseKeyInRegistry;

        if (cbEnableLogging.Checked)
        {
            if (tbLogFilename.Text.Length == 0)
            {
                ShowError("Empty log file name not allowed if logging is enabled");
                return false;
            }

            // Checks the folder of the resolved path, which is built from the saved root, not from
            // the edited one.
            if (!Directory.Exists(Path.GetDirectoryName(tbActualLogFilePath.Text)))
            {
                ShowError("The specified logs folder does not exist");
                return false;
            }
        }

        if (!Directory.Exists(tbQueueRoot.Text))
        {
            ShowError("The specified queue root folder does not exist");
            return false;
        }

        if (!Directory.Exists(QueueConfig.GetPickupFolderPath(tbQueueRoot.Text)))
        {
            ShowError("The pickup folder \"" + QueueConfig.GetPickupFolderPath(tbQueueRoot.Text) + "\" does not exist");
            return false;
        }

        if (!Directory.Exists(QueueConfig.GetBadFolderPath(tbQueueRoot.Text)))
        {
            ShowError("The bad files folder \"" + QueueConfig.GetBadFolderPath(tbQueueRoot.Text) + "\" does not exist");
            return false;
        }

        // The designer range is -1 to 60, so 0 is the only value within range that is refused.
        if (nMaxThreads.Value == 0)
        {
            ShowError("Specify -1 to allow any number of threads or 1 to allow only one thread");
            return false;
        }

        // The SMTP checks apply once a server exists in the config or a server name has been
        // typed. With neither, the SMTP tab is ignored.
        if (_qr.ServiceConfig.Queue.SmtpServers.Count > 0 || tbServerName.Text.Length > 0)
        {            
            if (comboAuth.SelectedIndex < 0)
                comboAuth.SelectedIndex = AuthComboIndexAnonym;

            if (comboSsl.SelectedIndex < 0)
                comboSsl.SelectedIndex = 0;

            if (IsAuthUsernameRequiredByComboIndex(comboAuth.SelectedIndex) && tbUserName.Text.Length == 0)
            {
                ShowError("Empty user name not allowed for the given SMTP authentication method");
                return false;
            }

            // The variable port is reused for every number check below. Only the port demands a
            // value of at least 1; the two limits refuse only 0, which lets -1 through for
            // "unlimited", and the pause refuses negatives.
            if (!int.TryParse(tbPort.Text, out port) || port < 1)
            {
                ShowError("Port number is incorrect");
                return false;
            }
            
            if (!int.TryParse(tbMaxSimultConnections.Text, out port) || port == 0)
            {
                ShowError("Max simultaneous connections number is incorrect");
                return false;
            }

            if (!int.TryParse(tbMaxSendsPerSession.Text, out port) || port == 0)
            {
                ShowError("Max number of e-mails to be sent over an SMTP session is incorrect");
                return false;
            }

            if (!int.TryParse(tbPause.Text, out port) || port < 0)
            {
                ShowError("The value of pause interval between two SMTP sessions is incorrect");
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Validation runs first, so the int.Parse calls below read text that has already passed
    /// int.TryParse.
    /// </summary>
    bool SaveDataToConfig()
    {
        if (!ValidateData())
            return false;

        Config cfg = _qr.ServiceConfig;

        // The placeholder is never stored; the config keeps whatever key it already had.
        if (tbLicenseKey.Text != LicenseKeyInRegistry)
        {
            cfg.LicenseKey = tbLicenseKey.Text;
        }

        cfg.Queue.RootFolder = tbQueueRoot.Text;
        SetPickupAndBadFoldersByQueueRoot();
        // The watchers and counts are refreshed while _queueRootChanged is still set. This does
        // not matter here, because InitFileSystemWatch does not look at the flag.
        InitFileSystemWatch(true);

        cfg.MaxThreadCount = (int)nMaxThreads.Value;
		
        SmtpServer smtpServer = null;
        // A server entry is created only when none exists and a name was typed; otherwise the
        // first entry is updated in place.
        if (cfg.Queue.SmtpServers.Count == 0)
        {
            if (tbServerName.Text.Length > 0)
            {
                smtpServer = new SmtpServer();
                cfg.Queue.SmtpServers.Add(smtpServer);
            }
        }
        else
        {
            smtpServer = cfg.Queue.SmtpServers[0];
        }

        if (smtpServer != null)
        {
            smtpServer.Name = tbServerName.Text;
            smtpServer.Port = int.Parse(tbPort.Text);
            smtpServer.SslMode = GetSslEnumValueByComboIndex(comboSsl.SelectedIndex);
            smtpServer.AuthMethods = GetAuthEnumValueByComboIndex(comboAuth.SelectedIndex);
            // An integrated Windows method keeps no user name, which is how a reload tells it apart.
            smtpServer.AccountName = (comboAuth.SelectedIndex == AuthComboIndexIwaNtlm || comboAuth.SelectedIndex == AuthComboIndexIwaGssApi) ? string.Empty : tbUserName.Text;
            smtpServer.Password = tbPassword.Text;

            smtpServer.MaxConnectionCount = int.Parse(tbMaxSimultConnections.Text);
            smtpServer.MaxSendPerSessionCount = int.Parse(tbMaxSendsPerSession.Text);
            smtpServer.PauseInterval = int.Parse(tbPause.Text);

            // Sets or clears only the NoChunking bit, so any other SmtpOptions bits survive the
            // save.
            if (cbDisableChunking.Checked)
                smtpServer.SmtpOptions = smtpServer.SmtpOptions | ExtendedSmtpOptions.NoChunking;
            else
                smtpServer.SmtpOptions = smtpServer.SmtpOptions & (~ExtendedSmtpOptions.NoChunking);
        }

        cfg.Logging.Filename = tbLogFilename.Text;
        cfg.Logging.Enabled = cbEnableLogging.Checked;
        // Writes to the relative name "app.config", which resolves against the current working
        // directory.
        cfg.Save("app.config");

        _changed = false;
        _queueRootChanged = false;
        btnRetryBads.Enabled = true;

        return true;
    }

    /// <summary>
    /// LoadDataFromConfig must come first, because it creates the _qr that the rest of the panel
    /// relies on.
    /// </summary>
    void ControlPanel_Load(object sender, EventArgs e)
    {
        LoadDataFromConfig();
        ShowServiceStatus();
    }

    /// <summary>
    /// Like every edit handler below, this marks the settings as changed so that Start asks to save
    /// before launching the service.
    /// </summary>
    void comboAuth_SelectedIndexChanged(object sender, EventArgs e)
    {
        EnableUserNameAndPasswordControlsByCombo(comboAuth.SelectedIndex);

        if (!_changed)
            _changed = true;
    }

    void cbEnableLogging_CheckedChanged(object sender, EventArgs e)
    {
        EnableLogFilenameByCheckbox(cbEnableLogging.Checked);

        if (!_changed)
            _changed = true;
    }

    /// <summary>
    /// Refreshes the resolved-path preview on every keystroke.
    /// </summary>
    void tbLogFilename_TextChanged(object sender, EventArgs e)
    {
        SetActualLogFilePath();

        if (!_changed)
            _changed = true;
    }

    void ShowError(string text)
    {
        MessageBox.Show(text, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
    }

    /// <summary>
    /// Returns null when the executable cannot be started, after telling the user why.
    /// </summary>
    Process StartServiceApp(string argument)
    {
        try
        {
            return Process.Start(Path.Combine(Application.StartupPath, "MailBeeNetQueue.exe"), argument);
        }
        catch (Win32Exception ex)
        {
            ShowError("MailBeeNetQueue.exe probably not found in the current folder. More details:\r\n" + ex.Message);
            return null;
        }
    }

    private ServiceStatus GetServiceStatus()
    {
        return ServiceRunner.GetServiceStatus(ServiceRunner.ServiceName);
    }

    /// <summary>
    /// Both "not installed" and "stop pending" display as Stopped. Any status not listed leaves the
    /// label as it was.
    /// </summary>
    private void ShowServiceStatus()
    {
        ServiceStatus status = GetServiceStatus();
        switch (status)
        {
            case ServiceStatus.NotInstalled:
                lServiceStatus.Text = "Stopped";
                break;

            case ServiceStatus.Started:
                lServiceStatus.Text = "Started";
                break;

            case ServiceStatus.Stopped:
            case ServiceStatus.StopPending:
                lServiceStatus.Text = "Stopped";
                break;
        }
    }

    /// <summary>
    /// With unsaved edits, the user must either save successfully or cancel the start; without
    /// edits, the settings are still validated before the service is launched.
    /// </summary>
    void btnStart_Click(object sender, EventArgs e)
    {
        DialogResult buttonPressed;
        if (_changed)
        {
            buttonPressed = MessageBox.Show("Save configuration changes?",
                "Question", MessageBoxButtons.OKCancel);

            if (buttonPressed == DialogResult.OK)
            {
                if (!SaveDataToConfig())
                    return;
            }
            else
            {
                return;
            }
        }
        else
        {
            if (!ValidateData())
                return;
        }

        Process p = null;

        try
        {
            p = Process.Start(Path.Combine(Application.StartupPath, "MailBeeNetQueue.exe"), "-i+");
        }
        catch (Win32Exception ex)
        {
            ShowError("MailBeeNetQueue.exe probably not found in the current folder. More details:\r\n" + ex.Message);
            lServiceStatus.Text = "Error";
        }

        if (p != null)
        {
            // WaitForExit blocks the UI thread until the helper process exits, so the form does
            // not respond meanwhile.
            p.WaitForExit();
            // Exit code 0 shows Started. Codes 2 and 3 show an error box but still report Started,
            // code 5 reports Stopped, and any other code reports Error.
            switch (p.ExitCode)
            {
                case 0:
                    lServiceStatus.Text = "Started";
                    break;

                case 2:
                    ShowError("The service already started/installed");
                    lServiceStatus.Text = "Started";
                    break;

                case 3:
                    ShowError("The service already running");
                    lServiceStatus.Text = "Started";
                    break;

                case 5:
                    ShowError("The service failed to start. See Event Viewer / Application for more details.");
                    lServiceStatus.Text = "Stopped";
                    break;

                default:
                    ShowError("The unknown error occurred");
                    lServiceStatus.Text = "Error";
                    break;
            }
        }
    }

    /// <summary>
    /// Unsaved edits are not checked here. The helper runs with "-u", and its exit code sets the
    /// label: 0 or 4 means Stopped, anything else means Error.
    /// </summary>
    void btnStop_Click(object sender, EventArgs e)
    {
        Process p = null;

        try
        {
            p = Process.Start(Path.Combine(Application.StartupPath, "MailBeeNetQueue.exe"), "-u");
        }
        catch (Win32Exception ex)
        {
            ShowError("MailBeeNetQueue.exe probably not found in the current folder. More details:\r\n" + ex.Message);
            lServiceStatus.Text = "Error";
        }

        if (p != null)
        {
            p.WaitForExit();
            switch (p.ExitCode)
            {
                case 0:
                    lServiceStatus.Text = "Stopped";
                    break;

                case 4:
                    ShowError("The service already stopped or even not installed");
                    lServiceStatus.Text = "Stopped";
                    break;

                default:
                    ShowError("The unknown error occurred");
                    lServiceStatus.Text = "Error";
                    break;
            }
        }
    }

    void btnSaveSettings_Click(object sender, EventArgs e)
    {
        SaveDataToConfig();
    }

    /// <summary>
    /// Checks only the license key, using the same rules as ValidateData, and reports the outcome
    /// in a message box.
    /// </summary>
    void btnTest_Click(object sender, EventArgs e)
    {
        TrimTextBox(tbLicenseKey);

        try
        {
            if (tbLicenseKey.Text != LicenseKeyInRegistry)
            {
                Global.LicenseKey = tbLicenseKey.Text;
            }
            else
            {
                Smtp smtpTestLic = new Smtp();
            }

            MessageBox.Show("License key is OK");

            // On success, an empty box switches to the placeholder; after a failure, the
            // placeholder is cleared so it no longer suggests a valid license.
            if (tbLicenseKey.Text == string.Empty)
                tbLicenseKey.Text = LicenseKeyInRegistry;
        }
        catch (MailBeeLicenseException ex)
        {
            ShowError(ex.Message);

            if (tbLicenseKey.Text == LicenseKeyInRegistry)
                tbLicenseKey.Text = string.Empty;
        }
    }

    void btnBrowse_Click(object sender, EventArgs e)
    {
        // Only fills the text box, which raises tbQueueRoot_TextChanged; nothing is applied until
        // the settings are saved.
        if (folderSelect.ShowDialog() == DialogResult.OK)
            tbQueueRoot.Text = folderSelect.SelectedPath;
    }

    /// <summary>
    /// Disabled while the queue root has unsaved edits, so it always acts on the saved folders.
    /// </summary>
    void btnRetryBads_Click(object sender, EventArgs e)
    {
        try
        {
            _qr.RetryBads();
        }
        catch (IOException ex)
        {
            ShowError(ex.Message);
        }
    }

    void timer_Tick(object sender, EventArgs e)
    {
        ShowServiceStatus();

        timerTickCount++;
        // With the designer's 1000 ms interval, this recounts the folders about every five
        // seconds. Errors are suppressed, so a missing folder only shows "?" instead of a dialog
        // on every tick.
        if (timerTickCount >= 5)
        {
            timerTickCount = 0;

            // While the root has unsaved edits the labels keep their placeholders.
            if (!_queueRootChanged)
                InitFileSystemWatch(false);
        }
    }

    void btnViewLog_Click(object sender, EventArgs e)
    {
        if (File.Exists(tbActualLogFilePath.Text))
        {
            // Opens the file with the application associated with its extension. Mono does not
            // hand a document to the desktop, so there xdg-open is asked for that application.
            if (Environment.OSVersion.Platform == PlatformID.Unix)
                Process.Start("xdg-open", "\"" + tbActualLogFilePath.Text + "\"");
            else
                Process.Start(tbActualLogFilePath.Text);
        }
        else
        {
            ShowError("The log file with the given name does not exist yet");
        }
    }

    void btnClearLog_Click(object sender, EventArgs e)
    {
        // File.Create truncates the existing file to zero length. The using block releases the
        // handle at once so that the service can keep writing to the file.
        if (File.Exists(tbActualLogFilePath.Text))
        {
            using (File.Create(tbActualLogFilePath.Text))
            { }
        }
        else
        {
            ShowError("The log file with the given name does not exist yet");
        }
    }

    /// <summary>
    /// _changed marks any unsaved edit. _queueRootChanged marks an unsaved root edit only, and
    /// while it is set the folder labels, watcher updates and Retry Bads stay off.
    /// </summary>
    bool _changed = false;
    bool _queueRootChanged = false;

    void tbLicenseKey_TextChanged(object sender, EventArgs e)
    {
        if (!_changed)
            _changed = true;
    }

    void tbQueueRoot_TextChanged(object sender, EventArgs e)
    {
        if (!_changed)
            _changed = true;
        if (!_queueRootChanged)
        {
            _queueRootChanged = true;
            btnRetryBads.Enabled = false;
        }

        // The shown paths and counts belong to the saved root, so they are masked until a save
        // applies the new one.
        tbPickupFolder.Text = "<Click Save Settings to apply changes>";
        tbBadFolder.Text = "<Click Save Settings to apply changes>";
        lPickupFiles.Text = "N/A";
        lBadFiles.Text = "N/A";
    }

    void nMaxThreads_ValueChanged(object sender, EventArgs e)
    {
        if (!_changed)
            _changed = true;
    }

    void tbServerName_TextChanged(object sender, EventArgs e)
    {
        if (!_changed)
            _changed = true;
    }

    void tbPort_TextChanged(object sender, EventArgs e)
    {
        if (!_changed)
            _changed = true;
    }

    void comboSsl_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (!_changed)
            _changed = true;
    }

    void tbUserName_TextChanged(object sender, EventArgs e)
    {
        if (!_changed)
            _changed = true;
    }

    void tbPassword_TextChanged(object sender, EventArgs e)
    {
        if (!_changed)
            _changed = true;
    }

    /// <summary>
    /// The watchers deliver events on the UI thread (the designer sets this form as their
    /// SynchronizingObject), so the counters need no locking. Events are ignored while the root has
    /// unsaved edits.
    /// </summary>
    void fswPickup_Created(object sender, FileSystemEventArgs e)
    {
        if (_queueRootChanged)
            return;
        pickupFileCount++;
        lPickupFiles.Text = pickupFileCount.ToString();
    }

    void fswPickup_Deleted(object sender, FileSystemEventArgs e)
    {
        if (_queueRootChanged)
            return;
        // The count never goes below zero. At zero, a delete triggers a fresh count from the queue
        // runner instead, which corrects any drift between the counter and the folder.
        if (pickupFileCount > 0)
            pickupFileCount--;
        else
            pickupFileCount = _qr.GetPickupCount();
        lPickupFiles.Text = pickupFileCount.ToString();
    }

    void fswBad_Created(object sender, FileSystemEventArgs e)
    {
        if (_queueRootChanged)
            return;
        badFileCount++;
        lBadFiles.Text = badFileCount.ToString();
    }

    void fswBad_Deleted(object sender, FileSystemEventArgs e)
    {
        if (_queueRootChanged)
            return;
        // Same rule as the pickup counter: a delete at zero recounts the bad folder instead of
        // decrementing.
        if (badFileCount > 0)
            badFileCount--;
        else
            badFileCount = _qr.GetBadCount();
        lBadFiles.Text = badFileCount.ToString();
    }

    /// <summary>
    /// The three SMTP limit boxes and the chunking checkbox below only mark unsaved edits; their
    /// values are checked and parsed when the settings are saved.
    /// </summary>
    void tbMaxSimultConnections_TextChanged(object sender, EventArgs e)
    {
        if (!_changed)
            _changed = true;
    }

    void tbMaxSendsPerSession_TextChanged(object sender, EventArgs e)
    {
        if (!_changed)
            _changed = true;
    }

    void tbPause_TextChanged(object sender, EventArgs e)
    {
        if (!_changed)
            _changed = true;
    }

    void cbDisableChunking_CheckedChanged(object sender, EventArgs e)
    {
        if (!_changed)
            _changed = true;
    }
}
