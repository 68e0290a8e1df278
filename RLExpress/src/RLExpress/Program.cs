/*
 * Starts the application. It parses the command line into BrarivikExpressStartOptions, hands them
 * to BrarivikExpressState, then opens the main MDI form. The version switch prints the assembly
 * version to standard error and exits with code 0. Bad arguments print a report and the version,
 * then exit with -1. With the compile switch the form is created but never shown, and the process
 * exits with 0 when SaveAndCompile reports success and -1 otherwise.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Reflection;
using Fenlelio.BrariVik.Compiler;
using Fenlelio.RLD;
using Fenlelio.LogicProjectFile;
using Fenlelio.Notification;
using Fenlelio.CommandLineParser;

namespace RLExpress
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(string[] Args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            StartOptions = new BrarivikExpressStartOptions();
            NotificationManager.GlobalNotificationManagerEnabled = true;
            ParseCommandLineArguments(Args);

            // Checked before SetStartupOptions, so the version switch exits without validating the
            // file path.
            if (StartOptions.PrintVersionAndExit)
                PrintVersion(0);

            try
            { 
                BrarivikExpressState.SetStartupOptions(StartOptions);
            }

            catch(ExceptionInvalidFileOrPath)
            {
                MessageBox.Show("Brarivik Express could not open the logic scheme.\n" + String.Format("Invalid File Path: {0}", Path.GetFullPath(StartOptions.Filename)), "Invalid Logic Scheme Path", MessageBoxButtons.OK, MessageBoxIcon.Error);
                Environment.Exit(-1);
            }

            FormBrariVikMdiParent Form = new FormBrariVikMdiParent();

            if(StartOptions.CompileAndExit)
            {
                BrarivikExpressSaveState SaveState;
                bool SavedOrCompiled;
                Form.SaveAndCompile(false, false, true, true, out SaveState, out SavedOrCompiled);

                // Application.Run is never reached in this mode.
                Environment.Exit(SavedOrCompiled ? 0 : -1);
            }
            Form.WindowState = FormWindowState.Maximized;

            Application.Run(Form);
        }

        /// <summary>
        /// The version and compile options are flags. Title, device and templates each take a
        /// string. The first unswitched argument is the scheme file.
        /// </summary>
        static void ParseCommandLineArguments(string[] Args)
        {
            CommandLineParser BrarivikCommandLineParser = new CommandLineParser();

            CommandLineOptionSimple PrintVersionAndExit = new CommandLineOptionSimple('v', "version");
            CommandLineOptionSimple Compile = new CommandLineOptionSimple('c', "compile");
            CommandLineOptionString Title = new CommandLineOptionString('T', "title");
            CommandLineOptionString Device = new CommandLineOptionString('D', "device");
            CommandLineOptionString TemplatesDirectory = new CommandLineOptionString('I', "templates");

            BrarivikCommandLineParser.AddOption(PrintVersionAndExit);
            BrarivikCommandLineParser.AddOption(Compile);
            BrarivikCommandLineParser.AddOption(Title);
            BrarivikCommandLineParser.AddOption(Device);
            BrarivikCommandLineParser.AddOption(TemplatesDirectory);

            string[] Unswitched = BrarivikCommandLineParser.Parse(Args);

            // May end the process, so the assignments below apply only to valid argument lists.
            ExitIfInvalidArguments(BrarivikCommandLineParser, Unswitched);

            if(Unswitched.Length > 0)
                StartOptions.Filename = Unswitched[0];

            StartOptions.PrintVersionAndExit = PrintVersionAndExit.Seen;
            StartOptions.CompileAndExit = Compile.Seen;
            // Missing string options become empty strings, not null. BrarivikExpressOptions relies
            // on that: "??" keeps the empty value, and an empty device name triggers the read from
            // the project file.
            StartOptions.DeviceFullname = Device.GetValueStringOrDefault(String.Empty);
            StartOptions.TemplatesDirectory = TemplatesDirectory.GetValueStringOrDefault(String.Empty);
            StartOptions.Title = Title.GetValueStringOrDefault(String.Empty);
        }

        private static void ExitIfInvalidArguments(CommandLineParser BrarivikCommandLineParser, string[] Unswitched)
        {
            bool Exit = false;

            if (!BrarivikCommandLineParser.IsValid)
            {
                Exit = true;
                Console.Error.WriteLine("Invalid arguments passed to Brarivik Express:");

                foreach (string UnknownOption in BrarivikCommandLineParser.UnknownOptions)
                {
                    Console.Error.WriteLine("\tUnknown Option: {0}", UnknownOption);
                }

                foreach (CommandLineOption InvalidOption in BrarivikCommandLineParser.InvalidOptions)
                {
                    Console.Error.WriteLine("\tInvalid Option: ({0}, {1}", InvalidOption.Short, InvalidOption.Long);
                    foreach (string Value in InvalidOption.InvalidValues)
                    {
                        Console.Error.WriteLine("\t\tInvalid Value: {0}", Value);
                    }
                }
            }

            // More than one unswitched argument is rejected even when the parser reports no
            // problem.
            if (Unswitched.Length > 1)
            {
                Console.Error.WriteLine("\tToo Many Arguments: Brarivik Express accepts only one file as an argument.");
                Exit = true;
            }


            // All collected problems are printed before the version, then the process exits with
            // -1.
            if (Exit)
                PrintVersion(-1);
        }

        private static void PrintVersion()
        {
            Console.Error.WriteLine(Assembly.GetExecutingAssembly().GetName().Version.ToString());
        }
        
        /// <summary>
        /// Never returns, because Environment.Exit ends the process.
        /// </summary>
        private static void PrintVersion(int ExitCode)
        {
            PrintVersion();
            Environment.Exit(ExitCode);
        }

        /// <summary>
        /// Filled in by Main and ParseCommandLineArguments, which run before anything reads it.
        /// </summary>
        private static BrarivikExpressStartOptions StartOptions;
    }
}
