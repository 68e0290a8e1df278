/*
 * Starts the editor as a single instance: if another process of the same name is running, it
 * brings that window forward and exits. Otherwise it sets up visual styles and, when a .RPDC file
 * is given on the command line, opens it in comms editor mode. It runs the relay check when the
 * CheckRelay setting is on, then runs the main form.
 */
using System;
using System.Windows.Forms;

using System.Diagnostics;
using System.Runtime.InteropServices;

namespace CommsEditor
{
    static class Program
    {
        
        [DllImport("user32")]
        public static extern bool SetForegroundWindow(IntPtr hWnd);
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {

            //check to see if there is anyone elses instance
            bool isRunning = false;
            // Matching is by process name, so any other process with that name counts as a running
            // instance, and every such window is brought forward.
            Process CurrentProc = Process.GetCurrentProcess() ;
            Process[] procAll = Process.GetProcessesByName(CurrentProc.ProcessName);
            foreach( Process P in procAll )
            {
                if (P.Id != CurrentProc.Id)
                {                    
                    SetForegroundWindow(P.MainWindowHandle);                   
                    isRunning = true;                      
                }
            }
            if (isRunning)
            {
                return;
            }
            
            // Visual styles are enabled only when the user has them turned on;
            // SetCompatibleTextRenderingDefault must run before any form is created.
            if (System.Windows.Forms.VisualStyles.VisualStyleInformation.IsEnabledByUser)
                System.Windows.Forms.Application.EnableVisualStyles();

   
            System.Windows.Forms.Application.SetCompatibleTextRenderingDefault(false);
            // The extension check is case-insensitive through ToUpper; any other file shows an
            // error, and the application exits without opening a window.
            if (args.Length > 0)
            {
                //ensure it is opened with only .RPDC ext
                if (args[0].ToUpper().EndsWith(".RPDC"))
                {
                    EditorType.EditorMode = EditorType.EditorCompatibility.CommsEditor;
                }
                else
                {
                    MessageBox.Show("Could not open file, the file opened has the incorrect file extension","Incorrect file extension",MessageBoxButtons.OK,MessageBoxIcon.Error);
                    return;
                }
                
                EditorForm Form = new EditorForm();
                // The file is opened before LoadCheck and before the message loop starts.
                Form.StartOpen(args[0], false);

                if (Properties.Settings.Default.CheckRelay)
                {
                    Form.LoadCheck();
                }
                    
                Application.Run(Form);
                    
            }
            else
            {
                // With no arguments, no file is opened and EditorMode is not set here.
                EditorForm Form = new EditorForm();
                if (Properties.Settings.Default.CheckRelay)
                {
                    Form.LoadCheck();
                }

                Application.Run(Form); 
            }
        }
    }
}
