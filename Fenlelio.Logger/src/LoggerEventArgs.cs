/*
 * Immutable event data for one logged line, already carrying its severity prefix, together with
 * that severity.
 */
using System;

namespace Fenlelio.Logger
{
	public class LoggerEventArgs : EventArgs
	{
		private readonly string _msg;
		private readonly eLogSeverity _severity;

		public string Message
		{
			get { return _msg; }
		}

		public eLogSeverity Severity
		{
			get { return _severity; }
		}

		public LoggerEventArgs ( eLogSeverity severity ,  string Msg )
		{
			_severity = severity;
			_msg = Msg;
		}
	}
}
