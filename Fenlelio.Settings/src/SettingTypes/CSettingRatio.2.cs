using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using Logger;
using Fenlelio.Settings.Utility;
using Fenlelio.Settings.SettingTypes;
using Fenlelio.Settings;

namespace Fenlelio.Settings.SettingTypes
{
	/// <summary>
	/// Implements CSetting for a Setting whose value is a a ratio and can be represented as a 
	/// composite two two part number either as xx:yy
	/// (e.g. 1:300) or 'x:yy' (0.1:80 for example)
	/// </summary>
	/// <remarks>
	/// The value is made up of a major and a minor part, each an index
	/// into its own list of valid strings.
	/// </remarks>
	public class CSettingRatio : CSettingBase
	{
		#region Private Members
		/// <summary>
		/// Size in bits of the minor value
		/// </summary>
		private int SizeMinor = 0;
		
		/// <summary>
		/// Size in bits of the major value
		/// </summary>
		private int SizeMajor = 0;

		/// <summary>
		/// List of strings constituting the major part of this ratio 
		/// </summary>
		private List<string> m_Major;
		
		/// <summary>
		/// List of strings constituting the minor part of this ratio 
		/// </summary>
		private List<string> m_Minor;

		/// <summary>
		/// The string to place between the 2 values when displaying value
		/// </summary>
		private string m_Separator;

		/// <summary>
		/// The minor value of this setting
		/// </summary>
		private CValue m_ValueMinor;

		/// <summary>
		/// The original minor value of this setting
		/// </summary>
		private CValue m_OriginalValueMinor;
		#endregion

		#region Properties

		/// <summary>
		/// List of valid strings in the major value of this setting
		/// </summary>
		public List<string> Major
		{
			get
			{
				return m_Major;
			}
		}

		/// <summary>
		/// List of valid strings in the minor value of this setting
		/// </summary>
		public List<string> Minor
		{
			get
			{
				return m_Minor;
			}
		}

		/// <summary>
		/// Setting delimiter to be added when displaying value.
		/// </summary>
		public string Separator
		{
			get
			{
				return m_Separator;
			}
		}

		/// <summary>
		/// Value of minor part of this setting
		/// </summary>
		public CValue ValueMinor
		{
			get
			{
				return m_ValueMinor;
			}
			set
			{
				m_ValueMinor = value;
			}
		}

		/// <summary>
		/// Original value of minor part of this setting
		/// </summary>
		public CValue OriginalValueMinor
		{
			get
			{
				return m_OriginalValueMinor;
			}
			set
			{
				m_OriginalValueMinor = value;
			}
		}

		public bool IsLocked
		{
			get
			{
				return (Value.Locked);
			}
			set
			{
				Value.Locked = value;
				ValueMinor.Locked = value;
			}
		}

		public override string SettingType
		{
			get { return "Ratio";}
		}
		#endregion

		#region Constructor

