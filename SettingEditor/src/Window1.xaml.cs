/*
 * Main editor window. The constructor restores saved UI options and creates a CSettingsFile from
 * the file name and working folder held in application properties. It then builds one grid column
 * per settings group, fills and expands the menu tree, and filters that tree. Selecting a tree
 * node loads the settings collection stored in its Tag into the list, where a filter hides
 * settings with no enabled dependency. Checkbox edits and the dependencies menu refresh the list
 * and re-filter the tree. On close, unsaved changes prompt for saving, and the options are written
 * to an XML file in the user's application data folder.
 */
using Fenlelio.Settings;
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.ComponentModel;
using System.Reflection;
using System.IO;
using System.Xml.Serialization;
using System.Diagnostics;

namespace SettingEditor
{
    public partial class Window1 : Window
    {
        /// <summary>
        /// Settings model shared by every handler below; assigned once in the constructor.
        /// </summary>
        CSettingsFile sf;

        public Window1()
        {
            try
            {
                InitializeComponent();
                ReadAppSettings();

                DataContext = this;
                // Both values come from application-wide properties; an absent key gives a null
                // string here.
                sf = new CSettingsFile((string)Application.Current.Properties["SetFileName"], (string)Application.Current.Properties["WorkingFolder"]);
                sf.SettingsList.UseDependencies(UseDependencies.IsChecked);

                // add window title
                string title = (string)Application.Current.Properties["Title"];
                // The window title changes only when a non-empty title was supplied.
                if ((title != null) && (title != ""))
                {
                    this.Title += string.Format(" - {0}", title);
                }

                // set status tabctrlPages
                tabctrlPages.SelectedIndex = 2;
                // update UI
                textboxSysInfo.Text = sf.GetSysInfo();

                // The PropertyChanged trigger writes each keystroke to sf.Notes instead of waiting
                // for the box to lose focus.
                Binding myBinding = new Binding("Notes");
                myBinding.Source = sf;
                myBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                textboxNotes.SetBinding(TextBox.TextProperty, myBinding);

                GridView gridview1 = listProperties.View as GridView;

                // Headers count from 1 but resource keys count from 0: gi = 0 gives header "G1"
                // and selector "settingsTemplateSelectorGroup0". A width of NaN makes the column
                // auto-size. A missing resource makes FindResource throw, which the catch below
                // reports.
                for (int gi = 0; gi < this.sf.NumGroups; gi++)
                {
                    GridViewColumn gc = new GridViewColumn();
                    gc.Header = "G" + (gi + 1).ToString();
                    gc.Width = Double.NaN;
                    gc.CellTemplateSelector = FindResource("settingsTemplateSelectorGroup" + gi.ToString()) as DataTemplateSelector;
                    gridview1.Columns.Add(gc);
                }

                // setup tree
                Settings.UpdateSettingsTreeView.PopulateTreeView(this.sf, this.treeMenus.Items);

                // expand the tree by default
                if (treeMenus.Items.Count > 0)
                    foreach (TreeViewItem ti in treeMenus.Items)
                        ti.IsExpanded = true;

                // set visibility of treeItems
                FilterTreeView(treeMenus.Items);

                // The status label shows the text returned by GetMLFB.
                labelStatus.Content = this.sf.GetMLFB();
                // force update
                labelStatus.Height = labelStatus.Height;
            }
            catch (Exception ex)
            {
                // Any failure during setup is only reported, so the window still opens with
                // whatever was built before the exception.
                MessageBox.Show(ex.ToString(), "Error : Window1", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }
        // Reset the list view columns so that they all wrap in their contents
        // nasty hack but seems to be the only way to avoid collapsed column widths
        void AutoSizeGridViewColumns(ListView lv)
        {
            // Every column ends at NaN (auto), including columns that had a fixed width. Auto
            // columns are first pinned to their current width so that the return to NaN forces a
            // new measurement.
            GridView gv = lv.View as GridView;
            if (gv != null)
            {
                foreach (var column in gv.Columns)
                {
                    if (double.IsNaN(column.Width))
                    {
                        // trap non resizable columns
                        column.Width = column.ActualWidth;
                    }
                    column.Width = double.NaN;
                }
            }
        }

        void TreeViewItem_Selected(object sender, RoutedEventArgs e)
        {
            TreeViewItem tvItem = sender as TreeViewItem;
            // Selected bubbles up through ancestor items. Comparing with OriginalSource lets only
            // the item actually clicked change the list. A null Tag loads a null list.
            if (tvItem == e.OriginalSource)
            {
                // change the list
                ChangeSettingsList((ObservableCollection<CSettingBase>)tvItem.Tag);
            }
        }
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Yes saves and closes, No closes without saving, and Cancel keeps the window open.
            // SaveAppSettings runs in all three cases.
            if (sf.HaveChanged())
            {
                MessageBoxResult result = MessageBox.Show("Save Files", "Close", MessageBoxButton.YesNoCancel, MessageBoxImage.Question);
                switch (result)
                {
                    case MessageBoxResult.Yes:
                        sf.SaveFiles();
                        break;

                    case MessageBoxResult.Cancel:
                        e.Cancel = true;
                        break;
                }
            }
            SaveAppSettings();
        }

        private void MenuItem_About_Click(object sender, RoutedEventArgs e)
        {
            // Reports the executing assembly's version number.
            string msg = string.Format("Version {0}", Assembly.GetExecutingAssembly().GetName().Version.ToString());
            MessageBox.Show(msg, "Setting Editor", MessageBoxButton.OK, MessageBoxImage.Information);

        }

        private void MenuItem_Save_Click(object sender, RoutedEventArgs e)
        {
            this.sf.SaveFiles();
        }

        private void MenuItem_Exit_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void ToolBar_Loaded(object sender, RoutedEventArgs e)
        {
            // hide the overflow area of the toolbar
            ToolBar toolBar = sender as ToolBar;
            // Looks up the template part named "OverflowGrid"; a template without that part is
            // left unchanged.
            FrameworkElement overflowGrid = toolBar.Template.FindName("OverflowGrid", toolBar) as FrameworkElement;
            if (overflowGrid != null)
            {
                overflowGrid.Visibility = Visibility.Collapsed;
            }
        }

        #region Change Settings events 
        /// <summary>
        /// Checks characters in order and stops at the first one not in Allowed. For example,
        /// Allowed "0123456789" and NewText "12a" stop at 'a', giving "Error Character 'a' not
        /// valid. in '12a'". Empty text returns true.
        /// </summary>
        private bool IsTextAllowed(object sender, string Allowed, string NewText)
        {
            string errMsg;
            Point pt;

            foreach (char ch in NewText)
            {
                if (Allowed.IndexOf(ch) < 0)
                {

                    errMsg = "Error Character '" + ch + "' not valid.";
                    if (NewText.Length > 1)
                        errMsg += " in '" + NewText + "'";
                    pt = new Point(0, 0);

                    // The popup point starts at the element's top-left corner in screen
                    // coordinates and moves to 10 units below its bottom edge.
                    if (sender is UIElement)
                    {  
                        UIElement win = sender as UIElement;
                        pt = win.PointToScreen(pt);
                        FrameworkElement elem = sender as FrameworkElement;
                        pt.Y += elem.ActualHeight + 10;
                    }


                    ErrorMsg.SetTitle(errMsg);
                    ErrorMsg.SetText("Valid Characters = '" + Allowed + "'");
                    // The third argument is passed as given to ErrorMsg.Show.
                    ErrorMsg.Show(pt.X, pt.Y, 5);

                    return false;
                }
            }

            return true;
        }

        private void PreviewTextInputHandler(object sender, TextCompositionEventArgs e)
        {
            TextBox txtBox = sender as TextBox;

            // The text box's Tag carries its allowed character set. Setting Handled to true drops
            // the typed text.
            if (IsTextAllowed(sender, txtBox.Tag as string, e.Text))
            {
                e.Handled = false;
                return;
            }
            e.Handled = true;

        }

        private void PastingHandler(object sender, DataObjectPastingEventArgs e)
        {
            TextBox txtBox = sender as TextBox;

            // Pasted non-text data is always rejected. Text is checked as a whole string, so one
            // bad character cancels the entire paste.
            if (e.DataObject.GetDataPresent(typeof(String)))
            {
                if (!IsTextAllowed(sender, txtBox.Tag as string, (String)e.DataObject.GetData(typeof(String))))
                {
                    e.CancelCommand();
                }
            }
            else
            {
                e.CancelCommand();
            }
        }

        /// <summary>
        /// Address fields accept decimal digits only, whatever their Tag holds.
        /// </summary>
        private void PreviewAddressInputHandler(object sender, TextCompositionEventArgs e)
        {
            if (IsTextAllowed(sender, "0123456789", e.Text))
            {
                e.Handled = false;
                return;
            }
            e.Handled = true;
        }
        #endregion

        private void MenuItem_Help_Click(object sender, RoutedEventArgs e)
        {
            // find help file
            string chmFile = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "SettingsEditorUserManual.chm");
            // If the manual is not beside the executable, nothing happens.
            if (File.Exists(chmFile))
                Process.Start(chmFile);
        }


