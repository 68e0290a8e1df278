/*
 * Reads one semicolon-terminated line of a DNP3 point list into typed settings, shows it as a row
 * of read-only controls in a WPF grid, and writes it back out as text. The constructor picks the
 * point type from the prefix of the first comma-separated field and reads the remaining fields by
 * position, turning each variation number into an index into an option list chosen for that type.
 * The properties hold the edited values and set HasChanged. Get copies them back into the same
 * Fields array at the same positions, padded to each field's old width, so unread fields and the
 * column layout are kept. Optional trailing fields decide whether the line counts as version 2,
 * and they are written back only when they were read.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace Comms_Editor2
{
	public class LineDnp : LineFields
	{
		#region Private Fields

		/// <summary>
		/// Trimmed text of the function field, which may start with "$". UpdateFunInf leaves a "$"
		/// value alone, and UpdateBinaryBlock does not write it back to field 5.
		/// </summary>
		private string IecFun = "";
		/// <summary>
		/// Starts at 1 and is read from the file only for analogue inputs, so other point types
		/// keep 1.
		/// </summary>
		private double m_Multiplier = 1;
		private double m_Deadband = 1;
		/// <summary>
		/// Read only for counters, from field 7. The Deadband column shows it in place of Deadband
		/// when eType is ET_COUNTR.
		/// </summary>
		private int m_CounterDeadBand;
		private short m_PointNum;
		/// <summary>
		/// After construction this and the other DefVar fields hold positions in their option
		/// lists, not the variation numbers in the file. The constructor first stores the parsed
		/// number and then replaces it with its position in the list.
		/// </summary>
		private int m_DefVar;
		private int m_EventDefVar;
		private int IecInf;
		/// <summary>
		/// Stays 1 unless the line carries the optional trailing fields, or the type is double-bit
		/// input or counter. It is read only by IsV2.
		/// </summary>
		private ushort m_Version = 1;
		/// <summary>
		/// Left at ET_Unknown, the enum's first member, when no prefix matches. Get then returns
		/// the fields exactly as they were parsed.
		/// </summary>
		public EntryType eType;
		/// <summary>
		/// Allowed-bits value from a binary output line. It is passed as the last argument when
		/// CROB is built, written back unchanged by Get, and exposed as CrobMask.
		/// </summary>
		private int CrobAllowed;
		/// <summary>
		/// Stays 0 for types that never read it, which passes the -1 check at the end of the
		/// constructor.
		/// </summary>
		private int m_CmdEvtDefVar;
		private int m_AnaInpDeadBandEventDefVar;
		private int m_FzDefVar;
		private int m_FzEventDefVar;
		private bool m_IsInvert;
		private bool m_IsPercent;
		/// <summary>
		/// Class 0 flags default to true, so lines that omit the optional flag keep true.
		/// </summary>
		private bool m_Class0 = true;
		private bool m_IsResettable;
		private bool m_IsFrozenEnabled;
		private bool m_FzClass0 = true;
		/// <summary>
		/// Only Class is built for every point type. CmdEvtClass is built only for version 2 binary
		/// outputs, FzEvtClass only for counters and CROB only for binary outputs; each stays null
		/// otherwise.
		/// </summary>
		private CBitwise m_Class;
		private CBitwise m_CmdEvtClass;
		private CBitwise m_FzEvtClass;
		private CBitwise m_CROB;
		/// <summary>
		/// These fields hold references to shared UsefulGlobals collections, not copies. The
		/// constructor swaps in a type-specific list before it converts variation numbers, so each
		/// swap must stay ahead of its IndexOf lookup.
		/// </summary>
		private System.Collections.ObjectModel.ObservableCollection<string> m_DefVarOption = UsefulGlobals.DNP3_VAR_1_2;
		private System.Collections.ObjectModel.ObservableCollection<string> m_EventDefVarOption = UsefulGlobals.DNP3_VAR_1_2;
		private System.Collections.ObjectModel.ObservableCollection<string> m_CmdEventDefVarOption = UsefulGlobals.DNP3_VAR_1_2;
		private System.Collections.ObjectModel.ObservableCollection<string> m_AnaInpDeadBandEventDefVarOption = UsefulGlobals.DNP3_VAR_1_2_3;
		private System.Collections.ObjectModel.ObservableCollection<string> m_FzDefVarOption = UsefulGlobals.DNP3_VAR_1_2;
		private System.Collections.ObjectModel.ObservableCollection<string> m_FzEventDefVarOption = UsefulGlobals.DNP3_VAR_1_2;

		#endregion Private Fields

		#region Public Constructors

		/// <summary>
		/// Text before the ";" is split on commas: field 0 is the type prefix, 1 the point number,
		/// 2 the class bit mask, and 3 and 4 the static and event variations. Later fields depend
		/// on the type. Any parse failure throws, and so does a field that is short for its type.
		/// </summary>
		public LineDnp(string l, bool IsEnabled)
		{
			this.IsEnabled = IsEnabled;
			string[] s = l.Split(';');
			// Exactly one ";" is accepted. A line with none, or with a second one inside the
			// comment, gets the "> 2 ;" exception.
			if (2 == s.Length)
			{
				// Comment keeps its original spacing for Get. Only Name is trimmed.
				Comment = s[1];
				Name = Comment.Trim();
			}
			else
			{
				throw new System.Exception("> 2 ;");
			}
			Fields = s[0].Split(',');
			// Fields 1 to 4 are read for every type. The type branches index further and throw
			// IndexOutOfRangeException on lines that are too short for their type.
			if (Fields.Length < 5)
			{
				throw new System.Exception("Not Enough Fields\r\n\r\n" + l);
			}

			// Convert.ToInt16 throws OverflowException outside -32768..32767 and FormatException
			// on non-numeric text.
			PointNum = System.Convert.ToInt16(Fields[1]);
			Class = new CBitwise(int.Parse(Fields[2]), UsefulGlobals.DNP3_Classes, "Class 0", "Class 0", "", 255);
			foreach (var n in Class.Options)
			{ n.CiChanged += OnBitwiseChanged; }
			// Convert.ToByte accepts 0 to 255 with surrounding spaces. The raw number stays here
			// until the branch below has chosen its option list and converts it to an index.
			DefVar = System.Convert.ToByte(Fields[3]);
			EventDefVar = System.Convert.ToByte(Fields[4]);
			int v;
			int w;
			int x;

			// Prefixes are tested in order with StartsWith, so any text after the prefix is
			// ignored.
			if (Fields[0].StartsWith("BININP"))
			{
				eType = EntryType.ET_BININP;
				m_EventDefVarOption = UsefulGlobals.DNP3_VAR_1_2_3;
				DefVar = DefVarOption.IndexOf(DefVar.ToString()); //convert from ascii to index
				EventDefVar = EventDefVarOption.IndexOf(EventDefVar.ToString()); //convert from ascii to index
				v = 6;
				// Example: "BININP,3,1,1,2,160,20,0,1" reads IecInf 20 from field 6, so v becomes
				// 7. IsInvert is then read from field 7 and v becomes 8. Nine fields exceed 8, so
				// this is version 2 and IsClass0 comes from field 8. With "$5" in field 5, the
				// invert flag is read from field 6 and class 0 from field 7.
				if (!Fields[5].Trim().StartsWith("$"))
				{
					IecInf = byte.Parse(Fields[v++]);
				}
				// The whole trimmed field 5 is kept, including any "$", so later checks can tell
				// the two layouts apart.
				IecFun = Fields[5].Trim();
				IsInvert = 0 != byte.Parse(Fields[v++]);
				if (Fields.Length > v)
				{
					m_Version = 2;
					IsClass0 = 0 != byte.Parse(Fields[v++]);
				}
			}
			else
				if (Fields[0].StartsWith("BINOUT"))
				{
					eType = EntryType.ET_BINOUT;
					DefVar = DefVarOption.IndexOf(DefVar.ToString()); //convert from ascii to index
					EventDefVar = EventDefVarOption.IndexOf(EventDefVar.ToString()); //convert from ascii to index
					// Layout: field 5 function, field 6 information number (absent for "$"), then
					// invert flag, CROB bit mask and allowed mask. Version 2 adds class 0, command
					// event class mask and command event variation. Example:
					// "BINOUT,1,0,1,1,$A,0,3,255" reads invert from 6, mask 3 from 7 and allowed
					// 255 from 8. It has nine fields, so it stays version 1.
					x = 6;
					if (!Fields[5].Trim().StartsWith("$"))
					{
						IecInf = byte.Parse(Fields[x++]);
					}
					IecFun = Fields[5].Trim();
					IsInvert = 0 != byte.Parse(Fields[x++]);
					w = int.Parse(Fields[x++]);
					CrobAllowed = byte.Parse(Fields[x++]);
					if (Fields.Length > x)
					{
						m_Version = 2;
						IsClass0 = 0 != byte.Parse(Fields[x++]);
						CmdEvtClass = new CBitwise(int.Parse(Fields[x++]), UsefulGlobals.DNP3_Classes, "Class 0", "Class 0", "", 255);
						foreach (var n in CmdEvtClass.Options)
						{ n.CiChanged += OnBitwiseChanged; }
						// Parsing through int and back to a string turns " 02" into "2" before the
						// lookup, the same as the byte conversions above.
						CmdEvtDefVar = CmdEventDefVarOption.IndexOf(int.Parse(Fields[x++]).ToString()); //convert from ascii to index
					}
					// Built after the optional block from the two values read earlier, for both
					// versions of the line.
					CROB = new CBitwise(w, UsefulGlobals.DNP3_CROBs, "Not Set", "", "+", CrobAllowed);
					foreach (var n in CROB.Options)
					{ n.CiChanged += OnBitwiseChanged; }
				}
				else
					if (Fields[0].StartsWith("ANAINP"))
					{
						eType = EntryType.ET_ANAINP;
						// Fields 5 and 6 of analogue lines are never read, and Get writes them
						// back unchanged.
						m_DefVarOption = UsefulGlobals.DNP3_VAR_1_2_3_4_5;
						m_EventDefVarOption = UsefulGlobals.DNP3_VAR_1_2_3_4_5_7;
						DefVar = DefVarOption.IndexOf(DefVar.ToString()); //convert from ascii to index
						EventDefVar = EventDefVarOption.IndexOf(EventDefVar.ToString()); //convert from ascii to index
						// The current value (1 from the field initializer) is passed in along with
						// the text.
						Multiplier = FileUtils.GetDoubleFromString(Fields[7], Multiplier);
						Deadband = FileUtils.GetDoubleFromString(Fields[8], Deadband);
						IsPercent = 0 != byte.Parse(Fields[9]);
						// Without fields 10 and 11 the function is "0" and the information number
						// 0, so SetKeyIec103 still gets values.
						IecFun = "0";
						IecInf = 0; //Not Used
						if (Fields.Length > 10)
						{
							IecFun = Fields[10].Trim();
							IecInf = System.Convert.ToByte(Fields[11]);
							// Twelve fields still count as version 1. Only a line with more than
							// twelve fields reads class 0 and the variation in field 13.
							if (Fields.Length > 12)
							{
								m_Version = 2;
								IsClass0 = 0 != byte.Parse(Fields[12]);
								AnaInpDeadBandEventDefVar = AnaInpDeadBandEventDefVarOption.IndexOf(int.Parse(Fields[13]).ToString()); //convert from ascii to index
							}
						}
					}
					else
						if (Fields[0].StartsWith("BDBINP"))
						{
							// Double-bit inputs are always treated as version 2. The class 0 flag
							// follows the invert flag, at field 8, or at field 7 for a "$" function.
							eType = EntryType.ET_BDBINP;
							m_Version = 2;
							m_DefVarOption = UsefulGlobals.DNP3_VAR_1_2;
							m_EventDefVarOption = UsefulGlobals.DNP3_VAR_1_2_3;
							DefVar = DefVarOption.IndexOf(DefVar.ToString()); //convert from ascii to index
							EventDefVar = EventDefVarOption.IndexOf(EventDefVar.ToString()); //convert from ascii to index
							v = 6;
							if (!Fields[5].Trim().StartsWith("$"))
							{
								IecInf = byte.Parse(Fields[v++]);
							}
							IecFun = Fields[5].Trim();
							IsInvert = 0 != byte.Parse(Fields[v++]);
							IsClass0 = 0 != byte.Parse(Fields[v]);
						}
						else
							if (Fields[0].StartsWith("COUNTR"))
							{
								// Counters use fixed positions with no "$" form. Field 7 is the
								// deadband, 8 the function, 9 the information number, 10 class 0,
								// 11 resettable, 12 frozen enabled, 13 the frozen event class
								// mask, 14 and 15 the frozen variations and 16 frozen class 0.
								// Fields 5 and 6 are not read.
								eType = EntryType.ET_COUNTR;
								m_Version = 2;
								m_DefVarOption = UsefulGlobals.DNP3_VAR_1_2_5_6;
								m_EventDefVarOption = UsefulGlobals.DNP3_VAR_1_2_5_6;
								DefVar = DefVarOption.IndexOf(DefVar.ToString()); //convert from ascii to index
								EventDefVar = EventDefVarOption.IndexOf(EventDefVar.ToString()); //convert from ascii to index

								CounterDeadband = int.Parse(Fields[7]);
								IecFun = Fields[8].Trim();
								IecInf = System.Convert.ToByte(Fields[9]);
								IsClass0 = 0 != byte.Parse(Fields[10]);
								// Set directly on the field because IsResettable has no setter.
								// The file is its only source.
								m_IsResettable = 0 != byte.Parse(Fields[11]);
								IsFrozenEnabled = 0 != byte.Parse(Fields[12]);
								FzEvtClass = new CBitwise(int.Parse(Fields[13]), UsefulGlobals.DNP3_Classes, "Class 0", "Class 0", "", 255);
								foreach (var n in FzEvtClass.Options)
								{ n.CiChanged += OnBitwiseChanged; }

								// The frozen option lists are chosen here, just before the two
								// lookups that depend on them.
								m_FzDefVarOption = UsefulGlobals.DNP3_VAR_1_2_5_6_9_10;
								m_FzEventDefVarOption = UsefulGlobals.DNP3_VAR_1_2_5_6;
								FzDefVar = FzDefVarOption.IndexOf(System.Convert.ToByte(Fields[14]).ToString()); //convert from ascii to index
								FzEventDefVar = FzEventDefVarOption.IndexOf(System.Convert.ToByte(Fields[15]).ToString()); //convert from ascii to index
								IsFzClass0 = 0 != byte.Parse(Fields[16]);
							}
			// IndexOf gives -1 for a variation not in its list, which would fail when the line is
			// printed or written.
			if ((DefVar < 0) || (EventDefVar < 0) || (CmdEvtDefVar < 0) || (FzDefVar < 0) || (FzEventDefVar < 0) || (AnaInpDeadBandEventDefVar < 0))
			{
				throw new System.Exception("Unknown Variation\r\n\r\n" + l);
			}
			// Runs after every branch, so it sees the final IecFun and IecInf. The cast is
			// lossless because IecInf is either 0 or the result of a byte parse.
			SetKeyIec103(IecFun, (byte)IecInf);
		}

		#endregion Public Constructors

		#region Public Enums

		/// <summary>
		/// ET_Unknown is first, so it is the default value of eType.
		/// </summary>
		public enum EntryType
		{
			ET_Unknown,
			ET_ANAINP,
			ET_BININP,
			ET_BINOUT,
			ET_BDBINP,
			ET_COUNTR
		}

		#endregion Public Enums

		#region Public Properties

		/// <summary>
		/// Adds one Auto-height row and walks Titles in order, creating a control for each known
		/// title. Each control goes into the next column of the new row, so column numbers follow
		/// the order of Titles. Checkboxes are disabled, which makes the row display-only.
		/// </summary>
		public override void DoPrint(List<string> Titles, System.Windows.Controls.Grid grd)
		{
			var d = new System.Windows.Controls.RowDefinition();
			d.Height = System.Windows.GridLength.Auto;
			grd.RowDefinitions.Add(d);
			UIElement ui = null;

			var col = 0;
			var FontSize = 10;
			var THK = new Thickness(2, 1, 2, 1);
			foreach (string s in Titles)
			{
				if (s == "En")
				{
					ui = new System.Windows.Controls.CheckBox();
					((System.Windows.Controls.CheckBox)ui).IsEnabled = false;
					((System.Windows.Controls.CheckBox)ui).IsChecked = IsEnabled;
					((System.Windows.Controls.CheckBox)ui).HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
					((System.Windows.Controls.CheckBox)ui).VerticalAlignment = System.Windows.VerticalAlignment.Center;
					((System.Windows.Controls.CheckBox)ui).Margin = THK;
				}
				else
					if (s == "Name")
					{
						ui = new System.Windows.Controls.TextBlock();
						((System.Windows.Controls.TextBlock)ui).Text = Name;
						((System.Windows.Controls.TextBlock)ui).FontSize = FontSize;
						((System.Windows.Controls.TextBlock)ui).HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
						((System.Windows.Controls.TextBlock)ui).VerticalAlignment = System.Windows.VerticalAlignment.Center;
						((System.Windows.Controls.TextBlock)ui).Margin = THK;
					}
					else
						if (s == "DNP3 #")
						{
							ui = new System.Windows.Controls.TextBlock();
							((System.Windows.Controls.TextBlock)ui).Text = PointNum.ToString(); ;
							((System.Windows.Controls.TextBlock)ui).FontSize = FontSize;
							((System.Windows.Controls.TextBlock)ui).HorizontalAlignment = System.Windows.HorizontalAlignment.Right;
							((System.Windows.Controls.TextBlock)ui).VerticalAlignment = System.Windows.VerticalAlignment.Center;
							((System.Windows.Controls.TextBlock)ui).Margin = THK;
						}
						else
							if (s == "Class")
							{
								ui = new System.Windows.Controls.TextBlock();
								((System.Windows.Controls.TextBlock)ui).Text = Class.ToString();
								((System.Windows.Controls.TextBlock)ui).FontSize = FontSize;
								((System.Windows.Controls.TextBlock)ui).HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
								((System.Windows.Controls.TextBlock)ui).VerticalAlignment = System.Windows.VerticalAlignment.Center;
								((System.Windows.Controls.TextBlock)ui).Margin = THK;
							}
							else
								if (s == "Obj10.VAR" || s == "Obj1.VAR" || s == "Obj3.VAR" || s == "Obj20.VAR" || s == "Obj30.VAR")
								{
									ui = new System.Windows.Controls.TextBlock();
									((System.Windows.Controls.TextBlock)ui).Text = DefVarOption[DefVar];
									((System.Windows.Controls.TextBlock)ui).FontSize = FontSize;
									((System.Windows.Controls.TextBlock)ui).HorizontalAlignment = System.Windows.HorizontalAlignment.Right;
									((System.Windows.Controls.TextBlock)ui).VerticalAlignment = System.Windows.VerticalAlignment.Center;
									((System.Windows.Controls.TextBlock)ui).Margin = THK;
								}
								else
									if (s == "Obj11.VAR" || s == "Obj2.VAR" || s == "Obj4.VAR" || s == "Obj22.VAR" || s == "Obj32.VAR")
									{
										ui = new System.Windows.Controls.TextBlock();
										((System.Windows.Controls.TextBlock)ui).Text = EventDefVarOption[EventDefVar];
										((System.Windows.Controls.TextBlock)ui).FontSize = FontSize;
										((System.Windows.Controls.TextBlock)ui).HorizontalAlignment = System.Windows.HorizontalAlignment.Right;
										((System.Windows.Controls.TextBlock)ui).VerticalAlignment = System.Windows.VerticalAlignment.Center;
										((System.Windows.Controls.TextBlock)ui).Margin = THK;
									}
									else
										if (s == "CROB Mask")
										{
											ui = new System.Windows.Controls.TextBlock();
											((System.Windows.Controls.TextBlock)ui).Text = CROB.ToString();
											((System.Windows.Controls.TextBlock)ui).FontSize = FontSize;
											((System.Windows.Controls.TextBlock)ui).HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
											((System.Windows.Controls.TextBlock)ui).VerticalAlignment = System.Windows.VerticalAlignment.Center;
											((System.Windows.Controls.TextBlock)ui).Margin = THK;
										}
										else
											if (s == "Multiplier")
											{
												ui = new System.Windows.Controls.TextBlock();
												((System.Windows.Controls.TextBlock)ui).Text = Multiplier.ToString();
												((System.Windows.Controls.TextBlock)ui).FontSize = FontSize;
												((System.Windows.Controls.TextBlock)ui).HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
												((System.Windows.Controls.TextBlock)ui).VerticalAlignment = System.Windows.VerticalAlignment.Center;
												((System.Windows.Controls.TextBlock)ui).Margin = THK;
											}
											else
												if (s == "Deadband")
												{
													// Counters keep an integer deadband separate from
													// the double used by analogue inputs, and this one
													// column shows whichever belongs to the type.
													ui = new System.Windows.Controls.TextBlock();
													((System.Windows.Controls.TextBlock)ui).Text = (eType == EntryType.ET_COUNTR ? CounterDeadband : Deadband).ToString();
													((System.Windows.Controls.TextBlock)ui).FontSize = FontSize;
													((System.Windows.Controls.TextBlock)ui).HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
													((System.Windows.Controls.TextBlock)ui).VerticalAlignment = System.Windows.VerticalAlignment.Center;
													((System.Windows.Controls.TextBlock)ui).Margin = THK;
												}
												else
													if (s == "%")
													{
														ui = new System.Windows.Controls.CheckBox();
														((System.Windows.Controls.CheckBox)ui).IsEnabled = false;
														((System.Windows.Controls.CheckBox)ui).IsChecked = IsPercent;
														((System.Windows.Controls.CheckBox)ui).HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
														((System.Windows.Controls.CheckBox)ui).VerticalAlignment = System.Windows.VerticalAlignment.Center;
														((System.Windows.Controls.CheckBox)ui).Margin = THK;
													}
													else
														if (s == "Iv")
														{
															ui = new System.Windows.Controls.CheckBox();
															((System.Windows.Controls.CheckBox)ui).IsEnabled = false;
															((System.Windows.Controls.CheckBox)ui).IsChecked = IsInvert;
															((System.Windows.Controls.CheckBox)ui).HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
															((System.Windows.Controls.CheckBox)ui).VerticalAlignment = System.Windows.VerticalAlignment.Center;
															((System.Windows.Controls.CheckBox)ui).Margin = THK;
														}
														else
															if (s == "Class 0")
															{
																ui = new System.Windows.Controls.CheckBox();
																((System.Windows.Controls.CheckBox)ui).IsEnabled = false;
																((System.Windows.Controls.CheckBox)ui).IsChecked = IsClass0;
																((System.Windows.Controls.CheckBox)ui).HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
																((System.Windows.Controls.CheckBox)ui).VerticalAlignment = System.Windows.VerticalAlignment.Center;
																((System.Windows.Controls.CheckBox)ui).Margin = THK;
															}
															else
																if (s == "Obj13 Class")
																{
																	ui = new System.Windows.Controls.TextBlock();
																	((System.Windows.Controls.TextBlock)ui).Text = CmdEvtClass.ToString();
																	((System.Windows.Controls.TextBlock)ui).FontSize = FontSize;
																	((System.Windows.Controls.TextBlock)ui).HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
																	((System.Windows.Controls.TextBlock)ui).VerticalAlignment = System.Windows.VerticalAlignment.Center;
																	((System.Windows.Controls.TextBlock)ui).Margin = THK;
																}
																else
																	if (s == "Obj13.Var")
																	{
																		ui = new System.Windows.Controls.TextBlock();
																		((System.Windows.Controls.TextBlock)ui).Text = CmdEventDefVarOption[CmdEvtDefVar];
																		((System.Windows.Controls.TextBlock)ui).FontSize = FontSize;
																		((System.Windows.Controls.TextBlock)ui).HorizontalAlignment = System.Windows.HorizontalAlignment.Right;
																		((System.Windows.Controls.TextBlock)ui).VerticalAlignment = System.Windows.VerticalAlignment.Center;
																		((System.Windows.Controls.TextBlock)ui).Margin = THK;
																	}
																	else
																		if (s == "Obj21.VAR")
																		{
																			ui = new System.Windows.Controls.TextBlock();
																			((System.Windows.Controls.TextBlock)ui).Text = FzDefVarOption[FzDefVar];
																			((System.Windows.Controls.TextBlock)ui).FontSize = FontSize;
																			((System.Windows.Controls.TextBlock)ui).HorizontalAlignment = System.Windows.HorizontalAlignment.Right;
																			((System.Windows.Controls.TextBlock)ui).VerticalAlignment = System.Windows.VerticalAlignment.Center;
																			((System.Windows.Controls.TextBlock)ui).Margin = THK;
																		}
																		else
																			if (s == "Obj23.VAR")
																			{
																				ui = new System.Windows.Controls.TextBlock();
																				((System.Windows.Controls.TextBlock)ui).Text = FzEventDefVarOption[FzEventDefVar];
																				((System.Windows.Controls.TextBlock)ui).FontSize = FontSize;
																				((System.Windows.Controls.TextBlock)ui).HorizontalAlignment = System.Windows.HorizontalAlignment.Right;
																				((System.Windows.Controls.TextBlock)ui).VerticalAlignment = System.Windows.VerticalAlignment.Center;
																				((System.Windows.Controls.TextBlock)ui).Margin = THK;
																			}
																			else
																				if (s == "Obj34.Var")
																				{
																					ui = new System.Windows.Controls.TextBlock();
																					((System.Windows.Controls.TextBlock)ui).Text = AnaInpDeadBandEventDefVarOption[AnaInpDeadBandEventDefVar];
																					((System.Windows.Controls.TextBlock)ui).FontSize = FontSize;
																					((System.Windows.Controls.TextBlock)ui).HorizontalAlignment = System.Windows.HorizontalAlignment.Right;
																					((System.Windows.Controls.TextBlock)ui).VerticalAlignment = System.Windows.VerticalAlignment.Center;
																					((System.Windows.Controls.TextBlock)ui).Margin = THK;
																				}
																				else
																					if (s == "Rs")
																					{
																						ui = new System.Windows.Controls.CheckBox();
																						((System.Windows.Controls.CheckBox)ui).IsEnabled = false;
																						((System.Windows.Controls.CheckBox)ui).IsChecked = IsResettable;
																						((System.Windows.Controls.CheckBox)ui).HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
																						((System.Windows.Controls.CheckBox)ui).VerticalAlignment = System.Windows.VerticalAlignment.Center;
																						((System.Windows.Controls.CheckBox)ui).Margin = THK;
																					}
																					else
																						if (s == "Fz")
																						{
																							ui = new System.Windows.Controls.CheckBox();
																							((System.Windows.Controls.CheckBox)ui).IsEnabled = false;
																							((System.Windows.Controls.CheckBox)ui).IsChecked = IsFrozenEnabled;
																							((System.Windows.Controls.CheckBox)ui).HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
																							((System.Windows.Controls.CheckBox)ui).VerticalAlignment = System.Windows.VerticalAlignment.Center;
																							((System.Windows.Controls.CheckBox)ui).Margin = THK;
																						}
																						else
																							if (s == "Fz Class 0")
																							{
																								ui = new System.Windows.Controls.CheckBox();
																								((System.Windows.Controls.CheckBox)ui).IsEnabled = false;
																								((System.Windows.Controls.CheckBox)ui).IsChecked = IsFzClass0;
																								((System.Windows.Controls.CheckBox)ui).HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
																								((System.Windows.Controls.CheckBox)ui).VerticalAlignment = System.Windows.VerticalAlignment.Center;
																								((System.Windows.Controls.CheckBox)ui).Margin = THK;
																							}
																							else
																								if (s == "FzEvtClass")
																								{
																									ui = new System.Windows.Controls.TextBlock();
																									((System.Windows.Controls.TextBlock)ui).Text = FzEvtClass.ToString();
																									((System.Windows.Controls.TextBlock)ui).FontSize = FontSize;
																									((System.Windows.Controls.TextBlock)ui).HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
																									((System.Windows.Controls.TextBlock)ui).VerticalAlignment = System.Windows.VerticalAlignment.Center;
																									((System.Windows.Controls.TextBlock)ui).Margin = THK;
																								}
																								else
																								{
																									// An unrecognised title is reported to the user in a
																									// warning box.
																									System.Windows.MessageBox.Show(s, "Unknown Type", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);
																								}
				if (ui != null)
				{
					grd.Children.Add(ui);
					// col advances once per placed control. The row used is the last one, which is
					// the row added at the top of this method.
					System.Windows.Controls.Grid.SetColumn(ui, col++);
					System.Windows.Controls.Grid.SetRow(ui, grd.RowDefinitions.Count - 1);
				}
			}
		}

		/// <summary>
		/// Lines whose function is empty or starts with "$" keep their values. Otherwise, when iKey
		/// equals this line's KeyIec103, both numbers are replaced and the function is stored as
		/// decimal text.
		/// </summary>
		public override void UpdateFunInf(int iKey, byte FunNew, byte InfNew)
		{

			if (IecFun == string.Empty) return;
			if (IecFun.StartsWith("$")) return;
			if (iKey == KeyIec103)
			{
				IecInf = InfNew;
				IecFun = FunNew.ToString();
			}
		}

		/// <summary>
		/// Returns the allowed mask read from the file, not the bits currently set in CROB.
		/// </summary>
		public int CrobMask
		{
			get { return CrobAllowed; }
		}

		/// <summary>
		/// The setters below share one pattern: they act only when the value changes, then set
		/// HasChanged and raise a notification with the property's name.
		/// </summary>
		public double Multiplier
		{
			get
			{ return m_Multiplier; }
			set
			{
				if (m_Multiplier != value)
				{
					m_Multiplier = value;
					HasChanged = true;
					NotifyPropertyChanged("Multiplier");
				}
			}
		}

		public int CounterDeadband
		{
			get { return m_CounterDeadBand; }
			set
			{
				if (m_CounterDeadBand != value)
				{
					m_CounterDeadBand = value;
					HasChanged = true;
					NotifyPropertyChanged("CounterDeadband");
				}
			}
		}

		public double Deadband
		{
			get
			{ return m_Deadband; }
			set
			{
				if (m_Deadband != value)
				{
					m_Deadband = value;
					HasChanged = true;
					NotifyPropertyChanged("Deadband");
				}
			}
		}

		public bool IsInvert
		{
			get
			{ return m_IsInvert; }
			set
			{
				if (m_IsInvert != value)
				{
					m_IsInvert = value;
					HasChanged = true;
					NotifyPropertyChanged("IsInvert");
				}
			}
		}

		public bool IsClass0
		{
			get
			{ return m_Class0; }
			set
			{
				if (m_Class0 != value)
				{
					m_Class0 = value;
					HasChanged = true;
					NotifyPropertyChanged("IsClass0");
				}
			}
		}

		public bool IsFzClass0
		{
			get
			{ return m_FzClass0; }
			set
			{
				if (m_FzClass0 != value)
				{
					m_FzClass0 = value;
					HasChanged = true;
					NotifyPropertyChanged("IsFzClass0");
				}
			}
		}

		/// <summary>
		/// Has no setter, so the value read from a counter line cannot be edited here.
		/// </summary>
		public bool IsResettable
		{
			get { return m_IsResettable; }
		}

		public bool IsFrozenEnabled
		{
			get
			{ return m_IsFrozenEnabled; }
			set
			{
				if (m_IsFrozenEnabled != value)
				{
					m_IsFrozenEnabled = value;
					HasChanged = true;
					NotifyPropertyChanged("IsFrozenEnabled");
				}
			}
		}

		public bool IsPercent
		{
			get
			{ return m_IsPercent; }
			set
			{
				if (m_IsPercent != value)
				{
					m_IsPercent = value;
					HasChanged = true;
					NotifyPropertyChanged("IsPercent");
				}
			}
		}

		/// <summary>
		/// Unlike the other setters, this one sets HasChanged even when the value is unchanged, and
		/// it raises no notification.
		/// </summary>
		public short PointNum
		{
			get { return m_PointNum; }
			set
			{
				m_PointNum = value;
				HasChanged = true;
			}
		}

		/// <summary>
		/// Holds a position in DefVarOption. A value outside that list's range makes DoPrint and
		/// Get throw when they index the list.
		/// </summary>
		public int DefVar
		{
			get { return m_DefVar; }
			set
			{
				if (m_DefVar != value)
				{
					m_DefVar = value;
					HasChanged = true;
					NotifyPropertyChanged("DefVar");
				}
			}
		}

		public int EventDefVar
		{
			get { return m_EventDefVar; }
			set
			{
				if (m_EventDefVar != value)
				{
					m_EventDefVar = value;
					HasChanged = true;
					NotifyPropertyChanged("EventDefVar");
				}
			}
		}

		public int FzDefVar
		{
			get { return m_FzDefVar; }
			set
			{
				if (m_FzDefVar != value)
				{
					m_FzDefVar = value;
					HasChanged = true;
					NotifyPropertyChanged("FzDefVar");
				}
			}
		}

		public int FzEventDefVar
		{
			get { return m_FzEventDefVar; }
			set
			{
				if (m_FzEventDefVar != value)
				{
					m_FzEventDefVar = value;
					HasChanged = true;
					NotifyPropertyChanged("FzEventDefVar");
				}
			}
		}

		public int CmdEvtDefVar
		{
			get { return m_CmdEvtDefVar; }
			set
			{
				if (m_CmdEvtDefVar != value)
				{
					m_CmdEvtDefVar = value;
					HasChanged = true;
					NotifyPropertyChanged("CmdEvtDefVar");
				}
			}
		}

		public int AnaInpDeadBandEventDefVar
		{
			get { return m_AnaInpDeadBandEventDefVar; }
			set
			{
				if (m_AnaInpDeadBandEventDefVar != value)
				{
					m_AnaInpDeadBandEventDefVar = value;
					HasChanged = true;
					NotifyPropertyChanged("AnaInpDeadBandEventDefVar");
				}
			}
		}

		/// <summary>
		/// Return whichever list the constructor chose for this point type. The list decides both
		/// the conversion of file text to an index and the text written back.
		/// </summary>
		public System.Collections.ObjectModel.ObservableCollection<string> DefVarOption
		{
			get { return m_DefVarOption; }
		}

		public System.Collections.ObjectModel.ObservableCollection<string> EventDefVarOption
		{
			get { return m_EventDefVarOption; }
		}

		public System.Collections.ObjectModel.ObservableCollection<string> FzDefVarOption
		{
			get { return m_FzDefVarOption; }
		}

		public System.Collections.ObjectModel.ObservableCollection<string> FzEventDefVarOption
		{
			get { return m_FzEventDefVarOption; }
		}

		public System.Collections.ObjectModel.ObservableCollection<string> CmdEventDefVarOption
		{
			get { return m_CmdEventDefVarOption; }
		}

		public System.Collections.ObjectModel.ObservableCollection<string> AnaInpDeadBandEventDefVarOption
		{
			get { return m_AnaInpDeadBandEventDefVarOption; }
		}

		/// <summary>
		/// True when the constructor saw the optional version 2 fields, or for double-bit inputs
		/// and counters.
		/// </summary>
		public bool IsV2
		{
			get { return m_Version > 1; }
		}

		/// <summary>
		/// Setters are protected, and in this class only the constructor assigns these values.
		/// </summary>
		public CBitwise Class
		{
			get { return m_Class; }
			protected set { m_Class = value; }
		}

		public CBitwise CmdEvtClass
		{
			get { return m_CmdEvtClass; }
			protected set { m_CmdEvtClass = value; }
		}

		public CBitwise FzEvtClass
		{
			get { return m_FzEvtClass; }
			protected set { m_FzEvtClass = value; }
		}

		public CBitwise CROB
		{
			get { return m_CROB; }
			protected set { m_CROB = value; }
		}

		#endregion Public Properties

		#region Public Methods

		/// <summary>
		/// Attached to every option of each bitwise mask, so toggling any bit marks the line
		/// changed.
		/// </summary>
		public void OnBitwiseChanged(object Sender, System.EventArgs e)
		{
			HasChanged = true;
		}

		#endregion Public Methods

		#region Private Methods

		/// <summary>
		/// Each value is padded on the left to the width its field had in the file. PadLeft never
		/// truncates, so field " 3" with PointNum 12 becomes "12", while 123 widens the field to
		/// "123".
		/// </summary>
		private void UpdateCommonBlock()
		{
			Fields[1] = PointNum.ToString().PadLeft(Fields[1].Length);
			Fields[2] = Class.BitMask.ToString().PadLeft(Fields[2].Length);
			Fields[3] = DefVarOption[DefVar].PadLeft(Fields[3].Length); //convert from index to ascii
			Fields[4] = EventDefVarOption[EventDefVar].PadLeft(Fields[4].Length); //convert from index to ascii
		}

		/// <summary>
		/// Rewrites the fields shared by binary lines and returns the index of the first field
		/// after the invert flag. That index is 7 for a "$" function, which has no
		/// information-number field, and 8 otherwise.
		/// </summary>
		private int UpdateBinaryBlock()
		{
			int Index = 8;
			UpdateCommonBlock();
			if (IecFun.StartsWith("$"))
			{
				Fields[6] = (IsInvert ? "1" : "0").PadLeft(Fields[6].Length);
				Index = 7;
			}
			else
			{
				// A parse and format round trip normalises the function text. For example, "0160"
				// is written back as "160", padded to the old width.
				Fields[5] = int.Parse(IecFun).ToString().PadLeft(Fields[5].Length);
				Fields[6] = (IecInf).ToString().PadLeft(Fields[6].Length);
				Fields[7] = (IsInvert ? "1" : "0").PadLeft(Fields[7].Length);
			}
			return Index;
		}

		/// <summary>
		/// Fields 5 and 6 are left untouched. The optional fields are written only when the
		/// original line had them, so a line keeps its version on output.
		/// </summary>
		private void UpdateAnalogueBlock()
		{
			UpdateCommonBlock();
			// The old field text and its width are passed along with the new value.
			Fields[7] = FileUtils.GetDoubleAsString(Multiplier, Fields[7], Fields[7].Length);
			Fields[8] = FileUtils.GetDoubleAsString(Deadband, Fields[8], Fields[8].Length);
			Fields[9] = (IsPercent ? "1" : "0").PadLeft(Fields[9].Length);
			if (Fields.Length > 10)
			{
				Fields[10] = IecFun.PadLeft(Fields[10].Length);
				Fields[11] = (IecInf).ToString().PadLeft(Fields[11].Length);
			}

			if (Fields.Length > 12)
			{
				Fields[12] = (IsClass0 ? "1" : "0").PadLeft(Fields[12].Length);
				Fields[13] = AnaInpDeadBandEventDefVarOption[AnaInpDeadBandEventDefVar].PadLeft(Fields[13].Length); //convert from index to ascii
			}
		}

		/// <summary>
		/// Writes the fixed counter layout read by the constructor, fields 7 to 16. Fields 5 and 6
		/// are left as read.
		/// </summary>
		private void UpdateCounterBlock()
		{
			UpdateCommonBlock();
			Fields[7] = CounterDeadband.ToString().PadLeft(Fields[7].Length);
			Fields[8] = IecFun.PadLeft(Fields[8].Length);
			Fields[9] = (IecInf).ToString().PadLeft(Fields[9].Length);
			Fields[10] = (IsClass0 ? "1" : "0").PadLeft(Fields[10].Length);
			Fields[11] = (IsResettable ? "1" : "0").PadLeft(Fields[11].Length);
			Fields[12] = (IsFrozenEnabled ? "1" : "0").PadLeft(Fields[12].Length);
			Fields[13] = FzEvtClass.BitMask.ToString().PadLeft(Fields[13].Length);
			Fields[14] = FzDefVarOption[FzDefVar].PadLeft(Fields[14].Length); //convert from index to ascii
			Fields[15] = FzEventDefVarOption[FzEventDefVar].PadLeft(Fields[15].Length); //convert from index to ascii
			Fields[16] = (IsFzClass0 ? "1" : "0").PadLeft(Fields[16].Length);
		}

		#endregion Private Methods

		#region Public Methods

		/// <summary>
		/// Updates Fields in place for the entry type and returns the joined line. An ET_Unknown
		/// line returns its fields as parsed.
		/// </summary>
		public override string Get()
		{
            int Index;
            if (eType == EntryType.ET_BININP)
			{
				Index = UpdateBinaryBlock();
				// Class 0 is written only if the line had that field, which keeps a version 1 line
				// at version 1.
				if (Index < Fields.Length)
				{
					Fields[Index] = (IsClass0 ? "1" : "0").PadLeft(Fields[Index].Length);
				}
			}
			else
				if (eType == EntryType.ET_BINOUT)
				{
					Index = UpdateBinaryBlock();
					// Follows the constructor's order: CROB bits, allowed mask, then the three
					// version 2 fields when the line had them. The variation is converted from an
					// index back to text.
					Fields[Index] = CROB.BitMask.ToString().PadLeft(Fields[Index].Length);
					Index++;
					Fields[Index] = CrobAllowed.ToString().PadLeft(Fields[Index].Length);
					Index++;
					if (Index < Fields.Length)
					{
						Fields[Index] = (IsClass0 ? "1" : "0").PadLeft(Fields[Index].Length);
						Index++;
						Fields[Index] = CmdEvtClass.BitMask.ToString().PadLeft(Fields[Index].Length);
						Index++;
						Fields[Index] = CmdEventDefVarOption[CmdEvtDefVar].PadLeft(Fields[Index].Length);
					}
				}
				else
					if (eType == EntryType.ET_ANAINP)
					{
						UpdateAnalogueBlock();
					}
					else
						if (eType == EntryType.ET_BDBINP)
						{
							Index = UpdateBinaryBlock();
							// Double-bit lines always have the class 0 field, so it is written
							// without a length check.
							Fields[Index] = (IsClass0 ? "1" : "0").PadLeft(Fields[Index].Length);
						}
						else
							if (eType == EntryType.ET_COUNTR)
							{
								UpdateCounterBlock();
							}
			// A disabled line gets ";//" in front. The comment is appended as it was read.
			return (IsEnabled ? "" : ";//") + GetFields() + ";" + Comment;
		}

		#endregion Public Methods
	}
}
