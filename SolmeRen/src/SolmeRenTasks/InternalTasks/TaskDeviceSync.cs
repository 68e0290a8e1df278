using System.Windows.Forms;
using System.Xml;
using Fenlelio;
using Fenlelio.SolmeRen.DeviceSync;
using SolmeRen.Compile;

namespace SolmeRen.SolmeRenTasks.InternalTasks
{
    /// <summary>
    /// Internal task that opens the device sync panel for a device, or for every device under a
    /// folder or the project, in a window of its own; the task ends when the window closes.
    /// </summary>
    static class TaskDeviceSync
    {
        public static void SyncDevices(ISolmeRenTask task, XmlNode node)
        {
            RunInternalTask internalTask = (RunInternalTask)task;
            DeviceSyncList devices = (node.Name == "FenlelioDevice")
                ? new DeviceSyncList(task.Paths.ProjectDirectory, node)
                : new DeviceSyncList(task.Paths.ProjectDirectory, node.SelectNodes(".//FenlelioDevice"));

            // Stations are brought up to date and EN100 binaries compiled before any device is
            // offered for sync; declining the station update cancels the task.
            bool updateStationCancelledByUser;
            devices.UpdateRequiredStations(out updateStationCancelledByUser);
            if (updateStationCancelledByUser)
            {
                internalTask.NotifyTaskExit();
                return;
            }
            devices.UpdateEN100Binaries(new BackgroundCompileEN100Binary(task.Paths));
            devices.WarnIfScdFileOlderThanIcdFile();

            SyncMultiDevicePanel panel = new SyncMultiDevicePanel();
            panel.Dock = DockStyle.Fill;
            panel.SolmeRenInstallDirectory = SolmeRenPaths.ApplicationDirectory;
            panel.Devices = devices.Devices;

            ToolStrip toolStrip = new ToolStrip();
            toolStrip.Items.AddRange(panel.ToolStripItemsCheckedDevices.ToArray());
            toolStrip.Items.Add(new ToolStripSeparator());
            toolStrip.Items.AddRange(panel.ToolStripItemsSelectedDevice.ToArray());

            Form window = new Form();
            window.Text = string.Format("{0} - {1}", task.Name, XmlUtilities.GetXmlAttribute(node, "name"));
            window.ClientSize = panel.Size + new System.Drawing.Size(0, toolStrip.Height);
            window.Controls.Add(panel);
            window.Controls.Add(toolStrip);
            // A window with a sync still running stays open.
            window.FormClosing += delegate(object sender, FormClosingEventArgs e) { e.Cancel = panel.SyncInProgress; };
            window.FormClosed += delegate { internalTask.NotifyTaskExit(); };
            internalTask.RegisterFocusMethod(delegate { window.Activate(); return true; });
            window.Show();
        }
    }
}