		/// <summary>
		/// Constructs this class loaded with setting setting data.
		/// </summary>
		/// <param name="bVal"> The setting Byte Stream</param>
		/// <param name="Offset"> offset to where the start of the setting data begins.
		/// For the first setting then is the size of header.</param>
		/// <param name="Length"> The length of data this setting can use without overrunning</param>
		/// <param name="sTitle"> The title of this setting</param>
		/// <param name="sFlags"> The Titles flags character</param>
		/// <param name="sExBnf"> This objects bnf</param>
		/// <param name="sTail"> The ICD tail</param>
		/// <param name="BnfRepo"> Repository of BNFs</param>
		/// <param name="NumGroups"> Number of rows within this setting</param>
		/// <param name="SetsList"> The parent setting list</param>
		public CSettingRatio(byte[] bVal, int Offset, int Length, string sTitle,
							string sFlags, string sExBnf, string sTail, 
							CBnfRepository BnfRepo, int NumGroups, CSettingsList SetsList)
			: base(bVal, Offset, Length, sTitle, sFlags, sTail, NumGroups, SetsList)
		{
			// Both minor value arrays get one slot per row, matching the major Value arrays
			// created by the base.
			ValueMinor = new CValue(NumGroups);
			OriginalValueMinor = new CValue(NumGroups);
			// Goes through the IsLocked setter so the lock flag read from the base is copied onto
			// the new minor value too.
			IsLocked = base.IsLocked;

			// Split the bnf into two parts
			// [[Major bnf]][[Minor bnf]] 
			// containing two items surrounded by parathisis.
			Regex bnfMarker = new Regex(@"(\[\[[0-9]+\][^\]]+\])");
			// A valid BNF has two "[[n]...]" parts, major first, then minor. With any other count
			// neither part is processed, so SizeMajor and SizeMinor stay 0 and Major and Minor
			// stay null.
			MatchCollection matches = bnfMarker.Matches(sExBnf);
			SizeMajor = 0;
			SizeMinor = 0;
			m_Separator = " : ";

			// A valid Bnf will result in them being 2 parts
			if (matches.Count == 2)
			{
				ProcessPartRatio(matches[0].Value, true, BnfRepo);
				ProcessPartRatio(matches[1].Value, false, BnfRepo);
			}
		}

		#endregion

		#region Functions

		/// <summary>
		/// Determines which item in this series needs updating and returns
		/// an identifier for saving the file at the end of validation for
		/// this '.set' file.
		/// </summary>
		/// <returns>A bit mask representing which items need updating.</returns>
		public override int HasChanged()
		{
			// Compare current value with the original value and determine
			// if and item as been changed or not.
			int changed = 0;
			// Bit n of the result stands for row n. An int only has room for 32 rows; with more
			// rows the shift wraps around.
			int mask = 1;
			
			for (int items = 0; items < Value.Length; items++)
			{
				// Values are compared as strings, so a row counts as changed when either the major
				// or the minor part differs.
				if ((Value[items].ToString() != OriginalValue[items].ToString()) ||
					(ValueMinor[items].ToString() != OriginalValueMinor[items].ToString()))
				{
					changed |= mask;
				}
				mask <<= 1;
			}
			return changed;
		}

		/// <summary>
		/// Set the value of this setting from the setting byte buffer
		/// </summary>
		/// <param name="BySrc"> The setting byte buffer</param>
		/// <param name="Offset"> The offset within the buffer to the setting start</param>
		/// <param name="Index"> The index within this settings row to write into</param>
		/// <returns>The number of bytes to next row start</returns>
		public override int SetValueFromByteStream(byte[] BySrc, int Offset, int Index)
		{
			// The ratio is one little-endian 16-bit word: minor in the low SizeMinor bits and
			// major above it. With SizeMinor 4, 0x0123 gives major 0x12 and minor 0x3.
			int val = BitConverter.ToUInt16(BySrc, Offset);
			Value[Index] = (val >> SizeMinor);
			OriginalValue[Index] = Value[Index];
			ValueMinor[Index] = val & ((1 << SizeMinor) - 1);
			OriginalValueMinor[Index] = ValueMinor[Index];
			// Each row always takes 2 bytes, whatever SizeMajor is.
			return sizeof(System.UInt16);
		}

		/// <summary>
		/// Set the value of the setting to the original value.
		/// </summary>
		/// <param name="groupNumber"> The row number to change</param>
		/// <returns> true if the operation was successful</returns>
		public override bool RestoreOriginalValue(int groupNumber)
		{
			bool operationSuccessful = false;

			if (groupNumber < Value.Length && groupNumber < ValueMinor.Length)
			{
				Value[groupNumber] = OriginalValue[groupNumber];
				ValueMinor[groupNumber] = OriginalValueMinor[groupNumber];
				operationSuccessful = true;
			}

			return (operationSuccessful);
		}

