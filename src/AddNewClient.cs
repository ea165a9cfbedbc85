/*
 * A modal dialog that collects a VNC viewer address, a listening port, an optional repeater ID and
 * optional proxy settings, and exposes them through read-only properties. The constructor selects
 * the first connection mode, which leaves the proxy fields disabled. Changing the mode turns those
 * fields on or off and presets a proxy port. Closing with OK is refused until the required
 * addresses are filled in.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace TestServerX
{
    public class AddNewClient : Form
    {
        private IContainer components = null;
        private Button btnOK;
        private Button btnCancel;
        private TextBox txtClient;
        private NumericUpDown udListenPort;
        private TextBox txtRepeater;
        private ComboBox cbConMode;
        private TextBox txtProxyPwd;
        private TextBox txtProxyUser;
        private NumericUpDown udProxyPort;
        private TextBox txtProxyIP;
        private Label lbConMode;
        private GroupBox gbProxy;

        public AddNewClient()
        {
            InitializeComponent();
            // Index 0 is "Direct connection", so the proxy fields start disabled.
            cbConMode.SelectedIndex = 0;
            UpdateUI();
        }

        public string ClientAddress
        {
            get { return txtClient.Text.Trim(); }
        }

        public ushort Port
        {
            get { return Convert.ToUInt16(udListenPort.Value); }
        }

        public string RepeaterID
        {
            get { return txtRepeater.Text.Trim(); }
        }

        public ServerX.ConnectionProxyType ConnectionType
        {
            // This cast assumes the combo items are in the same order as the enum values; index 0
            // must be VPT_NONE for the checks below to agree with the UI.
            get { return (ServerX.ConnectionProxyType)cbConMode.SelectedIndex; }
        }

        public string ProxyAddress
        {
            get { return txtProxyIP.Text.Trim(); }
        }

        public ushort ProxyPort
        {
            get { return Convert.ToUInt16(udProxyPort.Value); }
        }

        public string ProxyUser
        {
            get { return txtProxyUser.Text.Trim(); }
        }

        /// <summary>
        /// Unlike the other text properties, the password is not trimmed, so leading and trailing
        /// spaces are kept.
        /// </summary>
        public string ProxyPassword
        {
            get { return txtProxyPwd.Text; }
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);
            // Only an OK close is validated; Cancel or the close box passes straight through.
            if (DialogResult != DialogResult.OK)
            {
                return;
            }
            if (ClientAddress.Length == 0)
            {
                MessageBox.Show(this, "VNC viewer address cannot be empty.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                e.Cancel = true;
                return;
            }
            // The proxy address is required only for a proxy mode; user name and password may stay
            // empty.
            if (ConnectionType != ServerX.ConnectionProxyType.VPT_NONE && ProxyAddress.Length == 0)
            {
                MessageBox.Show(this, "Proxy server address cannot be empty.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                e.Cancel = true;
            }
        }

        private void cbConMode_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateUI();
            // Direct connection has no case here, so the port value is left as it was.
            switch (ConnectionType)
            {
                case ServerX.ConnectionProxyType.VPT_SOCKS5:
                    udProxyPort.Value = 1080;
                    break;
                case ServerX.ConnectionProxyType.VPT_HTTP:
                    udProxyPort.Value = 80;
                    break;
            }
        }

        private void UpdateUI()
        {
            bool enabled = cbConMode.SelectedIndex > 0;
            foreach (Control control in gbProxy.Controls)
            {
                // The mode label and combo stay enabled so the user can switch back from direct
                // mode.
                if (control != lbConMode && control != cbConMode)
                {
                    control.Enabled = enabled;
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.gbProxy = new GroupBox();
            this.txtProxyPwd = new TextBox();
            this.txtProxyUser = new TextBox();
            this.udProxyPort = new NumericUpDown();
            this.txtProxyIP = new TextBox();
            this.cbConMode = new ComboBox();
            this.lbConMode = new Label();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.txtClient = new TextBox();
            this.udListenPort = new NumericUpDown();
            this.txtRepeater = new TextBox();
            Label label1 = new Label();
            Label label2 = new Label();
            Label label3 = new Label();
            Label label4 = new Label();
            Label label9 = new Label();
            Label label5 = new Label();
            Label label6 = new Label();
            Label label7 = new Label();
            this.gbProxy.SuspendLayout();
            ((ISupportInitialize)this.udProxyPort).BeginInit();
            ((ISupportInitialize)this.udListenPort).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new Point(12, 24);
            label1.Name = "label1";
            label1.Size = new Size(106, 13);
            label1.TabIndex = 0;
            label1.Text = "&VNC viewer address:";
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new Point(13, 49);
            label2.Name = "label2";
            label2.Size = new Size(73, 13);
            label2.TabIndex = 2;
            label2.Text = "Listening p&ort:";
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Location = new Point(13, 75);
            label3.Name = "label3";
            label3.Size = new Size(114, 13);
            label3.TabIndex = 4;
            label3.Text = "&Repeater ID (optional):";
            // 
            // label4
            // 
            label4.Location = new Point(5, 263);
            label4.Name = "label4";
            label4.Size = new Size(311, 48);
            label4.TabIndex = 7;
            label4.Text = "You must enter the ID code if you want to establish connection via UltraVNC Repeater. In this case Hostname holds Repeater’s address.";
            // 
            // label9
            // 
            label9.AutoSize = true;
            label9.Location = new Point(10, 127);
            label9.Name = "label9";
            label9.Size = new Size(102, 13);
            label9.TabIndex = 8;
            label9.Text = "Pass&word (optional):";
            // 
            // label5
            // 
            label5.AutoSize = true;
            label5.Location = new Point(10, 74);
            label5.Name = "label5";
            label5.Size = new Size(89, 13);
            label5.TabIndex = 4;
            label5.Text = "Pro&xy server port:";
            // 
            // label6
            // 
            label6.AutoSize = true;
            label6.Location = new Point(10, 101);
            label6.Name = "label6";
            label6.Size = new Size(107, 13);
            label6.TabIndex = 6;
            label6.Text = "&User name (optional):";
            // 
            // label7
            // 
            label7.AutoSize = true;
            label7.Location = new Point(10, 49);
            label7.Name = "label7";
            label7.Size = new Size(108, 13);
            label7.TabIndex = 2;
            label7.Text = "P&roxy server address:";
            // 
            // gbProxy
            // 
            this.gbProxy.Controls.Add(label9);
            this.gbProxy.Controls.Add(this.txtProxyPwd);
            this.gbProxy.Controls.Add(this.txtProxyUser);
            this.gbProxy.Controls.Add(label5);
            this.gbProxy.Controls.Add(this.udProxyPort);
            this.gbProxy.Controls.Add(label6);
            this.gbProxy.Controls.Add(this.txtProxyIP);
            this.gbProxy.Controls.Add(this.cbConMode);
            this.gbProxy.Controls.Add(label7);
            this.gbProxy.Controls.Add(this.lbConMode);
            this.gbProxy.Location = new Point(16, 97);
            this.gbProxy.Name = "gbProxy";
            this.gbProxy.Size = new Size(293, 153);
            this.gbProxy.TabIndex = 6;
            this.gbProxy.TabStop = false;
            this.gbProxy.Text = "Proxy server";
            // 
            // txtProxyPwd
            // 
            this.txtProxyPwd.Location = new Point(128, 124);
            this.txtProxyPwd.MaxLength = 100;
            this.txtProxyPwd.Name = "txtProxyPwd";
            this.txtProxyPwd.PasswordChar = '*';
            this.txtProxyPwd.Size = new Size(154, 20);
            this.txtProxyPwd.TabIndex = 9;
            this.txtProxyPwd.UseSystemPasswordChar = true;
            // 
            // txtProxyUser
            // 
            this.txtProxyUser.Location = new Point(128, 98);
            this.txtProxyUser.MaxLength = 100;
            this.txtProxyUser.Name = "txtProxyUser";
            this.txtProxyUser.Size = new Size(154, 20);
            this.txtProxyUser.TabIndex = 7;
            // 
            // udProxyPort
            // 
            this.udProxyPort.Location = new Point(128, 72);
            this.udProxyPort.Maximum = 65535;
            this.udProxyPort.Minimum = 1;
            this.udProxyPort.Name = "udProxyPort";
            this.udProxyPort.Size = new Size(63, 20);
            this.udProxyPort.TabIndex = 5;
            this.udProxyPort.TextAlign = HorizontalAlignment.Right;
            this.udProxyPort.Value = 1080;
            // 
            // txtProxyIP
            // 
            this.txtProxyIP.Location = new Point(128, 46);
            this.txtProxyIP.MaxLength = 100;
            this.txtProxyIP.Name = "txtProxyIP";
            this.txtProxyIP.Size = new Size(154, 20);
            this.txtProxyIP.TabIndex = 3;
            // 
            // cbConMode
            // 
            this.cbConMode.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbConMode.FormattingEnabled = true;
            this.cbConMode.Items.AddRange(new object[] {
                "Direct connection",
                "SOCKS version 5",
                "HTTP proxy"});
            this.cbConMode.Location = new Point(128, 19);
            this.cbConMode.Name = "cbConMode";
            this.cbConMode.Size = new Size(154, 21);
            this.cbConMode.TabIndex = 1;
            this.cbConMode.SelectedIndexChanged += new EventHandler(this.cbConMode_SelectedIndexChanged);
            // 
            // lbConMode
            // 
            this.lbConMode.AutoSize = true;
            this.lbConMode.Location = new Point(10, 22);
            this.lbConMode.Name = "lbConMode";
            this.lbConMode.Size = new Size(93, 13);
            this.lbConMode.TabIndex = 0;
            this.lbConMode.Text = "Connection &mode:";
            // 
            // btnOK
            // 
            this.btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnOK.DialogResult = DialogResult.OK;
            this.btnOK.Location = new Point(153, 313);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(75, 23);
            this.btnOK.TabIndex = 8;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(234, 313);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 23);
            this.btnCancel.TabIndex = 9;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // txtClient
            // 
            this.txtClient.Location = new Point(144, 20);
            this.txtClient.MaxLength = 100;
            this.txtClient.Name = "txtClient";
            this.txtClient.Size = new Size(165, 20);
            this.txtClient.TabIndex = 1;
            // 
            // udListenPort
            // 
            this.udListenPort.Location = new Point(144, 46);
            this.udListenPort.Maximum = 65535;
            this.udListenPort.Minimum = 1;
            this.udListenPort.Name = "udListenPort";
            this.udListenPort.Size = new Size(63, 20);
            this.udListenPort.TabIndex = 3;
            this.udListenPort.TextAlign = HorizontalAlignment.Right;
            this.udListenPort.Value = 5500;
            // 
            // txtRepeater
            // 
            this.txtRepeater.Location = new Point(144, 72);
            this.txtRepeater.MaxLength = 50;
            this.txtRepeater.Name = "txtRepeater";
            this.txtRepeater.Size = new Size(165, 20);
            this.txtRepeater.TabIndex = 5;
            // 
            // AddNewClient
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(321, 348);
            this.Controls.Add(this.gbProxy);
            this.Controls.Add(label4);
            this.Controls.Add(this.udListenPort);
            this.Controls.Add(label2);
            this.Controls.Add(this.txtRepeater);
            this.Controls.Add(label3);
            this.Controls.Add(this.txtClient);
            this.Controls.Add(label1);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AddNewClient";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Add New VNC Client";
            this.gbProxy.ResumeLayout(false);
            this.gbProxy.PerformLayout();
            ((ISupportInitialize)this.udProxyPort).EndInit();
            ((ISupportInitialize)this.udListenPort).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
