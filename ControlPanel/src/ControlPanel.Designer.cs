partial class ControlPanel
{
    private System.ComponentModel.IContainer components = null;

    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
        this.components = new System.ComponentModel.Container();
        this.tcControlPanel = new System.Windows.Forms.TabControl();
        this.tpMain = new System.Windows.Forms.TabPage();
        this.label24 = new System.Windows.Forms.Label();
        this.btnRetryBads = new System.Windows.Forms.Button();
        this.btnTest = new System.Windows.Forms.Button();
        this.nMaxThreads = new System.Windows.Forms.NumericUpDown();
        this.label9 = new System.Windows.Forms.Label();
        this.btnStop = new System.Windows.Forms.Button();
        this.btnStart = new System.Windows.Forms.Button();
        this.lServiceStatus = new System.Windows.Forms.Label();
        this.label7 = new System.Windows.Forms.Label();
        this.lBadFiles = new System.Windows.Forms.Label();
        this.tbBadFolder = new System.Windows.Forms.TextBox();
        this.label6 = new System.Windows.Forms.Label();
        this.lPickupFiles = new System.Windows.Forms.Label();
        this.tbPickupFolder = new System.Windows.Forms.TextBox();
        this.label3 = new System.Windows.Forms.Label();
        this.btnBrowse = new System.Windows.Forms.Button();
        this.tbQueueRoot = new System.Windows.Forms.TextBox();
        this.label2 = new System.Windows.Forms.Label();
        this.tbLicenseKey = new System.Windows.Forms.TextBox();
        this.label1 = new System.Windows.Forms.Label();
        this.tpSmtp = new System.Windows.Forms.TabPage();
        this.label23 = new System.Windows.Forms.Label();
        this.label22 = new System.Windows.Forms.Label();
        this.tbPause = new System.Windows.Forms.TextBox();
        this.tbMaxSendsPerSession = new System.Windows.Forms.TextBox();
        this.tbMaxSimultConnections = new System.Windows.Forms.TextBox();
        this.cbDisableChunking = new System.Windows.Forms.CheckBox();
        this.label21 = new System.Windows.Forms.Label();
        this.label20 = new System.Windows.Forms.Label();
        this.label19 = new System.Windows.Forms.Label();
        this.label18 = new System.Windows.Forms.Label();
        this.label8 = new System.Windows.Forms.Label();
        this.tbPassword = new System.Windows.Forms.TextBox();
        this.label14 = new System.Windows.Forms.Label();
        this.tbUserName = new System.Windows.Forms.TextBox();
        this.label15 = new System.Windows.Forms.Label();
        this.comboAuth = new System.Windows.Forms.ComboBox();
        this.label13 = new System.Windows.Forms.Label();
        this.label12 = new System.Windows.Forms.Label();
        this.comboSsl = new System.Windows.Forms.ComboBox();
        this.tbPort = new System.Windows.Forms.TextBox();
        this.label10 = new System.Windows.Forms.Label();
        this.tbServerName = new System.Windows.Forms.TextBox();
        this.label11 = new System.Windows.Forms.Label();
        this.tpLogging = new System.Windows.Forms.TabPage();
        this.label5 = new System.Windows.Forms.Label();
        this.label4 = new System.Windows.Forms.Label();
        this.btnClearLog = new System.Windows.Forms.Button();
        this.btnViewLog = new System.Windows.Forms.Button();
        this.cbEnableLogging = new System.Windows.Forms.CheckBox();
        this.tbActualLogFilePath = new System.Windows.Forms.TextBox();
        this.label17 = new System.Windows.Forms.Label();
        this.tbLogFilename = new System.Windows.Forms.TextBox();
        this.label16 = new System.Windows.Forms.Label();
        this.btnSaveSettings = new System.Windows.Forms.Button();
        this.folderSelect = new System.Windows.Forms.FolderBrowserDialog();
        this.timer = new System.Windows.Forms.Timer(this.components);
        this.fswPickup = new System.IO.FileSystemWatcher();
        this.fswBad = new System.IO.FileSystemWatcher();
        this.tcControlPanel.SuspendLayout();
        this.tpMain.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.nMaxThreads)).BeginInit();
        this.tpSmtp.SuspendLayout();
        this.tpLogging.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.fswPickup)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.fswBad)).BeginInit();
        this.SuspendLayout();
        // 
        // tcControlPanel
        // 
        this.tcControlPanel.Controls.Add(this.tpMain);
        this.tcControlPanel.Controls.Add(this.tpSmtp);
        this.tcControlPanel.Controls.Add(this.tpLogging);
        this.tcControlPanel.Location = new System.Drawing.Point(3, 3);
        this.tcControlPanel.Name = "tcControlPanel";
        this.tcControlPanel.SelectedIndex = 0;
        this.tcControlPanel.Size = new System.Drawing.Size(532, 223);
        this.tcControlPanel.TabIndex = 0;
        // 
        // tpMain
        // 
        this.tpMain.Controls.Add(this.label24);
        this.tpMain.Controls.Add(this.btnRetryBads);
        this.tpMain.Controls.Add(this.btnTest);
        this.tpMain.Controls.Add(this.nMaxThreads);
        this.tpMain.Controls.Add(this.label9);
        this.tpMain.Controls.Add(this.btnStop);
        this.tpMain.Controls.Add(this.btnStart);
        this.tpMain.Controls.Add(this.lServiceStatus);
        this.tpMain.Controls.Add(this.label7);
        this.tpMain.Controls.Add(this.lBadFiles);
        this.tpMain.Controls.Add(this.tbBadFolder);
        this.tpMain.Controls.Add(this.label6);
        this.tpMain.Controls.Add(this.lPickupFiles);
        this.tpMain.Controls.Add(this.tbPickupFolder);
        this.tpMain.Controls.Add(this.label3);
        this.tpMain.Controls.Add(this.btnBrowse);
        this.tpMain.Controls.Add(this.tbQueueRoot);
        this.tpMain.Controls.Add(this.label2);
        this.tpMain.Controls.Add(this.tbLicenseKey);
        this.tpMain.Controls.Add(this.label1);
        this.tpMain.Location = new System.Drawing.Point(4, 22);
        this.tpMain.Name = "tpMain";
        this.tpMain.Padding = new System.Windows.Forms.Padding(3);
        this.tpMain.Size = new System.Drawing.Size(524, 197);
        this.tpMain.TabIndex = 0;
        this.tpMain.Text = "Main";
        this.tpMain.UseVisualStyleBackColor = true;
        // 
        // label24
        // 
        this.label24.AutoSize = true;
        this.label24.Location = new System.Drawing.Point(155, 121);
        this.label24.Name = "label24";
        this.label24.Size = new System.Drawing.Size(46, 13);
        this.label24.TabIndex = 29;
        this.label24.Text = "-1=unlim";
        // 
        // btnRetryBads
        // 
        this.btnRetryBads.Location = new System.Drawing.Point(443, 122);
        this.btnRetryBads.Name = "btnRetryBads";
        this.btnRetryBads.Size = new System.Drawing.Size(75, 24);
        this.btnRetryBads.TabIndex = 7;
        this.btnRetryBads.Text = "Retry Bads";
        this.btnRetryBads.UseVisualStyleBackColor = true;
        this.btnRetryBads.Click += new System.EventHandler(this.btnRetryBads_Click);
        // 
        // btnTest
        // 
        this.btnTest.Location = new System.Drawing.Point(443, 12);
        this.btnTest.Name = "btnTest";
        this.btnTest.Size = new System.Drawing.Size(75, 24);
        this.btnTest.TabIndex = 1;
        this.btnTest.Text = "Test";
        this.btnTest.UseVisualStyleBackColor = true;
        this.btnTest.Click += new System.EventHandler(this.btnTest_Click);
        // 
        // nMaxThreads
        // 
        this.nMaxThreads.Location = new System.Drawing.Point(88, 119);
        this.nMaxThreads.Maximum = new decimal(new int[] {
            60,
            0,
            0,
            0});
        this.nMaxThreads.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            -2147483648});
        this.nMaxThreads.Name = "nMaxThreads";
        this.nMaxThreads.Size = new System.Drawing.Size(65, 20);
        this.nMaxThreads.TabIndex = 6;
        this.nMaxThreads.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
        this.nMaxThreads.ValueChanged += new System.EventHandler(this.nMaxThreads_ValueChanged);
        // 
        // label9
        // 
        this.label9.AutoSize = true;
        this.label9.Location = new System.Drawing.Point(10, 121);
        this.label9.Name = "label9";
        this.label9.Size = new System.Drawing.Size(69, 13);
        this.label9.TabIndex = 20;
        this.label9.Text = "Max Threads";
        // 
        // btnStop
        // 
        this.btnStop.Location = new System.Drawing.Point(88, 164);
        this.btnStop.Name = "btnStop";
        this.btnStop.Size = new System.Drawing.Size(65, 24);
        this.btnStop.TabIndex = 9;
        this.btnStop.Text = "Stop";
        this.btnStop.UseVisualStyleBackColor = true;
        this.btnStop.Click += new System.EventHandler(this.btnStop_Click);
        // 
        // btnStart
        // 
        this.btnStart.Location = new System.Drawing.Point(13, 164);
        this.btnStart.Name = "btnStart";
        this.btnStart.Size = new System.Drawing.Size(69, 24);
        this.btnStart.TabIndex = 8;
        this.btnStart.Text = "Start";
        this.btnStart.UseVisualStyleBackColor = true;
        this.btnStart.Click += new System.EventHandler(this.btnStart_Click);
        // 
        // lServiceStatus
        // 
        this.lServiceStatus.AutoSize = true;
        this.lServiceStatus.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
        this.lServiceStatus.Location = new System.Drawing.Point(85, 145);
        this.lServiceStatus.Name = "lServiceStatus";
        this.lServiceStatus.Size = new System.Drawing.Size(54, 13);
        this.lServiceStatus.TabIndex = 17;
        this.lServiceStatus.Text = "Stopped";
        // 
        // label7
        // 
        this.label7.AutoSize = true;
        this.label7.Location = new System.Drawing.Point(10, 145);
        this.label7.Name = "label7";
        this.label7.Size = new System.Drawing.Size(76, 13);
        this.label7.TabIndex = 16;
        this.label7.Text = "Service Status";
        // 
        // lBadFiles
        // 
        this.lBadFiles.AutoSize = true;
        this.lBadFiles.Location = new System.Drawing.Point(446, 96);
        this.lBadFiles.Name = "lBadFiles";
        this.lBadFiles.Size = new System.Drawing.Size(34, 13);
        this.lBadFiles.TabIndex = 15;
        this.lBadFiles.Text = "0 files";
        // 
        // tbBadFolder
        // 
        this.tbBadFolder.Location = new System.Drawing.Point(88, 93);
        this.tbBadFolder.Name = "tbBadFolder";
        this.tbBadFolder.ReadOnly = true;
        this.tbBadFolder.Size = new System.Drawing.Size(349, 20);
        this.tbBadFolder.TabIndex = 5;
        // 
        // label6
        // 
        this.label6.AutoSize = true;
        this.label6.Location = new System.Drawing.Point(10, 96);
        this.label6.Name = "label6";
        this.label6.Size = new System.Drawing.Size(58, 13);
        this.label6.TabIndex = 13;
        this.label6.Text = "Bad Folder";
        // 
        // lPickupFiles
        // 
        this.lPickupFiles.AutoSize = true;
        this.lPickupFiles.Location = new System.Drawing.Point(446, 70);
        this.lPickupFiles.Name = "lPickupFiles";
        this.lPickupFiles.Size = new System.Drawing.Size(34, 13);
        this.lPickupFiles.TabIndex = 12;
        this.lPickupFiles.Text = "0 files";
        // 
        // tbPickupFolder
        // 
        this.tbPickupFolder.Location = new System.Drawing.Point(88, 67);
        this.tbPickupFolder.Name = "tbPickupFolder";
        this.tbPickupFolder.ReadOnly = true;
        this.tbPickupFolder.Size = new System.Drawing.Size(349, 20);
        this.tbPickupFolder.TabIndex = 4;
        // 
        // label3
        // 
        this.label3.AutoSize = true;
        this.label3.Location = new System.Drawing.Point(10, 70);
        this.label3.Name = "label3";
        this.label3.Size = new System.Drawing.Size(72, 13);
        this.label3.TabIndex = 10;
        this.label3.Text = "Pickup Folder";
        // 
        // btnBrowse
        // 
        this.btnBrowse.Location = new System.Drawing.Point(443, 42);
        this.btnBrowse.Name = "btnBrowse";
        this.btnBrowse.Size = new System.Drawing.Size(75, 24);
        this.btnBrowse.TabIndex = 3;
        this.btnBrowse.Text = "Browse";
        this.btnBrowse.UseVisualStyleBackColor = true;
        this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
        // 
        // tbQueueRoot
        // 
        this.tbQueueRoot.Location = new System.Drawing.Point(88, 41);
        this.tbQueueRoot.Name = "tbQueueRoot";
        this.tbQueueRoot.Size = new System.Drawing.Size(349, 20);
        this.tbQueueRoot.TabIndex = 2;
        this.tbQueueRoot.Text = "C:\\Queue";
        this.tbQueueRoot.TextChanged += new System.EventHandler(this.tbQueueRoot_TextChanged);
        // 
        // label2
        // 
        this.label2.AutoSize = true;
        this.label2.Location = new System.Drawing.Point(10, 45);
        this.label2.Name = "label2";
        this.label2.Size = new System.Drawing.Size(65, 13);
        this.label2.TabIndex = 7;
        this.label2.Text = "Queue Root";
        // 
        // tbLicenseKey
        // 
        this.tbLicenseKey.Location = new System.Drawing.Point(88, 12);
        this.tbLicenseKey.Name = "tbLicenseKey";
        this.tbLicenseKey.Size = new System.Drawing.Size(349, 20);
        this.tbLicenseKey.TabIndex = 0;
        this.tbLicenseKey.TextChanged += new System.EventHandler(this.tbLicenseKey_TextChanged);
        // 
        // label1
        // 
        this.label1.AutoSize = true;
        this.label1.Location = new System.Drawing.Point(10, 15);
        this.label1.Name = "label1";
        this.label1.Size = new System.Drawing.Size(65, 13);
        this.label1.TabIndex = 5;
        this.label1.Text = "License Key";
        // 
        // tpSmtp
        // 
        this.tpSmtp.Controls.Add(this.label23);
        this.tpSmtp.Controls.Add(this.label22);
        this.tpSmtp.Controls.Add(this.tbPause);
        this.tpSmtp.Controls.Add(this.tbMaxSendsPerSession);
        this.tpSmtp.Controls.Add(this.tbMaxSimultConnections);
        this.tpSmtp.Controls.Add(this.cbDisableChunking);
        this.tpSmtp.Controls.Add(this.label21);
        this.tpSmtp.Controls.Add(this.label20);
        this.tpSmtp.Controls.Add(this.label19);
        this.tpSmtp.Controls.Add(this.label18);
        this.tpSmtp.Controls.Add(this.label8);
        this.tpSmtp.Controls.Add(this.tbPassword);
        this.tpSmtp.Controls.Add(this.label14);
        this.tpSmtp.Controls.Add(this.tbUserName);
        this.tpSmtp.Controls.Add(this.label15);
        this.tpSmtp.Controls.Add(this.comboAuth);
        this.tpSmtp.Controls.Add(this.label13);
        this.tpSmtp.Controls.Add(this.label12);
        this.tpSmtp.Controls.Add(this.comboSsl);
        this.tpSmtp.Controls.Add(this.tbPort);
        this.tpSmtp.Controls.Add(this.label10);
        this.tpSmtp.Controls.Add(this.tbServerName);
        this.tpSmtp.Controls.Add(this.label11);
        this.tpSmtp.Location = new System.Drawing.Point(4, 22);
        this.tpSmtp.Name = "tpSmtp";
        this.tpSmtp.Padding = new System.Windows.Forms.Padding(3);
        this.tpSmtp.Size = new System.Drawing.Size(524, 197);
        this.tpSmtp.TabIndex = 1;
        this.tpSmtp.Text = "SMTP";
        this.tpSmtp.UseVisualStyleBackColor = true;
        // 
        // label23
        // 
        this.label23.AutoSize = true;
        this.label23.Location = new System.Drawing.Point(475, 44);
        this.label23.Name = "label23";
        this.label23.Size = new System.Drawing.Size(46, 13);
        this.label23.TabIndex = 29;
        this.label23.Text = "-1=unlim";
        // 
        // label22
        // 
        this.label22.AutoSize = true;
        this.label22.Location = new System.Drawing.Point(475, 15);
        this.label22.Name = "label22";
        this.label22.Size = new System.Drawing.Size(46, 13);
        this.label22.TabIndex = 28;
        this.label22.Text = "-1=unlim";
        // 
        // tbPause
        // 
        this.tbPause.Location = new System.Drawing.Point(412, 66);
        this.tbPause.Name = "tbPause";
        this.tbPause.Size = new System.Drawing.Size(61, 20);
        this.tbPause.TabIndex = 8;
        this.tbPause.TextChanged += new System.EventHandler(this.tbPause_TextChanged);
        // 
        // tbMaxSendsPerSession
        // 
        this.tbMaxSendsPerSession.Location = new System.Drawing.Point(412, 40);
        this.tbMaxSendsPerSession.Name = "tbMaxSendsPerSession";
        this.tbMaxSendsPerSession.Size = new System.Drawing.Size(61, 20);
        this.tbMaxSendsPerSession.TabIndex = 7;
        this.tbMaxSendsPerSession.TextChanged += new System.EventHandler(this.tbMaxSendsPerSession_TextChanged);
        // 
        // tbMaxSimultConnections
        // 
        this.tbMaxSimultConnections.Location = new System.Drawing.Point(413, 12);
        this.tbMaxSimultConnections.Name = "tbMaxSimultConnections";
        this.tbMaxSimultConnections.Size = new System.Drawing.Size(61, 20);
        this.tbMaxSimultConnections.TabIndex = 6;
        this.tbMaxSimultConnections.TextChanged += new System.EventHandler(this.tbMaxSimultConnections_TextChanged);
        // 
        // cbDisableChunking
        // 
        this.cbDisableChunking.AutoSize = true;
        this.cbDisableChunking.Location = new System.Drawing.Point(287, 93);
        this.cbDisableChunking.Name = "cbDisableChunking";
        this.cbDisableChunking.Size = new System.Drawing.Size(212, 17);
        this.cbDisableChunking.TabIndex = 9;
        this.cbDisableChunking.Text = "Disable CHUNKING (for MS Exchange)";
        this.cbDisableChunking.UseVisualStyleBackColor = true;
        this.cbDisableChunking.CheckedChanged += new System.EventHandler(this.cbDisableChunking_CheckedChanged);
        // 
        // label21
        // 
        this.label21.AutoSize = true;
        this.label21.Location = new System.Drawing.Point(475, 70);
        this.label21.Name = "label21";
        this.label21.Size = new System.Drawing.Size(37, 13);
        this.label21.TabIndex = 27;
        this.label21.Text = "msecs";
        // 
        // label20
        // 
        this.label20.AutoSize = true;
        this.label20.Location = new System.Drawing.Point(284, 70);
        this.label20.Name = "label20";
        this.label20.Size = new System.Drawing.Size(127, 13);
        this.label20.TabIndex = 26;
        this.label20.Text = "Pause Between Sessions";
        // 
        // label19
        // 
        this.label19.AutoSize = true;
        this.label19.Location = new System.Drawing.Point(284, 44);
        this.label19.Name = "label19";
        this.label19.Size = new System.Drawing.Size(121, 13);
        this.label19.TabIndex = 24;
        this.label19.Text = "Max E-mails per Session";
        // 
        // label18
        // 
        this.label18.AutoSize = true;
        this.label18.Location = new System.Drawing.Point(284, 15);
        this.label18.Name = "label18";
        this.label18.Size = new System.Drawing.Size(123, 13);
        this.label18.TabIndex = 22;
        this.label18.Text = "Max Simult. Connections";
        // 
        // label8
        // 
        this.label8.AutoSize = true;
        this.label8.Location = new System.Drawing.Point(10, 176);
        this.label8.Name = "label8";
        this.label8.Size = new System.Drawing.Size(207, 13);
        this.label8.TabIndex = 20;
        this.label8.Text = "IWA is Integrated Windows Authentication";
        // 
        // tbPassword
        // 
        this.tbPassword.Location = new System.Drawing.Point(88, 145);
        this.tbPassword.Name = "tbPassword";
        this.tbPassword.Size = new System.Drawing.Size(170, 20);
        this.tbPassword.TabIndex = 5;
        this.tbPassword.TextChanged += new System.EventHandler(this.tbPassword_TextChanged);
        // 
        // label14
        // 
        this.label14.AutoSize = true;
        this.label14.Location = new System.Drawing.Point(10, 150);
        this.label14.Name = "label14";
        this.label14.Size = new System.Drawing.Size(53, 13);
        this.label14.TabIndex = 19;
        this.label14.Text = "Password";
        // 
        // tbUserName
        // 
        this.tbUserName.Location = new System.Drawing.Point(88, 119);
        this.tbUserName.Name = "tbUserName";
        this.tbUserName.Size = new System.Drawing.Size(170, 20);
        this.tbUserName.TabIndex = 4;
        this.tbUserName.TextChanged += new System.EventHandler(this.tbUserName_TextChanged);
        // 
        // label15
        // 
        this.label15.AutoSize = true;
        this.label15.Location = new System.Drawing.Point(10, 122);
        this.label15.Name = "label15";
        this.label15.Size = new System.Drawing.Size(60, 13);
        this.label15.TabIndex = 17;
        this.label15.Text = "User Name";
        // 
        // comboAuth
        // 
        this.comboAuth.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        this.comboAuth.FormattingEnabled = true;
        this.comboAuth.Items.AddRange(new object[] {
            "Anonymous",
            "Auto",
            "LOGIN",
            "PLAIN",
            "NTLM",
            "GSSAPI",
            "IWA over NTLM",
            "IWA over GSSAPI"});
        this.comboAuth.Location = new System.Drawing.Point(88, 93);
        this.comboAuth.Name = "comboAuth";
        this.comboAuth.Size = new System.Drawing.Size(170, 21);
        this.comboAuth.TabIndex = 3;
        this.comboAuth.SelectedIndexChanged += new System.EventHandler(this.comboAuth_SelectedIndexChanged);
        // 
        // label13
        // 
        this.label13.AutoSize = true;
        this.label13.Location = new System.Drawing.Point(10, 96);
        this.label13.Name = "label13";
        this.label13.Size = new System.Drawing.Size(75, 13);
        this.label13.TabIndex = 15;
        this.label13.Text = "Authentication";
        // 
        // label12
        // 
        this.label12.AutoSize = true;
        this.label12.Location = new System.Drawing.Point(10, 69);
        this.label12.Name = "label12";
        this.label12.Size = new System.Drawing.Size(57, 13);
        this.label12.TabIndex = 14;
        this.label12.Text = "SSL Mode";
        // 
        // comboSsl
        // 
        this.comboSsl.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        this.comboSsl.FormattingEnabled = true;
        this.comboSsl.Items.AddRange(new object[] {
            "No SSL",
            "Dedicated SSL port",
            "Try StartTLS on regular port",
            "Force StartTLS on regular port"});
        this.comboSsl.Location = new System.Drawing.Point(88, 66);
        this.comboSsl.Name = "comboSsl";
        this.comboSsl.Size = new System.Drawing.Size(170, 21);
        this.comboSsl.TabIndex = 2;
        this.comboSsl.SelectedIndexChanged += new System.EventHandler(this.comboSsl_SelectedIndexChanged);
        // 
        // tbPort
        // 
        this.tbPort.Location = new System.Drawing.Point(88, 40);
        this.tbPort.Name = "tbPort";
        this.tbPort.Size = new System.Drawing.Size(61, 20);
        this.tbPort.TabIndex = 1;
        this.tbPort.TextChanged += new System.EventHandler(this.tbPort_TextChanged);
        // 
        // label10
        // 
        this.label10.AutoSize = true;
        this.label10.Location = new System.Drawing.Point(10, 44);
        this.label10.Name = "label10";
        this.label10.Size = new System.Drawing.Size(26, 13);
        this.label10.TabIndex = 11;
        this.label10.Text = "Port";
        // 
        // tbServerName
        // 
        this.tbServerName.Location = new System.Drawing.Point(88, 12);
        this.tbServerName.Name = "tbServerName";
        this.tbServerName.Size = new System.Drawing.Size(170, 20);
        this.tbServerName.TabIndex = 0;
        this.tbServerName.TextChanged += new System.EventHandler(this.tbServerName_TextChanged);
        // 
        // label11
        // 
        this.label11.AutoSize = true;
        this.label11.Location = new System.Drawing.Point(10, 15);
        this.label11.Name = "label11";
        this.label11.Size = new System.Drawing.Size(69, 13);
        this.label11.TabIndex = 9;
        this.label11.Text = "Server Name";
        // 
        // tpLogging
        // 
        this.tpLogging.Controls.Add(this.label5);
        this.tpLogging.Controls.Add(this.label4);
        this.tpLogging.Controls.Add(this.btnClearLog);
        this.tpLogging.Controls.Add(this.btnViewLog);
        this.tpLogging.Controls.Add(this.cbEnableLogging);
        this.tpLogging.Controls.Add(this.tbActualLogFilePath);
        this.tpLogging.Controls.Add(this.label17);
        this.tpLogging.Controls.Add(this.tbLogFilename);
        this.tpLogging.Controls.Add(this.label16);
        this.tpLogging.Location = new System.Drawing.Point(4, 22);
        this.tpLogging.Name = "tpLogging";
        this.tpLogging.Size = new System.Drawing.Size(524, 197);
        this.tpLogging.TabIndex = 2;
        this.tpLogging.Text = "Logging";
        this.tpLogging.UseVisualStyleBackColor = true;
        // 
        // label5
        // 
        this.label5.AutoSize = true;
        this.label5.Location = new System.Drawing.Point(10, 88);
        this.label5.Name = "label5";
        this.label5.Size = new System.Drawing.Size(323, 13);
        this.label5.TabIndex = 15;
        this.label5.Text = "Actual Path shows how this will be translated to the actual file path.";
        // 
        // label4
        // 
        this.label4.AutoSize = true;
        this.label4.Location = new System.Drawing.Point(10, 67);
        this.label4.Name = "label4";
        this.label4.Size = new System.Drawing.Size(295, 13);
        this.label4.TabIndex = 14;
        this.label4.Text = "Log filename can be a pattern like C:\\Temp\\{yyyy-MM-dd}.txt";
        // 
        // btnClearLog
        // 
        this.btnClearLog.Location = new System.Drawing.Point(439, 35);
        this.btnClearLog.Name = "btnClearLog";
        this.btnClearLog.Size = new System.Drawing.Size(78, 25);
        this.btnClearLog.TabIndex = 4;
        this.btnClearLog.Text = "Clear Log";
        this.btnClearLog.UseVisualStyleBackColor = true;
        this.btnClearLog.Click += new System.EventHandler(this.btnClearLog_Click);
        // 
        // btnViewLog
        // 
        this.btnViewLog.Location = new System.Drawing.Point(354, 35);
        this.btnViewLog.Name = "btnViewLog";
        this.btnViewLog.Size = new System.Drawing.Size(78, 25);
        this.btnViewLog.TabIndex = 3;
        this.btnViewLog.Text = "View Log";
        this.btnViewLog.UseVisualStyleBackColor = true;
        this.btnViewLog.Click += new System.EventHandler(this.btnViewLog_Click);
        // 
        // cbEnableLogging
        // 
        this.cbEnableLogging.AutoSize = true;
        this.cbEnableLogging.Location = new System.Drawing.Point(354, 15);
        this.cbEnableLogging.Name = "cbEnableLogging";
        this.cbEnableLogging.Size = new System.Drawing.Size(100, 17);
        this.cbEnableLogging.TabIndex = 1;
        this.cbEnableLogging.Text = "Enable Logging";
        this.cbEnableLogging.UseVisualStyleBackColor = true;
        this.cbEnableLogging.CheckedChanged += new System.EventHandler(this.cbEnableLogging_CheckedChanged);
        // 
        // tbActualLogFilePath
        // 
        this.tbActualLogFilePath.Location = new System.Drawing.Point(88, 40);
        this.tbActualLogFilePath.Name = "tbActualLogFilePath";
        this.tbActualLogFilePath.ReadOnly = true;
        this.tbActualLogFilePath.Size = new System.Drawing.Size(248, 20);
        this.tbActualLogFilePath.TabIndex = 2;
        // 
        // label17
        // 
        this.label17.AutoSize = true;
        this.label17.Location = new System.Drawing.Point(10, 43);
        this.label17.Name = "label17";
        this.label17.Size = new System.Drawing.Size(62, 13);
        this.label17.TabIndex = 13;
        this.label17.Text = "Actual Path";
        // 
        // tbLogFilename
        // 
        this.tbLogFilename.Location = new System.Drawing.Point(88, 12);
        this.tbLogFilename.Name = "tbLogFilename";
        this.tbLogFilename.Size = new System.Drawing.Size(248, 20);
        this.tbLogFilename.TabIndex = 0;
        this.tbLogFilename.Text = "{yyyy-MM-dd}.txt";
        this.tbLogFilename.TextChanged += new System.EventHandler(this.tbLogFilename_TextChanged);
        // 
        // label16
        // 
        this.label16.AutoSize = true;
        this.label16.Location = new System.Drawing.Point(10, 15);
        this.label16.Name = "label16";
        this.label16.Size = new System.Drawing.Size(70, 13);
        this.label16.TabIndex = 11;
        this.label16.Text = "Log Filename";
        // 
        // btnSaveSettings
        // 
        this.btnSaveSettings.Location = new System.Drawing.Point(439, 232);
        this.btnSaveSettings.Name = "btnSaveSettings";
        this.btnSaveSettings.Size = new System.Drawing.Size(96, 25);
        this.btnSaveSettings.TabIndex = 0;
        this.btnSaveSettings.Text = "Save Settings";
        this.btnSaveSettings.UseVisualStyleBackColor = true;
        this.btnSaveSettings.Click += new System.EventHandler(this.btnSaveSettings_Click);
        // 
        // timer
        // 
        this.timer.Enabled = true;
        this.timer.Interval = 1000;
        this.timer.Tick += new System.EventHandler(this.timer_Tick);
        // 
        // fswPickup
        // 
        this.fswPickup.EnableRaisingEvents = true;
        this.fswPickup.SynchronizingObject = this;
        this.fswPickup.Deleted += new System.IO.FileSystemEventHandler(this.fswPickup_Deleted);
        this.fswPickup.Created += new System.IO.FileSystemEventHandler(this.fswPickup_Created);
        // 
        // fswBad
        // 
        this.fswBad.EnableRaisingEvents = true;
        this.fswBad.SynchronizingObject = this;
        this.fswBad.Deleted += new System.IO.FileSystemEventHandler(this.fswBad_Deleted);
        this.fswBad.Created += new System.IO.FileSystemEventHandler(this.fswBad_Created);
        // 
        // ControlPanel
        // 
        this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
        this.ClientSize = new System.Drawing.Size(538, 261);
        this.Controls.Add(this.btnSaveSettings);
        this.Controls.Add(this.tcControlPanel);
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.Name = "ControlPanel";
        this.Text = "MailBee.NET Queue Control Panel";
        this.Load += new System.EventHandler(this.ControlPanel_Load);
        this.tcControlPanel.ResumeLayout(false);
        this.tpMain.ResumeLayout(false);
        this.tpMain.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)(this.nMaxThreads)).EndInit();
        this.tpSmtp.ResumeLayout(false);
        this.tpSmtp.PerformLayout();
        this.tpLogging.ResumeLayout(false);
        this.tpLogging.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)(this.fswPickup)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.fswBad)).EndInit();
        this.ResumeLayout(false);

    }

    #endregion
    private System.Windows.Forms.Label label8;
    private System.Windows.Forms.Label label20;
    private System.Windows.Forms.Label label19;
    private System.Windows.Forms.Label label18;
    private System.Windows.Forms.CheckBox cbDisableChunking;
    private System.Windows.Forms.Label label21;
    private System.Windows.Forms.TextBox tbPause;
    private System.Windows.Forms.TextBox tbMaxSendsPerSession;
    private System.Windows.Forms.TextBox tbMaxSimultConnections;
    private System.Windows.Forms.Label label22;
    private System.Windows.Forms.Label label23;
    private System.Windows.Forms.Label label24;
}
