/*
 * Reads and writes a sectioned project file with a header holding the last-modified stamp and
 * mapping name, revision-history lines, quoted translation pairs, and raw setting and meter lines.
 * Load walks the file once, tracking the current section with DetermineSection, then strips marker
 * and comment lines and builds the translation dictionary. Translations are held twice.
 * LoadedStringTranslations has every loaded pair with tabs escaped as \t, and Properties has only
 * the translated pairs, with real tabs. Save writes the sections back in the order Load expects
 * and merges the loaded keys with the current translations.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace Fenlelio.LanguageFile
{
	public class RlpFile
	{
		private const string HEADER_LAST_MODIFIED = ";File Last Modified: ";
		private const string HEADER_MAPPING_FILE = ";LanguageMappingFile: ";
        private const string HEADER_MAPPING_VERSION = ";LanguageMappingVersion: ";
        /// <summary>
        /// A line starting with a semicolon and a space before the first section marker is revision
        /// history; inside a section it is a comment. Header lines such as ;LanguageMappingFile: have
        /// no space after the semicolon, so they stay in the last-modified section.
        /// </summary>
        private const string SECTION_REVISION_HISTORY = "; ";
		private const string SECTION_TRANSLATION_STRINGS = "<STRINGS>";
		private const string SECTION_SETTINGS = "<SETTINGS>";
		private const string SECTION_METERS = "<METERS>";

		private string[] m_Settings;
		private string[] m_Meters;
		private Dictionary<string, string> m_LoadedStringTranslations;
		private LanguageFileProperties m_Properties;
		private LanguageMapping m_LanguageMapping;

		public string[] SettingLines { get { return m_Settings; } }
		public string[] MeterLines { get { return m_Meters; } }

		public LanguageFileProperties Properties { get { return m_Properties; } set { m_Properties = value; } }

		public Dictionary<string, string> LoadedStringTranslations { get { return m_LoadedStringTranslations; } }

		public RlpFile(string filename, string revisionHistory, DateTime lastModified, Dictionary<string, string> translations, string[] settingLines, string[] meterLines, LanguageMapping mapping)
		{
			// Properties gets only pairs with a non-empty value, with \t turned back into real
			// tabs, while LoadedStringTranslations keeps every pair, empty values included, in
			// escaped form; WriteTranslations relies on both.
			Dictionary<string, string> entriesWithTranslationsOnly = GetEntriesWithTranslationsOnly(translations);
			m_Settings = settingLines;
			m_Meters = meterLines;
			m_Properties = new LanguageFileProperties(revisionHistory, lastModified, entriesWithTranslationsOnly, lastModified, filename);
			m_LoadedStringTranslations = translations;
			m_LanguageMapping = mapping;
		}

		#region Load
		public static RlpFile Load(string rlpFileName, LanguageMapping mapping)
		{
            RlpFile rlpFile = null;

			using (StreamReader sr = new StreamReader(rlpFileName))
			{
				List<string> revisionHistoryList = new List<string>();
				List<string> settingsList = new List<string>();
				List<string> meterList = new List<string>();
				List<string> translationList = new List<string>();

				// Stays MinValue when no date line parses, which leaves the header timestamp empty
				// on save.
				DateTime lastModified = DateTime.MinValue;

				RlpSection section = RlpSection.LastModified;
				string line = sr.ReadLine();

				while (line != null)
				{
					// Empty lines are skipped without changing the section.
					if (line.Length >= 1)
					{
						// A marker line falls into the section it opens and is taken out of that
						// list after the loop.
						section = DetermineSection(section, line);

						switch (section)
						{
							case RlpSection.LastModified:
								ParseDate(line, ref lastModified);
								break;
							case RlpSection.RevisionHistory:
								// Cuts the leading semicolon and space.
								revisionHistoryList.Add(line.Substring(2));
								break;
							case RlpSection.Translations:
								translationList.Add(line);
								break;
							case RlpSection.Settings:
								settingsList.Add(line);
								break;
							case RlpSection.Meters:
								meterList.Add(line);
								break;
						}
					}

					line = sr.ReadLine();
				}
				sr.Close();

				// List.Remove drops only the first occurrence of each marker line.
				translationList.Remove(SECTION_TRANSLATION_STRINGS);
				settingsList.Remove(SECTION_SETTINGS);
				meterList.Remove(SECTION_METERS);

				// Comment lines are dropped from every section; revision history has already lost
				// its two-character prefix, so only entries whose text itself begins with a
				// semicolon go.
				revisionHistoryList.RemoveAll(IsCommentLine);
				settingsList.RemoveAll(IsCommentLine);
				meterList.RemoveAll(IsCommentLine);
				translationList.RemoveAll(IsCommentLine);

				string revisionHistory = BuildRevisionHistory(revisionHistoryList);
				Dictionary<string, string> translations = BuildListOfTranslations(translationList);
				string[] settings = settingsList.ToArray();
				string[] meters = meterList.ToArray();

                rlpFile = new RlpFile(rlpFileName, revisionHistory, lastModified, translations, settings, meters, mapping);
			}
            return rlpFile;
		}

        /// <summary>
        /// Scans only the leading run of lines that start with a semicolon and stops at the first
        /// other line, an empty one included. It returns the mapping name from the header, or null
        /// when the file is absent, lacks that header or fails to read; a read error is only
        /// printed to the console.
        /// </summary>
        public static string GetMappingFileUsedByProject(string rlpFile)
        {
            string mappingFile = null;
            string mapping = string.Empty;
            if (!string.IsNullOrEmpty(rlpFile) && File.Exists(rlpFile))
            {
                try
                {
                    using (TextReader reader = new StreamReader(File.OpenRead(rlpFile), Encoding.UTF8))
                    {
                        string line = reader.ReadLine();
                        while (line != null)
                        {
                            if (line.StartsWith(HEADER_MAPPING_FILE))
                            {
                                mapping = GetHeaderValue(line);
                            }
                            else if (line.StartsWith(HEADER_MAPPING_VERSION))
                            {
                                GetHeaderValue(line);
                            }
                            else if (!line.StartsWith(";"))
                                break;

                            line = reader.ReadLine();
                        }
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.Message);
                }
            }

            if (!string.IsNullOrEmpty(mapping))
                mappingFile = mapping;

            return mappingFile;
        }
		#endregion

		#region Save
		public bool Save()
		{
            bool result = false;
			// The parent folder is created first because StreamWriter does not create directories.
			string directory = Path.GetDirectoryName(Properties.ProjectFileName);
			if (!string.IsNullOrEmpty(directory) && !Directory.Exists(directory))
				Directory.CreateDirectory(directory);

			// Sections are written as header, revision history, strings, settings, meters, so Load
			// meets each marker after the content that precedes it; exceptions from writing reach
			// the caller.
			using (StreamWriter sw = new StreamWriter(Properties.ProjectFileName))
			{
				WriteHeader(sw, Properties.LastModified);
				WriteRevisionHistory(sw, Properties.RevisionHistory);
				WriteTranslations(sw, Properties.Translations);
				WriteSettings(sw, SettingLines);
				WriteMeters(sw, MeterLines);
				sw.Close();
                result = true;
			}

            return result;
		}

		#region Write
		private void WriteHeader(StreamWriter sw, DateTime lastModified)
		{
			string timeStamp = GetTimeStampString(lastModified);

			sw.WriteLine(";-----------------------------------------------------");
			sw.WriteLine(HEADER_LAST_MODIFIED + timeStamp);
			// Mapping lines appear only when a mapping is held; a file loaded without one is saved
			// without them.
			if (m_LanguageMapping != null)
			{
				sw.WriteLine(HEADER_MAPPING_FILE + m_LanguageMapping.MappingFileName);
				sw.WriteLine(HEADER_MAPPING_VERSION + m_LanguageMapping.Version);
			}
            sw.WriteLine(";-----------------------------------------------------");
			sw.WriteLine(";");
			sw.WriteLine(";");
		}

		private void WriteRevisionHistory(StreamWriter sw, string revisionHistory)
		{
			// Splits on line feeds and trims carriage returns, so history joined with CRLF by
			// BuildRevisionHistory round-trips; the "; " prefix lets Load recognise these lines as
			// revision history right after the header.
			string[] historyLines = revisionHistory.Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);

			if (historyLines.Length > 0)
			{
				foreach (string historyLine in historyLines)
					sw.Write(SECTION_REVISION_HISTORY + historyLine.TrimEnd(new char[] { '\r', '\n' }) + "\r\n");
			}
			sw.WriteLine();
		}

		private void WriteTranslations(StreamWriter sw, Dictionary<string, string> translatedStrings)
		{
			sw.WriteLine(SECTION_TRANSLATION_STRINGS);
			sw.WriteLine();
			sw.WriteLine();

			// Every loaded key is written, with an empty value where there is no translation, so
			// untranslated strings survive a save. Translations whose keys were never loaded
			// (setting and meter texts, imported ones) follow.
			foreach (KeyValuePair<string, string> loadedString in m_LoadedStringTranslations)
			{
				// Loaded keys hold tabs as the two characters \t; the real-tab form is used both
				// to look up the current translation and in the written line.
				string replaceString = loadedString.Key.Replace("\\t", "\t");
				string translatedString = string.Empty;
				if (translatedStrings.ContainsKey(replaceString))
				{
					translatedString = translatedStrings[replaceString];
				}
				string line = string.Format(@"""{0}""=""{1}""", replaceString, translatedString);
				sw.WriteLine(line);
			}

			foreach (KeyValuePair<string, string> translation in translatedStrings)
			{
				// Keys with real tabs are escaped before the check so they compare equal to the
				// escaped loaded keys.
				if (!m_LoadedStringTranslations.ContainsKey(ReplaceTabCharactersWithBackslashT(translation.Key)))
				{
					sw.WriteLine(string.Format(@"""{0}""=""{1}""", translation.Key, translation.Value));
				}
			}

			sw.WriteLine();
			sw.WriteLine();
		}

		private void WriteSettings(StreamWriter sw, string[] settings)
		{
			sw.WriteLine(SECTION_SETTINGS);
			sw.WriteLine();
			sw.WriteLine();

			foreach (string settingLine in settings)
				sw.WriteLine(settingLine);

			sw.WriteLine();
			sw.WriteLine();
		}

		private void WriteMeters(StreamWriter sw, string[] meters)
		{
			sw.WriteLine(SECTION_METERS);
			sw.WriteLine();
			sw.WriteLine();

			foreach (string meterLine in meters)
				sw.WriteLine(meterLine);
		}

		#endregion
		#endregion

		#region Helpers

		private static RlpSection DetermineSection(RlpSection section, string line)
		{
			// A header line always returns to the header section, and "; " switches to revision
			// history only from there; the three markers switch from anywhere, and any other line
			// keeps the current section.
			if (line.StartsWith(HEADER_LAST_MODIFIED))
				section = RlpSection.LastModified;
			else if (line.StartsWith(SECTION_REVISION_HISTORY) && section == RlpSection.LastModified)
				section = RlpSection.RevisionHistory;
			else if (line.StartsWith(SECTION_TRANSLATION_STRINGS))
				section = RlpSection.Translations;
			else if (line.StartsWith(SECTION_SETTINGS))
				section = RlpSection.Settings;
			else if (line.StartsWith(SECTION_METERS))
				section = RlpSection.Meters;
			return section;
		}

		private static bool ParseDate(string line, ref DateTime date)
		{
			bool result = false;
			//File last modified keyword
			//These lines are not string pairs.
			Match dateResult = Regex.Match(line, @"(\d{1,2}-\d{1,2}-(?:\d{2}){1,2}\s\d{1,2}:\d{1,2}:\d{1,2})");
			if (dateResult.Success)
			{
				result = DateTime.TryParseExact(dateResult.Value, "dd-MM-yy HH:mm:ss", new CultureInfo("en-GB"), DateTimeStyles.None, out date);
			}
			return result;
		}

		private static string GetTimeStampString(DateTime dateTimeToConvert)
		{
			string timeStamp = string.Empty;
			// MinValue is written as an empty timestamp, in which ParseDate finds no date, so it
			// loads back as MinValue.
			if (dateTimeToConvert != DateTime.MinValue)
			{
				timeStamp = dateTimeToConvert.ToString("dd-MM-yy HH:mm:ss", CultureInfo.InvariantCulture);
			}
			return timeStamp;
		}

		private static string BuildRevisionHistory(List<string> revisionHistory)
		{
			string history = string.Empty;

			foreach (string line in revisionHistory)
			{
				history += (line + "\r\n");
			}
			return history;
		}

		private static bool IsCommentLine(string s)
		{
			return s.StartsWith(";");
		}

		private static string ReplaceTabCharactersWithBackslashT(string s)
		{
			return s.Replace("\t", "\\t");
		}

		private static Dictionary<string, string> BuildListOfTranslations(List<string> translationLines)
		{
			Dictionary<string, string> listOfTranslations = new Dictionary<string, string>();
			foreach (string translationLine in translationLines)
			{
				if (!IsCommentLine(translationLine))
				{
					string replacedLine = ReplaceTabCharactersWithBackslashT(translationLine);
					// The greedy key group splits at the last quote-equals-quote sequence, so
					// "Open"="Auf" gives key Open and value Auf; an empty value is allowed and an
					// empty key is not. Dictionary.Add throws ArgumentException on a repeated key.
					Match search = Regex.Match(replacedLine, "\"(.+)\"=\"(.*)\"");
					if (search.Success && search.Groups.Count == 3)
					{
						listOfTranslations.Add(search.Groups[1].Value, search.Groups[2].Value);
					}
				}
			}

			return listOfTranslations;
		}

		private Dictionary<string, string> GetEntriesWithTranslationsOnly(Dictionary<string, string> translations)
		{
			Dictionary<string, string> entriesWithTranslationsOnly = new Dictionary<string, string>();
			foreach (KeyValuePair<string, string> translatedString in translations)
			{
				// Values are unescaped too, and pairs whose value is empty are left out.
				string translation = translatedString.Key.Replace("\\t", "\t");
				string value = translatedString.Value.Replace("\\t", "\t");
				if (!string.IsNullOrEmpty(value))
				{
					entriesWithTranslationsOnly.Add(translation, value);
				}
			}
			return entriesWithTranslationsOnly;
		}

		private enum RlpSection
		{
			LastModified,
			RevisionHistory,
			Translations,
			Settings,
			Meters
		}

        private static string GetHeaderValue(string s)
        {
            string value =  string.Empty;
            // Greedy .+ splits at the last colon followed by a space, so ";LanguageMappingFile:
            // Map.xml" gives Map.xml.
            Match m = Regex.Match(s, ".+: (.+)");
            if (m.Groups.Count == 2)
                value = m.Groups[1].Value.Trim();
            return value;
        }
		#endregion
	}
}
