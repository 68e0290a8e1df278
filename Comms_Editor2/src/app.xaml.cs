/*
 * Reads command-line arguments into Application.Properties at startup, first giving every key a
 * default so each exists even with no arguments. Arguments are handled in order, so a repeated
 * switch or file name keeps the last value.
 */
using System;
using System.Windows;

namespace Comms_Editor2
{
	/// <summary>
	/// Interaction logic for App.xaml
	/// </summary>
	public partial class App : Application
	{
		private void App_Startup(object sender, StartupEventArgs e)
		{
			try
			{
				//Defaults
				Properties["ManagerMode"] = false;
				Properties["WorkingFolder"] = null;
				Properties["ProjectFileName"] = null;
				Properties["Title"] = null;
				Properties["HideCytenoText"] = false;

				foreach (string an in e.Args)
				{
					if (an.StartsWith("/WF="))
					{
						Properties["WorkingFolder"] = an.Substring(4).Trim(new char[] { '"' });
					}
					else if (an.StartsWith("/RM="))
					{
						// Any /RM= argument turns manager mode on; its value is not read.
						Properties["ManagerMode"] = true;
					}
					else if (an.StartsWith("/TITLE="))
					{
						Properties["Title"] = an.Substring(7).Trim(new char[] { '"' });
					}
					else if (an.StartsWith("/HIDECYTENOTEXT="))
					{
                        bool bHide;
                        // A value that is not "true" or "false" leaves HideCytenoText as it was.
                        if (Boolean.TryParse(an.Substring(16).Trim(new char[] { '"' }), out bHide))
                        {
						    Properties["HideCytenoText"] = bHide;
                        }
					}
                    else if (!an.StartsWith("/"))
                    {
                        // Any argument not starting with '/' becomes the project file; unknown '/'
                        // switches are ignored.
                        Properties["ProjectFileName"] = an;
                    }
				}
			}
			catch (Exception ex)
			{
				// A failure is shown in a message box and startup goes on with whatever was set so
				// far.
				MessageBox.Show(ex.ToString(), "Error:" + "App_Startup()", MessageBoxButton.OK, MessageBoxImage.Error);
			}
		}
	}
}
