namespace pc_NWConfigurations
{
    partial class main_UI_form
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblComPort = new System.Windows.Forms.Label();
            this.cmbComPort = new System.Windows.Forms.ComboBox();
            this.btnConnect = new System.Windows.Forms.Button();
            this.btnDisconnect = new System.Windows.Forms.Button();
            this.lblBmsNum = new System.Windows.Forms.Label();
            this.nudBmsNum = new System.Windows.Forms.NumericUpDown();
            this.lblBmsChk = new System.Windows.Forms.Label();
            this.lblBmsUart = new System.Windows.Forms.Label();
            this.nudBmsUart = new System.Windows.Forms.NumericUpDown();
            this.lblIpMode = new System.Windows.Forms.Label();
            this.rbDhcp = new System.Windows.Forms.RadioButton();
            this.rbManual = new System.Windows.Forms.RadioButton();
            this.lblIpAddress = new System.Windows.Forms.Label();
            this.txtIpAddress = new System.Windows.Forms.TextBox();
            this.lblSubnet = new System.Windows.Forms.Label();
            this.txtSubnet = new System.Windows.Forms.TextBox();
            this.lblGateway = new System.Windows.Forms.Label();
            this.txtGateway = new System.Windows.Forms.TextBox();
            this.lblPrimaryDns = new System.Windows.Forms.Label();
            this.txtPrimaryDns = new System.Windows.Forms.TextBox();
            this.lblSecondaryDns = new System.Windows.Forms.Label();
            this.txtSecondaryDns = new System.Windows.Forms.TextBox();
            this.lblServerName = new System.Windows.Forms.Label();
            this.txtServerName = new System.Windows.Forms.TextBox();
            this.lblSrvrNameChk = new System.Windows.Forms.Label();
            this.lblMacAddress = new System.Windows.Forms.Label();
            this.txtMacAddress = new System.Windows.Forms.TextBox();
            this.lblServerPort = new System.Windows.Forms.Label();
            this.nudServerPort = new System.Windows.Forms.NumericUpDown();
            this.lblinvalidSrvrPort = new System.Windows.Forms.Label();
            this.chkConnectToServer = new System.Windows.Forms.CheckBox();
            this.chkDisableKey = new System.Windows.Forms.CheckBox();
            this.chkDisableEvent = new System.Windows.Forms.CheckBox();
            this.chkDisableStatus = new System.Windows.Forms.CheckBox();
            this.btnReceive = new System.Windows.Forms.Button();
            this.btnSend = new System.Windows.Forms.Button();
            this.btnSave = new System.Windows.Forms.Button();
            this.btnLoad = new System.Windows.Forms.Button();
            this.btnDefaults = new System.Windows.Forms.Button();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.tsslCommsStatus = new System.Windows.Forms.ToolStripStatusLabel();
            this.tsslRxMessage = new System.Windows.Forms.ToolStripStatusLabel();
            this.tsslConnection = new System.Windows.Forms.ToolStripStatusLabel();
            this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            ((System.ComponentModel.ISupportInitialize)(this.nudBmsNum)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudBmsUart)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudServerPort)).BeginInit();
            this.statusStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblComPort
            // 
            this.lblComPort.AutoSize = true;
            this.lblComPort.Location = new System.Drawing.Point(12, 18);
            this.lblComPort.Name = "lblComPort";
            this.lblComPort.Size = new System.Drawing.Size(50, 13);
            this.lblComPort.TabIndex = 0;
            this.lblComPort.Text = "COM Port";
            // 
            // cmbComPort
            // 
            this.cmbComPort.Location = new System.Drawing.Point(140, 15);
            this.cmbComPort.Name = "cmbComPort";
            this.cmbComPort.Size = new System.Drawing.Size(150, 21);
            this.cmbComPort.TabIndex = 1;
            this.cmbComPort.FormattingEnabled = true;
            // 
            // btnConnect
            // 
            this.btnConnect.Location = new System.Drawing.Point(300, 14);
            this.btnConnect.Name = "btnConnect";
            this.btnConnect.Size = new System.Drawing.Size(85, 23);
            this.btnConnect.TabIndex = 2;
            this.btnConnect.Text = "Connect";
            this.btnConnect.UseVisualStyleBackColor = true;
            this.btnConnect.Click += new System.EventHandler(this.btnConnect_Click);
            // 
            // btnDisconnect
            // 
            this.btnDisconnect.Location = new System.Drawing.Point(395, 14);
            this.btnDisconnect.Name = "btnDisconnect";
            this.btnDisconnect.Size = new System.Drawing.Size(85, 23);
            this.btnDisconnect.TabIndex = 3;
            this.btnDisconnect.Text = "Disconnect";
            this.btnDisconnect.UseVisualStyleBackColor = true;
            this.btnDisconnect.Click += new System.EventHandler(this.btnDisconnect_Click);
            // 
            // lblBmsNum
            // 
            this.lblBmsNum.AutoSize = true;
            this.lblBmsNum.Location = new System.Drawing.Point(12, 46);
            this.lblBmsNum.Name = "lblBmsNum";
            this.lblBmsNum.Size = new System.Drawing.Size(68, 13);
            this.lblBmsNum.TabIndex = 4;
            this.lblBmsNum.Text = "BMS Number";
            // 
            // nudBmsNum
            // 
            this.nudBmsNum.Location = new System.Drawing.Point(140, 43);
            this.nudBmsNum.Name = "nudBmsNum";
            this.nudBmsNum.Size = new System.Drawing.Size(150, 20);
            this.nudBmsNum.TabIndex = 5;
            this.nudBmsNum.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            // 
            // lblBmsChk
            // 
            this.lblBmsChk.AutoSize = true;
            this.lblBmsChk.Location = new System.Drawing.Point(300, 46);
            this.lblBmsChk.Name = "lblBmsChk";
            this.lblBmsChk.Size = new System.Drawing.Size(150, 13);
            this.lblBmsChk.TabIndex = 6;
            this.lblBmsChk.Text = "BMS number must not be 0";
            this.lblBmsChk.ForeColor = System.Drawing.Color.Red;
            this.lblBmsChk.Visible = false;
            // 
            // lblBmsUart
            // 
            this.lblBmsUart.AutoSize = true;
            this.lblBmsUart.Location = new System.Drawing.Point(12, 74);
            this.lblBmsUart.Name = "lblBmsUart";
            this.lblBmsUart.Size = new System.Drawing.Size(59, 13);
            this.lblBmsUart.TabIndex = 7;
            this.lblBmsUart.Text = "BMS UART";
            // 
            // nudBmsUart
            // 
            this.nudBmsUart.Location = new System.Drawing.Point(140, 71);
            this.nudBmsUart.Name = "nudBmsUart";
            this.nudBmsUart.Size = new System.Drawing.Size(150, 20);
            this.nudBmsUart.TabIndex = 8;
            this.nudBmsUart.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            // 
            // lblIpMode
            // 
            this.lblIpMode.AutoSize = true;
            this.lblIpMode.Location = new System.Drawing.Point(12, 102);
            this.lblIpMode.Name = "lblIpMode";
            this.lblIpMode.Size = new System.Drawing.Size(84, 13);
            this.lblIpMode.TabIndex = 9;
            this.lblIpMode.Text = "IP Address Mode";
            // 
            // rbDhcp
            // 
            this.rbDhcp.AutoSize = true;
            this.rbDhcp.Location = new System.Drawing.Point(140, 100);
            this.rbDhcp.Name = "rbDhcp";
            this.rbDhcp.Size = new System.Drawing.Size(55, 17);
            this.rbDhcp.TabIndex = 10;
            this.rbDhcp.Text = "DHCP";
            this.rbDhcp.TabStop = true;
            this.rbDhcp.UseVisualStyleBackColor = true;
            // 
            // rbManual
            // 
            this.rbManual.AutoSize = true;
            this.rbManual.Location = new System.Drawing.Point(210, 100);
            this.rbManual.Name = "rbManual";
            this.rbManual.Size = new System.Drawing.Size(60, 17);
            this.rbManual.TabIndex = 11;
            this.rbManual.Text = "Manual";
            this.rbManual.TabStop = true;
            this.rbManual.UseVisualStyleBackColor = true;
            // 
            // lblIpAddress
            // 
            this.lblIpAddress.AutoSize = true;
            this.lblIpAddress.Location = new System.Drawing.Point(12, 130);
            this.lblIpAddress.Name = "lblIpAddress";
            this.lblIpAddress.Size = new System.Drawing.Size(58, 13);
            this.lblIpAddress.TabIndex = 12;
            this.lblIpAddress.Text = "IP Address";
            // 
            // txtIpAddress
            // 
            this.txtIpAddress.Location = new System.Drawing.Point(140, 127);
            this.txtIpAddress.Name = "txtIpAddress";
            this.txtIpAddress.Size = new System.Drawing.Size(150, 20);
            this.txtIpAddress.TabIndex = 13;
            // 
            // lblSubnet
            // 
            this.lblSubnet.AutoSize = true;
            this.lblSubnet.Location = new System.Drawing.Point(12, 158);
            this.lblSubnet.Name = "lblSubnet";
            this.lblSubnet.Size = new System.Drawing.Size(70, 13);
            this.lblSubnet.TabIndex = 14;
            this.lblSubnet.Text = "Subnet Mask";
            // 
            // txtSubnet
            // 
            this.txtSubnet.Location = new System.Drawing.Point(140, 155);
            this.txtSubnet.Name = "txtSubnet";
            this.txtSubnet.Size = new System.Drawing.Size(150, 20);
            this.txtSubnet.TabIndex = 15;
            // 
            // lblGateway
            // 
            this.lblGateway.AutoSize = true;
            this.lblGateway.Location = new System.Drawing.Point(12, 186);
            this.lblGateway.Name = "lblGateway";
            this.lblGateway.Size = new System.Drawing.Size(86, 13);
            this.lblGateway.TabIndex = 16;
            this.lblGateway.Text = "Default Gateway";
            // 
            // txtGateway
            // 
            this.txtGateway.Location = new System.Drawing.Point(140, 183);
            this.txtGateway.Name = "txtGateway";
            this.txtGateway.Size = new System.Drawing.Size(150, 20);
            this.txtGateway.TabIndex = 17;
            // 
            // lblPrimaryDns
            // 
            this.lblPrimaryDns.AutoSize = true;
            this.lblPrimaryDns.Location = new System.Drawing.Point(12, 214);
            this.lblPrimaryDns.Name = "lblPrimaryDns";
            this.lblPrimaryDns.Size = new System.Drawing.Size(64, 13);
            this.lblPrimaryDns.TabIndex = 18;
            this.lblPrimaryDns.Text = "Primary DNS";
            // 
            // txtPrimaryDns
            // 
            this.txtPrimaryDns.Location = new System.Drawing.Point(140, 211);
            this.txtPrimaryDns.Name = "txtPrimaryDns";
            this.txtPrimaryDns.Size = new System.Drawing.Size(150, 20);
            this.txtPrimaryDns.TabIndex = 19;
            // 
            // lblSecondaryDns
            // 
            this.lblSecondaryDns.AutoSize = true;
            this.lblSecondaryDns.Location = new System.Drawing.Point(12, 242);
            this.lblSecondaryDns.Name = "lblSecondaryDns";
            this.lblSecondaryDns.Size = new System.Drawing.Size(81, 13);
            this.lblSecondaryDns.TabIndex = 20;
            this.lblSecondaryDns.Text = "Secondary DNS";
            // 
            // txtSecondaryDns
            // 
            this.txtSecondaryDns.Location = new System.Drawing.Point(140, 239);
            this.txtSecondaryDns.Name = "txtSecondaryDns";
            this.txtSecondaryDns.Size = new System.Drawing.Size(150, 20);
            this.txtSecondaryDns.TabIndex = 21;
            // 
            // lblServerName
            // 
            this.lblServerName.AutoSize = true;
            this.lblServerName.Location = new System.Drawing.Point(12, 270);
            this.lblServerName.Name = "lblServerName";
            this.lblServerName.Size = new System.Drawing.Size(69, 13);
            this.lblServerName.TabIndex = 22;
            this.lblServerName.Text = "Server Name";
            // 
            // txtServerName
            // 
            this.txtServerName.Location = new System.Drawing.Point(140, 267);
            this.txtServerName.Name = "txtServerName";
            this.txtServerName.Size = new System.Drawing.Size(150, 20);
            this.txtServerName.TabIndex = 23;
            this.txtServerName.MaxLength = 255;
            // 
            // lblSrvrNameChk
            // 
            this.lblSrvrNameChk.AutoSize = true;
            this.lblSrvrNameChk.Location = new System.Drawing.Point(300, 270);
            this.lblSrvrNameChk.Name = "lblSrvrNameChk";
            this.lblSrvrNameChk.Size = new System.Drawing.Size(150, 13);
            this.lblSrvrNameChk.TabIndex = 24;
            this.lblSrvrNameChk.Text = "Server name must not be empty";
            this.lblSrvrNameChk.ForeColor = System.Drawing.Color.Red;
            this.lblSrvrNameChk.Visible = false;
            // 
            // lblMacAddress
            // 
            this.lblMacAddress.AutoSize = true;
            this.lblMacAddress.Location = new System.Drawing.Point(12, 298);
            this.lblMacAddress.Name = "lblMacAddress";
            this.lblMacAddress.Size = new System.Drawing.Size(71, 13);
            this.lblMacAddress.TabIndex = 25;
            this.lblMacAddress.Text = "MAC Address";
            // 
            // txtMacAddress
            // 
            this.txtMacAddress.Location = new System.Drawing.Point(140, 295);
            this.txtMacAddress.Name = "txtMacAddress";
            this.txtMacAddress.Size = new System.Drawing.Size(150, 20);
            this.txtMacAddress.TabIndex = 26;
            // 
            // lblServerPort
            // 
            this.lblServerPort.AutoSize = true;
            this.lblServerPort.Location = new System.Drawing.Point(12, 326);
            this.lblServerPort.Name = "lblServerPort";
            this.lblServerPort.Size = new System.Drawing.Size(60, 13);
            this.lblServerPort.TabIndex = 27;
            this.lblServerPort.Text = "Server Port";
            // 
            // nudServerPort
            // 
            this.nudServerPort.Location = new System.Drawing.Point(140, 323);
            this.nudServerPort.Name = "nudServerPort";
            this.nudServerPort.Size = new System.Drawing.Size(150, 20);
            this.nudServerPort.TabIndex = 28;
            this.nudServerPort.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            // 
            // lblinvalidSrvrPort
            // 
            this.lblinvalidSrvrPort.AutoSize = true;
            this.lblinvalidSrvrPort.Location = new System.Drawing.Point(300, 326);
            this.lblinvalidSrvrPort.Name = "lblinvalidSrvrPort";
            this.lblinvalidSrvrPort.Size = new System.Drawing.Size(150, 13);
            this.lblinvalidSrvrPort.TabIndex = 29;
            this.lblinvalidSrvrPort.Text = "Server port must not be 0";
            this.lblinvalidSrvrPort.ForeColor = System.Drawing.Color.Red;
            this.lblinvalidSrvrPort.Visible = false;
            // 
            // chkConnectToServer
            // 
            this.chkConnectToServer.AutoSize = true;
            this.chkConnectToServer.Location = new System.Drawing.Point(140, 351);
            this.chkConnectToServer.Name = "chkConnectToServer";
            this.chkConnectToServer.Size = new System.Drawing.Size(110, 17);
            this.chkConnectToServer.TabIndex = 30;
            this.chkConnectToServer.Text = "Connect To Server";
            this.chkConnectToServer.UseVisualStyleBackColor = true;
            // 
            // chkDisableKey
            // 
            this.chkDisableKey.AutoSize = true;
            this.chkDisableKey.Location = new System.Drawing.Point(140, 379);
            this.chkDisableKey.Name = "chkDisableKey";
            this.chkDisableKey.Size = new System.Drawing.Size(140, 17);
            this.chkDisableKey.TabIndex = 31;
            this.chkDisableKey.Text = "Disable Key From Server";
            this.chkDisableKey.UseVisualStyleBackColor = true;
            // 
            // chkDisableEvent
            // 
            this.chkDisableEvent.AutoSize = true;
            this.chkDisableEvent.Location = new System.Drawing.Point(140, 407);
            this.chkDisableEvent.Name = "chkDisableEvent";
            this.chkDisableEvent.Size = new System.Drawing.Size(148, 17);
            this.chkDisableEvent.TabIndex = 32;
            this.chkDisableEvent.Text = "Disable Event From Server";
            this.chkDisableEvent.UseVisualStyleBackColor = true;
            // 
            // chkDisableStatus
            // 
            this.chkDisableStatus.AutoSize = true;
            this.chkDisableStatus.Location = new System.Drawing.Point(140, 435);
            this.chkDisableStatus.Name = "chkDisableStatus";
            this.chkDisableStatus.Size = new System.Drawing.Size(152, 17);
            this.chkDisableStatus.TabIndex = 33;
            this.chkDisableStatus.Text = "Disable Status From Server";
            this.chkDisableStatus.UseVisualStyleBackColor = true;
            // 
            // btnReceive
            // 
            this.btnReceive.Location = new System.Drawing.Point(12, 468);
            this.btnReceive.Name = "btnReceive";
            this.btnReceive.Size = new System.Drawing.Size(140, 23);
            this.btnReceive.TabIndex = 34;
            this.btnReceive.Text = "RECEIVE FROM NW CARD";
            this.btnReceive.UseVisualStyleBackColor = true;
            this.btnReceive.Click += new System.EventHandler(this.btnReceive_Click);
            // 
            // btnSend
            // 
            this.btnSend.Location = new System.Drawing.Point(160, 468);
            this.btnSend.Name = "btnSend";
            this.btnSend.Size = new System.Drawing.Size(120, 23);
            this.btnSend.TabIndex = 35;
            this.btnSend.Text = "SEND TO NW CARD";
            this.btnSend.UseVisualStyleBackColor = true;
            this.btnSend.Click += new System.EventHandler(this.btnSend_Click);
            // 
            // btnSave
            // 
            this.btnSave.Location = new System.Drawing.Point(288, 468);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(70, 23);
            this.btnSave.TabIndex = 36;
            this.btnSave.Text = "Save";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnLoad
            // 
            this.btnLoad.Location = new System.Drawing.Point(366, 468);
            this.btnLoad.Name = "btnLoad";
            this.btnLoad.Size = new System.Drawing.Size(70, 23);
            this.btnLoad.TabIndex = 37;
            this.btnLoad.Text = "Load";
            this.btnLoad.UseVisualStyleBackColor = true;
            this.btnLoad.Click += new System.EventHandler(this.btnLoad_Click);
            // 
            // btnDefaults
            // 
            this.btnDefaults.Location = new System.Drawing.Point(444, 468);
            this.btnDefaults.Name = "btnDefaults";
            this.btnDefaults.Size = new System.Drawing.Size(70, 23);
            this.btnDefaults.TabIndex = 38;
            this.btnDefaults.Text = "Defaults";
            this.btnDefaults.UseVisualStyleBackColor = true;
            this.btnDefaults.Click += new System.EventHandler(this.btnDefaults_Click);
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsslCommsStatus,
            this.tsslRxMessage,
            this.tsslConnection});
            this.statusStrip1.Location = new System.Drawing.Point(0, 499);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(760, 22);
            this.statusStrip1.TabIndex = 39;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // tsslCommsStatus
            // 
            this.tsslCommsStatus.Name = "tsslCommsStatus";
            this.tsslCommsStatus.Size = new System.Drawing.Size(28, 17);
            this.tsslCommsStatus.Text = "Idle";
            // 
            // tsslRxMessage
            // 
            this.tsslRxMessage.Name = "tsslRxMessage";
            this.tsslRxMessage.Size = new System.Drawing.Size(70, 17);
            this.tsslRxMessage.Text = "No Message";
            // 
            // tsslConnection
            // 
            this.tsslConnection.Name = "tsslConnection";
            this.tsslConnection.Size = new System.Drawing.Size(84, 17);
            this.tsslConnection.Text = "Disconnected";
            // 
            // saveFileDialog1
            // 
            this.saveFileDialog1.DefaultExt = "json";
            this.saveFileDialog1.Filter = "JSON files (*.json)|*.json|All files (*.*)|*.*";
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.Filter = "JSON files (*.json)|*.json|All files (*.*)|*.*";
            // 
            // main_UI_form
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(760, 521);
            this.Controls.Add(this.lblComPort);
            this.Controls.Add(this.cmbComPort);
            this.Controls.Add(this.btnConnect);
            this.Controls.Add(this.btnDisconnect);
            this.Controls.Add(this.lblBmsNum);
            this.Controls.Add(this.nudBmsNum);
            this.Controls.Add(this.lblBmsChk);
            this.Controls.Add(this.lblBmsUart);
            this.Controls.Add(this.nudBmsUart);
            this.Controls.Add(this.lblIpMode);
            this.Controls.Add(this.rbDhcp);
            this.Controls.Add(this.rbManual);
            this.Controls.Add(this.lblIpAddress);
            this.Controls.Add(this.txtIpAddress);
            this.Controls.Add(this.lblSubnet);
            this.Controls.Add(this.txtSubnet);
            this.Controls.Add(this.lblGateway);
            this.Controls.Add(this.txtGateway);
            this.Controls.Add(this.lblPrimaryDns);
            this.Controls.Add(this.txtPrimaryDns);
            this.Controls.Add(this.lblSecondaryDns);
            this.Controls.Add(this.txtSecondaryDns);
            this.Controls.Add(this.lblServerName);
            this.Controls.Add(this.txtServerName);
            this.Controls.Add(this.lblSrvrNameChk);
            this.Controls.Add(this.lblMacAddress);
            this.Controls.Add(this.txtMacAddress);
            this.Controls.Add(this.lblServerPort);
            this.Controls.Add(this.nudServerPort);
            this.Controls.Add(this.lblinvalidSrvrPort);
            this.Controls.Add(this.chkConnectToServer);
            this.Controls.Add(this.chkDisableKey);
            this.Controls.Add(this.chkDisableEvent);
            this.Controls.Add(this.chkDisableStatus);
            this.Controls.Add(this.btnReceive);
            this.Controls.Add(this.btnSend);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.btnLoad);
            this.Controls.Add(this.btnDefaults);
            this.Controls.Add(this.statusStrip1);
            this.Name = "main_UI_form";
            this.Text = "NW Card Configurations";
            this.Load += new System.EventHandler(this.main_UI_form_Load);
            ((System.ComponentModel.ISupportInitialize)(this.nudBmsNum)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudBmsUart)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudServerPort)).EndInit();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        internal System.Windows.Forms.Label lblComPort;
        internal System.Windows.Forms.ComboBox cmbComPort;
        internal System.Windows.Forms.Button btnConnect;
        internal System.Windows.Forms.Button btnDisconnect;
        internal System.Windows.Forms.Label lblBmsNum;
        internal System.Windows.Forms.NumericUpDown nudBmsNum;
        internal System.Windows.Forms.Label lblBmsChk;
        internal System.Windows.Forms.Label lblBmsUart;
        internal System.Windows.Forms.NumericUpDown nudBmsUart;
        internal System.Windows.Forms.Label lblIpMode;
        internal System.Windows.Forms.RadioButton rbDhcp;
        internal System.Windows.Forms.RadioButton rbManual;
        internal System.Windows.Forms.Label lblIpAddress;
        internal System.Windows.Forms.TextBox txtIpAddress;
        internal System.Windows.Forms.Label lblSubnet;
        internal System.Windows.Forms.TextBox txtSubnet;
        internal System.Windows.Forms.Label lblGateway;
        internal System.Windows.Forms.TextBox txtGateway;
        internal System.Windows.Forms.Label lblPrimaryDns;
        internal System.Windows.Forms.TextBox txtPrimaryDns;
        internal System.Windows.Forms.Label lblSecondaryDns;
        internal System.Windows.Forms.TextBox txtSecondaryDns;
        internal System.Windows.Forms.Label lblServerName;
        internal System.Windows.Forms.TextBox txtServerName;
        internal System.Windows.Forms.Label lblSrvrNameChk;
        internal System.Windows.Forms.Label lblMacAddress;
        internal System.Windows.Forms.TextBox txtMacAddress;
        internal System.Windows.Forms.Label lblServerPort;
        internal System.Windows.Forms.NumericUpDown nudServerPort;
        internal System.Windows.Forms.Label lblinvalidSrvrPort;
        internal System.Windows.Forms.CheckBox chkConnectToServer;
        internal System.Windows.Forms.CheckBox chkDisableKey;
        internal System.Windows.Forms.CheckBox chkDisableEvent;
        internal System.Windows.Forms.CheckBox chkDisableStatus;
        internal System.Windows.Forms.Button btnReceive;
        internal System.Windows.Forms.Button btnSend;
        internal System.Windows.Forms.Button btnSave;
        internal System.Windows.Forms.Button btnLoad;
        internal System.Windows.Forms.Button btnDefaults;
        internal System.Windows.Forms.StatusStrip statusStrip1;
        internal System.Windows.Forms.ToolStripStatusLabel tsslCommsStatus;
        internal System.Windows.Forms.ToolStripStatusLabel tsslRxMessage;
        internal System.Windows.Forms.ToolStripStatusLabel tsslConnection;
        internal System.Windows.Forms.SaveFileDialog saveFileDialog1;
        internal System.Windows.Forms.OpenFileDialog openFileDialog1;
    }
}
