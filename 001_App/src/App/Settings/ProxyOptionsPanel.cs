/*
 * A preferences page that edits a ProxyConfig shared with its caller. The constructor builds the
 * controls and copies the config values into them through SetContent, and Reset repeats that copy.
 * Read writes the control values back into the same ProxyConfig and returns it. The checkbox
 * enables or disables the group of proxy fields. The button fills those fields from the system's
 * default web proxy.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Net;

namespace App.Settings
{
    public partial class ProxyOptionsPanel : UserControl, IDataSource
    {
        public const string PortInvalidMessage =
            "The proxy server port field is invalid.  Please enter a numeric value to go on.";
        public const string NoDefaultProxyMessage =
            "No default Web proxy found.";

        // Components
        private CheckBox useProxyCheckBox;
        private Label serverLabel;
        private Label portLabel;
        private Label usernameLabel;
        private Label passwordLabel;
        private TextBox proxyServer;
        private TextBox proxyPort;
        private TextBox username;
        private TextBox password;
        private Button defaultProxyButton;
        private GroupBox proxyGroupBox;

        /// <summary>
        /// Read changes this instance in place, so the caller's ProxyConfig object sees the edits
        /// directly.
        /// </summary>
        private ProxyConfig settings;
        /// <summary>
        /// Used as the owner window and caption source for this panel's message boxes.
        /// </summary>
        private PreferencesForm dialog;
        private Container components = null;

        /// <summary>
        /// Initialize the ProxyOptionsPanel.
        /// </summary>
        public ProxyOptionsPanel(ProxyConfig settings, PreferencesForm parent)
        {
            this.settings = settings;
            this.dialog = parent;

            InitializeComponent();
            SetContent();
            FlatStyler.ApplyFlatStyleToControls(this.Controls);
            GC.Collect();
        }

        private void SetContent()
        {
            useProxyCheckBox.Checked = settings.UseProxy;
            proxyServer.Text = settings.ProxyAddress;
            proxyPort.Text = Convert.ToString(settings.ProxyPort);
            username.Text = settings.ProxyUserName;
            password.Text = settings.ProxyPassword;
            // Called directly because setting Checked to its current value raises no
            // CheckedChanged, which would leave the group's enabled state out of step with the
            // checkbox.
            UseProxyCheckBox_CheckedChanged(null, null);
        }

        public void Reset()
        {
            SetContent();
        }

        /// <summary>
        /// Read controls from this panel.
        /// </summary>
        public object Read()
        {
            settings.UseProxy = useProxyCheckBox.Checked;
            settings.ProxyAddress = proxyServer.Text;

            try
            {
                // Int32.Parse throws on empty text, on non-digit text, and on numbers outside the
                // int range, such as "99999999999".
                settings.ProxyPort = Int32.Parse(proxyPort.Text);
            }
            catch (Exception e)
            {
                ActiveControl = proxyPort;
                MessageBox.Show(dialog, MenuController.GetPooledString(1057607982, 1), dialog.Text,
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                // Rethrown so the caller stops reading. The flag and address assigned above keep
                // their new values, while user name and password are left unchanged.
                throw e;
            }

            settings.ProxyUserName = username.Text;
            settings.ProxyPassword = password.Text;

            return settings;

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
            proxyGroupBox = new GroupBox();
            defaultProxyButton = new Button();
            password = new TextBox();
            username = new TextBox();
            proxyPort = new TextBox();
            proxyServer = new TextBox();
            passwordLabel = new Label();
            usernameLabel = new Label();
            portLabel = new Label();
            serverLabel = new Label();
            useProxyCheckBox = new CheckBox();
            proxyGroupBox.SuspendLayout();
            this.SuspendLayout();

            proxyGroupBox.Controls.AddRange(new Control[] {
                defaultProxyButton,
                password,
                username,
                proxyPort,
                proxyServer,
                passwordLabel,
                usernameLabel,
                portLabel,
                serverLabel });
            proxyGroupBox.FlatStyle = FlatStyle.System;
            proxyGroupBox.Location = new Point(10, 15);
            proxyGroupBox.Name = SettingsPanel.DecodeString(459484798, 8);
            proxyGroupBox.Size = new Size(375, 95);
            proxyGroupBox.TabIndex = 0;
            proxyGroupBox.TabStop = false;

            defaultProxyButton.FlatStyle = FlatStyle.System;
            defaultProxyButton.Location = new Point(10, 63);
            defaultProxyButton.Name = MessageDialog.DecryptString(299654677, 3);
            defaultProxyButton.TabIndex = 8;
            defaultProxyButton.Text = IconHelper.DecodeStringB(604082419, 1);
            defaultProxyButton.Click += new EventHandler(OnClickUpdateProxySettings);

            password.Location = new Point(285, 38);
            password.Name = MessageDialog.DecryptString(299654661, 4);
            password.PasswordChar = '*';
            password.Size = new Size(80, 20);
            password.TabIndex = 7;
            password.Text = MessageDialog.DecryptString(299653649, 6);

            username.Location = new Point(200, 38);
            username.Name = MessageDialog.DecryptString(299654690, 5);
            username.Size = new Size(80, 20);
            username.TabIndex = 6;
            username.Text = MessageDialog.DecryptString(299653649, 6);

            proxyPort.Location = new Point(155, 38);
            proxyPort.Name = FlatStyler.DecodeString(1343917118, 4);
            proxyPort.Size = new Size(40, 20);
            proxyPort.TabIndex = 5;
            proxyPort.Text = MessageDialog.DecryptString(299653663, 8);

            proxyServer.Location = new Point(10, 38);
            proxyServer.Name = CategoryController.DecodeString(1952355270, 3);
            proxyServer.Size = new Size(140, 20);
            proxyServer.TabIndex = 4;
            proxyServer.Text = MessageDialog.DecryptString(299653648, 7);

            passwordLabel.Location = new Point(285, 20);
            passwordLabel.Name = EditorForm.GetText(1575952413, 6);
            passwordLabel.Size = new Size(80, 13);
            passwordLabel.TabIndex = 3;
            passwordLabel.Text = MenuController.GetPooledString(1057608074, 1);

            usernameLabel.Location = new Point(200, 20);
            usernameLabel.Name = IconHelper.DecodeStringA(523397076, 8);
            usernameLabel.Size = new Size(80, 13);
            usernameLabel.TabIndex = 2;
            usernameLabel.Text = IconHelper.DecodeStringB(604082401, 3);
            usernameLabel.TextAlign = ContentAlignment.MiddleLeft;

            portLabel.Location = new Point(155, 20);
            portLabel.Name = AboutForm.DecodeString(2059391166, 6);
            portLabel.Size = new Size(40, 13);
            portLabel.TabIndex = 1;
            portLabel.Text = IconHelper.DecodeStringB(604084053, 5);
            portLabel.TextAlign = ContentAlignment.MiddleLeft;

            serverLabel.Location = new Point(10, 20);
            serverLabel.Name = MessageDialog.DecryptString(299653374, 6);
            serverLabel.Size = new Size(140, 13);
            serverLabel.TabIndex = 0;
            serverLabel.Text = IconHelper.DecodeStringB(604084044, 5);
            serverLabel.TextAlign = ContentAlignment.MiddleLeft;

            useProxyCheckBox.FlatStyle = FlatStyle.System;
            useProxyCheckBox.Location = new Point(20, 10);
            useProxyCheckBox.Name = FlatStyler.DecodeString(1343917058, 2);
            useProxyCheckBox.TabIndex = 1;
            useProxyCheckBox.Text = SettingsPanel.DecodeString(459484769, 4);
            useProxyCheckBox.CheckedChanged += new EventHandler(UseProxyCheckBox_CheckedChanged);

            this.Controls.AddRange(new Control[] {
                useProxyCheckBox,
                proxyGroupBox });
            this.Name = IconHelper.DecodeStringB(604084034, 1);
            this.Size = new Size(400, 350);
            proxyGroupBox.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private void UseProxyCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            // Disabling the group box also disables every field and the button inside it.
            proxyGroupBox.Enabled = useProxyCheckBox.Checked;
        }

        protected void OnClickUpdateProxySettings(Object sender, EventArgs e)
        {
            WebProxy proxy;
            NetworkCredential creds;
            int port;

            // Any address found here replaces the server and port text. If no proxy is set, or its
            // Address is null, only the message box is shown.
            if ((proxy = WebProxy.GetDefaultProxy()) != null && proxy.Address != null)
            {
                proxyServer.Text = proxy.Address.Host;
                port = proxy.Address.Port;
                proxyPort.Text = port.ToString();
                // User name and password are copied only when the credentials are a
                // NetworkCredential; otherwise the current text in those fields stays.
                if ((creds = proxy.Credentials as NetworkCredential) != null)
                {
                    username.Text = creds.UserName;
                    password.Text = creds.Password;
                }
            }
            else
            {
                MessageBox.Show(dialog, MessageDialog.DecryptString(299654738, 2), dialog.Text, MessageBoxButtons.OK,
                    MessageBoxIcon.Information);
            }
        }
    }
}
