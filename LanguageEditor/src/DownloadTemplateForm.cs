/*
 * Downloads a template from a device over a serial port and saves it as a project file. The Start
 * button runs DownloadTemplate, which sends four commands in turn and passes each reply through
 * ReadDataIntoStringList into its own list; the lists are then filtered and checked for success.
 * The four lists and SavingRequiredFlag are shared by the download, SaveProjectFile and the
 * closing handler, so a save writes whatever the last download left in them. All the work runs on
 * the UI thread, so the form repaints only through the explicit Update and Refresh calls.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;
using System.IO.Ports;

namespace LanguageEditor
{
    public partial class DownloadTemplateForm : Form
    {
        #region Member Variables
        /// <summary>
        /// Header lines from the info reply; after filtering, only the product and release lines
        /// remain, and they are written to the file as comment lines prefixed with "; ".
        /// </summary>
        private List<string> InfoList = new List<string>();
        private List<string> StringList = new List<string>();
        private List<string> SettingsList = new List<string>();
        private List<string> MetersList = new List<string>();

        /// <summary>
        /// Set by a download attempt and cleared by a successful save; while it is set, closing the
        /// form asks whether to save first.
        /// </summary>
        private bool SavingRequiredFlag = false;
        #endregion
        #region Constructor
        public DownloadTemplateForm()
        {
            InitializeComponent();
        }
        #endregion
        #region Event Handlers


        /// <summary>
        /// Fills the port list from the names the system reports and preselects the first one; with
        /// no ports the list stays empty and Start shows a warning instead of downloading.
        /// </summary>
        private void DownloadTemplateForm_Load(object sender, EventArgs e)
        {
            string[] portnames = SerialPort.GetPortNames();
            foreach (string port in portnames)
            {
                comPortComboBox.Items.Add(port);
            }
            if (comPortComboBox.Items.Count > 0)
            {
                comPortComboBox.SelectedIndex = 0;
            }
        }

        private void startButton_Click(object sender, EventArgs e)
        {
            if (comPortComboBox.SelectedItem != null)
            {
                DownloadTemplate(comPortComboBox.SelectedItem.ToString());
            }
            else
            {
                MessageBox.Show("No COM Port selected", "No COM Port Selected", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        private void saveButton_Click(object sender, EventArgs e)
        {
            SaveProjectFile();
        }

        /// <summary>
        /// Asks for a file name and writes the four lists as sections: info lines as "; " comments,
        /// then the &lt;STRINGS&gt;, &lt;SETTINGS&gt; and &lt;METERS&gt; markers, each surrounded
        /// by blank lines. Returns true only when the file was written; a cancelled dialog or a
        /// write exception returns false, which lets the closing handler keep the form open.
        /// </summary>
        private bool SaveProjectFile()
        {
            bool bSuccess = false;
            SaveFileDialog dlgSaveProject = new SaveFileDialog();
            dlgSaveProject.Title = "Save Fenlelio Language Project File";
            dlgSaveProject.Filter = "Fenlelio Language Project (*.rlp)|*.rlp";
            dlgSaveProject.OverwritePrompt = true;
            dlgSaveProject.AddExtension = true;
            dlgSaveProject.DefaultExt = "rlp";
            dlgSaveProject.InitialDirectory = System.IO.Directory.GetCurrentDirectory();
            //If user clicks OK in dialog, save the file
            if (dlgSaveProject.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    // The false argument overwrites an existing file instead of appending to it.
                    using (System.IO.StreamWriter outfile = new System.IO.StreamWriter(dlgSaveProject.FileName, false, System.Text.Encoding.Default))
                    {

                        foreach (string s in InfoList.ToArray())
                        {
                            outfile.WriteLine("; " + s);
                        }

                        outfile.WriteLine("\r\n\r\n<STRINGS>\r\n\r\n");
                        // Sorts the list in place, so the in-memory order changes as well as the
                        // order in the file.
                        StringList.Sort();
                        foreach (string s in StringList.ToArray())
                        {
                            outfile.WriteLine(s);
                        }

                        outfile.WriteLine("\r\n\r\n<SETTINGS>\r\n\r\n");
                        foreach (string s in SettingsList.ToArray())
                        {
                            outfile.WriteLine(s);
                        }

                        outfile.WriteLine("\r\n\r\n<METERS>\r\n\r\n");
                        foreach (string s in MetersList.ToArray())
                        {
                            outfile.WriteLine(s);
                        }

                        outfile.Close();
                        MessageBox.Show("Saved. Use File->Open Project to use in Language Editor.", "Project Saved", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        bSuccess = true;
                        SavingRequiredFlag = false;
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
            }
            dlgSaveProject.Dispose();
            return bSuccess;
        }

        /// <summary>
        /// Yes saves and cancels the close if the save did not complete; Cancel keeps the form
        /// open; No closes without saving. The answer is stored in the form's own DialogResult
        /// property.
        /// </summary>
        private void DownloadTemplateForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (SavingRequiredFlag)
            {
                DialogResult = MessageBox.Show("Save Language Project before closing?", "Save Project?", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                if (DialogResult == DialogResult.Yes)
                {
                    if (!SaveProjectFile())
                    {
                        e.Cancel = true;
                    }
                } 
                else if (DialogResult == DialogResult.Cancel)
                {
                    e.Cancel = true;
                }
            }
        }
        #endregion
        #region Methods

        /// <summary>
        /// Runs the whole exchange synchronously: for each of info, const_strings -t, is and dm it
        /// writes the command followed by two CR LF pairs, waits, then reads whatever bytes have
        /// arrived. A step whose reply yields no lines is reported in the output list but does not
        /// stop the later steps. Start is disabled meanwhile, so a second download cannot begin
        /// during this one.
        /// </summary>
        private void DownloadTemplate(string ComPortName)
        {
            startButton.Enabled = false;
            SerialPort port = new SerialPort(ComPortName);
            port.BaudRate = 57600;
            // The timeout is in milliseconds; reading here uses BytesToRead and ReadExisting
            // rather than blocking reads.
            port.ReadTimeout = 1000;
            port.DataBits = 8;
            port.Parity = Parity.None;
            port.StopBits = StopBits.One;
            port.Handshake = Handshake.None;
            try
            {
                // The lists are cleared before the port is opened, so data from a previous run
                // never mixes into this one, even if Open throws.
                InfoList.Clear();
                StringList.Clear();
                SettingsList.Clear();
                MetersList.Clear();
                outputListBox.Items.Clear();

                port.Open();

                port.Write("\r");
                port.Write("\n");
                port.Write("info");
                port.Write("\r" + "\n" + "\r" + "\n");
                outputListBox.Items.Add("DOWNLOADING RELAY INFORMATION");
                outputListBox.Items.Add("=============================");
                outputListBox.Items.Add("");
                outputListBox.Items.Add("");

                statusLabel.Text = "Status: Getting Relay Information...";
                statusLabel.Update();
                // The pause gives the device time to answer: ReadDataIntoStringList stops as soon
                // as no bytes are waiting, so reading at once could return an empty list. The
                // later steps wait 300, 150 and 1000 ms.
                System.Threading.Thread.Sleep(300);

                ReadDataIntoStringList(port, InfoList);
                if (InfoList.Count == 0)
                {
                    outputListBox.Items.Add("ERROR: Failed to get relay information");
                }

                port.Write("const_strings -t");
                port.Write("\r" + "\n" + "\r" + "\n");
                outputListBox.Items.Add("");
                outputListBox.Items.Add("");
                outputListBox.Items.Add("DOWNLOADING STRINGS");
                outputListBox.Items.Add("=============================");
                outputListBox.Items.Add("");
                outputListBox.Items.Add("");
                outputListBox.Update();

                statusLabel.Text = "Status: Downloading Strings...";
                statusLabel.Update();
                System.Threading.Thread.Sleep(300);

                ReadDataIntoStringList(port, StringList);
                if (StringList.Count == 0)
                {
                    outputListBox.Items.Add("ERROR: Failed to download strings");
                }

                port.Write("is");
                port.Write("\r" + "\n" + "\r" + "\n");

                outputListBox.Items.Add("");
                outputListBox.Items.Add("");
                outputListBox.Items.Add("DOWNLOADING SETTINGS");
                outputListBox.Items.Add("=============================");
                outputListBox.Items.Add("");
                outputListBox.Items.Add("");
                outputListBox.Update();
                statusLabel.Text = "Status: Downloading Settings...";
                statusLabel.Update();
                System.Threading.Thread.Sleep(150);
                ReadDataIntoStringList(port, SettingsList);
                if (SettingsList.Count == 0)
                {
                    outputListBox.Items.Add("ERROR: Failed to download settings");
                }

                port.Write("dm");
                port.Write("\r" + "\n" + "\r" + "\n");
                outputListBox.Items.Add("");
                outputListBox.Items.Add("");
                outputListBox.Items.Add("DOWNLOADING METERS");
                outputListBox.Items.Add("=============================");
                outputListBox.Items.Add("");
                outputListBox.Items.Add("");
                outputListBox.Update();
                statusLabel.Text = "Status: Downloading Meters...";
                statusLabel.Update();
                System.Threading.Thread.Sleep(1000);
                ReadDataIntoStringList(port, MetersList);
                if (MetersList.Count == 0)
                {
                    outputListBox.Items.Add("ERROR: Failed to download meters");
                }

                bool infoGood = false;
                bool stringsGood = false;
                bool settingsGood = false;
                bool metersGood = false;

                // Walks backwards so that RemoveAt does not shift entries still to be checked;
                // only lines starting with the four product and release prefixes are kept.
                for (int i = InfoList.Count - 1; i >= 0; i--)
                {
                    if (!(InfoList[i].StartsWith("Product Art No")
                        || InfoList[i].StartsWith("Product Name")
                        || InfoList[i].StartsWith("Release Date")
                        || InfoList[i].StartsWith("Release Time")))
                    {
                        InfoList.RemoveAt(i);
                    }
                }

                // Exactly four survivors are required: if a prefix is missing or a line repeats,
                // the count is 3 or 5 and info is treated as failed.
                if (InfoList.Count == 4)
                {
                    infoGood = true;
                }

                //Remove junk data added by the download process
                stringsGood = StringList.Remove("const_strings -t");
                // List.Remove returns true only if that exact command text was a line of the
                // reply, so each step counts as good only when that line was present. Lines
                // starting with # or == are then stripped from the settings.
                settingsGood = SettingsList.Remove("is");
                SettingsList.RemoveAll(s => s.StartsWith("#"));
                SettingsList.RemoveAll(s => s.StartsWith("=="));
                metersGood = MetersList.Remove("dm");

                // Any step whose reply holds the not-recognised message for its command is marked
                // failed, even if the earlier check passed.
                if (InfoList.Contains("Command \"INFO\" not recognised."))
                {
                    infoGood = false;
                }
                if (StringList.Contains("Command \"CONST_STRINGS\" not recognised."))
                {
                    stringsGood = false;
                }
                if (SettingsList.Contains("Command \"IS\" not recognised."))
                {
                    settingsGood = false;
                }
                if (MetersList.Contains("Command \"DM\" not recognised."))
                {
                    metersGood = false;
                }



                // The != false tests work the same as plain truth tests; all four steps must be
                // good for the success message.
                if (infoGood && (stringsGood != false) && settingsGood != false && metersGood != false)
                {
                    statusLabel.Text = "Status: Finished downloading template successfully.";
                }
                else
                {
                    statusLabel.Text = "Status: Error. Check connection and confirm debug mode.";
                    SavingRequiredFlag = false;
                }

                statusLabel.Update();
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }
            finally
            {
                // Closes the port on every path, including after an exception from Open or Write,
                // and sets SavingRequiredFlag to true after every attempt, whatever the outcome.
                port.Close();
                port.Dispose();
                SavingRequiredFlag = true; 
            }

            startButton.Enabled = true;
        }

        /// <summary>
        /// Read all data received from the serial port and split up the data into a List; each element in the list corresponding to
        /// a single line of text received from the port, split on $0A / \n / newline character
        /// </summary>
        /// <param name="port">Port to read from</param>
        /// <param name="StringList">List to add each received line to</param>
        private void ReadDataIntoStringList(SerialPort port, List<string> StringList)
        {

            // Accumulates text across ReadExisting calls; the 800 ms sleep between reads lets more
            // bytes arrive, and the loop ends the first time nothing is waiting after a pause.
            string data = "";

            while (port.BytesToRead > 0)
            {
                data += port.ReadExisting();
                // Shows running progress with thousands separators, for example "12,345 bytes".
                bytesDownloadedLabel.Text = data.Length.ToString("N0") + " bytes";
                bytesDownloadedLabel.Update();
                System.Threading.Thread.Sleep(800);
                this.Refresh(); 
            }

            // Example: "Name\r\nDate\r\n" splits on '\n' into "Name\r", "Date\r" and "", which
            // trim to two lines, and the empty piece is dropped.
            foreach (string datastring in data.Split(new char[] { '\n' }))
            {

                // Trim removes the \r left by CR LF endings as well as surrounding spaces; blank
                // lines are left out of both the list and the output box.
                string trimmedData = datastring.Trim();
                if (trimmedData.Length > 0)
                {
                    StringList.Add(trimmedData);
                    outputListBox.Items.Add(trimmedData);
                }
                outputListBox.Update();
            }
            bytesDownloadedLabel.Text = string.Empty;
            bytesDownloadedLabel.Update();

        }

        #endregion
    }
}
