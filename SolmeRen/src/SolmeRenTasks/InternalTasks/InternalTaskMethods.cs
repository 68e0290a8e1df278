using System.Collections.Generic;

namespace SolmeRen.SolmeRenTasks.InternalTasks
{
    /// <summary>
    /// The internal tasks the program offers, found by the internalName that the config's
    /// InternalTask elements give.
    /// </summary>
    internal class InternalTaskMethods
    {
        private List<InternalTaskMethod> _methods = new List<InternalTaskMethod>();

        public InternalTaskMethods()
        {
            _methods.Add(new InternalTaskMethod(TaskCommsSettings.ShowCommsSettingsForm, "ShowCommsSettingsForm"));
            _methods.Add(new InternalTaskMethod(TaskExportAsZipFile.ExportItemAsSingleFile, "ExportItemAsSingleFile"));
            _methods.Add(new InternalTaskMethod(TaskExportFile.ExportIcdFile, "ExportIcdFile"));
            _methods.Add(new InternalTaskMethod(TaskExportFile.ExportScdFile, "ExportScdFile"));
            _methods.Add(new InternalTaskMethod(TaskUpdateIxdFromSettings.UpdateIxd, "UpdateIxd"));
            _methods.Add(new InternalTaskMethod(TaskUpdateRelayFirmware.UpdateRelayFirmware, "UpdateRelayFirmware"));
            _methods.Add(new InternalTaskMethod(TaskDeviceSync.SyncDevices, "SyncDevices"));
        }

        /// <summary>
        /// Returns the task registered under the name (case-sensitive), or null when there is none.
        /// </summary>
        public InternalTaskMethod FindTask(string internalName)
        {
            return _methods.Find(method => method.MethodName == internalName);
        }
    }
}
