using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Net;
using System.Net.Sockets;

namespace Fenlelio.Comms
{
	/// <summary>
	/// Holds the settings for a UDP connection.
	/// </summary>	
	public class Class103UDPSettings
	{
		private IPAddress m_RelayIP;
		public IPAddress RelayIP
		{
			get
			{
				return m_RelayIP;
			}
			set
			{
				m_RelayIP = value;
			}
		}

		/// <summary>
		/// The relay's port, 50000 unless set.
		/// </summary>
		private int m_RelayPort = 50000;
		public int RelayPort
		{
			get
			{
				return m_RelayPort;
			}
			set
			{
				m_RelayPort = value;
			}
		}

		/// <summary>
		/// OpenConnection raises this value whenever the port is already taken.
		/// </summary>
		private int m_PCPort = 60001;
		public int PCPort
		{
			get
			{
				return m_PCPort;
			}
			set
			{
				m_PCPort = value;
			}
		}

		public Class103UDPSettings(IPAddress RelayIP)
		{
			m_RelayIP = RelayIP;
		}

		public override string ToString()
		{
			return string.Format("{0}({1})", m_RelayIP, m_RelayPort);
		}
	}

	/// <summary>
	/// Encapsulates the IEC60870-5-103 protocol over UDP.
	/// </summary>
	public class Class103UDP : Class103
	{
		#region Construction...
		/// <summary>
		/// Constructs an object to communciate with a relay.
		/// </summary>
		/// <param name="UdpSettings">The UDP settings for the communication.</param>
		public Class103UDP(Class103UDPSettings UdpSettings)
			: base()
		{
			// Assigned before the listener is started, so the object is fully set up when it is
			// handed over.
			m_UdpSettings = UdpSettings;

			// finally start listener for background events.
			SpontaneousEventListener.Start(this);
		}
		#endregion

		private UdpClient m_UdpClient;
		private Class103UDPSettings m_UdpSettings;

		#region Open and Close Connections...
		/// <summary>
		/// Opens the UDP port for communication.
		/// </summary>
		/// <returns>True success. False failed.</returns>
		public override bool OpenConnection()
		{
			// assume pass.
			bool bOk = true;

			try
			{
				// Up to 100 local ports are tried, counting up from PCPort. With the default 60001
				// that is 60001 to 60100.
				int Tries = 100;

				// always close the port first.
				CloseConnection();

				// the remote port is different that the response expected from the remote, so....
				// we try to find a port that works from 60001 - 60100;
				while (true)
				{
					try
					{
						m_UdpClient = new UdpClient(m_UdpSettings.PCPort);
						break;
					}
					catch
					{
						Tries -= 1;
						// The incremented port stays in the settings, so the next OpenConnection
						// starts from the last port tried rather than from 60001.
						m_UdpSettings.PCPort += 1;
					}

					// if out of tries then give up.....
					if (Tries <= 0)
					{
						m_UdpClient = null;
						break;
					}
				}

				// and now open the client to talk to the relay
				IPEndPoint RemoteEndpoint = new IPEndPoint(m_UdpSettings.RelayIP, m_UdpSettings.RelayPort);
				// If no local port could be bound, the client is null here. The exception from
				// Connect lands in the catch below, and the method returns false.
				m_UdpClient.Connect(RemoteEndpoint);
			}
			catch
			{
				bOk = false;
			}

			return bOk;
		}

		/// <summary>
		/// Closes down the UDP client.
		/// </summary>
		/// <returns>True success, false failed.</returns>
		public override bool CloseConnection()
		{
			// assume pass.
			bool bOk = true;

			try
			{
				// close the port
				if (m_UdpClient != null)
				{
					// Nulling the client afterwards makes a second call do nothing.
					m_UdpClient.Close();
					m_UdpClient = null;
				}
			}
			catch
			{
				bOk = false;
			}

			return bOk;
		}

		#endregion

		#region Overriden Methods...
		/// <summary>
		/// The name of the connection.
		/// </summary>
		/// <returns>The name of the connection.</returns>
		public override string ToString()
		{
			string strRet = "UDP/103";
			if (m_UdpSettings != null)
			{
				strRet += " - " + m_UdpSettings.ToString();
			}
			return strRet;
		}

		/// <summary>
		/// Sends a frame and optionally receives a response.
		/// </summary>
		/// <param name="Frame">The frame to send.</param>
		/// <param name="iFrameLength">The amount of data to send.</param>
		/// <param name="bExpectResponse">Are we expecting data back from the relay.</param>
		/// <param name="ResponseTimeOut">How long should we wait for a response.</param>
		/// <param name="Response">A buffer to receive the response.</param>
		/// <param name="iMaxResponse">The maximum size of a response that we can receive into our buffer.</param>
		/// <returns>The amount of data received.</returns>
		protected override int Write(byte[] Frame, int iFrameLength, bool bExpectResponse,
			TimeSpan ResponseTimeOut, byte[] Response, int iMaxResponse)
		{
			IPEndPoint ep = new IPEndPoint(IPAddress.Any, 0);
			int iResponse = 0;

			// send the frame.
			m_UdpClient.Send(Frame, iFrameLength);

			// set a time out on our receive.
			m_UdpClient.Client.ReceiveTimeout = (int)ResponseTimeOut.TotalMilliseconds;

			try
			{
				// wait for returned data for a short while.
				m_UdpClient.Client.Blocking = true;
				// Only one datagram is read. A timeout or socket error returns 0.
				byte[] bRec = m_UdpClient.Receive(ref ep);
				// A datagram larger than iMaxResponse is dropped and 0 is returned, leaving
				// Response untouched.
				if (bRec.Length <= iMaxResponse)
				{
					iResponse = bRec.Length;
					bRec.CopyTo(Response, 0);
				}
			}
			catch
			{
				// nothing To do, oh well.
				iResponse = 0;
			}
			return iResponse;
		}

