using System;
using System.Linq;

using Fenlelio.Settings.SettingTypes;

namespace Fenlelio.Settings
{
    /// <summary>
    /// Checks whether two settings files hold the same values. Settings are matched by menu name
    /// plus setting name, not by position.
    /// </summary>
    public class QuickValueComparison
    {
        /// <summary>
        /// Read only Stream of Settings Sent from the Relay.
        /// </summary>
        private CSettingsFile m_FileA;

        /// <summary>
        /// Read only Stream of Settings Sent from the Relay.
        /// </summary>
        private CSettingsFile m_FileB;

        /// <summary>
        /// Constructor to initialise the values.
        /// </summary>
        /// <param name="settingsFileA">The file with setting values to compare.</param>
        /// <param name="settingsFileB">The file with setting values to compare.</param>
        public QuickValueComparison(CSettingsFile settingsFileA, CSettingsFile settingsFileB)
        {
            this.m_FileA = settingsFileA;
            this.m_FileB = settingsFileB;
        }



        /// <summary>
        /// Determines whether all Settings have matching values.
        /// </summary>
        /// <param name="ignoreLanguageSetting">Whether the Language Setting indexes are ignored.</param>
        /// <returns>True if all Settings Match; false otherwise</returns>
        public bool DoAllSettingValuesMatch(bool ignoreLanguageSetting)
        {
            // The cheap count checks run first, and values are compared only if they pass.
            bool matched = true;

            // Check number of settings.
            if (!NumberOfSettingsMatch(ignoreLanguageSetting))
            {
                matched = false;
            }
            // Check number of groups.
            else if (m_FileA.NumGroups != m_FileB.NumGroups)
            {
                matched = false;
            }
            // Compare setting values.
            else
            {
                matched = DoCompareSettingValues(ignoreLanguageSetting);
            }

            return matched;
        }



        // METHODS - PRIVATE 
        /// <summary>
        /// Determines whether both files have the same number of settings.
        /// </summary>
        /// <returns>True if the settings list counts match.</returns>
        private bool NumberOfSettingsMatch(bool ignoreLanguageSetting)
        {
            bool matched = true;

            if (ignoreLanguageSetting)
            {
                // One setting of difference is tolerated, to allow for a language setting that
                // only one file has. For example, 120 against 121 passes but 120 against 122
                // fails. Which setting is missing is checked later.
                if (Math.Abs(m_FileA.SettingsList.Count - m_FileB.SettingsList.Count) > 1) { matched = false; }
            }
            else
            {
                if (m_FileA.SettingsList.Count != m_FileB.SettingsList.Count) { matched = false; }
            }
            return matched;
        }

        /// <summary>
        /// Comparesthe setting values.
        /// </summary>
        /// <returns>True if the setting values matched; false otherwise.</returns>
        private bool DoCompareSettingValues(bool ignoreLanguageSetting)
        {
            bool matched = true;
            string settingsMenuName = string.Empty;

            // Check Setting Values
            foreach (CSettingBase settingA in this.m_FileA.SettingsList)
            {
                CSettingBase settingB = null;

                // Menu tracking mirrors CSettingsList.GetSetting, so that the lookup in B uses the
                // same menu scope.
                if (settingA is CSettingMenu) { settingsMenuName = settingA.Name; }

                // Find a corresponding Settings A setting in the Settings B
                if (m_FileB.SettingsList.GetSetting(settingsMenuName, settingA.Name, out settingB))
                {
                    // One is a group, the other not, they cannot match... wierd - this should never happen! lololololol
                    if (settingA.IsGroup != settingB.IsGroup)
                    {
                        matched = false;
                        break;
                    }

                    // If both setting is a group, check each group
                    if (settingA.IsGroup)
                    {
                        // Groups are counted from A. The earlier NumGroups check keeps this count
                        // consistent with B.
                        for (int groupIndex = 0; groupIndex < settingA.NumberOfGroups; groupIndex++)
                        {
                            if (!ValuesMatch(settingA, settingB, groupIndex))
                            {
                                matched = false;
                                break;
                            }
                        }
                    }
                    // If both setting isn't a group, check the values at index 0.
                    else if (!ValuesMatch(settingA, settingB, 0))
                    {
                        matched = false;
                        break;
                    }
                }
                // Unable to find a corresponding settings B setting.
                else
                {
                    // When this is set, a setting from A that is absent from B is skipped only if
                    // it is a language setting. Any other unmatched setting fails the comparison.
                    if (ignoreLanguageSetting)
                    {
                        if (!IsLanguageSetting(settingA))
                        {
                            matched = false;
                            break;
                        }
                    }
                    else
                    {
                        matched = false;
                        break;
                    }
                }
            }

            // A setting in B with no counterpart in A is tolerated only if it is a language setting.
            if (matched && ignoreLanguageSetting)
            {
                settingsMenuName = string.Empty;
                foreach (CSettingBase settingB in this.m_FileB.SettingsList)
                {
                    CSettingBase settingA = null;
                    if (settingB is CSettingMenu) { settingsMenuName = settingB.Name; }
                    if (!m_FileA.SettingsList.GetSetting(settingsMenuName, settingB.Name, out settingA) && !IsLanguageSetting(settingB))
                    {
                        matched = false;
                        break;
                    }
                }
            }
            return matched;
        }

        /// <summary>
        /// Compares the values between two defined settings,
        /// </summary>
        /// <param name="settingA">Setting A to compare.</param>
        /// <param name="settingB">Setting B to compare.</param>
        /// <param name="groupNumber">Group Number to compare.</param>
        /// <returns>Setting values match.</returns>
        private bool ValuesMatch(CSettingBase settingA, CSettingBase settingB, int groupNumber)
        {
            // Get setting values.
            string valueA = settingA.GetValueString(groupNumber);
            string valueB = settingB.GetValueString(groupNumber);

            // Compares the value strings as displayed, case-sensitively and using the current
            // culture.
            return String.Compare(valueA, valueB) == 0;
        }

        /// <summary>
        /// Determines whether a setting is a language setting
        /// </summary>
        /// <param name="setting">Setting to determine</param>
        /// <returns>True is the setting is a language setting</returns>
        private bool IsLanguageSetting(CSettingBase setting)
        {
            bool languageSetting = false;

            // Treated as a language setting if it is a non-group list with no units and is either
            // named "Language Setting" or offers "English" as an option.
            if ((setting is CSettingList) && (setting.IsGroup == false))
            {
                if (string.IsNullOrEmpty(setting.GetUnits(0)))
                {
                    if (setting.Name == "Language Setting")
                    {
                        languageSetting = true;
                    }
                    else if (((CSettingList)setting).options.Contains("English"))
                    {
                        languageSetting = true;
                    }
                }
            }
            return languageSetting;
        }
    }
}
