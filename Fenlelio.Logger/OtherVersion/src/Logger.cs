/*
 * Collects log lines in an in-memory buffer, optionally echoes them to the console in severity
 * colours, and raises an event for each line. Every AddEntry overload formats its arguments and
 * ends in the string-array overload. That overload prefixes each line by severity, updates the
 * warning or error totals, appends to the buffer, writes to the console and fires OnEntryAdded, in
 * that order. GetLogOutput splits the buffer back into lines, and both NumberOfLines and Save read
 * through it.
 */
using System;
using System.IO;

namespace Fenlelio.Logger {
  public enum eLogSeverity {
    Normal,
    Warning,
    Error,
  };

  /// <summary>
  /// Carries one logged line to OnEntryAdded handlers; Message already includes the severity
  /// prefix, e.g. "Error: disk full".
  /// </summary>
  public class LoggerEventArgs : EventArgs {
    private string _msg;
    private eLogSeverity _severity;

    public string Message {
      get { return _msg; }
    }

    public eLogSeverity Severity {
      get { return _severity; }
    }

    public LoggerEventArgs(eLogSeverity severity, string Msg) {
      _severity = severity;
      _msg = Msg;
    }
  };

  public class Logger {
    public delegate void OnEntryAddedHandler(object sender, LoggerEventArgs args);

    private System.Text.StringBuilder _log = new System.Text.StringBuilder();
    private int _numberOfErrors = 0;
    private int _numberOfWarnings = 0;
    private bool _outputToConsole = true;
    private bool _enableColouredOutput = false;


    /// <summary>
    /// Counts lines after splitting, so blank entries are not counted, while a single message
    /// containing a newline counts as two.
    /// </summary>
    public int NumberOfLines {
      get { return GetLogOutput().Length; }
    }

    public int NumberOfErrors {
      get { return _numberOfErrors; }
    }

    public int NumberOfWarnings {
      get { return _numberOfWarnings; }
    }

    public bool OutputToConsole {
      get { return _outputToConsole; }
      set { _outputToConsole = value; }
    }

    public bool EnableColouredOutput {
      get { return _enableColouredOutput; }
      set { _enableColouredOutput = value; }
    }

    public event OnEntryAddedHandler OnEntryAdded;

    public string[] GetLogOutput()
    {
      // Splitting on Environment.NewLine with RemoveEmptyEntries turns the buffer back into lines;
      // a buffer holding "a", an empty line and "b" yields two elements.
      return _log.ToString().Split(new string[] {Environment.NewLine}, StringSplitOptions.RemoveEmptyEntries);
    }

    public void Save(string fileName, bool appendWarningErrorCount)
    {
      // A StreamWriter given only a path overwrites any existing file rather than appending to it.
      using (TextWriter tw = new StreamWriter(fileName)) {
        try
        {
          foreach (string line in GetLogOutput())
            tw.WriteLine(line);

          if (appendWarningErrorCount)
          {
            // Two blank lines separate the log body from the totals footer.
            tw.WriteLine();
            tw.WriteLine();
            tw.WriteLine("Number of Warnings: {0}", _numberOfWarnings);
            tw.WriteLine("Number of Errors: {0}", _numberOfErrors);
          }
        }
        catch (Exception)
        {
          throw;
        }
        finally {
          tw.Close();
        }
      }
    }

    public void Save(string fileName)
    {
      Save(fileName, false);
    }

    public void Clear()
    {
      // Resets the buffer and both totals, but leaves the console settings and event subscribers
      // as they were.
      _log.Length = 0;
      _numberOfErrors = 0;
      _numberOfWarnings = 0;
    }

    public void AddEntry()
    {
      // Logs Environment.NewLine as a Normal entry, which prints blank lines to the console;
      // GetLogOutput drops those empty entries, so they never reach Save or NumberOfLines.
      AddEntry(eLogSeverity.Normal, Environment.NewLine);
    }

    public void AddEntry(eLogSeverity severity, string format, object arg0)
    {
      // string.Format throws FormatException when the format names an index beyond the supplied
      // arguments, before anything is logged or counted.
      string strMessage = string.Format(format, arg0);
      AddEntry(severity, strMessage);
    }

    public void AddEntry(eLogSeverity severity, string format, object arg0, object arg1)
    {
      string strMessage = string.Format(format, arg0, arg1);
      AddEntry(severity, strMessage);
    }

    public void AddEntry(eLogSeverity severity, string format, object arg0, object arg1, object arg2)
    {
      string strMessage = string.Format(format, arg0, arg1, arg2);
      AddEntry(severity, strMessage);
    }

    public void AddEntry(eLogSeverity severity, string format, params object[] args)
    {
      string strMessage = string.Format(format, args);
      AddEntry(severity, strMessage);
    }

    public void AddEntry(eLogSeverity severity, string message)
    {
      AddEntry(severity, new string[] {message});
    }

    public void AddEntry(eLogSeverity severity, string[] message)
    {
      string prefix;

      // The prefix and counter are chosen once per call; a value outside the three named
      // severities takes the default branch, with no prefix and no count.
      switch (severity) {
        case eLogSeverity.Normal:
          prefix = string.Empty;
          break;
        case eLogSeverity.Warning:
          prefix = "Warning: ";
          // Totals grow per line, not per call: one Warning call with a three-element array adds
          // 3.
          _numberOfWarnings += message.Length;
          break;
        case eLogSeverity.Error:
          prefix = "Error: ";
          _numberOfErrors += message.Length;
          break;
        default:
          prefix = string.Empty;
          break;
      }

      foreach (string strMessage in message) {
        string strLogEntry = prefix + strMessage;

        // The buffer is updated before the console write and the event, so a handler calling
        // GetLogOutput already sees this line.
        _log.AppendLine(strLogEntry);

        if (_outputToConsole) {
          if (EnableColouredOutput) {
            switch (severity)
            {
              case eLogSeverity.Normal:
                Console.ForegroundColor = ConsoleColor.Gray;
                break;
              case eLogSeverity.Warning:
                Console.ForegroundColor = ConsoleColor.Yellow;
                break;
              case eLogSeverity.Error:
                Console.ForegroundColor = ConsoleColor.Red;
                break;
              default:
                Console.ForegroundColor = ConsoleColor.Gray;
                break;
            }
          }
          Console.WriteLine(strLogEntry);
          // Resets the colour to grey after each line so later output isn't left yellow or red;
          // the colour in use before the call is not restored.
          if (EnableColouredOutput)
            Console.ForegroundColor = ConsoleColor.Gray;
        }
        // Skipped when nothing is subscribed; handlers run synchronously, once per line.
        if (OnEntryAdded != null)
          OnEntryAdded(this, new LoggerEventArgs(severity, strLogEntry));
      }
    }
  };
}
