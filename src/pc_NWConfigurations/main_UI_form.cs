using System;
using System.Globalization;
using System.Text;
using System.Windows.Forms;

namespace pc_NWConfigurations
{
    /// <summary>
    /// Main window: shows and edits the network settings of nw_conf_control, and drives the serial
    /// link to the NW card.
    /// </summary>
    public partial class main_UI_form : Form
    {
        public main_UI_form()
        {
            InitializeComponent();

            static_routines.MainWin = this;
            static_routines.OnCommsStatusChange += value => tsslCommsStatus.Text = value;
            static_routines.OnCommsRxChange += value => tsslRxMessage.Text = value;
            computer_protocol.Instance.mainForm = this;
            Communications.Instance.comport_connection_changed_Completed += comport_connection_changed;

            cmbComPort.Items.AddRange(Communications.Instance.get_available_com_port_list().ToArray());
            update_forms_from_config();
        }

        /// <summary>
        /// The warning labels start hidden; computer_protocol shows and clears them from the serial
        /// thread through Invoke only where InvokeRequired says so, which needs their handles: they
        /// are made here.
        /// </summary>
        private void main_UI_form_Load(object sender, EventArgs e)
        {
            IntPtr[] warning_handles = { lblBmsChk.Handle, lblSrvrNameChk.Handle, lblinvalidSrvrPort.Handle };
        }

        /// <summary>
        /// Raised on the serial thread, so the status bar is updated through the UI thread.
        /// </summary>
        private void comport_connection_changed(object sender, bool connected)
        {
            this.UIThread(() => tsslConnection.Text = connected
                ? "Connected: " + panel_protocol.Instance.panel_status.get_board_type()
                : "Disconnected");
        }

        /// <summary>
        /// Shows the current settings; safe to call from the serial thread.
        /// </summary>
        public void update_forms_from_config()
        {
            this.UIThread(() =>
            {
                nwConfiguration.nwSettings settings = nw_conf_control.Instance.curr_nw_config.networkSettings;
                nudBmsNum.Value = settings.bmsNum;
                nudBmsUart.Value = settings.bmsUart;
                rbDhcp.Checked = settings.ipUseDhcp != 0;
                rbManual.Checked = settings.ipUseMannual != 0;
                txtIpAddress.Text = string.Join(".", settings.ipAddUser);
                txtSubnet.Text = string.Join(".", settings.subNetUser);
                txtGateway.Text = string.Join(".", settings.defGatewayUser);
                txtPrimaryDns.Text = string.Join(".", settings.primaryDNS);
                txtSecondaryDns.Text = string.Join(".", settings.secondaryDNS);
                // A name length of 4 means the server is given by its IPv4 address.
                txtServerName.Text = (settings.serNameLen == 4)
                    ? string.Join(".", settings.ipServer)
                    : Encoding.ASCII.GetString(settings.serverName, 0, settings.serNameLen);
                txtMacAddress.Text = BitConverter.ToString(settings.macAddress);
                nudServerPort.Value = settings.serverPort;
                chkConnectToServer.Checked = settings.connectToServer != 0;
                chkDisableKey.Checked = settings.disableKeyFromServer != 0;
                chkDisableEvent.Checked = settings.disableEventFromServer != 0;
                chkDisableStatus.Checked = settings.disableStatusFromServer != 0;
            });
        }

        /// <summary>
        /// Puts the form's values into the current settings. An address that does not parse leaves
        /// its bytes as they were.
        /// </summary>
        internal void update_config_from_form()
        {
            nwConfiguration.nwSettings settings = nw_conf_control.Instance.curr_nw_config.networkSettings;
            settings.bmsNum = (int)nudBmsNum.Value;
            settings.bmsUart = (int)nudBmsUart.Value;
            settings.ipUseDhcp = (byte)(rbDhcp.Checked ? 1 : 0);
            settings.ipUseMannual = (byte)(rbManual.Checked ? 1 : 0);
            text_to_bytes(txtIpAddress.Text, settings.ipAddUser, '.', NumberStyles.None);
            text_to_bytes(txtSubnet.Text, settings.subNetUser, '.', NumberStyles.None);
            text_to_bytes(txtGateway.Text, settings.defGatewayUser, '.', NumberStyles.None);
            text_to_bytes(txtPrimaryDns.Text, settings.primaryDNS, '.', NumberStyles.None);
            text_to_bytes(txtSecondaryDns.Text, settings.secondaryDNS, '.', NumberStyles.None);
            text_to_bytes(txtMacAddress.Text, settings.macAddress, '-', NumberStyles.HexNumber);
            if (text_to_bytes(txtServerName.Text, settings.ipServer, '.', NumberStyles.None))
            {
                // The set frame carries the name bytes, so an address goes there as its 4 bytes.
                settings.serNameLen = 4;
                settings.ipServer.CopyTo(settings.serverName, 0);
            }
            else
            {
                byte[] name = Encoding.ASCII.GetBytes(txtServerName.Text);
                settings.serNameLen = (byte)name.Length;
                name.CopyTo(settings.serverName, 0);
            }
            settings.serverPort = (ushort)nudServerPort.Value;
            settings.connectToServer = (byte)(chkConnectToServer.Checked ? 1 : 0);
            settings.disableKeyFromServer = (byte)(chkDisableKey.Checked ? 1 : 0);
            settings.disableEventFromServer = (byte)(chkDisableEvent.Checked ? 1 : 0);
            settings.disableStatusFromServer = (byte)(chkDisableStatus.Checked ? 1 : 0);
        }

        /// <summary>
        /// Fills dest from text such as 192.168.0.1 or 00-1A-2B-3C-4D-5E; returns false and leaves
        /// dest unchanged when the text does not hold exactly dest.Length bytes.
        /// </summary>
        private static bool text_to_bytes(string text, byte[] dest, char separator, NumberStyles style)
        {
            string[] parts = text.Split(separator);
            byte[] value = new byte[dest.Length];
            if (parts.Length != dest.Length)
            {
                return false;
            }
            for (int i = 0; i < parts.Length; i++)
            {
                if (!byte.TryParse(parts[i], style, CultureInfo.InvariantCulture, out value[i]))
                {
                    return false;
                }
            }
            value.CopyTo(dest, 0);
            return true;
        }

        internal void save_config(string file_name)
        {
            update_config_from_form();
            nw_conf_control.Instance.serialize_it(file_name);
        }

        internal void load_config(string file_name)
        {
            nw_conf_control.Instance.deserialize_it(file_name);
            update_forms_from_config();
        }

        private void btnConnect_Click(object sender, EventArgs e)
        {
            Communications.com_port_name = cmbComPort.Text;
            Communications.Instance.start_comms();
        }

        private void btnDisconnect_Click(object sender, EventArgs e)
        {
            Communications.Instance.stop_comms();
        }

        private void btnReceive_Click(object sender, EventArgs e)
        {
            Communications.Instance.request_nwCard_config();
        }

        private void btnSend_Click(object sender, EventArgs e)
        {
            update_config_from_form();
            Communications.Instance.set_nwCard_config();
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            if (saveFileDialog1.ShowDialog() == DialogResult.OK)
            {
                save_config(saveFileDialog1.FileName);
            }
        }

        private void btnLoad_Click(object sender, EventArgs e)
        {
            if (openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                load_config(openFileDialog1.FileName);
            }
        }

        private void btnDefaults_Click(object sender, EventArgs e)
        {
            nw_conf_control.Instance.curr_nw_config.set_defaults();
            update_forms_from_config();
        }
    }
}
