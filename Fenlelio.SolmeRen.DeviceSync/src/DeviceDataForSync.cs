/*
 * Holds the inputs one device needs for a sync: its template mapping, project folder path, minor
 * revision, comms settings, project GUID and its path in the manager tree, plus a selection flag
 * and a sync-enabled flag. The constructor requires a path of at least one segment and takes the
 * last segment as the device name, and Folders returns the segments before it.
 * DisableSyncForDevice and EnableSyncForDevice set SyncEnabled and SyncDisabledReason together, so
 * the reason is non-empty only while sync is disabled, unless an empty reason is passed.
 */
using System;
using System.Collections.Generic;
using Fenlelio.SolmeRen.Templates;
using Fenlelio.Comms.Utils;

namespace Fenlelio.SolmeRen.DeviceSync
{
    public class DeviceDataForSync
    {
        public DeviceTemplateMapping TemplateMapping { get { return m_Device; } }
        public string DeviceName { get { return m_DeviceName; } }
        public string DevicePath { get { return m_DevicePath; } }
        public string ProjectGuid { get { return m_ProjectGuid; } }
        public string MinorRevision { get { return m_MinorRevision; } }
        public bool SelectedDevice { get { return m_SelectedDevice; } set { m_SelectedDevice = value; } }
        public bool SyncEnabled { get { return m_SyncEnabled; } }
        public string SyncDisabledReason { get { return m_SyncDisabledReason; } }

        public RelayCommsSettings CommsSettings { get { return m_CommsSettings; } set { m_CommsSettings = value; } }

        public string[] ManagerPath { get { return m_ManagerPath; } }
        /// <summary>
        /// Copies every path segment except the last, which is the device name. For {"Site",
        /// "Bay1", "Relay7"} the loop runs i = 0..1 and returns {"Site", "Bay1"}. A one-segment
        /// path gives an empty array.
        /// </summary>
        public string[] Folders
        {
            get
            {
                List<string> Folders = new List<string>();
                for( int i = 0; i < m_ManagerPath.Length - 1; i++ )
                {
                    Folders.Add(m_ManagerPath[i]);
                }
                return Folders.ToArray();
            }
        }

        private string[] m_ManagerPath;
        private string m_DevicePath;

        private string m_DeviceName;
        private string m_MinorRevision;
        private bool m_SelectedDevice = false;
        private string m_SyncDisabledReason = string.Empty;
        private bool m_SyncEnabled = true;

        private string m_ProjectGuid = string.Empty;
        private RelayCommsSettings m_CommsSettings;
        private DeviceTemplateMapping m_Device;

        public DeviceDataForSync(string[] MangerPathForDevice, string DevicePath, string MinorRevision, DeviceTemplateMapping Device, RelayCommsSettings CommsSettings, string ProjectGuid)
        {
            m_Device = Device;
            m_DevicePath = DevicePath;
            m_MinorRevision = MinorRevision;
            m_ManagerPath = MangerPathForDevice;
            m_CommsSettings = CommsSettings;
            m_ProjectGuid = ProjectGuid;

            // The fields are assigned before this check, so a throw here still leaves no object
            // for the caller to use. The length check guarantees that index Length - 1 below is
            // valid.
            if( m_ManagerPath == null || m_ManagerPath.Length < 1 )
            {
                throw new ArgumentException("Device Sync Data was not passed a valid Cyteno Manager path for device.");
            }
            m_DeviceName = m_ManagerPath[m_ManagerPath.Length - 1];

        }

        public void DisableSyncForDevice(string Reason)
        {
            m_SyncDisabledReason = Reason;
            m_SyncEnabled = false;
        }

        public void EnableSyncForDevice()
        {
            m_SyncDisabledReason = string.Empty;
            m_SyncEnabled = true;
        }
    }
}
