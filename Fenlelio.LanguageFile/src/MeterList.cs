/*
 * Parses meter lines from a project file into MeterEntry values, one per row of double-quoted
 * fields, and appends a synthetic "HIDDEN METERS" group entry at the end. A regex splits each row
 * into quoted fields. Six-field rows carry no comms text and seven-field rows do. Rows flagged
 * hidden are re-parented under the synthetic group, so a caller building a tree finds that parent
 * in the same list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace Fenlelio.LanguageFile
{
	public struct MeterEntry
	{
		public string Parent;
		public string Description;
		public string Text;
		public string CommsText;
		public string Units;
		public bool IsHidden;

		/// <summary>
		/// Collects the text fields in the order Parent, Description, Text, CommsText, Units,
		/// skipping null, empty and repeated ones, so a meter whose Text equals its Description
		/// yields that string once; IsHidden is not included.
		/// </summary>
		public string[] AllNonEmptyStrings
		{
			get
			{
				List<string> nonEmptyStrings = new List<string>();
				AddNonEmptyString(nonEmptyStrings, Parent);
				AddNonEmptyString(nonEmptyStrings, Description);
				AddNonEmptyString(nonEmptyStrings, Text);
				AddNonEmptyString(nonEmptyStrings, CommsText);
				AddNonEmptyString(nonEmptyStrings, Units);
				return nonEmptyStrings.ToArray();
			}
		}

		private void AddNonEmptyString(List<string> nonEmptyStrings, string text)
		{
			if (!string.IsNullOrEmpty(text))
			{
				if (!nonEmptyStrings.Contains(text))
					nonEmptyStrings.Add(text);
			}
		}
	}

	public class MeterList
	{
		private List<MeterEntry> m_Meters = new List<MeterEntry>();

		public List<MeterEntry> Meters { get { return m_Meters; } }

        public MeterList(string[] meterLines)
		{
			// Built first but added only after every row, so it is always the last entry, even
			// when no line parses.
			MeterEntry newHiddenParent = new MeterEntry();
			newHiddenParent.IsHidden = false;
			newHiddenParent.Parent = "";
			newHiddenParent.Description = "HIDDEN METERS";
			newHiddenParent.Text = "HIDDEN METERS";
			newHiddenParent.Units = "";

			foreach (string meterLine in meterLines)
			{
				// Ignore header lines, second header line details entry does not contain commsText
				if (!meterLine.Contains("\"Type    \",\"Parent                \",\"Description           \"")
					&& !meterLine.Contains("\"========\",\"======================\","))
				{
					// Matches each double-quoted field that holds no quote or line break; a line
					// whose fields contain quotes gives another count and is passed over by both
					// branches below.
					Regex regExString = new Regex(@"""[^\r\n""]*""");
					MatchCollection matchCollection = regExString.Matches(meterLine);

					if (matchCollection.Count == 6)
					{
						MeterEntry meter = new MeterEntry();
						// Character 1 of the first match is the first character inside its quotes,
						// so a field "H       " marks the meter hidden.
						meter.IsHidden = matchCollection[0].Value.Substring(1, 1) == "H";
						if (meter.IsHidden == true)
						{
							meter.Parent = "HIDDEN METERS";
						}
						else
						{
							// Substring(1, Length - 2) drops the surrounding quotes, so "Volts"
							// becomes Volts.
							meter.Parent = matchCollection[1].Value.Substring(1, matchCollection[1].Value.Length-2);
						}
						meter.Description = matchCollection[2].Value.Substring(1, matchCollection[2].Value.Length - 2);
						meter.Text = matchCollection[3].Value.Substring(1, matchCollection[3].Value.Length - 2);
						meter.Units = matchCollection[4].Value.Substring(1, matchCollection[4].Value.Length - 2);

						m_Meters.Add(meter);

					}
					else if (matchCollection.Count == 7)
					{
						MeterEntry meter = new MeterEntry();
						meter.IsHidden = matchCollection[0].Value.Substring(1, 1) == "H";
						if (meter.IsHidden == true)
						{
							meter.Parent = "HIDDEN METERS";
						}
						else
						{
							meter.Parent = matchCollection[1].Value.Substring(1, matchCollection[1].Value.Length - 2);
						}
						meter.Description = matchCollection[2].Value.Substring(1, matchCollection[2].Value.Length - 2);
						meter.Text = matchCollection[3].Value.Substring(1, matchCollection[3].Value.Length - 2);
						meter.CommsText = matchCollection[4].Value.Substring(1, matchCollection[4].Value.Length - 2);
						meter.Units = matchCollection[5].Value.Substring(1, matchCollection[5].Value.Length - 2);

						m_Meters.Add(meter);
					}
				}
			}

			m_Meters.Add(newHiddenParent);
		}
	}
}
