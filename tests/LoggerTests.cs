/*
 * Checks that Logger.Save writes one line per entry, with warnings and errors prefixed by their
 * severity and normal entries left bare, followed by two empty lines and the totals.
 */
using System.IO;
using Fenlelio.Logger;
using Xunit;

namespace Fenlelio.Tests
{
    public class LoggerTests
    {
        [Fact]
        public void SavedLogHoldsEntriesAndWarningErrorTotals()
        {
            var log = new Logger.Logger { OutputToConsole = false };
            log.AddEntry(eLogSeverity.Normal, "Start {0}", 1);
            // Each string in the array becomes its own warning line, so this one call counts as
            // two warnings in the totals.
            log.AddEntry(eLogSeverity.Warning, new[] { "w1", "w2" });
            log.AddEntry(eLogSeverity.Error, "bad {0} {1}", "a", "b");

            string file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".log");
            try
            {
                log.Save(file, true);
                string[] lines = File.ReadAllLines(file);
                Assert.Equal(new[] { "Start 1", "Warning: w1", "Warning: w2", "Error: bad a b", "", "",
                                     "Number of Warnings: 2", "Number of Errors: 1" }, lines);
            }
            finally { File.Delete(file); }
        }
    }
}
