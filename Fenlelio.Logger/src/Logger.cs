/*
 * Collects log entries in memory, prefixing warnings and errors and counting them, and can echo
 * each line to the console and report it through an event. Every AddEntry overload formats its
 * text and ends in the string-array overload, which prefixes, counts, prints and raises the event
 * line by line. GetLogOutput splits the buffer back into lines, and NumberOfLines and the Save
 * overloads read through it.
 */
using System.IO;
using System.Text;

namespace Fenlelio.Logger
{
	public class Logger
	{
		public delegate void OnEntryAddedHandler ( object sender , LoggerEventArgs args );
		public event OnEntryAddedHandler OnEntryAdded;

		/// <summary>
		/// Holds every entry as one line ended by Environment.NewLine; Clear empties it.
		/// </summary>
		private StringBuilder _log = new StringBuilder ();

		public int NumberOfLines
		{
			// Re-splits the whole buffer on each read, so blank entries are not counted.
			get { return GetLogOutput ().Length; }
		}

		private int _numberOfErrors;
		public int NumberOfErrors
		{
			get { return _numberOfErrors; }
		}

		private int _numberOfWarnings;
		public int NumberOfWarnings
		{
			get { return _numberOfWarnings; }
		}

		private bool _outputToConsole = true;
		public bool OutputToConsole
		{
			get { return _outputToConsole; }
			set { _outputToConsole = value; }
		}

		private bool _enableColouredOutput;
		public bool EnableColouredOutput
		{
			get { return _enableColouredOutput; }
			set { _enableColouredOutput = value; }
		}

		public string[] GetLogOutput ()
		{
			// RemoveEmptyEntries drops blank lines, so blank entries from the parameterless
			// AddEntry never reach this result or saved output.
			return _log.ToString ()
				.Split ( new[] { System.Environment.NewLine } , System.StringSplitOptions.RemoveEmptyEntries );
		}

		public void Save ( string fileName , bool appendWarningErrorCount )
		{
			// A StreamWriter given only a path creates or overwrites the file.
			using ( TextWriter tw = new StreamWriter ( fileName ) )
			{
				try
				{
					Save ( tw , appendWarningErrorCount );
				}
				catch
				{
					tw.Close ();
					throw;
				}
			}
		}

		/// <summary>
		/// Writes to a writer the caller owns and does not close it; with appendWarningErrorCount
		/// true, two blank lines and both counters follow the entries.
		/// </summary>
		public void Save ( TextWriter tw , bool appendWarningErrorCount )
		{
			foreach ( var msg in GetLogOutput () )
			{
				tw.WriteLine ( msg );
			}

			if ( appendWarningErrorCount )
			{
				tw.WriteLine ();
				tw.WriteLine ();
				tw.WriteLine ( "Number of Warnings: {0}" , _numberOfWarnings );
				tw.WriteLine ( "Number of Errors: {0}" , _numberOfErrors );
			}
		}

		public void Save ( string fileName )
		{
			Save ( fileName , false );
		}

		public void Clear ()
		{
			_log.Length = 0;
			_numberOfErrors = 0;
			_numberOfWarnings = 0;
		}

		public void AddEntry ()
		{
			// The NewLine plus the line end from AppendLine make empty lines that GetLogOutput
			// removes, though the console still prints them.
			AddEntry ( eLogSeverity.Normal , System.Environment.NewLine );
		}

		public void AddEntry ( eLogSeverity severity , string format , object arg0 )
		{
			var message = string.Format ( format , arg0 );
			AddEntry ( severity , message );
		}

		public void AddEntry ( eLogSeverity severity , string format , object arg0 , object arg1 )
		{
			var message = string.Format ( format , arg0 , arg1 );
			AddEntry ( severity , message );
		}

		public void AddEntry ( eLogSeverity severity , string format , object arg0 , object arg1 , object arg2 )
		{
			var message = string.Format ( format , arg0 , arg1 , arg2 );
			AddEntry ( severity , message );
		}

		public void AddEntry ( eLogSeverity severity , string format, params object[] args)
		{
			var message = string.Format ( format , args );
			AddEntry ( severity , message );
		}

		public void AddEntry ( eLogSeverity severity ,  string message )
		{
			AddEntry ( severity , new [] {message} );
		}

		public void AddEntry ( eLogSeverity severity , string[] message )
		{
			string severityString;

			switch ( severity )
			{
				case eLogSeverity.Warning:
					severityString = "Warning: ";
					// Counts once per array element, so a three-line warning adds 3.
					_numberOfWarnings += message.Length;
					break;
				case eLogSeverity.Error:
					severityString = "Error: ";
					_numberOfErrors += message.Length;
					break;
				default:
					// Normal and any undefined value get no prefix and leave both counters
					// unchanged.
					severityString = string.Empty;
					break;
			}

			foreach ( var line in message )
			{
				var msg = severityString + line;

				_log.AppendLine ( msg );

				if ( _outputToConsole )
				{
					if ( EnableColouredOutput )
					{
						switch ( severity )
						{
							case eLogSeverity.Normal:
								System.Console.ForegroundColor = System.ConsoleColor.Gray;
								break;
							case eLogSeverity.Warning:
								System.Console.ForegroundColor = System.ConsoleColor.Yellow;
								break;
							case eLogSeverity.Error:
								System.Console.ForegroundColor = System.ConsoleColor.Red;
								break;
							default:
								System.Console.ForegroundColor = System.ConsoleColor.Gray;
								break;
						}
					}

					System.Console.WriteLine ( msg );

					if ( EnableColouredOutput )
					{
						// Resets to Gray after each line, not to the colour in use before.
						System.Console.ForegroundColor = System.ConsoleColor.Gray;
					}
				}

				if ( OnEntryAdded != null )
				{
					// Raised once per line, after buffering and console output, with the prefixed
					// text.
					OnEntryAdded ( this , new LoggerEventArgs ( severity , msg ) );
				}
			}
		}
	}
}
