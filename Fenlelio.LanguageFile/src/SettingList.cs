/*
 * Parses fixed-width setting lines into Setting values, reading each field from its column range.
 * It skips headers, dividers, comments, short lines and lines whose type column is not a number.
 * Numeric types outside SettingTypes become UNKNOWN. Each Setting can list the quoted strings
 * inside its display rule for the types whose rule holds choices.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace Fenlelio.LanguageFile
{
	public class SettingList
	{
		/// <summary>
		/// Zero-based column offsets and widths: parent at 5 for 26 characters, identifier at 31
		/// for 26, type at 58 for 2, hidden flag at 62, text at 65 for 33, and display rule from
		/// 121 to the end of the line.
		/// </summary>
		private const int SETTINGS_MENU_ID_START = 5;
		private const int SETTINGS_MENU_ID_LENGTH = 26;
		private const int SETTINGS_ID_START = 31;
		private const int SETTINGS_ID_LENGTH = 26;
		private const int SETTINGS_TYPE_START = 58;
		private const int SETTINGS_TYPE_LENGTH = 2;
		private const int SETTING_HIDDEN = 62;
		private const int SETTINGS_SETTING_TEXT_START = 65;
		private const int SETTINGS_SETTING_TEXT_LENGTH = 33;
		private const int SETTINGS_DISP_RULE_START = 121;

		private List<Setting> m_Settings = new List<Setting>();

		public List<Setting> Settings { get { return m_Settings; } }

		public struct Setting
		{
			public SettingTypes Type;
			public string SettingText;
			public string Identifier;
			public string Parent;
			public string DisplayRule;
			public bool SettingIsHidden;
			public bool SettingProcessed;

			public string[] DisplayRuleStrings
			{
				get
				{
					return ExtractStringsInDisplayRule(DisplayRule);
				}
			}

            private string[] ExtractStringsInDisplayRule(string displayRule)
            {
                List<string> strings = new List<string>();
                // Only option, action and the two bit-field types yield strings; every other type
                // gives an empty array.
                if (Type == SettingTypes.OPTION || Type == SettingTypes.ACTION || Type == SettingTypes.BITFIELD || Type == SettingTypes.BIG_BITFIELD)
                {
                    // Finds each {"..."} token, and the second regex then cuts off its braces and
                    // quotes, so a rule {"Off"},{"On"} yields Off and On.
                    Regex regExString = new Regex(@"{""[^""\r\n]*""}");
                    MatchCollection matchCollection = regExString.Matches(displayRule);

                    foreach (Match matchItem in matchCollection)
                    {
                        Regex regExStringWithoutQuotes = new Regex("[^{\"][^\"}\r\n]*");
                        Match stringInDisplayRule = regExStringWithoutQuotes.Match(matchItem.Value);
                        strings.Add(stringInDisplayRule.Value);
                    }
                }

                return strings.ToArray();
            }
		}

		public SettingList(string[] settingLines)
		{
			foreach (string settingLine in settingLines)
			{
				//Minimum line length of setting = 121
				//to allow for extraction of Display Rule.
				if (settingLine.Length > SETTINGS_DISP_RULE_START)
				{
					//Ignore headers, comment lines and dividers
					if (!settingLine.StartsWith("is", StringComparison.CurrentCultureIgnoreCase)
						 && !settingLine.StartsWith("#", StringComparison.CurrentCultureIgnoreCase)
						 && !settingLine.StartsWith("==", StringComparison.CurrentCultureIgnoreCase))
					{
						// Each field is trimmed to drop column padding; the length check above
						// keeps every range inside the line.
						string parent = settingLine.Substring(SETTINGS_MENU_ID_START, SETTINGS_MENU_ID_LENGTH).Trim();
						string id = settingLine.Substring(SETTINGS_ID_START, SETTINGS_ID_LENGTH).Trim();
						string sType = settingLine.Substring(SETTINGS_TYPE_START, SETTINGS_TYPE_LENGTH).Trim();
						bool bHidden = settingLine.Substring(SETTING_HIDDEN,1) == "H";
						string displayText = settingLine.Substring(SETTINGS_SETTING_TEXT_START, SETTINGS_SETTING_TEXT_LENGTH).Trim();
						string displayRule = settingLine.Substring(SETTINGS_DISP_RULE_START).Trim();

						int settingType = -1;
						// A type column that is not an integer, such as a blank one, drops the
						// line.
						if (int.TryParse(sType, out settingType))
						{
							Setting newSetting = new Setting();
							newSetting.Type = GetSettingType(settingType);
							newSetting.Identifier = id;
							newSetting.Parent = parent;
							newSetting.SettingText = displayText;
							newSetting.DisplayRule = displayRule;
							newSetting.SettingIsHidden = bHidden;
							m_Settings.Add(newSetting);
						}
					}
				}
			}
		}


		private SettingTypes GetSettingType(int settingType)
		{
			SettingTypes type;

			// Enum.IsDefined checks the number against the declared SettingTypes values.
			if (Enum.IsDefined(typeof(SettingTypes), settingType))
			{
				type = (SettingTypes)settingType;
			}
			else
			{
				type = SettingTypes.UNKNOWN;
			}

			return type;
		}
	}
}