		#endregion
	}

	/// <summary>
	/// Static information extracted from the replay.
	/// </summary>
	public class DeviceInfo
	{
		public const string Field_FirmwareArticleNumber = "Firmware Art No";
		public const string Field_BuildDate = "Build Date";
		public const string Field_BuildTime = "Build Time";
		public const string Field_CodeCrc = "Code CRC";
		public const string Field_BootBlockArticleNumber = "Boot Block Art No";
		public const string Field_StartupType = "Startup Type";
		public const string Field_InputsRequired = "Inputs Required";
		public const string Field_RelaysRequired = "Relays Required";
		public const string Field_AnalogsRequired = "Analogs Required";
		public const string Field_LedsRequired = "LEDs Required";
		public const string Field_KeysRequired = "Keys Required";
		public const string Field_ComPortsRequired = "Com Ports Required";
		public const string Field_ProductArticleNumber = "Product Art No";
		public const string Field_ProductName = "Product Name";
		public const string Field_ReleaseDate = "Release Date";
		public const string Field_ReleaseTime = "Release Time";
		public const string Field_NumberOfSettingsGroups = "Number Of Settings Groups";
		public const string Field_RelayIdentifier = "Relay Identifier";
		public const string Field_NumberOfWaveformRecords = "Number Of Waveform Records";
		public const string Field_NumberOfArchivedWaveforms = "Number Of Archived Waveforms";
		public const string Field_NumberOfArchivedFaults = "Number Of Archived Faults";
		public const string Field_NumberOfArchivedEvents = "Number Of Archived Events";
		public const string Field_MaxBooleans = "Max Booleans";
		public const string Field_QuickLogicEquations = "Quick Logic Equations";
		public const string Field_IEC61850IpAddress = "IEC61850 IP Address";
		public const string Field_IEC61850Subnet = "IEC61850 Subnet";
		public const string Field_IEC61850Gateway = "IEC61850 Gateway";
		public const string Field_StatusInputs = "Status Inputs";
		public const string Field_OutputRelays = "Output Relays";
		public const string Field_DocId = "DOC ID";

		/// <summary>
		/// Every property reads this dictionary on each access and falls back to a default when the
		/// key is absent.
		/// </summary>
		private Dictionary<string, string> m_Info = null;

		public string FirmwareArticleNumber
		{
			get
			{
				return FetchStringOrDefault(Field_FirmwareArticleNumber);
			}
		}

		public string BootBlockArticleNumber
		{
			get
			{
				return FetchStringOrDefault(Field_BootBlockArticleNumber);
			}
		}

		public string ProductArticleNumber
		{
			get
			{
				return FetchStringOrDefault(Field_ProductArticleNumber);
			}
		}

		public string ProductName
		{
			get
			{
				return FetchStringOrDefault(Field_ProductName);
			}
		}

		public string RelayIdentifier
		{
			get
			{
				return FetchStringOrDefault(Field_RelayIdentifier);
			}
		}

		public string DocID
		{
			get
			{
				return FetchStringOrDefault(Field_DocId);
			}
		}

		/// <summary>
		/// A CRC of the main firmware.
		/// </summary>
		public string CodeCrc
		{
			get
			{
				return FetchStringOrDefault(Field_CodeCrc);
			}
		}

		/// <summary>
		/// Describes the power on type (eg normal, serious, watchdog, etc).
		/// </summary>
		public string StartupType
		{
			get
			{
				return FetchStringOrDefault(Field_StartupType);
			}
		}

		public int InputsRequired
		{
			get
			{
				return FetchIntOrDefault(Field_InputsRequired);
			}
		}

		public int RelaysRequired
		{
			get
			{
				return FetchIntOrDefault(Field_RelaysRequired);
			}
		}

		public int AnalogesRequired
		{
			get
			{
				return FetchIntOrDefault(Field_AnalogsRequired);
			}
		}

		public int LedsRequired
		{
			get
			{
				return FetchIntOrDefault(Field_LedsRequired);
			}
		}

		public int KeysRequired
		{
			get
			{
				return FetchIntOrDefault(Field_KeysRequired);
			}
		}

		public int ComPortsRequired
		{
			get
			{
				return FetchIntOrDefault(Field_ComPortsRequired);
			}
		}

		public int NumberOfWaveformRecords
		{
			get
			{
				return FetchIntOrDefault(Field_NumberOfWaveformRecords);
			}
		}

		public int NumberOfArchivedWaveformRecords
		{
			get
			{
				return FetchIntOrDefault(Field_NumberOfArchivedWaveforms);
			}
		}

