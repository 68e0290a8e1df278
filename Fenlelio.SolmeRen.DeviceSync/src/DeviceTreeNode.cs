/*
 * Tree node for one device. It builds the device's SyncStatusPanel from its DeviceDataForSync,
 * listens to the panel's sync-state events and keeps its icon, label and tooltip current. The icon
 * comes from SetKeyFromState when no sync is running or after a sync was cancelled or ended
 * cleanly. It comes from the event arguments during a sync and after a failed one. Each event then
 * refreshes the label from the panel's comms settings.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Fenlelio.SolmeRen.DeviceSync
{
    class DeviceTreeNode : TreeNode
    {
        private DeviceDataForSync m_DeviceData;
        private SyncStatusPanel m_DeviceSyncPanel;

        public DeviceDataForSync DeviceData { get { return m_DeviceData; } }
        public SyncStatusPanel DeviceSyncPanel { get { return m_DeviceSyncPanel; } }

        public DeviceTreeNode(DeviceDataForSync DeviceData)
            : base()
        {
            m_DeviceData = DeviceData;
            // The manager path is joined with slashes, so {"Site", "Bay1", "Relay7"} becomes
            // "Site/Bay1/Relay7".
            m_DeviceSyncPanel = new SyncStatusPanel(DeviceData.DevicePath, DeviceData.TemplateMapping, DeviceData.CommsSettings, string.Join("/", m_DeviceData.ManagerPath), DeviceData.MinorRevision, DeviceData.ProjectGuid);
            m_DeviceSyncPanel.SyncStateChangedEvent += new SyncStateChangedEventHandler(m_DeviceSyncPanel_SyncStateChangedEvent);


            this.Text = m_DeviceData.DeviceName;

            SetKeyFromState();
            SetNodeFromCommsSettings();
        }

        /// <summary>
        /// Reads the comms settings from the panel, not from DeviceData. Serial gives a label such
        /// as "Relay7 (COM3)", and UDP appends the device IP address. For a mode that is neither,
        /// the label and tooltip keep their previous values while the colour resets to black. The
        /// disabled reason is appended on a new line to whatever tooltip results.
        /// </summary>
        public void SetNodeFromCommsSettings()
        {
            this.ForeColor = Color.Black;

            if( m_DeviceSyncPanel.CommsSettings == null )
            {
                this.ForeColor = Color.Gray;
                Text = m_DeviceData.DeviceName;
                ToolTipText = "No communication settings defined.";
            }
            else if( m_DeviceSyncPanel.CommsSettings.ActiveCommsMode == Comms.Utils.RelayCommsSettings.eActiveCommsMode.Serial )
            {
                Text = string.Format("{0} (COM{1})", m_DeviceData.DeviceName, m_DeviceSyncPanel.CommsSettings.SerialSettings.CommPort);
                ToolTipText = m_DeviceSyncPanel.CommsSettings.ToString();
            }
            else if( m_DeviceSyncPanel.CommsSettings.ActiveCommsMode == Comms.Utils.RelayCommsSettings.eActiveCommsMode.UDP )
            {
                Text = string.Format("{0} ({1})", m_DeviceData.DeviceName, m_DeviceSyncPanel.CommsSettings.UdpSettings.DeviceIPAddress);
                ToolTipText = m_DeviceSyncPanel.CommsSettings.ToString();
            }
            if( !m_DeviceData.SyncEnabled )
            {
                ToolTipText += string.Format("\nSynchronization disabled for device. Reason: {0}", m_DeviceData.SyncDisabledReason);
            }
        }

        /// <summary>
        /// A disabled sync outranks the panel's up-to-date check. The chosen key is looked up in
        /// the owning TreeView's ImageList and is used for both normal and selected display.
        /// </summary>
        private void SetKeyFromState()
        {
            string ImageKey = string.Empty;

            if( !m_DeviceData.SyncEnabled )
            {
                ImageKey = "SyncDisabled";
            }
            else if( m_DeviceSyncPanel.DeviceUpToDate() )
            {
                ImageKey = "UpToDate";
            }
            else
            {
                ImageKey = "OutOfDate";
            }
            this.ImageKey = this.SelectedImageKey = ImageKey;
        }

        void m_DeviceSyncPanel_SyncStateChangedEvent(object sender, SyncStateChangedEventArgs e)
        {
            bool Canceled = e.State.Canceled;
            bool ImSyncing = (e.State.StartEndState == SyncStateHolder.eStartEndStates.SyncStarted);
            bool SyncEnded = (e.State.StartEndState == SyncStateHolder.eStartEndStates.SyncEnded);
            bool SyncSuccessful = e.State.Succes;

            if( Canceled || ( SyncEnded && SyncSuccessful ) )
            {
                SetKeyFromState();
            }
            else
            {
                // The other cases pass through the two ternaries in order. The start of a sync
                // gives Syncing, an unsuccessful end gives Fail, and anything else stays UpToDate.
                string ImageKey = "UpToDate";
                ImageKey = ((ImSyncing) ? "Syncing" : ImageKey);
                ImageKey = (SyncEnded && !SyncSuccessful ) ? "Fail" : ImageKey;

                this.ImageKey = this.SelectedImageKey = ImageKey;
            }

            SetNodeFromCommsSettings();
        }
    }
}
