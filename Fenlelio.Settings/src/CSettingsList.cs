using System;
using System.Collections.Generic;
using Fenlelio.Settings.SettingTypes;
using Logger;
using Fenlelio.Settings.Utility;
using System.Collections;


namespace Fenlelio.Settings
{
	/// <summary>
	/// Flags values combine with bitwise OR; All (0x3F) is the OR of every single flag from Name
	/// (0x1) to ParentMenu (0x20), so a new flag must also be added to All.
	/// </summary>
	[Flags]
	public enum SettingMatchType
	{
		/// <summary>
		/// No specific match requested
		/// </summary>
		None = 0x0,

		/// <summary>
		/// Search to match the setting name
		/// </summary>
		Name = 0x1,

		/// <summary>
		/// Search to match setting type
		/// </summary>
		Type = 0x2,
		
		/// <summary>
		/// Search to match setting title
		/// </summary>
		Title = 0x4,

		/// <summary>
		/// Search to match Setting data length
		/// </summary>
		DataLength = 0x8,

		/// <summary>
		/// Search to match Setting display rule
		/// </summary>
		DisplayRule = 0x10,

		/// <summary>
		/// Search to match Parent menu name
		/// </summary>
		ParentMenu = 0x20,
		/// <summary>
		/// Perform all matches
		/// </summary>
		All = 0x3F,
	}

	/// <summary>
	/// A collection of CSetting objects that represent the settings.
	/// The setting List class is defined from a given settings file.
	/// </summary>
	public class CSettingsList : IEnumerable
	{
		#region Constructor
		public CSettingsList()
		{
			m_List = new List<CSettingBase>();
		}
		#endregion

		#region Iterator
		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return m_List.GetEnumerator();
		}
		#endregion

		#region Properties

        public int Count
		{
			get{ return this.m_List.Count;	}
		}

		#endregion

		#region Indexers

		public CSettingBase this[int index]
		{
			get
			{
                return m_List[index];
 			}
		}

		#endregion

		#region Data Members
		private List<CSettingBase> m_List;

		/// <summary>
		/// Starts at -1 so the first Add assigns index 0; Clear resets it so indexes restart at 0
		/// and match list positions again.
		/// </summary>
		private int m_LastIndex = -1;
		#endregion

		#region Functions

		public void Clear()
		{
			m_List.Clear();
			m_LastIndex = -1;
		}

		/// <summary>
		/// Indexes are handed out in add order and equal the setting's position in the list, as
		/// long as settings are only added through this method and only removed through Clear.
		/// </summary>
		public void Add(CSettingBase Setting)
		{
			m_LastIndex++;
			Setting.Index = m_LastIndex;
			m_List.Add(Setting);
		}

		public void UseDependencies(bool IsUsed)
		{
			foreach(CSettingBase set in m_List)
			{
				set.UseDependencies = IsUsed;
			}
		}

		/// <summary>
		/// Returns false and sets FoundSetting to null when nothing matches. Only the first match
		/// in list order is returned.
		/// </summary>
		public bool GetSetting(string MenuName, string SettingName, out CSettingBase FoundSetting)
		{
            bool fFound = false;
            string name = string.Empty;
			FoundSetting = null;
			
# region Find Setting
			// The current menu name is whatever CSettingMenu came last before this entry, so
			// settings listed before any menu only match when MenuName is empty.
			foreach (CSettingBase set in m_List)
			{
				// assumes the list is organised such that the menu is the 
				// first instance preceeding the settings
				if (set is CSettingMenu)
                    name = set.Name;

                // A menu entry can itself match, because name is updated before this test; then
                // its own name is both menu and setting name.
                if(set.Name == SettingName && name == MenuName)
                {
                    FoundSetting = set;
                    fFound = true;
                    break;  // we have found our setting
                }
			}
# endregion
			return fFound;
		}
		# endregion
	}
}
