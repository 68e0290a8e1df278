/*
 * Code-behind for a WPF user control with no logic of its own; its content comes from its XAML
 * markup.
 */
using System.Windows;
using System.Windows.Controls;
using System.Printing;
using System.Windows.Xps;
using System.Windows.Xps.Packaging;

namespace Comms_Editor2
{
	/// <summary>
	/// Interaction logic for PrintPageTemplate.xaml
	/// </summary>
	public partial class PrintPageTemplate : UserControl
	{
		public PrintPageTemplate()
		{
			// Loads the paired XAML, so the control's named elements are set only after this call.
			this.InitializeComponent();
		}
	}
}