		public int NumberOfArchivedFaults
		{
			get
			{
				return FetchIntOrDefault(Field_NumberOfArchivedFaults);
			}
		}

		public int NumberOfArchivedEvents
		{
			get
			{
				return FetchIntOrDefault(Field_NumberOfArchivedEvents);
			}
		}

		public int MaxBooleans
		{
			get
			{
				return FetchIntOrDefault(Field_MaxBooleans);
			}
		}

		public int QuickLogicEquations
		{
			get
			{
				return FetchIntOrDefault(Field_QuickLogicEquations);
			}
		}

		public int StatusInputs
		{
			get
			{
				return FetchIntOrDefault(Field_StatusInputs);
			}
		}

		public int OutputRelays
		{
			get
			{
				return FetchIntOrDefault(Field_OutputRelays);
			}
		}

		public int NumberOfSettingsGroups
		{
			get
			{
				return FetchIntOrDefault(Field_NumberOfSettingsGroups);
			}
		}

		public IPAddress IEC61850IpAddress
		{
			get
			{
				return FetchIpOrDefault(Field_IEC61850IpAddress);
			}
		}

		public IPAddress IEC61850Subnet
		{
			get
			{
				return FetchIpOrDefault(Field_IEC61850Subnet);
			}
		}

		public IPAddress IEC61850Gateway
		{
			get
			{
				return FetchIpOrDefault(Field_IEC61850Gateway);
			}
		}

		/// <summary>
		/// The time and date that the software was built.
		/// </summary>	
		public DateTime BuildDateTime
		{
			get
			{
				return FetchDateTimeOrDefault(Field_BuildDate, Field_BuildTime);
			}
		}

		/// <summary>
		/// The time and data that the software was released.
		/// </summary>
		public DateTime ReleaseDateTime
		{
			get
			{
				return FetchDateTimeOrDefault(Field_ReleaseDate, Field_ReleaseTime);
			}
		}

		/// <summary>
		/// Constructs a new device info query - holds the information retreived from reading the
		/// device information.
		/// </summary>
		/// <param name="Info">The info retrieved from the device.</param>
		public DeviceInfo(Dictionary<string, string> Info)
		{
			// The dictionary reference is kept, not copied, so later changes to it show through
			// the properties. A null Info makes every property throw.
			m_Info = Info;
		}

		/// <summary>
		/// Retrieves the string for the key or an empty string if it doesn't exist.
		/// </summary>
		/// <param name="Key">The dictionary key to use.</param>
		/// <returns>A string or empty string if the key is not found.</returns>
		private string FetchStringOrDefault(string Key)
		{
			string Ret = string.Empty;
			if (m_Info.ContainsKey(Key))
			{
				Ret = m_Info[Key];
			}
			return Ret;
		}

		/// <summary>
		/// Retrieves the integer for the key or default the integer doesn't exist or cannot be converted.
		/// </summary>
		/// <param name="Key">The dictionary key to use.</param>
		/// <returns>A number or zero.</returns>
		private int FetchIntOrDefault(string Key)
		{
			int Ret = 0;
			if (m_Info.ContainsKey(Key))
			{
				// TryParse writes 0 on failure, so a missing value and a non-numeric value both
				// read as 0.
				int.TryParse(m_Info[Key], out Ret);
			}
			return Ret;
		}

		/// <summary>
		/// Retrieves the IP address for the key or 0.0.0.0 if it doesn't exist.
		/// </summary>
		/// <param name="Key">The dictionary key to use.</param>
		/// <returns>An IP address or 0.0.0.0 if the key is not found.</returns>
		private IPAddress FetchIpOrDefault(string Key)
		{
			IPAddress Ret;
			byte[] b = new byte[4];
			Ret = new IPAddress(b);
			if (m_Info.ContainsKey(Key))
			{
				IPAddress.TryParse(m_Info[Key], out Ret);
			}
			return Ret;
		}

		/// <summary>
		/// Retrieves the date time for the date key and an optional time key from the info dictionary.
		/// </summary>
		/// <param name="DateKey">The dictionary key for the date.</param>
		/// <param name="TimeKey">The dictionary key for the time.</param>
		/// <returns>A DateTime or 1/1/2000 if the date key is not found.</returns>
		private DateTime FetchDateTimeOrDefault(string DateKey, string TimeKey)
		{
			// This default is kept when the date key is missing. A time without a date is ignored.
			DateTime Ret = new DateTime(2000, 1, 1, 0, 0, 0);
			string Pattern;
			string Format = " HH:mm:ss";
			string v;
			bool time = m_Info.ContainsKey(TimeKey), date = m_Info.ContainsKey(DateKey);

			// If there is any value to extract.
			if (date)
			{
				// get the pieces to parse.
				v = m_Info[DateKey];
				if (time)
				{
					v += " " + m_Info[TimeKey];
				}

				//  Old Version was "MMM d yyyy"
				Pattern = "MMM d yyyy" + (time ? Format : string.Empty);
				// Tries the month-name form first, e.g. "Aug 19 2013 11:37:50". AllowInnerWhite
				// also accepts a padded day such as "Aug  9 2013". A null provider means the
				// current culture, so month names must match it.
				if (!DateTime.TryParseExact(v, Pattern, null, System.Globalization.DateTimeStyles.AllowInnerWhite, out Ret))
				{
					// New Version is dd/MM/yyyy
					Pattern = "dd/MM/yyyy" + (time ? Format : string.Empty);
					// The second form is numeric, e.g. "19/08/2013 11:37:50".
					DateTime.TryParseExact(v, Pattern, null, System.Globalization.DateTimeStyles.AllowInnerWhite, out Ret);
				}
			}

			return Ret;
		}
	}

