/*
 * Starts the curve editor with current, voltage and thermal modes and reads command-line switches.
 * Switches are matched by prefix, ignoring case, and quotes are trimmed from their values. /wf=
 * changes the current directory. /mode= picks one mode by name and runs it in SolmeRenSplash, with
 * the /title= value as its item hierarchy. Otherwise a SplashScreen gets all modes and an optional
 * extra argument. Exit codes are 0 after the mode window closes, 1 for an unknown mode and 2 for a
 * missing working folder.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace CurveEditor
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            CurveEditorModeCurrent CurrentMode = new CurveEditorModeCurrent();
            CurveEditorModeVoltage VoltageMode = new CurveEditorModeVoltage();
            CurveEditorModeThermal ThermalMode = new CurveEditorModeThermal();

            List<ICurveEditorMode> CurveModes = new List<ICurveEditorMode>();
            CurveModes.Add(CurrentMode);
            CurveModes.Add(VoltageMode);
            CurveModes.Add(ThermalMode);

            // GetCommandLineArgs puts the executable path first, so it lands in NonModeArgs[0] and
            // the first plain argument is at index 1.
            string[] Args = Environment.GetCommandLineArgs();

            // Parse command line arguments

            List<string> NonModeArgs = new List<string>();
            string ModeOverride = String.Empty;
            string ItemOverride = String.Empty;

            foreach (string Arg in Args)
            {
                //Mode command
                if (Arg.ToLower().StartsWith("/mode=") == true)
                {
                    // A later /mode= or /title= replaces an earlier one; an empty /mode= value
                    // leaves the normal splash path in use.
                    ModeOverride = Arg.Substring(6);
                    ModeOverride = ModeOverride.Trim('"');
                    continue;
                }
                //Title command
                if (Arg.ToLower().StartsWith("/title=") == true)
                {
                    ItemOverride = Arg.Substring(7);
                    ItemOverride = ItemOverride.Trim('"');
                    continue;
                }
                //Working folder command
                if (Arg.ToLower().StartsWith("/wf=") == true)
                {
                    string NewWD = Arg.Substring(4);
                    NewWD = NewWD.Trim('"');
                    if (System.IO.Directory.Exists(NewWD) == true)
                    {
                        // The directory changes during parsing, before any window is created.
                        Environment.CurrentDirectory = NewWD;
                    }
                    else
                    {
                        MessageBox.Show(String.Format("Could not set the current directory to '{0}', directory does not exist.", NewWD), "Error Setting Current Directory", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        Environment.Exit(2);
                    }
                    continue;
                }

                NonModeArgs.Add(Arg);
            }

            //Mode has been overriden from the command line
            if (String.IsNullOrEmpty(ModeOverride) == false)
            {
                ICurveEditorMode FoundMode = null;
                foreach (ICurveEditorMode M in CurveModes)
                {
                    // For example, /mode="current curve" selects the mode whose ModeName is
                    // Current Curve.
                    if (M.ModeName.ToLower() == ModeOverride.ToLower())
                    {
                        FoundMode = M;
                        break;
                    }
                }

                if (FoundMode != null)
                {
                    SolmeRenSplash WindowManager = new SolmeRenSplash(FoundMode);
                    WindowManager.StartPosition = FormStartPosition.CenterScreen;
                    WindowManager.ItemHierarchy = ItemOverride;
                    Application.Run(WindowManager);
                    // Exiting here keeps the SplashScreen below from running after the mode window
                    // closes.
                    Environment.Exit(0);
                }
                else
                {
                    // An unknown mode name exits with code 1 without showing a message.
                    Environment.Exit(1);
                }
            }

            SplashScreen Start;

            // Only the first plain argument after the executable path is passed on; any further
            // ones are ignored.
            if (NonModeArgs.Count >= 2)
            {
                Start = new SplashScreen(CurveModes, NonModeArgs[1]);
            }
            else
            {
                Start = new SplashScreen(CurveModes);
            }

            Application.Run(Start);
        }
    }
}