        #region properties view
        /// <summary>
        /// The default view is shared by every control bound to the same collection, so the filter
        /// set here applies to each newly loaded list.
        /// </summary>
        private void ChangeSettingsList(ObservableCollection<CSettingBase> newList)
        {
            // load the list
            listProperties.ItemsSource = newList;

            ICollectionView cv = CollectionViewSource.GetDefaultView(listProperties.ItemsSource);
            if (cv != null)
            {
                // change the callback    
                cv.Filter = SettingsFilterCallback;
                AutoSizeGridViewColumns(listProperties);
            }

            // scroll to the first item
            if (((newList != null) && (newList.Count > 0)))
                listProperties.ScrollIntoView(newList[0]);
        }

        /// <summary>
        /// A setting stays visible only while AnyDependenciesEnabled returns true.
        /// </summary>
        Boolean SettingsFilterCallback(Object item)
        {
            CSettingBase sb = (CSettingBase)item;
            return (sb.AnyDependenciesEnabled());
        }
        #endregion


        /// <summary>
        /// Children are filtered before their parent, so the parent reads their final IsEnabled. A
        /// node is enabled when any child is enabled or any setting in its own Tag collection has
        /// an enabled dependency. While dependencies are off, every node is enabled.
        /// </summary>
        void FilterTreeView(ItemCollection Items)
        {
            foreach (TreeViewItem s in Items)
            {
                bool value = false;

                // force a 'redraw'
                s.IsEnabled = true;

                if ((s.Items != null) && (s.Items.Count > 0))
                {   // enter recursion if not a leaf
                    FilterTreeView(s.Items);

                        // set to true if any child is enabled
                    foreach (TreeViewItem ti in s.Items)
                        if (ti.IsEnabled == true)
                        {
                            value = true;
                            break;
                        }

                }

                if (value == false)
                {   // set to true if the tag resolves to a collection
                    // A node without a collection in its Tag relies only on its children.
                    ObservableCollection<CSettingBase> ocsb = (ObservableCollection<CSettingBase>)s.Tag;

                    if (ocsb != null)
                        foreach (CSettingBase sb in ocsb)
                            if (sb.AnyDependenciesEnabled())
                            {
                                value = true;
                                break;
                            }
                }

                // IsChecked is a nullable bool, so this comparison is true only when the box is
                // explicitly unchecked.
                s.IsEnabled = (value || (UseDependencies.IsChecked== false));

            }
        }