	/// <summary>
	/// Describes a meter in the relay.
	/// </summary>	
	public class MeterInfo
	{
		private eMeterType m_Type = eMeterType.None;
		private string m_Parent;
		private string m_Description;
		private string m_Text;
		private string m_CommsText;
		private string m_Units;
		private string m_Value;

		public eMeterType Type
		{
			get
			{
				return m_Type;
			}
		}

		public string Parent
		{
			get
			{
				return m_Parent;
			}
		}

		public string Description
		{
			get
			{
				return m_Description;
			}
		}

		public string Text
		{
			get
			{
				return m_Text;
			}
		}

		public string CommsText
		{
			get
			{
				return m_CommsText;
			}
		}

		public string Units
		{
			get
			{
				return m_Units;
			}
		}

		public string Value
		{
			get
			{
				return m_Value;
			}
		}

		public MeterInfo(string Type, string Parent, string Description, string Text, string CommsText, string Units, string Value)
		{
			// Each letter in Type adds one flag, case-sensitive and in any order. For example,
			// "HA" gives Hidden | Analogue. Unknown letters are ignored, and a null Type throws.
			m_Type = eMeterType.None;
			if (Type.Contains("H")) m_Type |= eMeterType.Hidden;
			if (Type.Contains("A")) m_Type |= eMeterType.Analogue;
			if (Type.Contains("D")) m_Type |= eMeterType.Digital;
			if (Type.Contains("N")) m_Type |= eMeterType.Counter;
			if (Type.Contains("X")) m_Type |= eMeterType.Complex;
			if (Type.Contains("Y")) m_Type |= eMeterType.Display;
			if (Type.Contains("C")) m_Type |= eMeterType.Comms;
			if (Type.Contains("R")) m_Type |= eMeterType.Resetable;

			m_Parent = Parent;
			m_Description = Description;
			m_Text = Text;
			m_CommsText = CommsText;
			m_Units = Units;
			m_Value = Value;
		}
	}

	/// <summary>
	/// Describes a boolean "meter" in the relay.
	/// </summary>
	public class BooleanInfo
	{
		private int m_Number;

		private string m_Name;

		private bool m_State;

		private uint m_Location;

		private bool m_StarterState;

		private uint m_StarterLocation;

		public int Number
		{
			get
			{
				return m_Number;
			}
		}

		public string Name
		{
			get
			{
				return m_Name;
			}
		}

		public bool State
		{
			get
			{
				return m_State;
			}
		}

		public uint Location
		{
			get
			{
				return m_Location;
			}
		}

		public string LocationHex
		{
			get
			{
				// For example, location 26 gives "0x0000001a".
				return string.Format("0x{0:x8}", m_Location);

			}
		}

		public bool StarterState
		{
			get
			{
				return m_StarterState;
			}
		}

		public uint StarterLocation
		{
			get
			{
				return m_StarterLocation;
			}
		}

		public string StarterLocationHex
		{
			get
			{
				return string.Format("0x{0:x8}", m_StarterLocation);
			}
		}

		public bool HasStarter
		{
			get
			{
				// A starter location of 0 means no starter. The four-argument constructor always
				// sets 0.
				return (m_StarterLocation != 0);
			}
		}

		public BooleanInfo(string Name, bool State, uint Location, int Number, bool StarterState, uint StaterLocation)
		{
			Initialise(Name, State, Location, Number, StarterState, StaterLocation);
		}

		public BooleanInfo(string Name, bool State, uint Location, int Number)
		{
			Initialise(Name, State, Location, Number, false, 0);
		}

		/// <summary>
		/// Sets the params for the object.
		/// </summary>
		private void Initialise(string Name, bool State, uint Location, int Number, bool StarterState, uint StarterLocation)
		{
			m_Name = Name;
			m_State = State;
			m_Location = Location;
			m_Number = Number;
			m_StarterState = StarterState;
			m_StarterLocation = StarterLocation;
		}

		/// <summary>
		/// Describes the boolean.
		/// </summary>
		/// <returns>The boolean as string.</returns>
		public override string ToString()
		{
			// For example, "[3]Trip (True)".
			return string.Format("[{2}]{0} ({1})", m_Name, m_State, m_Number);
		}
	}

	/// <summary>
	/// Holds the result of analyising the current resource usage of the relay.
	/// </summary>
	public class ResourceUsageInfo
	{
		private string m_RawText;
		public string RawText
		{
			get
			{
				return m_RawText;
			}
		}

		private int m_HeapSpace = 0;
		public int HeapSpace
		{
			get
			{
				return m_HeapSpace;
			}
		}

