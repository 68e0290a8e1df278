/*
 * Shows a fixed-size dialog that copies a RelayCommsSettings object into its controls and, on a
 * valid OK, writes the controls back into that same object. The options only enable or disable
 * some controls; the values shown always come from the settings. InitializeComponent builds the
 * layout, and AddRow stacks each labelled control 28 pixels below the one before.
 */
using System;
using System.IO.Ports;
using System.Windows.Forms;
using Fenlelio.Controls;

namespace Fenlelio.Comms.Utils
{
    /// <summary>
    /// Dialog that edits a relay's comms settings: serial (port, baud rate, parity) or Ethernet
    /// (IP address and port), the station address and the password. The options say which of
    /// them the user may change. On OK, CommsSettings holds the edited settings.
    /// </summary>
    public class FormCommsSettings : Form
    {
        /// <summary>
        /// The caller's object, which OK changes in place; Cancel leaves it as it was.
        /// </summary>
        private RelayCommsSettings m_CommsSettings;

        private RadioButton radioSerial = new RadioButton();
        private RadioButton radioEthernet = new RadioButton();
        private NumericUpDown numericCommPort = new NumericUpDown();
        private ComboBox comboBaudRate = new ComboBox();
        private ComboBox comboParity = new ComboBox();
        private IPAddressControl textIPAddress = new IPAddressControl();
        private NumericUpDown numericIpPort = new NumericUpDown();
        private NumericUpDown numericStationAddress = new NumericUpDown();
        private TextBox textPassword = new TextBox();
        private Button buttonOK = new Button();
        private Button buttonCancel = new Button();

        public RelayCommsSettings CommsSettings
        {
            get { return m_CommsSettings; }
        }

        public FormCommsSettings()
            : this(new RelayCommsSettings())
        {
        }

        public FormCommsSettings(RelayCommsSettings CommsSettings)
            : this(CommsSettings, new CommsFormOptions())
        {
        }

        public FormCommsSettings(RelayCommsSettings CommsSettings, CommsFormOptions Options)
        {
            m_CommsSettings = CommsSettings;
            // Runs before any value is set, so the numeric ranges are already in place: COM port 1
            // to 255, IP port up to 65535 and station address up to 254. A NumericUpDown throws on
            // a value outside its range.
            InitializeComponent();

            radioSerial.Checked = CommsSettings.ActiveCommsMode == RelayCommsSettings.eActiveCommsMode.Serial;
            // Any mode other than Serial shows as Ethernet.
            radioEthernet.Checked = !radioSerial.Checked;
            numericCommPort.Value = CommsSettings.SerialSettings.CommPort;
            comboBaudRate.Text = CommsSettings.SerialSettings.CommBaudRate.ToString();
            comboParity.SelectedItem = CommsSettings.SerialSettings.CommParity;
            textIPAddress.Value = CommsSettings.UdpSettings.DeviceIPAddress;
            numericIpPort.Value = CommsSettings.IpPort;
            numericStationAddress.Value = CommsSettings.RelayAddress;
            textPassword.Text = CommsSettings.RelayPassword;

            // Only these five controls depend on the options; the COM port, baud rate, parity and
            // IP port stay editable.
            radioSerial.Enabled = Options.AllowSerial;
            radioEthernet.Enabled = Options.AllowEthernet;
            textIPAddress.Enabled = Options.AllowSetIpOverride;
            numericStationAddress.Enabled = Options.AllowSetStationAddress;
            textPassword.Enabled = Options.AllowSetPassword;
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            uint baudRate;
            // The baud rate box accepts typed text, so its text is parsed here. The IP address is
            // required only in Ethernet mode. On failure the dialog stays open.
            if (!uint.TryParse(comboBaudRate.Text, out baudRate) || (radioEthernet.Checked && textIPAddress.Value == null))
            {
                MessageBox.Show("Enter a valid baud rate and IP address.", Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            m_CommsSettings.ActiveCommsMode = radioSerial.Checked ? RelayCommsSettings.eActiveCommsMode.Serial : RelayCommsSettings.eActiveCommsMode.UDP;
            // The serial settings are replaced by a new object, while the UDP settings object is
            // updated in place.
            m_CommsSettings.SerialSettings = new RelaySerialSettings((uint)numericCommPort.Value, baudRate, (Parity)comboParity.SelectedItem);
            m_CommsSettings.UdpSettings.DeviceIPAddress = textIPAddress.Value;
            m_CommsSettings.IpPort = (int)numericIpPort.Value;
            // Fits in a byte because the control stops at 254.
            m_CommsSettings.RelayAddress = (byte)numericStationAddress.Value;
            m_CommsSettings.RelayPassword = textPassword.Text;

            // Setting DialogResult closes the modal dialog with OK.
            DialogResult = DialogResult.OK;
        }

        private void InitializeComponent()
        {
            Text = "Comms Settings";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new System.Drawing.Size(300, 300);

            radioSerial.Text = "Serial";
            radioEthernet.Text = "Ethernet";
            numericCommPort.Minimum = 1;
            numericCommPort.Maximum = 255;
            comboBaudRate.Items.AddRange(new object[] { "9600", "19200", "38400", "57600", "115200" });
            comboParity.DropDownStyle = ComboBoxStyle.DropDownList;
            comboParity.Items.AddRange(new object[] { Parity.None, Parity.Odd, Parity.Even });
            numericIpPort.Maximum = 65535;
            numericStationAddress.Maximum = 254;
            textPassword.UseSystemPasswordChar = true;

            int top = 12;
            AddRow(null, radioSerial, ref top);
            AddRow("COM port", numericCommPort, ref top);
            AddRow("Baud rate", comboBaudRate, ref top);
            AddRow("Parity", comboParity, ref top);
            AddRow(null, radioEthernet, ref top);
            AddRow("IP address", textIPAddress, ref top);
            AddRow("IP port", numericIpPort, ref top);
            AddRow("Station address", numericStationAddress, ref top);
            AddRow("Password", textPassword, ref top);

            buttonOK.Text = "OK";
            buttonOK.Location = new System.Drawing.Point(132, top + 8);
            buttonOK.Click += buttonOK_Click;
            buttonCancel.Text = "Cancel";
            buttonCancel.DialogResult = DialogResult.Cancel;
            buttonCancel.Location = new System.Drawing.Point(213, top + 8);
            Controls.Add(buttonOK);
            Controls.Add(buttonCancel);
            AcceptButton = buttonOK;
            CancelButton = buttonCancel;
        }

        private void AddRow(string label, Control control, ref int top)
        {
            if (label != null)
            {
                Controls.Add(new Label { Text = label, Location = new System.Drawing.Point(28, top + 3), AutoSize = true });
            }
            // Rows without a label, the radio buttons, start at the left edge; labelled controls
            // sit in a column at x 132.
            control.Location = new System.Drawing.Point(label == null ? 12 : 132, top);
            control.Width = label == null ? 150 : 156;
            Controls.Add(control);
            // Nine rows starting at 12 leave top at 264, so the buttons go at 272.
            top += 28;
        }
    }
}
