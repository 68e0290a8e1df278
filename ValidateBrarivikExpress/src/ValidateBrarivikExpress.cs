using System;
using System.Collections.Generic;
using Fenlelio.LogicProjectFile;
using Fenlelio.BrariVik.Compiler;

using System.Collections;
using Fenlelio.LogicTemplateFile;

using Fenlelio.Notification;

using System.IO;

namespace ValidateBrarivikExpress
{
    class ValidateBrarivikExpress
    {
        #region Private Variables
        private static string s_DeviceDirectory = String.Empty;
        private static string s_TemplateDirectory = String.Empty;

        private static LogicTemplate s_LogicTemplate = null;
        private static ProjectFile s_ProjectFile = null;

        private static List<string> s_SystemErrors = new List<string>();

        private static List<string> s_Errors = new List<string>();
        private static List<string> s_Warnings = new List<string>();

        private const string ENV_CYTENOVERSION = "reyval_cytenoversion";
        private const string ENV_DEVICEDIRECTORY = "reyval_devicedirectory";
        private const string ENV_TEMPLATEDIRECTORY = "reyval_devicetemplatedirectory";
        #endregion

        #region Private Method
        /// <summary>
        /// Negative values are failures, 0 and above mean the logic compiled.
        /// </summary>
        enum eReturnCodes
        {
            ParameterFailure = -3,
            Invalid = -2,
            UnknownFailure = -1,
            Success = 0,
            SuccessWithWarnings = 1
        }
        #endregion Private Method

        static void Main(string[] args)
        {
            Dictionary<string, string> outputData;

            try // catch unexpected errors
            {
                NotificationManager.GlobalNotificationManagerEnabled = true;
                // The compiler obtains the template through this notification filter, so it must
                // be registered before compiling; the handler answers with whatever
                // s_LogicTemplate holds at that moment.
                NotificationManager.GlobalNotificationManagerAddNotificationFilter(typeof(NotificationLogicTemplateRequest), true, ServiceTemplateRequest);

                GetEnvironmentVariables();

                // Every missing-directory message is collected first. Environment.Exit ends the
                // process here, so nothing below runs with bad parameters.
                if (s_SystemErrors.Count > 0) WriteMessagesAndExit(eReturnCodes.ParameterFailure);

                SetLogicTemplate();
                // A device directory without a project gives a blank project file here, and the
                // current directory becomes the device directory, so later relative paths resolve
                // against it.
                SetProjectFile();


                BrarivikExpressCompiler c = new BrarivikExpressCompiler();
                c.Compile(s_ProjectFile.Diagrams, null, out outputData);

                // Only error and warning types are collected; any other message type is dropped.
                foreach (CompilerMessage message in c.CompilerMessages)
                {
                    if (message.MessageType == Fenlelio.BrariVik.Compiler.eCompilerMessageType.Error)
                    {
                        s_Errors.Add(message.Message);
                    }
                    else if (message.MessageType == Fenlelio.BrariVik.Compiler.eCompilerMessageType.Warning)
                    {
                        s_Warnings.Add(message.Message);
                    }
                }

                WriteMessagesAndExit(c.Success ? eReturnCodes.Success : eReturnCodes.Invalid);

            }
            catch (Exception e)
            {
                // Catches any failure, including a null template or project passed to the
                // compiler, and reports exit code -1.
                s_SystemErrors.Add(String.Format("Unknown Error: {0}", e.Message));
                WriteMessagesAndExit(eReturnCodes.UnknownFailure);
            }
        }

        #region Private Methods
        private static void WriteMessagesAndExit(eReturnCodes ReturnCode)
        {
            // Warnings only raise Success to SuccessWithWarnings; a failed compile stays Invalid
            // even when warnings exist.
            if (ReturnCode == eReturnCodes.Success && s_Warnings.Count > 0)
                ReturnCode = eReturnCodes.SuccessWithWarnings;

            // Exit codes: -3 parameter failure, -2 invalid logic, -1 unexpected exception, 0
            // success, 1 success with warnings. The collected messages, a line each, go to the
            // standard output, which the calling tool reads as its report.
            foreach (List<string> messages in new List<string>[] { s_SystemErrors, s_Errors, s_Warnings })
            {
                foreach (string message in messages)
                {
                    Console.WriteLine(message);
                }
            }
            Environment.Exit((int)ReturnCode);
        }

        /// <summary>
        /// Handler for template requests
        /// </summary>
        /// <param name="TheNotification"></param>
        private static void ServiceTemplateRequest(Notification TheNotification)
        {
            if (TheNotification is NotificationLogicTemplateRequest)
            {
                NotificationLogicTemplateRequest logicTemplateRequest = (NotificationLogicTemplateRequest)TheNotification;
                logicTemplateRequest.Data = s_LogicTemplate;
            }
        }

        /// <summary>
        /// Sets up a LogicTemplate object by loading it at the specified path
        /// </summary>
        private static void SetLogicTemplate()
        {

            string path = Path.Combine(s_TemplateDirectory, "LogicTemplate.rlet");

            // The result may be null when the template cannot be loaded, and it is passed to the
            // compiler unchanged through ServiceTemplateRequest.
            s_LogicTemplate = LogicTemplate.CreateIOTemplateOrNull(path);
        }

        /// <summary>
        /// Attempts to load up a project file at the specified path.  Otherwise, sets up a new blank one.
        /// </summary>
        private static void SetProjectFile()
        {
            string path = Path.Combine(s_DeviceDirectory, "UserLogic.rlep");
            if (File.Exists(path)) // load project if it exists
                s_ProjectFile = new ProjectFile(path);
            else
                s_ProjectFile = new ProjectFile(); // otherwise, start a new one

            // Runs for both loaded and new projects, so the working directory always becomes the
            // device directory.
            Directory.SetCurrentDirectory(Path.GetDirectoryName(path));
        }

        /// <summary>
        /// Gets passed in enviroment variables and stores them in local variables.  If any of them are not set, we will add error messages because we will likely not be able to succesfully compile
        /// </summary>
        private static void GetEnvironmentVariables()
        {
            //at start load in enviroment variables sent by CyteNo
            Hashtable envVars = (Hashtable)Environment.GetEnvironmentVariables();

            s_DeviceDirectory = (string)envVars[ENV_DEVICEDIRECTORY];
            s_TemplateDirectory = (string)envVars[ENV_TEMPLATEDIRECTORY];


            // A missing variable reads back as null from the hashtable; it is turned into empty so
            // both checks below treat it like an unset value.
            s_DeviceDirectory = s_DeviceDirectory ?? string.Empty;
            s_TemplateDirectory = s_TemplateDirectory ?? string.Empty;
            
            if (s_DeviceDirectory == String.Empty || !Directory.Exists(s_DeviceDirectory))
            {
                s_SystemErrors.Add(
                    String.Format("Device directory passed in through env[{0}] was empty or did not exists: '{1}'",
                    ENV_DEVICEDIRECTORY,
                    s_DeviceDirectory));
            }

            if (s_TemplateDirectory == String.Empty || !Directory.Exists(s_TemplateDirectory))
            {
                s_SystemErrors.Add(
                    String.Format("Template directory passed in through env[{0}] was empty or did not exists: '{1}'",
                    ENV_TEMPLATEDIRECTORY,
                    s_TemplateDirectory));
            }
        }
        #endregion Private Methods
    }
}