		private int m_DebugScratchpad = 0;
		public int DebugScratchpad
		{
			get
			{
				return m_DebugScratchpad;
			}
		}

		private int m_TextFilesSpace = 0;
		public int TextFilesSpace
		{
			get
			{
				return m_TextFilesSpace;
			}
		}

		private int m_BinaryFilesSpace = 0;
		public int BinaryFilesSpace
		{
			get
			{
				return m_BinaryFilesSpace;
			}
		}

		private int m_SecureStorageFree = 0;
		public int SecureStorageFree
		{
			get
			{
				return m_SecureStorageFree;
			}
		}

		private int m_CodeStorageFree = 0;
		public int CodeStorageFree
		{
			get
			{
				return m_CodeStorageFree;
			}
		}

		private int m_ConstantStringStorageFree = 0;
		public int ConstantStringStorageFree
		{
			get
			{
				return m_ConstantStringStorageFree;
			}
		}

		private int m_StackFree = 0;
		public int StackFree
		{
			get
			{
				return m_StackFree;
			}
		}

		public ResourceUsageInfo(string RawText)
		{
			this.m_RawText = RawText;

			// Multiline lets ^ match at the start of each line. A line such as "Space on heap
			// 1234 bytes (12%)." yields the name "Space on heap" and 1234, because the lazy name
			// stops before the whitespace ahead of the number. Negative numbers are accepted.
			System.Text.RegularExpressions.Regex ResourceLine = new System.Text.RegularExpressions.Regex("^(.+?)\\s+(-?\\d+) bytes \\(.*?\\)\\.", System.Text.RegularExpressions.RegexOptions.Multiline);
			foreach (System.Text.RegularExpressions.Match m in ResourceLine.Matches(RawText))
			{
				string Name = m.Groups[1].Value;
				// Convert.ToInt32 throws on a value outside the int range, so one such line stops
				// the whole constructor.
				int Value = Convert.ToInt32(m.Groups[2].Value);
				// Names must match exactly, case included. Unmatched lines and unknown names leave
				// a field at 0, and a repeated name keeps its last value.
				switch (Name)
				{
					case "Space on heap":
						this.m_HeapSpace = Value;
						break;
					case "Debug Scratchpad":
						this.m_DebugScratchpad = Value;
						break;
					case "Space for text files":
						this.m_TextFilesSpace = Value;
						break;
					case "Space for binary files":
						this.m_BinaryFilesSpace = Value;
						break;
					case "Free secure storage":
						this.m_SecureStorageFree = Value;
						break;
					case "Free Code storage":
						this.m_CodeStorageFree = Value;
						break;
					case "Free Const String storage":
						this.m_ConstantStringStorageFree = Value;
						break;
					case "Free Stack":
						this.m_StackFree = Value;
						break;
				}
			}
		}
	}

	// used to hold analoque readings.
	public class AnalogueChannel
	{
		public long[] arrCh;
		/// <summary>
		/// These start at the opposite extremes so the first sample replaces both.
		/// </summary>
		public long Max = long.MinValue, Min = long.MaxValue;

		public AnalogueChannel(int Length)
		{
			arrCh = new long[Length];
		}
	}

	// used to hold spontaneous event desriptions, the types of events and there descriptions.
	public class EventDescription
	{
		public string Description;
		public int FUN;
		public int INF;
		public bool RaisedOnly;

		public EventDescription(int iFun, int iInf, bool bRO, string Desc)
		{
			Description = Desc;
			FUN = iFun;
			INF = iInf;
			RaisedOnly = bRO;
		}
	}

	// used to hold the definition of measurands, numbers, units and flags.
	public class MeasurandDefinition
	{
		public int Number;
		public string Name;
		public string Unit;
		public uint Flag;

		public MeasurandDefinition(int Num, string n, string u, uint f)
		{
			Number = Num;
			Name = n;
			Unit = u;
			Flag = f;
		}
	}

	// used to hold the definition of commands.
	public class CommandDefinition
	{
		public byte FUN, INF;
		public string Name;
		public bool IsDouble;

		public CommandDefinition(byte iFun, byte iInf, string n, bool bIsDouble)
		{
			FUN = iFun;
			INF = iInf;
			Name = n;
			IsDouble = bIsDouble;
		}
	}

	/// <summary>
	/// Describes a spontaneous event received from the relay.
	/// </summary>
	public class EventState
	{
		public byte FUN, INF, State;
		public ushort Years, ms;
		public byte Hours, Mins, Days, Months;

		public EventState(byte iFun, byte iInf, byte bState, byte Hrs, byte Mns, ushort msec,
			byte Dys, byte Mts, ushort Yrs)
		{
			FUN = iFun;
			INF = iInf;
			State = bState;
			Hours = Hrs;
			Mins = Mns;
			ms = msec;
			Days = Dys;
			Months = Mts;
			Years = Yrs;
		}
	}

	/// <summary>
	/// Holds extended spontaneous events data.
	/// </summary>
	public class ExtendedEventData
	{
		public int COT { get; set; }
		public int FUN { get; set; }
		public int INF { get; set; }
		private float? m_SCL;
		private string m_DPI_EN;
		public string Time { get; set; }
		public string Value
		{
			get
			{
				// The scaled value wins when set; otherwise the DPI text is returned. The float is
				// formatted in the current culture.
				return m_SCL == null ? m_DPI_EN : m_SCL.ToString();
			}
		}

