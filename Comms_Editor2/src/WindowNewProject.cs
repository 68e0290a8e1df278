/*
 * Lets the user pick a new project template from the files in a folder that match a pattern,
 * showing a picture and a description for each. The constructor builds one NewProjectItem per file
 * and gives the list to the list box. OK or a double-click goes through DoOK, which puts the
 * chosen file's full path in FileName and closes with a true result; Cancel closes with false.
 */
using System.Windows;
using System.Windows.Input;
using System.Collections.Generic;
using System.IO;

namespace Comms_Editor2
{
    /// <summary>
    /// Interaction logic for WindowNewProject.xaml
    /// </summary>
    public partial class NewProjectWindow : Window
    {
        /// <summary>
        /// Holds the full path as returned by Directory.GetFiles, not just the name shown in the
        /// list; it stays empty unless DoOK finds a selection.
        /// </summary>
        public string FileName = string.Empty;
        private string _HelpFile = "";

        public NewProjectWindow(string Title, string Folder, string Pattern, double x, double y, string HelpFile)
        {
            InitializeComponent();
            this.Left = (x - this.Width / 2.0);
            this.Top = (y - this.Height / 2.0);

            titleBar.Content = Title;
            _HelpFile = HelpFile;

            // Directory.GetFiles throws if Folder does not exist; the paths it returns include
            // Folder.
            string[] Files = Directory.GetFiles(Folder, Pattern);

            List<NewProjectItem> items = new List<NewProjectItem>();
            foreach (string f in Files)
            {
                // Side files share the template's base name: for Folder 'T' and 'T\relay.xml' the
                // picture is 'T\relay.png' and the description 'T\relay.txt', each with a fallback
                // when missing.
                string sFile = Path.GetFileNameWithoutExtension(f);
                string sImageName = Folder + "\\" + sFile + ".png";
                if (false == File.Exists(sImageName))
                {
                    sImageName = "Resources\\About128.png";
                }
                string sDescName = Folder + "\\" + sFile + ".txt";
                if (File.Exists(sDescName))
                {
                    // The whole text file, line breaks included, becomes the description.
                    sDescName = File.ReadAllText(sDescName);
                }
                else
                {
                    sDescName = "No Additional Information";
                }
                items.Add(new NewProjectItem(f, sFile, sImageName, sDescName));
            }
            listboxProjectFiles.ItemsSource = items;
            // Selects the first template; with no templates nothing is selected and DoOK
            // does nothing.
            listboxProjectFiles.SelectedIndex = 0;
        }

        private void labMouseDown(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }

        private void DoHelp()
        {
            HelpHelper.ShowHelp(_HelpFile, "::/newproject.htm");
        }

        private void Click_Help(object sender, RoutedEventArgs e)
        {
            DoHelp();
        }

        private void Click_Cancel(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            this.Close();
        }

        private void Click_OK(object sender, RoutedEventArgs e)
        {
            DoOK();
        }

        private void DoOK()
        {
            NewProjectItem item = listboxProjectFiles.SelectedItem as NewProjectItem;
            if (item == null)
            {
                return;
            }
            FileName = item.FileName;
            this.DialogResult = true;
            this.Close();
        }

        /// <summary>
        /// Double-clicking an item confirms it the same way as the OK button.
        /// </summary>
        private void listboxItemClickDouble(object sender, MouseButtonEventArgs e)
        {
            DoOK();
        }

        private void WinHelp(object sender, ExecutedRoutedEventArgs e)
        {
            DoHelp();
        }
    }
    public class NewProjectItem
    {
        private string _Device;
        private string _ImageSrc;
        private string _Description;
        private string _FileName;

        public string Device { get { return _Device; } }
        public string ImageSrc { get { return _ImageSrc; } }
        /// <summary>
        /// Description is the only member that can change after construction; the others are fixed
        /// by the constructor.
        /// </summary>
        public string Description { get { return _Description; } set { _Description = value; } }
        public string FileName { get { return _FileName; } }

        /// <summary>
        /// Arguments are the full path, the display name, the image path and the description text,
        /// in that order.
        /// </summary>
        public NewProjectItem(string f, string Dev, string I, string Desc)
        {
            _FileName = f;
            _Device = Dev;
            _ImageSrc = I;
            _Description = Desc;
        }
    }
}
