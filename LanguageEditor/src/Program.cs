/*
 * Starts the language-file editor: a command-line argument opens that file directly; otherwise a
 * splash dialog asks what to do. Depending on the splash choice, the editor opens a file, a
 * template or a blank project, or a file manager window restricted to .lng files is shown. Any
 * choice not matched by the switch runs no window, so the program simply exits.
 */
using System;
using System.Windows.Forms;
using Fenlelio.FileManager;

namespace LanguageEditor {
    static class Program {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main() {
            // Both calls must come before any form is created, because
            // SetCompatibleTextRenderingDefault throws once a window exists.
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            // Element 0 is the program path, so a length of 2 or more means at least one real
            // argument; only the first is used.
            string[] commandLine = Environment.GetCommandLineArgs();
            if (commandLine.Length >= 2) {
                Application.Run(new LangFileEditor(commandLine[1], false));
            }
            else {
                using (var splash = new SplashScreen()) {
                    // This blocks until the splash closes; Choice and Filename are read only
                    // afterwards. The splash stays undisposed until the chosen window's message
                    // loop ends.
                    splash.ShowDialog();
                    switch (splash.Choice) {
                        case SplashScreen.SplashChoices.OpenFromTemplate:
                            // Same file source as OpenProject, but the second argument is true
                            // here.
                            Application.Run(new LangFileEditor(splash.Filename, true));
                            break;
                        case SplashScreen.SplashChoices.OpenProject:
                            Application.Run(new LangFileEditor(splash.Filename, false));
                            break;
                        case SplashScreen.SplashChoices.SendFile:
                        {
                            using (var sendFile = new FileManagerForm(new FileManagerForm.FileTypeInfo[1] {
                                new FileManagerForm.FileTypeInfo(".lng", "language", -1)
                            })) {
                                sendFile.Title = "Language Files";
                                sendFile.OpenDialogFilterText = "Fenlelio Language File (*.lng)|*.lng";
                                sendFile.OpenDialogTitleText = "Select Language File";
                                // The send path presets the splash's file name, while the view
                                // path below leaves it unset.
                                sendFile.FileName = splash.Filename;

                                Application.Run(sendFile);
                            }
                            break;
                        }
                        case SplashScreen.SplashChoices.ViewGetFiles:
                        using (var viewGet = new FileManagerForm(new FileManagerForm.FileTypeInfo[1] {
                            new FileManagerForm.FileTypeInfo(".lng", "language", -1)
                        })) {
                            viewGet.Title = "Language Files";
                            viewGet.OpenDialogFilterText = "Fenlelio Language File (*.lng)|*.lng";
                            viewGet.OpenDialogTitleText = "Select Language File";

                            Application.Run(viewGet);
                        }
                        break;
                        case SplashScreen.SplashChoices.BlankProject:
                            Application.Run(new LangFileEditor());
                            break;
                    }
                }
            }
        }
    }
}