		/// <summary>
		/// Initialises an instance of the class ExtendedEventData.
		/// </summary>
		public ExtendedEventData(int Cot = -1, int FunNumber = -1, int InfNumber = -1,
			float? Scl = null, string DPI = "", string Time = "")
		{
			this.COT = Cot;
			this.FUN = FunNumber;
			this.INF = InfNumber;
			this.m_SCL = Scl;
			this.m_DPI_EN = DPI;
			this.Time = Time;
		}
		/// <summary>
		/// A call with no arguments resolves to this constructor rather than the one above. Both
		/// give the same -1 and empty values.
		/// </summary>
		public ExtendedEventData()
		{
			this.COT = -1;
			this.FUN = -1;
			this.INF = -1;
			this.m_SCL = null;
			this.m_DPI_EN = "";
			this.Time = "";
		}
	}

	/// <summary>
	/// Describes a fault record, including settings group, date and time and fault values.
	/// </summary>
	public class FaultRecord
	{
		/// <summary>
		/// Any part not found in the string keeps its default: FaultNumber 0, SettingsGroup 0 and
		/// TimeStamp DateTime.MinValue.
		/// </summary>
		public int SettingsGroup { get; set; }
		public int FaultNumber { get; set; }
		public DateTime TimeStamp { get; set; }
		public Dictionary<string, ValueAndUnit<float>> Values = new Dictionary<string, ValueAndUnit<float>>();

		/// <summary>
		/// Constructs a fault record from a data item given back from a relay.
		/// </summary>
		public FaultRecord(string FaultString)
		{
			// extract the fault number from the fault string e.g RECORD,Fault Rec 4, 19/08/2013 11:37:50.339 G5.\n15,1,1,0.858In
			System.Text.RegularExpressions.Regex rx = new System.Text.RegularExpressions.Regex(@"\d+");
			// Takes the first run of digits anywhere in the string. In the example that is the 4
			// of "Fault Rec 4", so no digit may appear before the record number.
			System.Text.RegularExpressions.Match match = rx.Match(FaultString);
			if (match.Success)
			{
				FaultNumber = Int32.Parse(match.Value);
			}

			// extract the time stamp
			rx = new System.Text.RegularExpressions.Regex(@"\d{2}/\d{2}/\d{4} \d{2}:\d{2}:\d{2}\.\d{3}");
			match = rx.Match(FaultString);
			if (match.Success)
			{
				// Convert.ToDateTime uses the current culture, so "19/08/2013" reads as day then
				// month only where that culture orders it so.
				TimeStamp = Convert.ToDateTime(match.Value);
			}

			// extract the settings group number
			rx = new System.Text.RegularExpressions.Regex(@"G[1-8]");
			match = rx.Match(FaultString);
			if (match.Success)
			{
				// For example, "G5" gives 5. The first G followed by 1 to 8 anywhere in the string
				// is used.
				SettingsGroup = Int32.Parse(match.Value[1].ToString());
			}

			// get a list of all of the fault names and values e.g 18,1,28,0.227In
			List<string> FaultItems = new List<string>(FaultString.Split((char[])null, StringSplitOptions.RemoveEmptyEntries));

			// for each of the fault items extract the number, value and unit.
			// value could be current (xxIn) or voltage (nV).
			rx = new System.Text.RegularExpressions.Regex(@"(?<name>.*?)=(?<value>\d{1}\.\d{3})(?<unit>.*?)$");
			// Items come from splitting on any whitespace, so a name containing a space keeps only
			// its last word.
			foreach (string sItem in FaultItems)
			{
				// Only values of exactly one digit, a point and three digits match. For example,
				// "Ia=0.858In" gives name "Ia", value 0.858 and unit "In", while "Ia=12.345A" is
				// skipped.
				match = rx.Match(sItem);
				if (match.Success)
				{
					// split out the value/units and number/
					ValueAndUnit<float> Item = new ValueAndUnit<float>();
					Item.Unit = match.Groups["unit"].Value;
					Item.Value = float.Parse(match.Groups["value"].Value);
					string Key = match.Groups["name"].Value;
					// Add throws on a repeated name, which fails the whole constructor.
					this.Values.Add(Key, Item);
				}
			}
		}
	}

	/// <summary>
	/// A single data record from a relay.
	/// </summary>	
	public class DataRecordLog
	{
		public DateTime TimeStamp = DateTime.MinValue;
		public Dictionary<string, float> Data = new Dictionary<string, float>();

