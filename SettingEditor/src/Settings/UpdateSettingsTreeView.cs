/*
 * Turns the flat settings list into a tree under a root item titled by GetMLFB. Entries with a
 * nonzero MenuLevel become menu nodes nested by level. Level-0 entries go into the Tag collection
 * of the latest node at the current depth, unless they are hidden. The recursion shares one
 * running list index and returns it, so the caller resumes where the child stopped.
 */
using Fenlelio.Settings;
using System.Collections.ObjectModel;
using System.Windows.Controls;

namespace Settings
{
    static class UpdateSettingsTreeView
    {
        public static void PopulateTreeView(CSettingsFile settings, ItemCollection items)
        {
            TreeViewItem tviRoot = new TreeViewItem();
            tviRoot.Header = settings.GetMLFB();
            items.Add(tviRoot);
            RecursivePopulateTreeView(settings, tviRoot.Items, 0, 1);
        }
        static int RecursivePopulateTreeView(CSettingsFile settings, ItemCollection items, int ListIndex, int MenuLevel)
        {
            TreeViewItem tviRoot = null;
            while (ListIndex < settings.SettingsList.Count)
            {
                if (settings.SettingsList[ListIndex].MenuLevel == 0)
                {
                    if (!settings.SettingsList[ListIndex].IsHidden)
                        ((ObservableCollection<CSettingBase>)tviRoot.Tag).Add(settings.SettingsList[ListIndex]);
                    ListIndex++;
                    continue;
                }
                else if (MenuLevel < settings.SettingsList[ListIndex].MenuLevel)
                {
                    ListIndex = RecursivePopulateTreeView(settings, tviRoot.Items, ListIndex, settings.SettingsList[ListIndex].MenuLevel);
                    continue;
                }
                else if (MenuLevel > settings.SettingsList[ListIndex].MenuLevel)
                    return ListIndex;
                tviRoot = new TreeViewItem();
                tviRoot.Header = settings.SettingsList[ListIndex].Title;
                tviRoot.Tag = new ObservableCollection<CSettingBase>();
                items.Add(tviRoot);
                ListIndex++;
            }
            return ListIndex;
        }
    }
}