		/// <summary>
		/// Function to write this setting to a setting byte stream stored in a file.
		/// </summary>
		/// <param name="wtr"> the file to write this setting into</param>
		/// <param name="Index"> The index value selector to write.</param>
		public override void WriteValue(BinaryWriter wtr, int Index)
		{
			// Reverses the packing done in SetValueFromByteStream. Convert.ToUInt16 throws
			// OverflowException if the packed value is over 65535.
			int Temp = (int)Value[Index] << SizeMinor;
			Temp |= (int)ValueMinor[Index];
			wtr.Write(BitConverter.GetBytes(Convert.ToUInt16(Temp)), 0, 2);
		}

		/// <summary>
		/// Get the value of this setting as a string.
		/// </summary>
		/// <param name="GroupNumber"> The row number to get</param>
		/// <returns> The value as a string</returns>
		public override string GetValueString(int GroupNumber)
		{
			string ReturnValue = string.Empty;

			if (GroupNumber < Value.Length && GroupNumber < ValueMinor.Length)
			{
				ReturnValue = string.Format("{0}{1}{2}", Value[GroupNumber], Separator,
																ValueMinor[GroupNumber]);
			}

			return (ReturnValue);
		}

		/// <summary>
		/// Function to get the value of this setting used for display.
		/// </summary>
		/// <param name="GroupNumber"> The row number to get</param>
		/// <returns> The value</returns>
		public override string GetSettingDisplayValue(int GroupNumber)
		{

			string ReturnValue = string.Empty;

			if (GroupNumber < Value.Length && GroupNumber < ValueMinor.Length)
			{
				// Construct a string based upon major then minor values
				// displaying the string by faming it with the major & minor strings.
				string valMajor = Major[int.Parse(Value[GroupNumber].ToString())].ToString();
				string valMinor = Minor[int.Parse(ValueMinor[GroupNumber].ToString())].ToString();
				ReturnValue = string.Format("{0}{1}{2}", valMajor, Separator, valMinor);
			}

			return (ReturnValue);
		}

		/// <summary>
		/// This function allows the value of this setting to be altered.
		/// </summary>
		/// <param name="setting"> New setting to use as the current values source.</param>
		/// <param name="GroupNumber">The row to set.</param>
		/// <returns> true if the operation was successful</returns>
		public override bool SetValue(CSettingBase setting, int GroupNumber)
		{
			bool fReturnValue = false;

			if (setting is CSettingRatio)
			{
				CSettingRatio ratio = ((CSettingRatio)setting);

				if (GroupNumber < Value.Length && GroupNumber < ValueMinor.Length &&
					GroupNumber < ratio.Value.Length && GroupNumber < ratio.ValueMinor.Length)
				{
					// Flags are copied only once the row bounds check has passed, so a failed call
					// leaves this setting unchanged.
					IsLocked = setting.IsLocked;
					IsGroup = setting.IsGroup;
					IsHidden = setting.IsHidden;
					IsVisible = setting.IsVisible;
					IsReadOnly = setting.IsReadOnly;
					Value[GroupNumber] = ((CSettingRatio)setting).Value[GroupNumber];
					ValueMinor[GroupNumber] = ratio.ValueMinor[GroupNumber];
					fReturnValue = true;
				}
			}
			
			return (fReturnValue);
		}

