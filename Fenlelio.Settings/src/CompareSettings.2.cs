/*
 * Compares the settings of two files and sorts them into matched pairs and settings found in only
 * one file. Compare walks file A and uses FindMatchingSetting to pick a counterpart in file B: an
 * exact match first, otherwise a candidate chosen by DetermineBestSettingMatch. It then walks file
 * B and lists every setting not already paired, comparing by reference. The results are held in
 * Matches, NonMatchesFileA, NonMatchesFileB and the text Log. The lists are only ever added to, so
 * calling Compare again appends to the earlier results.
 */
using Fenlelio.Logger;
using Fenlelio.Settings.SettingTypes;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Fenlelio.Settings
{
    public class CompareSettings
    {
        private CSettingsFile _fileA;
        private CSettingsFile _fileB;

        /// <summary>
        /// Null until Compare runs; Compare then sets it from the logger's output.
        /// </summary>
        private string[] _log;
        public string[] Log
        {
            get { return _log; }
        }

        /// <summary>
        /// Settings in A that found no counterpart in B, in file A's order.
        /// </summary>
        private List<CSettingBase> _nonMatchesFileA = new List<CSettingBase>();
        public List<CSettingBase> NonMatchesFileA
        {
            get { return _nonMatchesFileA; }
        }

        private List<CSettingBase> _nonMatchesFileB = new List<CSettingBase>();
        public List<CSettingBase> NonMatchesFileB
        {
            get { return _nonMatchesFileB; }
        }

        /// <summary>
        /// Pairs from the first pass, one for each A setting that found a counterpart, in A's
        /// order.
        /// </summary>
        private List<SettingMatch> _matches = new List<SettingMatch>();
        public List<SettingMatch> Matches
        {
            get { return _matches; }
        }

        /// <summary>
        /// Pairs a candidate from file B with the match flags it scored against the source setting,
        /// so that DetermineBestSettingMatch can weigh it.
        /// </summary>
        private struct MatchingSettings
        {
            private SettingMatchType _matchResult;
            public SettingMatchType MatchResult
            {
                get { return _matchResult; }
            }

            private CSettingBase _setting;
            public CSettingBase Setting
            {
                get { return _setting; }
            }

            public MatchingSettings(SettingMatchType matchType, CSettingBase setting)
            {
                _matchResult = matchType;
                _setting = setting;
            }
        }


        public CompareSettings(CSettingsFile settingsFileA, CSettingsFile settingsFileB)
        {
            _fileA = settingsFileA;
            _fileB = settingsFileB;
        }


        public bool Compare()
        {
            bool bReturn = false;
            // A new logger is created on each call, so Log reflects only the latest run while the
            // result lists keep growing.
            Logger.Logger log = new Logger.Logger();
            log.EnableColouredOutput = true;

            log.AddEntry(eLogSeverity.Info, "======================================================");
            log.AddEntry(eLogSeverity.Info, "Comparing settings in File A to File B");
            log.AddEntry(eLogSeverity.Info, "======================================================");

            foreach (CSettingBase setting in _fileA.SettingsList)
            {
                log.AddEntry(eLogSeverity.Info, "Searching for setting: {0}", setting.Name);

                CSettingBase matchingSetting;
                // matchingSetting stays null unless a full match or a best candidate was found.
                SettingMatchType matchType = FindMatchingSetting(log, setting, _fileB.SettingsList, out matchingSetting);

                // None means that no setting in B scored all flags and that no Name-and-Type
                // candidate passed the value check.
                if (matchType == SettingMatchType.None)
                {
                    log.AddEntry(eLogSeverity.Error, "Setting {0} in A not found in B.", setting.Name);
                    _nonMatchesFileA.Add(setting);
                }
                else
                {
                    if(matchingSetting != null)
                    {
                        log.AddEntry(eLogSeverity.Info, "MATCH FOUND: {0}", setting.Name);
                        _matches.Add(new SettingMatch(setting, matchingSetting, matchType));
                    }
                    else
                    {
                        log.AddEntry(eLogSeverity.Warning, "PARTIAL MATCH: {0}:", setting.Name);

                        // For a result that has a match type but no paired setting, this logs each
                        // flag bit that is set.
                        if ((matchType & SettingMatchType.Type) != 0)
                        {
                            log.AddEntry(eLogSeverity.Info, "\tType: {0}", setting.SettingType);
                        }

                        if ((matchType & SettingMatchType.Name) != 0)
                        {
                            log.AddEntry(eLogSeverity.Info, "\tName: {0}", setting.Name);
                        }

                        if ((matchType & SettingMatchType.DataLength) != 0)
                        {
                            log.AddEntry(eLogSeverity.Info, "\tDataLength: {0}", setting.DataLength);
                        }

                        if ((matchType & SettingMatchType.DisplayRule) != 0)
                        {
                            log.AddEntry(eLogSeverity.Info, "\tDisplayRule: {0}", setting.RawBnf);
                        }

                        if ((matchType & SettingMatchType.Title) != 0)
                        {
                            log.AddEntry(eLogSeverity.Info, "\tTitle: {0}", setting.Title);
                        }
                    }
                }

                log.AddEntry(eLogSeverity.Info, "======================================================");
            }

            log.AddEntry(eLogSeverity.Info, "------------------------------------------------------");
            log.AddEntry(eLogSeverity.Info, "Settings in File A but not File B: {0}", _nonMatchesFileA.Count);
            log.AddEntry(eLogSeverity.Info, "======================================================");
            log.AddEntry(eLogSeverity.Info, "");
            log.AddEntry(eLogSeverity.Info, "======================================================");
            log.AddEntry(eLogSeverity.Info, "Comparing settings in File B to File A");
            log.AddEntry(eLogSeverity.Info, "======================================================");

            foreach (CSettingBase setting in _fileB.SettingsList)
            {
                bool alreadyFound = false;
                // Compares by reference against every pair made in the first pass; any B setting
                // paired with some A setting is skipped.
                foreach (SettingMatch match in _matches)
                {
                    if (match.FileBSetting == setting)
                    {
                        alreadyFound = true;
                        break;
                    }
                }

                if (!alreadyFound)
                {
                    log.AddEntry(eLogSeverity.Error, "Setting {0} in B not found in A.", setting.Name);
                    _nonMatchesFileB.Add(setting);
                }
            }

            log.AddEntry(eLogSeverity.Info, "------------------------------------------------------");
            log.AddEntry(eLogSeverity.Info, "Settings in File B but not File A: {0}", _nonMatchesFileB.Count);
            log.AddEntry(eLogSeverity.Info, "======================================================");
            log.AddEntry(eLogSeverity.Info, "\r\n");

            log.AddEntry(eLogSeverity.Info, "======================================================");
            log.AddEntry(eLogSeverity.Info, "Number of matches: {0}", _matches.Count);
            log.AddEntry(eLogSeverity.Info, "======================================================");

            _log = log.GetLogOutput();

            return bReturn;
        }


        /// <summary>
        /// Returns the first setting in the list whose IsMatch result is All, and stops the scan
        /// there. Otherwise it collects every setting that scores both Name and Type and lets
        /// DetermineBestSettingMatch pick one. When no candidate passes that value check, an error
        /// is logged and None comes back.
        /// </summary>
        private SettingMatchType FindMatchingSetting(Logger.Logger log, CSettingBase sourceSetting, CSettingsList listToSearch, out CSettingBase matchingSetting)
        {
            matchingSetting = null;
            SettingMatchType matchType = SettingMatchType.None;
            List<MatchingSettings> possibleMatches = new List<MatchingSettings>();

            foreach (CSettingBase setting in listToSearch)
            {
                SettingMatchType result = sourceSetting.IsMatch(setting);

                if (result == SettingMatchType.All)
                {
                    matchingSetting = setting;
                    matchType = SettingMatchType.All;
                    break;
                }

                if ((result & SettingMatchType.Name) != 0 && ((result & SettingMatchType.Type) != 0))
                {
                    possibleMatches.Add(new MatchingSettings(result, setting));
                }
            }

            if(matchingSetting == null && possibleMatches.Count > 0)
            {
                matchingSetting = DetermineBestSettingMatch(sourceSetting, possibleMatches, out matchType);
                if (matchingSetting == null)
                {
                    log.AddEntry(eLogSeverity.Error, "Setting: {0}. No possible match matches!", sourceSetting.Name);
                }
            }

            return matchType;
        }


        /// <summary>
        /// Compares only the group 0 values. A candidate qualifies if its value text equals the
        /// source's, or if it accepts the source text through TrySetValue. A later qualifier
        /// replaces an earlier one, but a qualifier carrying the ParentMenu flag ends the search.
        /// The result is therefore the first ParentMenu qualifier, or else the last qualifier, or
        /// null with None when none qualify.
        /// </summary>
        private CSettingBase DetermineBestSettingMatch(CSettingBase sourceSetting, List<MatchingSettings> possibleMatches, out SettingMatchType settingMatchType)
        {
            CSettingBase matchingSetting = null;
            settingMatchType = SettingMatchType.None;

            string sourceValue = sourceSetting.GetValueString(0);
            // check for exact set value
            foreach(MatchingSettings possibleMatch in possibleMatches)
            {
                string possibleMatchValue = possibleMatch.Setting.GetValueString(0);
                // Each comparison is also written to the console, outside the log.
                System.Console.WriteLine("Comparing " + sourceValue + " to " + possibleMatchValue);
                if (sourceValue == possibleMatchValue)
                {
                    settingMatchType = possibleMatch.MatchResult;
                    matchingSetting = possibleMatch.Setting;
                    if((possibleMatch.MatchResult & SettingMatchType.ParentMenu) != 0)
                    {
                        break;
                    }
                }
                else if(possibleMatch.Setting.TrySetValue(sourceValue))
                {
                    // In the setting types shown, TrySetValue only checks whether the text would
                    // be accepted and stores nothing. The bool types accept only Enabled or
                    // Disabled, so a source value of True qualifies for them only through the
                    // equality test.
                    settingMatchType = possibleMatch.MatchResult;
                    matchingSetting = possibleMatch.Setting;
                    if((possibleMatch.MatchResult & SettingMatchType.ParentMenu) != 0)
                    {
                        break;
                    }
                }
            }


            return matchingSetting;
        }


        /// <summary>
        /// Copies one group's value from settingValueToCopy into setting when both are the same
        /// runtime class, writing one line per attempt to logText. A class mismatch, or an
        /// exception during the copy, is logged and gives false; otherwise the result is whatever
        /// SetValue returns.
        /// </summary>
        private static bool ApplyNewSettingValue(StringBuilder logText, int groupNum, CSettingBase setting, CSettingBase settingValueToCopy)
        {
            bool bReturn = true;
            try
            {
                if (setting.GetType() != settingValueToCopy.GetType())
                {
                    // The message reports the copied setting's type as the old type and the
                    // target's type as the new one.
                    logText.AppendLine(string.Format("{0} - Group {1} - Setting type has changed from {2} to {3}. Can't apply new setting.", setting.Name, groupNum, settingValueToCopy.SettingType, setting.SettingType));
                    bReturn = false;
                }
                else
                {
                    logText.AppendLine(string.Format("{0} - Group {1} - Type: {2}, Applying setting value: {3}", setting.Name, groupNum, setting.SettingType, settingValueToCopy.GetSettingDisplayValue(groupNum)));
                    bReturn &= setting.SetValue(settingValueToCopy, groupNum);
                }

            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                logText.AppendLine("Exception: " + ex.Message);
                bReturn = false;
            }
            return bReturn;
        }

    }
}
