using System;
using System.Collections.Specialized;
using System.Windows.Forms;

namespace SolmeRen
{
    /// <summary>
    /// The recently opened projects, newest first, kept in the user settings and shown as items of
    /// one menu. Each item's Name holds the project path.
    /// </summary>
    static class MruList
    {
        private const int MAX_ENTRIES = 8;

        private static ToolStripMenuItem _menuItem;
        private static EventHandler _clickHandler;

        public static void CreateInitialMruMenuItems(ToolStripMenuItem menuItem, EventHandler clickHandler)
        {
            _menuItem = menuItem;
            _clickHandler = clickHandler;
            RebuildMenuItems();
        }

        /// <summary>
        /// Moves the path to the top of the list (paths compared ignoring case) and drops the
        /// oldest entries past the maximum.
        /// </summary>
        public static void AddEntry(string fileName)
        {
            StringCollection entries = Entries;
            for (int index = entries.Count - 1; index >= 0; index--)
            {
                if (string.Compare(entries[index], fileName, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    entries.RemoveAt(index);
                }
            }
            entries.Insert(0, fileName);
            while (entries.Count > MAX_ENTRIES)
            {
                entries.RemoveAt(entries.Count - 1);
            }
            Properties.Settings.Default.MruList = entries;
            RebuildMenuItems();
        }

        private static StringCollection Entries
        {
            get
            {
                if (Properties.Settings.Default.MruList == null)
                {
                    Properties.Settings.Default.MruList = new StringCollection();
                }
                return Properties.Settings.Default.MruList;
            }
        }

        private static void RebuildMenuItems()
        {
            if (_menuItem != null)
            {
                _menuItem.DropDownItems.Clear();
                int number = 1;
                foreach (string fileName in Entries)
                {
                    ToolStripMenuItem item = new ToolStripMenuItem(string.Format("&{0} {1}", number++, fileName));
                    item.Name = fileName;
                    item.Click += _clickHandler;
                    _menuItem.DropDownItems.Add(item);
                }
                // An empty list leaves the menu greyed out.
                _menuItem.Enabled = _menuItem.DropDownItems.Count > 0;
            }
        }
    }
}