		/// <summary>
		/// This function allows the value of this setting to be altered by string
		/// Two of these are available because sometimes we receive a request to set
		/// the value from a string but no groupnumber.  For backwards compatibility
		/// we do not want a referenced signature to be broken so this function allows
		/// just the string version.
		/// </summary>
		/// <param name="value">The string amb=sed data</param>
		/// <param name="groupNumber"> The row number to set</param>
		/// <returns> true if the operation was successful</returns>
		public override bool SetValue(string value, int groupNumber)
		{
			bool operationSuccessful = false;
			if (groupNumber >= 0 && groupNumber < Value.Length)
			{
				// Test the string value provided consists of the major & minor values
				// separated by a ':'
				Regex rxRatio = new Regex(@"(\d*\.?\d*)(\s*:\s*)(\d*\.?\d*)");

				Match matches = rxRatio.Match(value);
				if (matches.Success && (matches.Groups.Count == 4))
				{
					// The string has the two values separated by the separator.
					// now check both parts are in Major & minor Lists
					int IndexMajor = m_Major.IndexOf(matches.Groups[1].Value);
					int IndexMinor = m_Minor.IndexOf(matches.Groups[3].Value);

					// On failure both values are left unchanged; they are never updated one
					// without the other.
					if (IndexMajor >= 0 && IndexMinor >= 0)
					{
						// Both parts in the string are valid, set our values to match
						// the equivalent index's from the Lists.
						Value[groupNumber] = IndexMajor;
						ValueMinor[groupNumber] = IndexMinor;
						operationSuccessful = true;
					}
				}
			}

			return (operationSuccessful);
		}

		/// <summary>
		/// Tests if the value of this setting can be altered by the supplied string
		/// </summary>
		/// <param name="settingValue">The string format data</param>
		/// <returns> true if the supplied string can be used to set the value</returns>
		/// <remarks>
		/// <para>This is the new way of testing values rather than the older call for setting which 
		/// actually just returned whether the operation succeeded.</para>
		/// <para>Unlike the older version this function is expected to be used when checking a value 
		/// intended to be applied and if it (shoudl) succeed that is seperate to this check 
		/// </para>
		/// </remarks>
		public override bool TrySetValue(string settingValue)
		{
			// Uses the same parse as SetValue(string, int) but changes no values and skips the row
			// check.
			bool operationSuccessful = false;

			Regex rxRatio = new Regex(@"(\d*\.?\d*)(\s*:\s*)(\d*\.?\d*)");

			Match matches = rxRatio.Match(settingValue);
			if (matches.Success && (matches.Groups.Count == 4) &&
				m_Major.Contains(matches.Groups[1].Value) &&
				m_Minor.Contains(matches.Groups[3].Value))
			{
				// The string has the two values separated by the separator and,
				// now check both parts are in Major & minor Lists
				// Both parts in the string are valid
				operationSuccessful = true;
			}
			return (operationSuccessful);
		}

		/// <summary>
		/// Private helper function to standardise previously duplicated code.
		/// For backwards compatibility with old settings file format which
		/// did not store the Major and Minor ratio value lists; the Bnf for 
		/// these objects are parsed to determine the size and contents of
		/// the ratio objects.
		/// </summary>
		/// <param name="RatioPart"> The Bnf of one part of the ratio</param>
		/// <param name="IsMajor"> true if this is the major (left) value of the ratio</param>
		/// <param name="BnfRepo"> Repository of object's Bnf's</param>
		private void ProcessPartRatio(string RatioPart, bool IsMajor, 
										CBnfRepository BnfRepo)
		{
			int Size = 0;
			List<string> Item = null;

			// Group 1 is the bit width inside "[[n]"; group 2 is the rest of the BNF, given a
			// leading '[' and registered in the repository, which returns the list of valid
			// strings.
			Regex rxMinor = new Regex(@"\[{1}\[([0-9]+)\]+[-]?([0-9]+\{.+\}\])");
			Match matchesMinor = rxMinor.Match(RatioPart);
			if (matchesMinor.Success)
			{
				// If the part does not match, Size stays 0 and the list stays null for that side.
				Size = Convert.ToInt32(matchesMinor.Groups[1].Value);
				Item = BnfRepo.Add("[" + matchesMinor.Groups[2].Value);
			}

			// Set Size as number of bits and use PartMajor as indicator
			if (0 == IsMajor.CompareTo(true))
			{
				SizeMajor = Size;
				m_Major = Item;
			}
			else
			{
				SizeMinor = Size;
				m_Minor = Item;
			}
		}
		#endregion
	}
}
