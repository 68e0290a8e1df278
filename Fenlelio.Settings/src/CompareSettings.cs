/*
 * Pairs up the settings of two files, A and B, and keeps the outcome for callers to read after
 * Compare returns. Compare walks A in order, and FindMatchingSetting scans B for each setting: the
 * first full match wins; otherwise candidates matching at least name and type go to
 * DetermineBestSettingMatch, which chooses by value. A settings left unpaired go to
 * NonMatchesFileA, and B settings absent from the matches go to NonMatchesFileB.
 * ApplyNewSettingValue is a separate static helper.
 */
using Fenlelio.Logger;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Fenlelio.Settings
{
	public  class CompareSettings
	{
		/// <summary>
		/// Null until Compare has run, then the log text captured at the end of that call.
		/// </summary>
		public string[] Log
		{
			get { return _log; }
		}

		public List<CSettingBase> NonMatchesFileA
		{
			get {	return _nonMatchesFileA; }
		}

		public List<CSettingBase> NonMatchesFileB
		{
			get { return _nonMatchesFileB; }
		}

		public List<SettingMatch> Matches
		{
			get { return _matches; }
		}

		/// <summary>
		/// Compare fills these lists and never clears them, so calling Compare again on the same
		/// instance appends to the earlier results.
		/// </summary>
		private List<CSettingBase> _nonMatchesFileA = new List<CSettingBase>();
		private List<CSettingBase> _nonMatchesFileB = new List<CSettingBase>();
		private List<SettingMatch> _matches = new List<SettingMatch>();

		public CompareSettings( CSettingsFile settingsFileA, CSettingsFile settingsFileB )
		{
			_fileA = settingsFileA;
			_fileB = settingsFileB;
		}

		/// <summary>
		/// Pairs a candidate from B with the flags IsMatch returned for it, so the chosen match can
		/// report them and the ParentMenu bit can be checked.
		/// </summary>
		private struct MatchingSettings
		{
			private SettingMatchType _matchResult;
			private CSettingBase _setting;

			public SettingMatchType MatchResult
			{
				get { return _matchResult; }
			}
		
			public CSettingBase Setting
			{
				get { return _setting; }
			}

			public MatchingSettings( SettingMatchType matchType, CSettingBase setting)
			{
				_matchResult = matchType;
				_setting = setting;
			}
		}

		public bool Compare()
		{
			bool settingsAreEquivelent = false;

			Logger.Logger log = new Logger.Logger();
			log.EnableColouredOutput = true;

			log.AddEntry(eLogSeverity.Normal, "======================================================");
			log.AddEntry(eLogSeverity.Normal, "Comparing settings in File A to File B");
			log.AddEntry(eLogSeverity.Normal, "======================================================");

			foreach( CSettingBase sourceSetting in _fileA.SettingsList )
			{
				log.AddEntry(eLogSeverity.Normal, "Searching for setting: {0}", sourceSetting.Name );

				CSettingBase matchingSetting = null;
				// matchType is a flag set; None means neither a full match nor an accepted partial
				// candidate was found in B.
				SettingMatchType matchType = FindMatchingSetting(log, sourceSetting, _fileB.SettingsList, out matchingSetting);

				if ( matchType == (SettingMatchType.None) )
				{
					log.AddEntry(eLogSeverity.Warning, "Setting {0} in A not found in B.", sourceSetting.Name );
					_nonMatchesFileA.Add(sourceSetting);
				}
				else if( matchingSetting != null )
				{
					log.AddEntry(eLogSeverity.Normal, "MATCH FOUND: {0}", sourceSetting.Name );
					_matches.Add( new SettingMatch( sourceSetting, matchingSetting, matchType));
				}
				else
				{
					log.AddEntry(eLogSeverity.Error, "PARTIAL MATCH: {0}:", sourceSetting.Name );

					if( (matchType & SettingMatchType.Type) != 0 )
						log.AddEntry(eLogSeverity.Normal, "\tType: {0}", sourceSetting.SettingType);

					if ((matchType & SettingMatchType.Name) != 0)
						log.AddEntry(eLogSeverity.Normal, "\tName: {0}", sourceSetting.Name);

					if ((matchType & SettingMatchType.DataLength) != 0)
						log.AddEntry(eLogSeverity.Normal, "\tDataLength: {0}", sourceSetting.DataLength);

					if ((matchType & SettingMatchType.DisplayRule) != 0)
						log.AddEntry(eLogSeverity.Normal, "\tDisplayRule: {0}", sourceSetting.DisplayRule);

					if ((matchType & SettingMatchType.Title) != 0)
						log.AddEntry(eLogSeverity.Normal, "\tTitle: {0}", sourceSetting.Title);
				}

				log.AddEntry(eLogSeverity.Normal, "======================================================");
			}

			log.AddEntry(eLogSeverity.Normal, "------------------------------------------------------");
			log.AddEntry(eLogSeverity.Normal, "Settings in File A but not File B: {0}", _nonMatchesFileA.Count );
			log.AddEntry(eLogSeverity.Normal, "======================================================");
			log.AddEntry(eLogSeverity.Normal, "");

			log.AddEntry(eLogSeverity.Normal, "======================================================");
			log.AddEntry(eLogSeverity.Normal, "Comparing settings in File B to File A");
			log.AddEntry(eLogSeverity.Normal, "======================================================");

			// A B setting counts as matched only if it is the FileBSetting of an entry already in
			// _matches, so this pass must run after the A pass.
			foreach (CSettingBase sourceSetting in _fileB.SettingsList)
			{
				bool found = false;
				foreach (var match in _matches)
				{
					if (match.FileBSetting == sourceSetting)
					{
						//	item is in the matches list - don't process
						found = true;
						break;
					}
				}

				//	item is not in the matches list
				if (!found)
				{
					log.AddEntry(eLogSeverity.Warning, "Setting {0} in B not found in A.", sourceSetting.Name);
					_nonMatchesFileB.Add(sourceSetting);
				}
			}

			log.AddEntry(eLogSeverity.Normal, "------------------------------------------------------");
			log.AddEntry(eLogSeverity.Normal, "Settings in File B but not File A: {0}", _nonMatchesFileB.Count);
			log.AddEntry(eLogSeverity.Normal, "======================================================");

			log.AddEntry(eLogSeverity.Normal, "\r\n");

			log.AddEntry(eLogSeverity.Normal, "======================================================");
			log.AddEntry(eLogSeverity.Normal, "Number of matches: {0}", _matches.Count );
			log.AddEntry(eLogSeverity.Normal, "======================================================");

			// The logger lives only for this call, so its output is copied into _log before
			// returning.
			_log = log.GetLogOutput();
			return settingsAreEquivelent;
		}

		private SettingMatchType FindMatchingSetting(Fenlelio.Logger.Logger log, CSettingBase sourceSetting, CSettingsList listToSearch, out CSettingBase matchingSetting)
		{
			matchingSetting = null; 
			SettingMatchType matchResult = SettingMatchType.None;

			List<MatchingSettings> possibleMatches = new List<MatchingSettings>();

			// B is scanned in list order, and a full match ends the scan at once, so later
			// candidates are never examined.
			foreach( CSettingBase destSetting in listToSearch)
			{
                // compare setting from A to one in B
				SettingMatchType result = sourceSetting.IsMatch(destSetting);

				if (result == SettingMatchType.All)
				{
					matchingSetting = destSetting;
					matchResult = SettingMatchType.All;
					break;
				}

				//	Partial match - should be minimum name and type
				if ((result & SettingMatchType.Name) != 0 && (result & SettingMatchType.Type) != 0)
				{
					possibleMatches.Add(new MatchingSettings(result, destSetting));
				}
			}

			// Partial candidates are weighed only when no full match was found. If none is
			// accepted, the result stays None and matchingSetting stays null.
			if (matchingSetting == null && possibleMatches.Count > 0)
			{
				matchingSetting = DetermineBestSettingMatch(sourceSetting, possibleMatches, out matchResult );

				if (matchingSetting == null)
				{
					log.AddEntry(eLogSeverity.Warning, "Setting: {0}. No possible match matches!", sourceSetting.Name);
				}
			}

			return matchResult;
		}

		private CSettingBase DetermineBestSettingMatch( CSettingBase sourceSetting, List<MatchingSettings> possibleMatches, out SettingMatchType settingMatchType)
		{
			CSettingBase matchingSetting = null;
			settingMatchType = SettingMatchType.None;

			// Only the value at index 0 is compared, read once and reused for every candidate.
			string sourceVal = sourceSetting.GetValueString( 0);

			//	match it up with one of the posiible settings
			foreach (MatchingSettings item in possibleMatches)
			{
				//	Test the possible matches, sourceVal = value of source setting
				string possibleVal = item.Setting.GetValueString(0);

				System.Console.WriteLine("Comparing " + sourceVal + " to " + possibleVal);

				// Each accepted candidate overwrites the previous choice. With accepted c1 then c2
				// and no ParentMenu flags, c2 is returned; a ParentMenu flag stops the loop at
				// that candidate.
				if( sourceVal == possibleVal )
				{
					settingMatchType = item.MatchResult;
					matchingSetting = item.Setting;

					if ((item.MatchResult & SettingMatchType.ParentMenu) != 0)
						break;
				}
				//	The values aren't the same try and apply the source value to this setting.
				//	NOTE:  This is used to fix settings with limits that have changed between versions
				else if (item.Setting.TrySetValue(sourceVal))
				{
					// TrySetValue is tried only when the value strings differ, and its success
					// counts as acceptance just like an equal value.
					settingMatchType = item.MatchResult;
					matchingSetting = item.Setting;

					//	If match is because of the parent then stop looking
					if ((item.MatchResult & SettingMatchType.ParentMenu) != 0)
						break;
				}
			}

			return matchingSetting;
		}
		
		private CSettingsFile _fileA = null;
		private CSettingsFile _fileB = null;
		private string[] _log;
		/// <summary>
		/// Apply a setting value to a setting only if the types match.
		/// </summary>
		internal static bool ApplyNewSettingValue(System.Text.StringBuilder logText, int groupNum, CSettingBase setting, CSettingBase settingValueToCopy )
		{
			// Starts true and is cleared by a class mismatch, a false SetValue result or an
			// exception, so true means the value was applied.
			bool applyOk = true;

			try
			{
				if (setting.GetType() != settingValueToCopy.GetType())
				{
					logText.AppendLine(String.Format("{0} - Group {1} - Setting type has changed from {2} to {3}. Can't apply new setting.",
						setting.Name, groupNum, settingValueToCopy.SettingType, setting.SettingType));

					applyOk = false;
				}
				else
				{
					logText.AppendLine(String.Format("{0} - Group {1} - Type: {2}, Applying setting value: {3}", setting.Name, groupNum, setting.SettingType, settingValueToCopy.GetSettingDisplayValue(groupNum)));

					// The display value is logged before SetValue runs, so the line appears even
					// if SetValue then returns false or throws.
					applyOk &= setting.SetValue(settingValueToCopy, groupNum);
				}
			}
			catch (Exception e)
			{
				// An exception here is written to both the console and logText and becomes a false
				// result rather than propagating.
				System.Console.WriteLine(e.Message);
				logText.AppendLine("Exception: " + e.Message);
				applyOk = false;
			}
			return (applyOk);
		}
	}
}