        /// <summary>
        /// Refresh re-runs the filter so settings whose dependencies just changed appear or vanish.
        /// The columns are then resized and the tree is re-filtered.
        /// </summary>
        void SettingChanged()
        {
            // update for changes
            ICollectionView cv = CollectionViewSource.GetDefaultView(this.listProperties.ItemsSource);
            cv.Refresh();
            AutoSizeGridViewColumns(this.listProperties);
            this.FilterTreeView(this.treeMenus.Items);
        }

        /// <summary>
        /// The exact type is compared, so any sender that is not a TextBox, such as a CheckBox,
        /// triggers the refresh.
        /// </summary>
        private void BindingSourceUpdated(object sender, DataTransferEventArgs e)
        {
            // only needed for checkboxes ( text boxes call this event early and with invalid data) 
            if (sender.GetType() != typeof(TextBox))
                    SettingChanged();
        }

        private void MenuItem_Dependencies_Click(object sender, RoutedEventArgs e)
        {
            // The model takes the new checkbox state first, so the filter callbacks below see it.
            this.sf.SettingsList.UseDependencies(UseDependencies.IsChecked);

            // refresh    
            ICollectionView cv = CollectionViewSource.GetDefaultView(this.listProperties.ItemsSource);
            if (cv != null) cv.Refresh();
            this.FilterTreeView(this.treeMenus.Items);
        }