		/// <summary>
		/// Constructs a data record from a data item given back from a relay.
		/// </summary>
		public DataRecordLog(string DataRecordString, string DataChannelNames)
		{
			// split the tab separated channel names, dropping any empty ones
			string sTemp = DataChannelNames;
			// Names are split on tabs only and trimmed, while values are split on any whitespace.
			// The nth name pairs with the nth value, so a value containing a space shifts every
			// later column.
			List<string> ColumnNames = new List<string>(sTemp.Split(new char[] { '\x09' }, StringSplitOptions.RemoveEmptyEntries)).ConvertAll<string>(delegate(string S) { return S.Trim(); });
			List<string> Data = new List<string>(DataRecordString.Split((char[])null, StringSplitOptions.RemoveEmptyEntries));

			int i = 0;
			// Stops at the shorter of the two lists; extra names or values are ignored.
			for (; i < ColumnNames.Count && i < Data.Count; i++)
			{
				// the date and time columns are handled specially as they are split over two columns (also need to ignore date and time
				// columns when data is put in the dictionary)
				if (ColumnNames[i] == "DATE")
				{
					DateTime date = DateTime.Parse(Data[i]);
					// Keeps the time part already set, so DATE and TIME may come in either order.
					// For example, "19/08/2013" and "11:37:50" give 19/08/2013 11:37:50 under a
					// day-first culture. If neither column exists, TimeStamp stays
					// DateTime.MinValue.
					TimeStamp = new DateTime(date.Year, date.Month, date.Day, TimeStamp.Hour, TimeStamp.Minute,
						TimeStamp.Second, TimeStamp.Millisecond);
				}
				else if (ColumnNames[i] == "TIME")
				{
					DateTime time = DateTime.Parse(Data[i]);
					TimeStamp = new DateTime(TimeStamp.Year, TimeStamp.Month, TimeStamp.Day, time.Hour, time.Minute,
						time.Second, time.Millisecond);
				}
				else
				{
					// Parsed with the current culture. A repeated column name throws.
					this.Data.Add(ColumnNames[i], float.Parse(Data[i]));
				}
			}
		}
	}

	/// <summary>
	/// Encapsulates the IEC60870-5-103 protocol over RS232.
	/// </summary>
	public class Class103Serial : Class103
	{
		#region Construction...
		/// <summary>
		/// Constructs an object to communciate with a relay.
		/// </summary>
		/// <param name="ComPort">The COM port object to use for communication.</param>
		public Class103Serial(SerialPort ComPort)
			: base()
		{
			m_ComPort = ComPort;

			// finally start listener for background events.
			SpontaneousEventListener.Start(this);
		}
		#endregion

		#region Private Data...
		private SerialPort m_ComPort;
		public SerialPort Port
		{
			get
			{
				return m_ComPort;
			}
		}

		private bool m_RemoveSlowdownDelays = false;

		/// <summary>
		/// True to remove the artificical delays from the module. This will allow faster comms
		/// with the relay. But since the RDL modem are relatively slow probably wont gain much.
		/// If using USB or Ethernet set this to true.
		/// </summary>
		public bool RemoveSlowdownDelays
		{
			get
			{
				return m_RemoveSlowdownDelays;
			}
			set
			{
				m_RemoveSlowdownDelays = value;
			}
		}

		#endregion

		#region Open and Close Connections...
		/// <summary>
		/// Opens the serial port for communication.
		/// </summary>
		/// <returns>True success. False failed.</returns>
		public override bool OpenConnection()
		{
			//  By default, assume that the operation will be a success.
			bool bSuccess = true;

			// Closing first means an already open port is reopened with these settings.
			try
			{
				// always close the port first.
				CloseConnection();

				// set up the comm port a little.
				// Setting RtsEnable under RTS handshaking throws, so the handshake is set last.
				m_ComPort.Handshake = Handshake.None;
				m_ComPort.DtrEnable = true;
				m_ComPort.RtsEnable = true;
				m_ComPort.Handshake = Handshake.RequestToSend;
				// TimeoutPeriod is converted to milliseconds. A period too large for an int throws
				// here, and the open returns false.
				m_ComPort.WriteTimeout = Convert.ToInt32(TimeoutPeriod.TotalMilliseconds);
				m_ComPort.ReadTimeout = Convert.ToInt32(TimeoutPeriod.TotalMilliseconds);

				// and now open it.
				m_ComPort.Open();
			}
			catch
			{
				bSuccess = false;
			}
			return bSuccess;
		}

		/// <summary>
		/// Closes down the communication with the relay.
		/// </summary>
		/// <returns>True success, false failed.</returns>
		public override bool CloseConnection()
		{
			//  Assume the operation will succeed
			bool bSuccess = true;

			try
			{
				// A port that is not open is skipped, so this may be called repeatedly.
				if (m_ComPort.IsOpen)
				{
					m_ComPort.Close();
				}
			}
			catch
			{
				bSuccess = false;
			}

			return bSuccess;
		}
		#endregion

		#region Overriden Methods...
		public override string ToString()
		{
			string strRet = "Serial/103";
			if (m_ComPort != null)
			{
				strRet += string.Format(" - {0}(Baud: {1} Parity: {2})", m_ComPort.PortName,
					m_ComPort.BaudRate, m_ComPort.Parity);
			}
			return strRet;


		}


