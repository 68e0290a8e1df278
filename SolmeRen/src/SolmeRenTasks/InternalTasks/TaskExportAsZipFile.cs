/*
 * Internal task method that exports a node with ExportNodeToZip and shows any export error in a
 * message box. The finally block always sends the exit notification, so the task ends whether the
 * export succeeds or fails. The passed task must be a RunInternalTask for that cast to work.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using SolmeRen.ImportExport;

namespace SolmeRen.SolmeRenTasks.InternalTasks
{
    static class TaskExportAsZipFile
    {
        public static void ExportItemAsSingleFile(ISolmeRenTask task, XmlNode node)
        {
            try
            {
                try
                {
                    ExportNodeToZip exportHelper = new ExportNodeToZip(task.Paths, node);
                    
                    exportHelper.Export();

                }
                catch (System.Exception ex)
                {
                    MessageBox.Show(ex.Message, "Error Exporting Device", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            finally
            {
                ((RunInternalTask)task).NotifyTaskExit();
            }

        }
    }
}
