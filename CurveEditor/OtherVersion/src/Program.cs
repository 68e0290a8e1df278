/*
 * Starts the curve editor. When a file path is given on the command line, it loads that curve
 * through an AddCurve instance and opens the editor with the settings read back. Otherwise it
 * shows a modal splash screen and uses the user's choice to open either the editor or a file
 * manager for curve files.
 */
using System;
using System.Windows.Forms;
using FileManager;

namespace CurveEditor
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // Element 0 is the program's own path, so a file argument exists only when there are
            // at least two entries.
            string[] Args = Environment.GetCommandLineArgs();
            double dblMargin, dblTimeMultiplier, dblSetting;

            if (Args.Length >= 2)
            {
                OpenCurveClass OpenCurve = new OpenCurveClass();
                // These defaults only seed the AddCurve constructor; the out arguments of
                // LoadCurve overwrite all three.
                dblMargin = 0.02;
                dblSetting = 20.0;
                dblTimeMultiplier = 20.0;
                AddCurve OpenCurveDlg = new AddCurve(OpenCurve, dblTimeMultiplier, dblMargin, dblSetting);

                if(OpenCurveDlg.LoadCurve(Args[1], out dblTimeMultiplier, out dblMargin, out dblSetting))
                {
                    // The editor receives the same OpenCurve instance that was handed to the
                    // dialog.
                    Application.Run(new CurveEditorForm(OpenCurve, dblMargin, dblTimeMultiplier, dblSetting));
                }
                else
                {
                    MessageBox.Show("Failed to load " + Args[1] + ".");
                }

                // Application.Run blocks until the editor closes, so disposal happens afterwards.
                OpenCurveDlg.Dispose();
            }
            else
            {
                SplashScreen Splash = new SplashScreen();
                // ShowDialog blocks until the splash closes, so Choice and the other properties
                // are set when read below.
                Splash.ShowDialog();

                FileManagerForm.FileTypeInfo[] FileTypes = new FileManagerForm.FileTypeInfo[]
                    {
                        new FileManager.FileManagerForm.FileTypeInfo( ".crv", "curve", -1),
                        new FileManager.FileManagerForm.FileTypeInfo( ".i_crv", "curve", -1),
                        new FileManager.FileManagerForm.FileTypeInfo( ".v_crv", "curve", -1 )
                    };

                FileManagerForm fmFileManager = new FileManagerForm(FileTypes);
                fmFileManager.Title = "Curve Files";
                fmFileManager.OpenDialogFilterText = "Current Curve (*.I_CRV)|*.I_CRV|Voltage Curve (*.V_CRV)|*.V_CRV|Curve File (*.CRV)|*.CRV";
                fmFileManager.OpenDialogTitleText = "Select Curve File";
                fmFileManager.FileName = "";

                // There is no default case, so any other choice exits without running a form.
                switch (Splash.Choice)
                {
                    case SplashScreen.SplashChoices.OpenFromTemplate:
                    case SplashScreen.SplashChoices.OpenProject:
                        Application.Run(new CurveEditorForm(Splash.Curve, Splash.TimeMultiplier, Splash.GradingMargin, Splash.ResetGradingMargin));
                        break;

                    case SplashScreen.SplashChoices.SendFile:
                        fmFileManager.FileName = Splash.Filename;
                        Application.Run(fmFileManager);
                        break;

                    case SplashScreen.SplashChoices.ViewGetFiles:
                        fmFileManager.FileName = "";
                        Application.Run(fmFileManager);
                        break;

                    case SplashScreen.SplashChoices.BlankProject:
                        Application.Run(new CurveEditorForm());
                        break;
                }

                // Both objects are disposed whichever branch ran, including when the file manager
                // was never shown.
                fmFileManager.Dispose();
                Splash.Dispose();
            }
        }
    }
}