		/// <summary>
		/// Sends a frame and optionally receives a response.
		/// </summary>
		/// <param name="Frame">The frame to send.</param>
		/// <param name="iFrameLength">The amount of data to send.</param>
		/// <param name="bExpectResponse">Are we expecting data back from the relay.</param>
		/// <param name="ResponseTimeOut">How long should we wait for a response.</param>
		/// <param name="Response">A buffer to receive the response.</param>
		/// <param name="iMaxResponse">The maximum size of a response that we can receive into our buffer.</param>
		/// <returns>The amount of data received. Will throw an exception if the port times out.</returns>
		protected override int Write(byte[] Frame, int iFrameLength, bool bExpectResponse,
			TimeSpan ResponseTimeOut, byte[] Response, int iMaxResponse)
		{
			int iRecDataPos = 0;
			try
			{
				// throw away anything already to be ready.
				m_ComPort.ReadExisting();

				// send the frame.
				m_ComPort.Write(Frame, 0, iFrameLength);

				// When no response is expected, the method returns 0 straight after sending.
				if (bExpectResponse)
				{
					// give the relay some time to respond.
					System.Threading.Thread.Sleep(m_RemoveSlowdownDelays ? 1 : 50);

					// wait for some data until we timeout.
					DateTime EndOfResponse = DateTime.Now + ResponseTimeOut;
					// This loop spins without sleeping until the first byte arrives or
					// ResponseTimeOut passes. For example, with a 2 s timeout after the 50 ms
					// pause, it waits at most about 2.05 s after sending.
					while (m_ComPort.BytesToRead == 0)
					{
						if (DateTime.Now >= EndOfResponse)
						{
							break;
						}
					}

					// check to see if anything is there.
					if (m_ComPort.BytesToRead > 0)
					{
						// get the data back.
						while ((m_ComPort.BytesToRead > 0) && (iRecDataPos < iMaxResponse))
						{
							// Each read takes whatever has arrived and then pauses. The reply
							// counts as complete once a pause passes with no new bytes. Reads are
							// capped so that no more than iMaxResponse bytes are stored in Response.
							iRecDataPos += m_ComPort.Read(Response, iRecDataPos, Math.Min(m_ComPort.BytesToRead, iMaxResponse - iRecDataPos));
							// give the relay some time to finish
							System.Threading.Thread.Sleep(m_RemoveSlowdownDelays ? 1 : 50);
						}
					}
				}
			}
			catch (TimeoutException)
			{
				// need to throw away the port.
				CloseConnection();
				// recast the exception for backwards compatibility.
				throw new Exception(string.Format("{0} timed out.", m_ComPort.PortName));
			}
			catch
			{
				// need to throw away the port.
				CloseConnection();
			}
			// Returns 0 when no response was expected or none arrived in time. After any caught
			// failure the port is closed, so OpenConnection must be called again. A timeout is
			// rethrown as a plain Exception naming the port; any other failure returns the count
			// read so far.
			return iRecDataPos;
		}
		#endregion
	}

	/// <summary>
	/// A raw data line received from the relay describing a captured sample point.
	/// </summary>
	/// <example>
	/// 20 20 40 A1 02 00 02 08 40 00 00 00 00 00 00 00 00 1A DATA
	/// ID INDEX         Number ........................ FLAG Y2 CRYPTIC
	/// </example>
	public class RdlDataPoint
	{
		#region Enums....
		public enum eRdlDataType
		{
			/// <summary>
			/// Values follow declaration order from 0, as the trailing comments show. Inserting or
			/// reordering members changes every later number.
			/// </summary>
			RDL_TYPE_UNKNOWN = 0, //  0
			RDL_BOOL,             //  1
			RDL_INT16,            //  2	
			RDL_UINT16,           //  3	
			RDL_INT32,            //  4	
			RDL_UINT32,           //  5	
			RDL_CPLX_INT16,       //  6	
			RDL_CPLX_UINT16,      //  7	
			RDL_CPLX_INT32,       //  8	
			RDL_CPLX_UINT32,      //  9	
			RDL_FLOAT,            // 10	
			RDL_DOUBLE,           // 11	
			RDL_CPLX_FLOAT,       // 12	
			RDL_CPLX_DOUBLE,      // 13	

			WORD64,               // 14	
			UWORD64,              // 15	
		};

		public enum eRdlSinkSource
		{
			Sink = 0,				//  Data is written into the device
			Source = 1				//	Data is read from the device
		};
		#endregion

		#region Private Data...
		private uint dataPointIndex;
		public uint DataPointIndex
		{
			get { return dataPointIndex; }
			private set { dataPointIndex = value; }
		}

		private string dataPointName;
		public string DataPointName
		{
			get { return dataPointName; }
			private set { dataPointName = value; }
		}

		private eRdlDataType dataPointType;
		public eRdlDataType DataPointType
		{
			get { return dataPointType; }
			private set { dataPointType = value; }
		}

		private int countPer;
		public int CountPer
		{
			get { return countPer; }
			private set { countPer = value; }
		}

		private eRdlSinkSource sinkOrSource;
		public eRdlSinkSource SinkOrSource
		{
			get { return sinkOrSource; }
			private set { sinkOrSource = value; }
		}
		#endregion

		public RdlDataPoint(uint dataPointIndex, string dataPointName, eRdlDataType dataPointType,
			int countPer, eRdlSinkSource sinkSource)
		{
			this.DataPointIndex = dataPointIndex;
			this.DataPointName = dataPointName;
			this.DataPointType = dataPointType;
			this.CountPer = countPer;
			this.SinkOrSource = sinkSource;
		}
	}
}
