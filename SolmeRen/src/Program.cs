/*
 * Starts the application by enabling Windows Forms visual styles and default text rendering, then
 * passes the command-line arguments to a SingleInstanceController to run.
 */
using System;
using System.Windows.Forms;

namespace SolmeRen
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            SingleInstanceController controller = new SingleInstanceController();
            controller.Run(args);
        }
    }
}