        /// <summary>
        /// Returns the folder path (ending in a backslash) or, with true, the full path to
        /// Options.xml. CreateDirectory makes the folder if it is missing, so callers can write
        /// straight away.
        /// </summary>
        string GetOptionsFileName(bool bAppendFileName)
        {
            const string gstrFolder = @"DRARODEX\SettingEditor\";
            string strLocalAppData = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\" + gstrFolder;
            
            Directory.CreateDirectory(strLocalAppData);
            if (bAppendFileName)
            {
                strLocalAppData += "Options.xml";
            }
            return strLocalAppData;
        }

        /// <summary>
        /// Reports each XML node that OptionsClass does not map; deserialization carries on
        /// afterwards.
        /// </summary>
        void serializer_UnknownNode(object sender, XmlNodeEventArgs e)
        {
            MessageBox.Show("Unknown Node:" + e.Name + "\t" + e.Text, "UnknownNode", MessageBoxButton.OK, MessageBoxImage.Hand);
        }

        /// <summary>
        /// Same reporting for XML attributes that OptionsClass does not map.
        /// </summary>
        void serializer_UnknownAttribute(object sender, System.Xml.Serialization.XmlAttributeEventArgs e)
        {
            System.Xml.XmlAttribute attr = e.Attr;
            MessageBox.Show("Unknown attribute " + attr.Name + "='" + attr.Value + "'", "UnknownAttribute", MessageBoxButton.OK, MessageBoxImage.Hand);
        }

        /// <summary>
        /// Overwrites any existing options file with the current checkbox state.
        /// </summary>
        private void SaveAppSettings()
        {
            // build the options
            OptionsClass opts = new OptionsClass();
            opts.UseDependencies = UseDependencies.IsChecked;

            XmlSerializer serializer = new XmlSerializer(typeof(OptionsClass));
            TextWriter textWriter = new StreamWriter(this.GetOptionsFileName(true));
            serializer.Serialize(textWriter, opts);
            textWriter.Close();
        }



        private void ReadAppSettings()
        {
            OptionsClass opts = new OptionsClass();

            // read the saved options
            try
            {
                // Any exception inside this block, such as a missing or malformed file, is
                // swallowed, and the defaults apply.
                String filepath = this.GetOptionsFileName(true);

                // set defaults
                opts.UseDependencies = true;

                // Throws when the file does not exist, which jumps to the catch before any
                // deserialization.
                FileAttributes attributes = File.GetAttributes(filepath);

                XmlSerializer ser = new XmlSerializer(typeof(OptionsClass));
                ser.UnknownNode += new XmlNodeEventHandler(serializer_UnknownNode);
                ser.UnknownAttribute += new XmlAttributeEventHandler(serializer_UnknownAttribute);

                using (FileStream fs = new FileStream(filepath, System.IO.FileMode.Open))
                {
                    // Replaces opts entirely, so values the file lacks take OptionsClass's own
                    // defaults rather than the one set above.
                    opts = (OptionsClass)ser.Deserialize(fs);
                }
            }
            catch (Exception) { }

            // update properties
            this.UseDependencies.IsChecked = opts.UseDependencies;
        }
    }


}
