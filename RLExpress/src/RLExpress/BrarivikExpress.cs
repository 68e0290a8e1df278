/*
 * Holds the application's global settings for the current logic scheme. Program builds a
 * BrarivikExpressStartOptions from the command line and passes it to SetStartupOptions, which
 * wraps it in a BrarivikExpressOptions. Later filename or device changes are stored there as
 * overrides, and each getter falls back to the startup value when no override is set. The logic
 * template for the current device is loaded on demand and cached. SetStartupOptions must run
 * first, because every member here reads m_Options.
 */
using System;
using Fenlelio;
using Fenlelio.LogicTemplateFile;
using Fenlelio.SolmeRen.Templates;
using System.IO;

namespace RLExpress
{
    static class BrarivikExpressState
    {
        public static string Filename
        {
            get { return m_Options.Filename; }

            // Changes the process working directory to the file's folder and keeps only the bare
            // file name. Any failure, such as an empty or null value, is rethrown as
            // ExceptionInvalidFileOrPath with the original as the inner exception.
            set 
            {
                try
                {
                    Directory.SetCurrentDirectory(Path.GetDirectoryName(Path.GetFullPath(value)));
                    m_Options.Filename = Path.GetFileName(value);
                }
                catch (Exception e)
                {
                    throw new ExceptionInvalidFileOrPath("The file could not be set, check that the path exists.", e);
                }
            }
        } 

        public static string Title { get { return m_Options.Title; } }

        public static string TemplatesDirectory { get { return m_Options.TemplatesDirectory; } }

        public static string DeviceFullname 
        { 
            get { return m_Options.DeviceFullname; }
            set { m_Options.DeviceFullname = value; }
        }

        public static string DeviceFullNameStartup { get { return m_Options.StartupDeviceFullname; } }

        /// <summary>
        /// Reloads when nothing is cached or when the cached device path differs from
        /// TemplatesDirectory combined with the device name. On failure it writes to standard error
        /// and returns null, leaving both cache fields unchanged.
        /// </summary>
        public static Fenlelio.LogicTemplateFile.LogicTemplate LogicTemplate
        {
            get
            {
                Fenlelio.LogicTemplateFile.LogicTemplate template = null;

                if (m_DeviceTemplateCachePath == null || m_DeviceTemplateCachePath == String.Empty ||
                    m_LogicTemplate == null || m_DeviceTemplateCachePath != Path.Combine(m_Options.TemplatesDirectory, m_Options.DeviceFullname))
                {
                    DeviceTemplateMapping DeviceTemplates;

                    try
                    {
                        DeviceTemplates = new DeviceTemplateMapping(m_Options.TemplatesDirectory, m_Options.DeviceFullname, CapabilitiesLocation);
                        template  = m_LogicTemplate = new Fenlelio.LogicTemplateFile.LogicTemplate(Path.Combine(DeviceTemplates.DevicePath, "LogicTemplate.rlet"));
                        m_DeviceTemplateCachePath = DeviceTemplates.DevicePath;
                    }
                    catch
                    {
                        Console.Error.WriteLine("Error: Could not fetch logic logic template '{0}' from '{1}'!", m_Options.DeviceFullname, m_Options.TemplatesDirectory);
                    }
                }
                else
                {
                    template = m_LogicTemplate;
                }
                return template;
            }
        }

        /// <summary>
        /// Path.Combine keeps the ".." rather than normalizing it, so "Templates" gives
        /// "Templates\..\Device Capabilities".
        /// </summary>
        public static string CapabilitiesLocation
        {
            get
            {
                return Path.Combine(m_Options.TemplatesDirectory, "..\\Device Capabilities");
            }
        }

        public static bool CompileAndExit { get { return m_Options.CompileAndExit; } }

        /// <summary>
        /// Replaces any earlier options. A non-empty Filename goes through the Filename setter, so
        /// an invalid path throws ExceptionInvalidFileOrPath from this call.
        /// </summary>
        public static void SetStartupOptions(BrarivikExpressStartOptions StartOptions)
        {
            m_Options = new BrarivikExpressOptions(StartOptions);
            // With no scheme file given, the form's Load picks its default.
            if (StartOptions.Filename != String.Empty)
                Filename = StartOptions.Filename;
        }

        /// <summary>
        /// The device folder the cached template came from, compared on each read to detect a
        /// device change.
        /// </summary>
        private static string m_DeviceTemplateCachePath;
        private static BrarivikExpressOptions m_Options;
        private static Fenlelio.LogicTemplateFile.LogicTemplate m_LogicTemplate;
    }
    class BrarivikExpressStartOptions
    {
        private string m_Title = String.Empty;
        public string Title 
        { 
            get { return m_Title; } 
            set { m_Title = value; }
        }
        private string m_Templates = String.Empty;
        public string TemplatesDirectory 
        { 
            get { return m_Templates; } 
            set { m_Templates = value; }
        }
        private string m_DeviceFullname = String.Empty;
        public string DeviceFullname 
        { 
            get { return m_DeviceFullname; } 
            set { m_DeviceFullname = value; }
        }
        private string m_Filename = String.Empty;
        public string Filename 
        { 
            get { return m_Filename; } 
            set { m_Filename = value; }
        }

        private bool m_Compile;
        public bool CompileAndExit
        {
            get { return m_Compile; }
            set { m_Compile = value; }
        }

        private bool m_PrintVersionAndExit = false;
        public bool PrintVersionAndExit
        {
            get { return m_PrintVersionAndExit; }
            set { m_PrintVersionAndExit = value; }
        }
    }

    /// <summary>
    /// A null override field means the startup value is used, while an empty-string override is
    /// kept as set.
    /// </summary>
    class BrarivikExpressOptions
    {
        public string TemplatesDirectory { get { return m_TemplatesDirectory ?? StartupTemplatesDirectory;  } }

        public string DeviceFullname 
        {
            get
            {
                // With no device given, reads the template name from the project file named by
                // Filename, reopening it on every such read. Any failure leaves the result empty.
                string DeviceFullname = m_DeviceFullname ?? StartupDeviceFullname;
                if (DeviceFullname == String.Empty)
                {
                    try
                    {
                        Fenlelio.LogicProjectFile.ProjectFile ProjectFile = new Fenlelio.LogicProjectFile.ProjectFile(this.Filename);
                        DeviceFullname = ProjectFile.TemplateName;
                    }
                    catch
                    {
                        //No template on file..
                    }
                }
                return DeviceFullname;
            }
            set { m_DeviceFullname = value; }
        }

        public string Filename { get { return m_Filename ?? StartupFilename; } set { m_Filename = value; } }

        public string Title { get { return m_StartOptions.Title; } }

        public bool CompileAndExit { get { return m_StartOptions.CompileAndExit; } }

        public string StartupTemplatesDirectory { get { return m_StartOptions.TemplatesDirectory; } }

        public string StartupDeviceFullname { get { return m_StartOptions.DeviceFullname; } }

        public string StartupFilename { get { return m_StartOptions.Filename; } }

        public BrarivikExpressOptions(BrarivikExpressStartOptions StartOptions)
        {
            // Substitutes an all-empty option set for null, so the startup getters never
            // dereference null.
            m_StartOptions = StartOptions ?? new BrarivikExpressStartOptions();
        }

        private BrarivikExpressStartOptions m_StartOptions;


        private string m_TemplatesDirectory;
        private string m_DeviceFullname;

        private string m_Filename;
    }
}
