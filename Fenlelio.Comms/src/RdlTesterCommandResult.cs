/*
 * Turns a command's transport status and text response into one result with a status, a tester
 * error code and a readable message. The constructor takes one of two paths: a non-success status
 * maps to a fixed message and the response is ignored, while Success sends the response to a regex
 * scan for a tester error line. ExecutedSuccessfully needs both a Success status and no parsed
 * tester error.
 */
using System;
using System.Text.RegularExpressions;

namespace Fenlelio.Comms {
    public class RdlTesterCommandResult {
        /// <summary>
        /// NoError is -1, outside the reported codes; Generic is 0 and the later members count up
        /// from 1 to 6, matching the numbers parsed from the response.
        /// </summary>
        public enum eRdlTesterError {
            NoError = -1,
            Generic = 0,
            NoPointsFree,
            InvalidDataPoint,
            InvalidDataPointType,
            DataPointNotFound,
            SettingError,
            TimeoutError,
        }

        /// <summary>
        /// Changes only when ParseResponseForErrors finds a known code; the failure path in the
        /// constructor leaves it as NoError.
        /// </summary>
        private eRdlTesterError m_RdlTesterError = eRdlTesterError.NoError;

        Class103.eCommandResult m_CommandResult;

        /// <summary>
        /// Non-null after construction: the failure path sets a fixed text and the success path
        /// starts from an empty string.
        /// </summary>
        string m_ErrorMessage = null;

        public Class103.eCommandResult CommandResult => m_CommandResult;

        public eRdlTesterError RdlTesterError => m_RdlTesterError;

        public string ErrorMessage => m_ErrorMessage;

        public bool ExecutedSuccessfully => (this.CommandResult == Class103.eCommandResult.Success && this.RdlTesterError == eRdlTesterError.NoError);

        public RdlTesterCommandResult(Class103.eCommandResult commandExecution, string response) {
            m_CommandResult = commandExecution;

            if (commandExecution != Class103.eCommandResult.Success) {
                m_ErrorMessage = GetErrorMessageFromCommandResult(commandExecution);
            } else {
                ParseResponseForErrors(response);
            }
        }

        /// <summary>
        /// Any status without its own case gives "Unknown Error"; the Success case is never reached
        /// from the constructor.
        /// </summary>
        string GetErrorMessageFromCommandResult(Class103.eCommandResult commandResult) {
            string result = string.Empty;

            switch (commandResult) {
                case Class103.eCommandResult.Success:
                    result = string.Empty;
                    break;

                case Class103.eCommandResult.UnknownFailure:
                    result = "Unknown Command Failure";
                    break;

                case Class103.eCommandResult.CommandFailure:
                    result = "Command Failure";
                    break;

                case Class103.eCommandResult.ParameterFailure:
                    result = "Parameter Failure";
                    break;

                case Class103.eCommandResult.NoLoginFailure:
                    result = "Login Failure";
                    break;

                case Class103.eCommandResult.ConnectionFailure:
                    result = "Connection Failure";
                    break;

                case Class103.eCommandResult.DecodingFailure:
                    result = "Frame Decoding Failure";
                    break;

                default:
                    result = "Unknown Error";
                    break;
            }

            return result;
        }

        void ParseResponseForErrors(string response) {
            m_ErrorMessage = string.Empty;

            // Text such as "RDLTESTER ERROR 4: bad name" anywhere in the response gives group 1 =
            // "4" and group 2 = "bad name"; only the first match is used.
            Match match = Regex.Match(response, @"RDLTESTER ERROR (\d+): (.+)");

            if (match.Success) {
                // The count includes the whole match, so 3 means both captures exist.
                if (match.Groups.Count == 3) {
                    string msg = match.Groups[2].Value;
                    int value;

                    // A digit run too large for Int32 fails here and leaves no tester error set.
                    if (Int32.TryParse(match.Groups[1].Value, out value)) {
                        // Undefined codes such as 9 are skipped, so the message stays empty and
                        // the result still counts as successful.
                        if (Enum.IsDefined(typeof(eRdlTesterError), value)) {
                            switch ((eRdlTesterError)value) {
                                case eRdlTesterError.Generic:
                                    // Generic passes the device text through unchanged; the other
                                    // codes prefix a fixed description, e.g. code 4 gives
                                    // "Datapoint not found. bad name".
                                    m_ErrorMessage = msg;
                                    m_RdlTesterError = eRdlTesterError.Generic;
                                    break;

                                case eRdlTesterError.NoPointsFree:
                                    m_ErrorMessage = string.Format("No points free in test list. {0}", msg);
                                    m_RdlTesterError = eRdlTesterError.NoPointsFree;
                                    break;

                                case eRdlTesterError.InvalidDataPoint:
                                    m_ErrorMessage = string.Format("Invalid datapoint. {0}", msg);
                                    m_RdlTesterError = eRdlTesterError.InvalidDataPoint;
                                    break;

                                case eRdlTesterError.InvalidDataPointType:
                                    m_ErrorMessage = string.Format("Invalid datapoint type. {0}", msg);
                                    m_RdlTesterError = eRdlTesterError.InvalidDataPointType;
                                    break;

                                case eRdlTesterError.DataPointNotFound:
                                    m_ErrorMessage = string.Format("Datapoint not found. {0}", msg);
                                    m_RdlTesterError = eRdlTesterError.DataPointNotFound;
                                    break;

                                case eRdlTesterError.SettingError:
                                    m_ErrorMessage = string.Format("Failed to set setting value. {0}", msg);
                                    m_RdlTesterError = eRdlTesterError.SettingError;
                                    break;

                                case eRdlTesterError.TimeoutError:
                                    m_ErrorMessage = string.Format("Timeout error. {0}", msg);
                                    m_RdlTesterError = eRdlTesterError.TimeoutError;
                                    break;

                                default:
                                    break;
                            }
                        }
                    }
                }
            }
        }
    }
}
