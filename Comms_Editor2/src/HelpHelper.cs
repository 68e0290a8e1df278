/*
 * Opens a topic in a compiled HTML help file by launching hh.exe with an mk:@MSITStore: reference.
 */
using System;
using System.Diagnostics;

namespace Comms_Editor2
{
    public class HelpHelper
    {
        public HelpHelper()
        {}
	
        public static void ShowHelp(String HelpFile, String Topic)
        {
            try
            {
                if ( Topic == null )
                {
					Topic = String.Empty;
                }
                // Topic is appended directly, so it must carry its own separator, e.g.
                // '::/page.htm'; a null Topic appends nothing.
                Process.Start("hh.exe", "mk:@MSITStore:" + HelpFile + Topic);
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.ToString(), "Error: Show Help", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Information);
            }
        }
    }
}
