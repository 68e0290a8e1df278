/*
 * Runs an external validator program as a child process with the given extra environment
 * variables, captures its standard output and turns its exit code into an eReturnCode inside a
 * ValidatorOutput. Any exception raised while starting or reading the process is written to
 * standard error and becomes a CallFailure result with empty output.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace Fenlelio.SolmeRen.Validator {
    /// <summary>
    /// Negative values are failures and zero or above are successes; Call itself returns
    /// CallFailure when an exception occurs.
    /// </summary>
    public enum eReturnCode {
        CallFailure = -10,
        ParameterFailure = -3,
        Invalid = -2,
        UnknownFailure = -1,
        Success = 0,
        SuccessWithWarnings = 1,
    }

    /// <summary>
    /// Both values are set only by the constructor and exposed read-only.
    /// </summary>
    public class ValidatorOutput {

        private eReturnCode m_ReturnCode;
        private string m_OutputString;
        
        public eReturnCode ReturnCode {
            get { return m_ReturnCode; }
        }

        public string OutputString {
            get { return m_OutputString; }
        }

        public ValidatorOutput(eReturnCode ReturnCode, string OutputString) {
            m_ReturnCode = ReturnCode;
            m_OutputString = OutputString;
        }

    }

    public static class Validator {

        public static ValidatorOutput Call(string Validator, Dictionary<string, string> Environment) {

            ValidatorOutput lResult;

            try {
                Process lTask = new Process();

                lTask.StartInfo = new ProcessStartInfo(Validator);
                lTask.StartInfo.CreateNoWindow = true;
                // Shell execution must be off for output redirection and for EnvironmentVariables
                // to take effect.
                lTask.StartInfo.UseShellExecute = false;
                lTask.StartInfo.RedirectStandardOutput = true;

                foreach (KeyValuePair<string, string> lEnvVar in Environment) {
                    // Indexer assignment replaces an inherited variable of the same name instead
                    // of failing on it.
                    lTask.StartInfo.EnvironmentVariables[lEnvVar.Key] = lEnvVar.Value;
                }

                lTask.Start();
                // Output is read to the end before waiting, so a child that fills the pipe buffer
                // cannot block both processes.
                string lOutput = lTask.StandardOutput.ReadToEnd();
                lTask.WaitForExit();
                
                // The exit code is cast without checking, so an undefined code such as 5 becomes
                // an unnamed eReturnCode value. A Unix process's exit code is its low byte (-2
                // comes back as 254), so there it is read as a signed byte.
                int lExitCode = System.Environment.OSVersion.Platform == PlatformID.Unix ? (sbyte)lTask.ExitCode : lTask.ExitCode;
                lResult = new ValidatorOutput((eReturnCode)lExitCode, lOutput);
            }
            catch (Exception ex) {
                Console.Error.WriteLine("Error calling validation tool ({1}): {0}", ex.Message, Validator);
                lResult = new ValidatorOutput( eReturnCode.CallFailure, String.Empty);
            }

            return lResult;

        }

    }

}
