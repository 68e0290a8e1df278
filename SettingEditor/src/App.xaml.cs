/*
 * Reads the command line to pick a settings file, a working folder and a window title, checks
 * them, and then starts the WPF application with those three values stored in its Properties. A
 * bare argument names the settings file. Arguments starting with /WF=, /TF= and /TITLE= set the
 * working folder, the template folder and the title, and any other slash option is ignored. If no
 * file is named, the single *.SettingsTemplate file in the template folder is used. A Groups.rsf3
 * file in the working folder then takes precedence over the chosen file. Each failure is reported
 * in a message box.
 */
using System;
using System.Windows;
using System.Windows.Threading;
using Fenlelio.Settings;
using Microsoft.Win32;
using System.IO;

namespace SettingEditor
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        private static void FailStart(string Reason)
        {
            MessageBox.Show(Reason, "Error : Cannot Start", MessageBoxButton.OK, MessageBoxImage.Error);
        }

        /// <summary>
        /// Appends FileName to Folder with no separator added, which is why the caller passes a
        /// leading backslash; returns the joined path, or null if no such file exists.
        /// </summary>
        private static string TestFileExists(string Folder, string FileName)
        {
            Folder += FileName;
            if (!File.Exists(Folder))
                return null;
            return Folder;
        }

        /// <summary>
        /// Returns the path only when exactly one template matches; with none or several it warns
        /// and returns an empty string, which later fails Main's File.Exists check.
        /// </summary>
        private static string GetTemplateFile(string TemplateFolder)
        {
            string[] names = Directory.GetFiles(TemplateFolder, "*.SettingsTemplate");
            if (names.Length > 1)
                MessageBox.Show(TemplateFolder, "More than 1 template in folder", MessageBoxButton.OK, MessageBoxImage.Warning);
            else if (names.Length == 0)
                MessageBox.Show(TemplateFolder, "No templates in folder", MessageBoxButton.OK, MessageBoxImage.Warning);
            else return names[0];
            return "";
        }

        /// <summary>
        /// If WorkingFolder holds Groups.rsf3, that path replaces SetFileName; otherwise the passed
        /// name is returned unchanged.
        /// </summary>
        private static string HandleDirectory(string WorkingFolder, string SetFileName)
        {
            if (Directory.Exists(WorkingFolder))
            {
                string NewName;

                /* Look for Settings File created by this program 
                 * */
                NewName = TestFileExists(WorkingFolder, @"\Groups.rsf3");
                if (NewName != null)
                {
                    SetFileName = NewName;
                }
            }
            return SetFileName;
        }

        [STAThread]
        static void Main(string[] args)
        {
            try
            {
                string SetFileName = "";
                string TemplateFolder = "";
                string WorkingFolder = "";
                string Title = "";

                if (args == null)
                    FailStart("No command line arguments");
                else
                {
                    foreach (var s in args)
                    {
                        if (s.StartsWith("/WF="))
                        {
                            // Substring(4) drops the four-character "/WF=" prefix, so
                            // "/WF=C:\Data" gives "C:\Data".
                            WorkingFolder = s.Substring(4);
                        }
                        else if (s.StartsWith("/TF="))
                        {
                            TemplateFolder = s.Substring(4);
                        }
                        else if (s.StartsWith("/RM="))
                        {
                            // option is ignored
                        }
                        else if (s.StartsWith("/TITLE="))
                        {
                            string v = s.Substring(7);
                            // Strips surrounding quotes, so /TITLE="My Setup" yields My Setup.
                            Title = v.Trim('\"');
                        }
                        else if (s.StartsWith("/"))
                        {
                            // eat all invalid options
                        }
                        else
                            SetFileName = s;

                    }

                    // No bare argument was given, so the file comes from the template folder and
                    // WorkingFolder keeps its /WF= value.
                    if (SetFileName.Length == 0)  // Settings File Name Has not been Set
                    {
                        SetFileName = GetTemplateFile(TemplateFolder);
                    }
                    else
                    {
                        // A named file overrides any /WF= value: the working folder becomes the
                        // file's own directory.
                        WorkingFolder = Path.GetDirectoryName(SetFileName);
                    }


                }
                if (!File.Exists(SetFileName))
                    FailStart("File " + SetFileName + " not found");
                else if (!Directory.Exists(WorkingFolder))
                    FailStart("Folder " + WorkingFolder + " not found");
                else if ((SetFileName = HandleDirectory(WorkingFolder, SetFileName)) != null)
                {
                    // The file is only opened as an application once CSettingsFile recognises its
                    // type.
                    if (CSettingsFile.IsSettingsFile(SetFileName) == EFiletype.Unknown)
                        FailStart("File " + SetFileName + " invalid file type");
                    else
                    {
                        try
                        {
                            App app = new App();
                            // The parsed values reach the running application only through these
                            // Properties keys.
                            app.Properties["SetFileName"] = SetFileName;
                            app.Properties["WorkingFolder"] = WorkingFolder;
                            app.Properties["Title"] = Title;

                            // InitializeComponent loads the App.xaml markup and must run before
                            // Run.
                            app.InitializeComponent();
                            app.Run();
                        }
                        catch (Exception e)
                        {
                            MessageBox.Show(e.ToString(), "Error : App Start", MessageBoxButton.OK, MessageBoxImage.Error);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString(), "Error : Command Line", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
    }
}
