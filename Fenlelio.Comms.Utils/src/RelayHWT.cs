using Fenlelio.Comms;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.IO.Ports;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;

namespace Fenlelio.Comms.Utils {
  /// <summary>
  /// All members share one SerialPort and one Class103 object held in static fields, and nothing
  /// here locks them, so calls must not overlap. Most methods close the port they use before
  /// returning. Several block the calling thread for tens of seconds or show message boxes.
  /// </summary>
  public static class RelayHWT {

    /// <summary>
    /// This runs during type initialisation. A failure in the lookup surfaces as a
    /// TypeInitializationException on first use of any RelayHWT member.
    /// </summary>
    private static int COM_PORT_NUMBER = SerialPorts.GetPortNumberForFenlelioUSBDevice();
    private const int DEFAULT_BAUD_RATE = 57600;
    private const Parity DEFAULT_PARITY = Parity.None;

     /// <summary>The different operating modes of the relay</summary>
    public enum eRelayOperatingMode {
      /// <summary>
      /// The Description texts are display names. eUnknownOperatingMode is the starting value of
      /// every detection routine and the result when nothing answered.
      /// </summary>
      [Description("Software Mode")] eApplicationSoftwareMode,
      [Description("Hardware Test Mode")] eHWTMode,
      [Description("Unknown Mode")] eUnknownOperatingMode
    }

    #region Private Static Vars
    /// <summary>
    /// Binary Upload and download commands, BEF = binary extended function.
    /// Source: IEC 60870-103ASDU Formats v1.0.xls > tab "BINARY_RAW"
    /// </summary>
    private const int ZEROES_TO_RESET = 400;
    /// <summary>
    /// Marks a frame that carries a parameter or data block; PACK_NO_PARAMS marks one that carries
    /// none.
    /// </summary>
    private const int DATA = 3;

    private const int PACK_NO_PARAMS = 0;
    /// <summary>
    /// In milliseconds. Also used as the pause between polling attempts.
    /// </summary>
    private const int BINARY_COMMAND_TIMEOUT = 2000;

    /// <summary>Restart Binary Extended Function</summary>
    private const byte BEF_RESET = 63; // 0x3f
    /// <summary>Control Word Binary Extended Function</summary>
    private const byte BEF_CW = 3;
    /// <summary>Model Long Form Binary Extended Function</summary>
    private const byte BEF_MLFB = 81; //0x51
    /// <summary>Serial Number Binary Extended Function</summary>
    private const byte BEF_SN = 82; //0x52
    /// <summary>Version Binary Extended Function</summary>
    private const byte BEF_VER = 111; //0x6f
    /// <summary>SetBFT Binary Extended Function</summary>
    private const byte BEF_SETBF = 132; //0x84
    /// <summary>SetMLFB Binary Extended Function</summary>
    private const byte BEF_SETMLFB = 133; //0x85

    /// <summary>
    /// The ammount of time to wait for a device restart in milliseconds: 25 seconds at the moment
    /// </summary>
    private const int RESTART_TIME_IN_MS = 25000;
    #endregion 

    #region Command Access Constants
    /// <summary>Document ID System Information field.This is used for getting the MLFB.</summary>
    private const string cDOC_ID_TAG = "DOC ID";
    /// <summary>MLFB System Information field. This is used for getting the MLFB.</summary>
    private const string cMLFB_TAG = "MLFB";
    /// <summary>Serial number System Information field. This is used for getting the serial number.</summary>
    private const string cSERIAL_TAG = "SERIAL";
    /// <summary>
    /// MLFB device information field located in the device information
    /// text file on the "Firmware_Release" flash device (disk \m_drive) 
    /// </summary>
    private const string cFIRMWARE_TAG = "Firmware Art No";
    #endregion

    /// <summary>
    /// Once created, these shared objects are reused for the rest of the process.
    /// </summary>
    private static Class103 m_ComObj = null;
    private static SerialPort m_SerialPort = null;

    /// <summary>
    /// Written to the port exactly as listed rather than framed by DoBinaryCommand.
    /// </summary>
    private static byte[] m_BinResetCmd = new byte[] { 0x68,0x03,0x3f,0x01,0x02,0x42 };
    #region Public API

    /// <summary>
    /// Only closes the port. A null or already closed port is left alone. Callers in this file
    /// later reopen the same object with OpenSerialPort.
    /// </summary>
    public static void CloseAndDisposeSerialPort(SerialPort sp) {

      if (sp != null) {
        if (sp.IsOpen) {
          sp.Close();
        }
      }
    }

    /// <summary>
    /// Function to get a <b>Class103</b> object given a COM port number
    /// </summary>
    /// <param name="comPortNum">The port number that the device is connected to on the PC</param>
    /// <returns>Class103 communications object to communicate with the device.</returns>
    static Class103 GetFenlelioUSBComObjectFromComPortNumber(int comPortNum) {

      string portname = string.Format("COM{0}", comPortNum);

      // comPortNum is used only when no shared port exists yet; otherwise the existing port is
      // wrapped.
      if (m_SerialPort == null) {
        m_SerialPort = new SerialPort( portname, DEFAULT_BAUD_RATE, DEFAULT_PARITY, 8, StopBits.One);
        m_ComObj = new Class103Serial(m_SerialPort);
      }

      if (m_ComObj == null) {

        if (m_SerialPort == null)
          m_SerialPort = new SerialPort(portname, DEFAULT_BAUD_RATE, DEFAULT_PARITY, 8, StopBits.One);
        
        m_ComObj = new Class103Serial(m_SerialPort);
      }
      return m_ComObj;
    }

    /// <summary>
    /// Function to get a <b>Class103</b> object offering the
    /// ability to communicate to a device connected to a PC via USB.
    /// </summary>
    /// <returns>Class103 communications object to communicate with device</returns>
    static Class103 GetFenlelioUSBComObject() {

      if (m_ComObj == null) {
        m_ComObj = GetFenlelioUSBComObjectFromComPortNumber(GetFenlelioComPortNumber());
        GetOrInitialiseFenlelio103Object(); 
      }

      if (m_SerialPort == null) {
        m_SerialPort = GetFenlelioUSBComPort();
      }

      return m_ComObj;
    }

    /// <summary>
    /// Gets a serial port object for a connected Fenlelio device.
    /// </summary>
    /// <returns>A Fenlelio USB Serial port object or null</returns>
    static SerialPort GetFenlelioUSBComPort() {

      // Returns the shared port when any listed device is a Fenlelio device, whichever one
      // matched, and null when none match.
      SerialPort rVal = null;

      foreach (string dev in SerialPorts.GetSerialPortList()) {

        if (SerialPorts.IsFenlelioDevice(dev)) {
          rVal = GetOrInitialiseSerialPort();
        }
      }
      return rVal;
    }

    /// <summary>
    /// Gets a Fenlelio communications object for reading or writing information to the device
    /// connected via USB.
    /// </summary>
    /// <returns>Fenlelio Utilities.Class103 helper object</returns>
    public static Class103 GetFenlelioUSBComPortObject() {

      return GetFenlelioUSBComObject();
    }

    /// <summary>
    /// Returns the COM port number at which a Fenlelio device is connected to or 0 if
    /// a device isn't connected.
    /// </summary>
    /// <returns>COM Port number device is connected to or 0</returns>
    public static int GetFenlelioComPortNumber() {

      int port;

      foreach (string device in SerialPorts.GetSerialPortList()) {

        if (SerialPorts.IsFenlelioDevice(device)) {
          
          // The pattern accepts "COM5" or "com 5" anywhere in the description. The first Fenlelio
          // device in the list wins.
          Match m = Regex.Match(device, @"com ?(\d*)", RegexOptions.IgnoreCase);

          if (m.Groups.Count >= 2) {
            // If no digits follow, TryParse leaves port at 0, the same value returned when no
            // device is found.
            int.TryParse(m.Groups[1].Value, out port);
            return port;
          }
        }
      }
      return 0;// Device not found
    }

    /// <summary>
    /// <p>
    /// Attempts to get a serial port object offering read and write to attached Fenlelio device.
    /// </p>
    /// </summary>
    /// <returns>A serial port object of null.</returns>
    public static SerialPort GetOrInitialiseSerialPort() {

      // The port name is taken from the device list only when the shared port is first created.
      // Later calls return the same object and name. A missing device gives port number 0, which
      // makes "COM0".
      if (m_SerialPort == null) {
        m_SerialPort = new SerialPort(string.Format("COM{0}", GetFenlelioComPortNumber()),
        DEFAULT_BAUD_RATE, DEFAULT_PARITY, 8, StopBits.One);
      }
      return m_SerialPort;
    }
    /// <summary>
    /// <p>This function gets a fenlelio communications object, which gives access to Fenlelio
    /// specific functionality in order to communicate with a device.</p>
    /// 
    /// <p>This function generally only gives back a valid communications object when a device
    /// is connected to the PC via USB.</p>
    /// </summary>
    /// <returns>Class103 helper object or null</returns>
    public static Class103 GetOrInitialiseFenlelio103Object() {

      if (m_ComObj == null) {
        m_ComObj = GetFenlelioUSBComObjectFromComPortNumber(GetFenlelioComPortNumber());
      }
      if (m_ComObj == null) {
        int port = GetFenlelioComPortNumber();
        SerialPort sp = GetOrInitialiseSerialPort();
        if (sp != null) {
          m_ComObj = new Class103Serial(sp);
        }
      }
      return m_ComObj;
    }

    /// <summary>
    /// <p>Uses the high level functions to swap a relay to its regular application software firmware</p>
    /// </summary>
    /// <returns>True if restart was successful, of false</returns>
    public static bool RestartInNormalSoftwareMode() {
      
      SerialPort sp = GetOrInitialiseSerialPort();
      Class103 Fenlelio103 = GetOrInitialiseFenlelio103Object();
      bool rVal = false;
      try {
        // Commands are sent only if the port was closed on entry; an already open port returns
        // false with nothing sent.
        if (sp.IsOpen == false) {
          // First time we open, so ensure the port is open
          OpenSerialPort(sp);
          
          int total = 10;
          
          // Each of the 10 rounds writes the binary reset frame, waits 500 ms and writes "RESET
          // 2\r". That is about 5 s of sending, and with the 25 s wait below the call takes
          // roughly 30 s.
          for (int i = 1; i <= total; i++) {
            sp.Write(m_BinResetCmd, 0, m_BinResetCmd.Length);
            Console.WriteLine("Sending restart from HWT command ({0}/{1})", i, total);
            Thread.Sleep(500);
            sp.Write("RESET 2\r");
            // True here means the writes went out, not that the device has restarted.
            rVal = true;
          }
          
          CloseAndDisposeSerialPort(sp);
          Fenlelio103.Restart();
          
          Console.WriteLine("Device starting up in approximately {0}s...)", RESTART_TIME_IN_MS / 1000);
          for (int i = 0; i < RESTART_TIME_IN_MS / 1000; i++) {
            Console.WriteLine("Waiting of device starting up in {0}s.", RESTART_TIME_IN_MS / 1000 - i);
            Thread.Sleep(1000);
          }
        }
      } catch (Exception e) {
        MessageBox.Show(
          String.Format("Error restarting device in software mode:\r\n{0}", e.Message),
          "Error restarting device",
          MessageBoxButtons.OK, MessageBoxIcon.Error);
        rVal = false;
      } finally {
        CloseAndDisposeSerialPort(sp);
      }

      return rVal;
    }

    /// <summary>
    /// <p>Uses the high level functions to swap a relay to its regular application software firmware</p>
    /// </summary>
    /// <returns>True if restart was successful, of false</returns>
    public static bool RestartInNormalSoftwareMode(SerialPort port) {
      bool rVal = false;

      if (port == null) {
        Console.WriteLine("ERROR in RestartInNormalSoftwareMode(): port parameter is null");
        return rVal;
      }

      try {
        // As in the overload without parameters, nothing is sent if the port is already open, and
        // the result stays false.
        if (port.IsOpen == false) {
          // First time we open, so ensure the port is open
          OpenSerialPort(port);
          port.DiscardInBuffer();
          
          int total = 10;
          
          for (int i = 1; i <= total; i++) {
            port.Write(m_BinResetCmd, 0, m_BinResetCmd.Length);
            Console.WriteLine("Sending restart in S/W mode command ({0}/{1})", i, total);
            Thread.Sleep(500);
          }
          
          CloseAndDisposeSerialPort(port);

          System.Console.WriteLine("Closed port, waiting for relay to start before polling");
          // Together with the 10 × 500 ms sends and the 25 one-second steps below, about 60 s pass
          // before the device is asked for its system information.
          System.Threading.Thread.Sleep(30000);

          for (int i = 0; i < RESTART_TIME_IN_MS / 1000; i++) {
            Thread.Sleep(1000);
            Console.WriteLine("Waiting of device starting up in {0} seconds", RESTART_TIME_IN_MS / 1000 - i);
          }
          Dictionary<string, string> h = new Dictionary<string, string>();
          // Success rests on the shared communications object answering, not on port.
          if (GetSystemInformation(out h)) {
            rVal = true;
          }
        }
      } catch (Exception e) {
        MessageBox.Show(
          String.Format("RestartInNormalSoftwareMode():- Error restarting device in software mode:\r\n{0}", e.Message),
          "Error restarting device",
          MessageBoxButtons.OK, MessageBoxIcon.Error);
      } finally {
        CloseAndDisposeSerialPort(port);
      }
      return rVal;
    }

    /// <summary>
    /// If the port isn't open, opens the port
    /// </summary>
    /// <param name="sp">Shoulbe be either m_SerialPort or a created port</param>
    /// <returns>True if the port is open</returns>
    public static bool OpenSerialPort(SerialPort sp) {

      // Returns true when the port was already open or opened now. Open failures are logged and
      // reported as false rather than thrown. A null port throws.
      bool rVal = sp.IsOpen;

      if (sp.IsOpen == false) {
        try {
          sp.Open();
          rVal = true;
        } catch (Exception e) {
          Console.WriteLine(String.Format(
           "Error in OpenSerialPort():- {0}\r\n\nStack trace:\r\nERROR:\n{1}",
           e.Message, e.StackTrace));

          rVal = false;
        }
      }
      return rVal;
    }

    /// <summary>
    /// <p>Uses low level serial port functions to restart a relay into its
    /// Hardware Test Mode (HWT Mode)</p>
    /// </summary>
    /// <param name="sp">A serial port that's conneccted to a USB port on an attached device. For example
    /// a call to GetOrInitialiseSerialPort() will give its serial port provided a device is attached
    /// and in the correct running mode.</param> 
    /// <returns>True if the low level code could successfully execute the restart</returns>
    /// 
    public static bool RestartRelayInHardwareTestMode(SerialPort sp) {

      bool rVal = false;

      if (sp == null) {
        Console.WriteLine("RestartRelayInHardwareTestMode(): ERROR - Serial port object is null.");
        return rVal;
      }
      // sp is only checked for null. The restart itself always runs on the shared port.
      rVal = RestartRelayInHardwareTestMode();
      return rVal;
    }

    /// <summary>
    /// Restarts a relay in HWT mode.
    /// </summary>
    /// <returns>True if function successfully restarted relay in HWT</returns>
    public static bool RestartRelayInHardwareTestMode() {

      bool rVal = false;
      m_SerialPort = GetOrInitialiseSerialPort();

      if (m_SerialPort != null) {

        OpenSerialPort(m_SerialPort);
        // A new char array holds zero characters, and those are what is sent.
        char[] zeroesToReset = new char[ZEROES_TO_RESET];
        zeroesToReset.Initialize();

        try {

          OpenSerialPort(m_SerialPort);
          // The sequence is "x", a 500 ms pause, 400 zero characters, and then up to 1 s for a
          // reply.
          m_SerialPort.Write("x");
          Thread.Sleep(500);
          m_SerialPort.Write(zeroesToReset, 0, ZEROES_TO_RESET);
          
          byte[] data = new byte[ZEROES_TO_RESET];
          int PayloadLen = 0;

          // Up to 10 × 100 ms = 1 s for the first reply byte.
          for (int i = 0; m_SerialPort.BytesToRead == 0 && i < 10; i++) {
            Thread.Sleep(100);
          }

          // Only bytes already buffered are read, and the loop ends at the first empty check. The
          // reply must fit in the 400-byte buffer.
          while (m_SerialPort.BytesToRead > 0) {
            PayloadLen += m_SerialPort.Read(data, PayloadLen, m_SerialPort.BytesToRead);
          }

          string readStr = Encoding.ASCII.GetString(data, 0, PayloadLen);

          // The handshake goes ahead only if this exact text is in the reply.
          if (readStr.Contains("IS THIS REYFRESH")) {

            // After 1 s the answer is written with no line terminator, and HWT gets 10 s to start
            // before it is polled.
            Thread.Sleep(1000);
            m_SerialPort.Write("NO IT'S HWT");
            Console.WriteLine("HWT is starting up...");

            for (int i = 0; i < 10; i++) {
              int sleepTime = 10000 - (i * 1000);
              Console.WriteLine("Waiting of HWT mode to start in {0} seconds.", sleepTime / 1000);
              Thread.Sleep(1000);
            }

            Console.WriteLine("Checking if HWT has started with PollHWT()...");
            rVal = LowLevelPollHardwareTest(m_SerialPort); //This checks its working
            if (rVal) {
              Console.WriteLine("### Relay is in HWT mode. ###");
            } else {
              Console.WriteLine("Relay does not appear to be in HWT mode.");
            }

          } else {
            Console.WriteLine("Response wasn't expected Reyfresh handshake: " + readStr.ToString());
          }

        } finally {
          // There is no catch block, so port exceptions reach the caller after the shared port is
          // closed.
          CloseAndDisposeSerialPort(m_SerialPort);
        }
      } else {
        Console.WriteLine("m_SerialPort object is null, so can't send restart in HWT command!");
      }

      return rVal;
    }

    /// <summary>
    /// Polls the HWT with default settings - using a binary command
    /// </summary>
    /// <param name="sp">The serial port to be used to poll HWT. Each subsequent command uses the port opened
    /// by a call this function so multiple calls to PollHWT() with the same SerialPort object are ok</param>
    /// <returns>true if HWT is running</returns>
    public static bool PollHWT(SerialPort sp) {

      return PollHWTWithBinaryCommand(sp);
    }

    /// <summary>
    /// <p>Polls the HWT with settings created from parameters passed into this function</p>
    /// <p>1. Opens the SerialPort object given by GetOrInitialiseSerialPort().</p> 
    /// <p>2. Calls DoBinaryCommand() using default port settings and the timeout value.</p>
    /// 
    /// </summary>
    /// <param name="ComPort">The COM port number to poll</param>
    /// <param name="retries">The number of attempts to use to poll the port</param>
    /// <param name="timeout">The timeout to use in milliseconds</param>
    /// <returns>true if port is open</returns>
    static public bool PollHWT(int ComPort, int retries, uint timeout) {

      // Every attempt sets a known mode, so the loop condition never ends the loop early. It runs
      // retries times (once when retries is 1 or less), and only the last attempt decides the
      // result.
      eRelayOperatingMode runMode = eRelayOperatingMode.eUnknownOperatingMode;
      byte Result = 0;
      byte[] CmdResponse = new byte[512];

      string portName = string.Format("COM{0}", ComPort);
      SerialPort sp = GetOrInitialiseSerialPort();
      Dictionary<string, string> sysInfo = new Dictionary<string, string>();

      Console.WriteLine("PollHWT() about to start loop");

      try {
        OpenSerialPort(sp);
        int count = 0;
        byte[] param = new byte[] { 0x01 };

        do {
          count++;
          Console.WriteLine("PollHWT():- Attempt({0}/{1})", count, retries);

          // gets the Version details. This is a bit of a workaround. It is used to poll
          // the HWT mode.
          if (DoBinaryCommand(sp,BEF_VER,param, param.Length, timeout, ref Result, CmdResponse, CmdResponse.Length)) {
            runMode = eRelayOperatingMode.eHWTMode;
          } else {

            Console.WriteLine("PollHWT() - DoBinaryCommand() returned false");
            // On failure the shared com object's connection is reset, and the thread waits timeout
            // ms before the next attempt.
            Class103 comObj = GetFenlelioUSBComObject();
            comObj.OpenConnectionAndReset(true);
            Thread.Sleep((int) timeout);
            runMode = eRelayOperatingMode.eApplicationSoftwareMode;
          }
        } while (count < retries && runMode != RelayHWT.eRelayOperatingMode.eUnknownOperatingMode);

        Console.WriteLine("Finished PollHWT() loop");

      } catch (Exception e) {
        MessageBox.Show(
          String.Format("Exception: {0} - {1}\r\n STACK TRACE\r\n{2}", e, e.Message, e.StackTrace),
          "Error in PollHWT()",
          MessageBoxButtons.OK,
          MessageBoxIcon.Information);
      } finally {
        CloseAndDisposeSerialPort(sp);
      }

      if (runMode == eRelayOperatingMode.eHWTMode) return true;
      return false;
    }

    /// <summary>
    /// Polls the HWT by sending the version binary command on the given serial port
    /// </summary>
    /// <param name="sp">The serial port object</param>
    /// <returns>True if HWT answered the command</returns>
    public static bool LowLevelPollHardwareTest(SerialPort sp) {

      bool rVal = false;
      byte result = 0;
      byte[] CmdResponse = new byte[512];
      byte[] param = new byte[] { 0x01 };

      if (sp == null) {
        Console.WriteLine("ERROR:- LowLevelPollHardwareTest(): Serial Port is null. Could not find a valid serial port to use.");
      } else {
        try {
          OpenSerialPort(sp);
          
          // Any validly framed reply within 1000 ms counts as HWT running.
          if (DoBinaryCommand(sp, BEF_VER, param, param.Length, 1000, ref result, CmdResponse, CmdResponse.Length)) {
            rVal = true;
          } else {
            Console.WriteLine("LowLevelPollHardwareTest(): DoBinaryCommand() failed)");;
          }
       
          CloseAndDisposeSerialPort(sp);
          Thread.Sleep(100); // or sometimes this immediately failing code doesn't work

        } catch (Exception e) {
          Console.WriteLine("LowLevelPollHardwareTest(): ERROR:- {0}", e.Message);
        } finally {
          if (sp != null) {
            CloseAndDisposeSerialPort(sp);
          }
        }
      }
      return rVal;
    }

    /// <summary>
    /// Polls the port using a serial port object as a parameter and a binary command
    /// </summary>
    /// <param name="sp">The serial port object</param>
    /// <returns>True if HWT is running</returns>
    public static bool PollHWTWithBinaryCommand(SerialPort sp) {

      bool rVal = false;

      byte[] CmdResponse = new byte[512];
      byte[] param = new byte[] { 0x01 };

      if (sp != null) {
        // The loop body runs exactly once.
        for (int i = 1; i <= 1; i++) {
          try {
            if (LowLevelPollHardwareTest(sp)) {
              rVal = true;
              break;
            } else {
              Thread.Sleep(100); // or sometimes this immediately failing code doesn't work
              continue;
            }
          } catch (Exception e) {
            Console.WriteLine("PollHWTWithBinaryCommand(): ERROR:- {0}", e.Message);
            rVal= false;
          } finally {
            if (sp != null) {
              CloseAndDisposeSerialPort(sp);
            }
          }
        }
      }
      return rVal;
    }

    /// <summary>
    /// Polls the port using a communications object as a parameter and a binary command
    /// </summary>
    /// <param name="comObj">Class103 communications object</param>
    /// <returns>True if HWT is running</returns>
    public static bool PollHWTWithBinaryCommand(Class103Serial comObj) {

      bool rVal = false;

      if (comObj != null) {
        rVal = PollHWT(comObj.Port);
      }

      return rVal;
    }

    /// <summary>
    /// Polls the port using a serial port object as a parameter and a binary command
    /// </summary>
    /// <param name="sp">SerialPort object</param>
    /// <returns>True if HWT is running</returns>
    public static bool PollHWTWithSerialObject(SerialPort sp) {

      bool rVal = false;

      eRelayOperatingMode runMode = eRelayOperatingMode.eUnknownOperatingMode;

      byte[] CmdResponse = new byte[512];

      Dictionary<string, string> sysInfo = new Dictionary<string,string>();

      try {

        OpenSerialPort(sp);
        // A single attempt: a poll failure followed by a system information failure ends the loop.
        int count = 1;
        byte[] param = new byte[] { 0x01 };

        do {
          count--;

          Console.WriteLine("RelayHWT.c PollHWTWithSerialObject() - poll ({0}/{1})", count + 1, 1);

          if (PollHWTWithBinaryCommand(sp)) {
            runMode = eRelayOperatingMode.eHWTMode;
            count = 0;
          } else {

            //Could not poll, so  check to see if we're in HWT mode
            if (GetSystemInformation(out sysInfo)) {
              runMode = eRelayOperatingMode.eApplicationSoftwareMode;
              // Returning from inside the try still runs the finally block, so the port is closed.
              return false;
            } else {
              Console.WriteLine("PollHWT() - Poll failed & Get SysInfo also failed");
              Console.WriteLine("Poll Number ({0}/{1})", 1 - count + 1, 1);
              Thread.Sleep(100);
            }
          }

        } while (count > 0 && runMode == RelayHWT.eRelayOperatingMode.eUnknownOperatingMode);
      } catch (Exception e) {
        MessageBox.Show(
          String.Format("Exception: {0} - {1}\r\n STACK TRACE\r\n{2}", e, e.Message, e.StackTrace),
          "Error in PollHWTWithSerialObject()",
          MessageBoxButtons.OK,
          MessageBoxIcon.Information);
      } finally {
        CloseAndDisposeSerialPort(sp);
      }

      if (runMode == eRelayOperatingMode.eHWTMode) {
        rVal = true;
      }

      return rVal;
    }

    private static void PrintSystemInformation(Dictionary<string, string> sysInfo) {
      
      if (sysInfo != null) {
        Console.WriteLine("System Information:");

        foreach (KeyValuePair<string, string> kvp in sysInfo) {
          Console.WriteLine("{0}={1}", kvp.Key, kvp.Value);
        }
        Console.WriteLine();
      }
    }

    /// <summary>
    /// Gets a serial port object. DEPRECIATED - don't use this function. USE
    /// GetOrInitialiseSerialPort() instead!
    /// </summary>
    /// <param name="ComPort">The COM port number.</param>
    /// <returns>The serial port object or null</returns>
    public static SerialPort GetSerialPortObject(int ComPort) {
      Console.WriteLine("Use GetOrInitialiseSerialPort() instead of GetSerialPortObject()!!!");
      return GetOrInitialiseSerialPort();
    }

    /// <summary>
    /// Polls the HWT with settings created from parameters passed into this function
    /// </summary>
    /// <param name="ComPort">The COM port number to poll</param>
    /// <param name="sp">SerialPort object created from ComPort number</param>
    /// <returns>true if port is open</returns>
    public static bool PollHWT(int ComPort, out SerialPort sp) {

      bool rVal = false;
      eRelayOperatingMode runMode = eRelayOperatingMode.eUnknownOperatingMode;
      byte[] CmdResponse = new byte[512];
      sp = GetOrInitialiseSerialPort();

      Dictionary<string, string> sysInfo = new Dictionary<string, string>();

      try {

        OpenSerialPort(sp);
        // Up to 5 attempts, BINARY_COMMAND_TIMEOUT apart. The loop ends early on an HWT answer or
        // returns false once system information succeeds.
        int count = 5;
        byte[] param = new byte[] { 0x01 };

        do {
          count--;

          if (LowLevelPollHardwareTest(sp)) {
            runMode = eRelayOperatingMode.eHWTMode;
            count = 0;
          } else { //Could not poll, so  check to see if we're in HWT mode
            if (GetSystemInformation(out sysInfo)) {
              runMode = eRelayOperatingMode.eApplicationSoftwareMode;
              return false;
            } else {
              Console.WriteLine("PollHWT() - Poll failed & Get SysInfo also failed");
              Console.WriteLine("Poll Number ({0}/{1})", 5 - count + 1,5);
              Thread.Sleep(BINARY_COMMAND_TIMEOUT);
            }
          }

        } while (count > 0 && runMode == RelayHWT.eRelayOperatingMode.eUnknownOperatingMode);


      } catch (Exception e) {
        MessageBox.Show(
          String.Format("Exception: {0} - {1}\r\n STACK TRACE\r\n{2}", e, e.Message, e.StackTrace),
          "Error in PollHWT()",
          MessageBoxButtons.OK,
          MessageBoxIcon.Information);
      } finally {
        CloseAndDisposeSerialPort(sp);
      }

      if (runMode == eRelayOperatingMode.eHWTMode) {
        rVal = true;
      }

      return rVal;
    }

    /// <summary>
    /// Polls the HWT with settings created from parameters passed into this function
    /// </summary>
    /// <param name="ComPort">The COM port to poll</param>
    /// <returns>true if port is open</returns>
    public static bool PollHWT(int ComPort) {

      bool rVal = false;
      eRelayOperatingMode runMode = eRelayOperatingMode.eUnknownOperatingMode;
      byte[] CmdResponse = new byte[512];
      string portName = string.Format("COM{0}", ComPort);

      SerialPort sp = GetOrInitialiseSerialPort();
      Console.WriteLine("PollHWT(int ComPort- COM({0}))", sp.PortName);
      
      Dictionary<string, string> sysInfo = new Dictionary<string, string>();

      try {

        OpenSerialPort(sp);
        // A single attempt, always on the shared port.
        int count = 1;
        byte[] param = new byte[] { 0x01 };

        do {
          count--;
          
          if (LowLevelPollHardwareTest(sp)) {
            runMode = eRelayOperatingMode.eHWTMode;
            count = 0;
          } else {
            
            //Get System Info
            if (GetSystemInformation(out sysInfo)) {
              runMode = eRelayOperatingMode.eApplicationSoftwareMode;
              return false;
            } else {
              Console.WriteLine("PollHWT() - Poll failed & Get SysInfo also failed");
              Console.WriteLine("Poll Number ({0}/{1})", 1 - count + 1, 1);
              Thread.Sleep(BINARY_COMMAND_TIMEOUT);
            }
          }

        } while (count > 0 && runMode == RelayHWT.eRelayOperatingMode.eUnknownOperatingMode);

      } catch (Exception e) {
        MessageBox.Show(
          String.Format("Exception: {0} - {1}\r\n STACK TRACE\r\n{2}", e, e.Message, e.StackTrace),
          "Error in PollHWT()",
          MessageBoxButtons.OK,
          MessageBoxIcon.Information);
      } finally {
        CloseAndDisposeSerialPort(sp);
      }

      if (runMode == eRelayOperatingMode.eHWTMode) {
        rVal = true;
      }

      return rVal;
    }

    /// <summary>
    /// Function to update the MLFB of a connected device
    /// 
    /// NOTE: This function is extremely device specific, and uses strict protocol formatting
    /// </summary>
    /// <param name="newMLFB">The new MLFB to write to the device</param>
    /// <param name="port">Serial port object to use</param>
    /// <returns>True on success, false on failure</returns>
    public static bool UpdateMLFB(SerialPort port, string newMLFB) {

      //Byte array to Model Long Format Field
      byte[] newMLFBByteArray = Encoding.ASCII.GetBytes(newMLFB);
      // newMLFB is encoded above, outside the try, so a null value throws ArgumentNullException to
      // the caller. Characters outside ASCII are sent as '?'.
      byte Result = 0;
      byte[] CmdResponse = new byte[512];
      bool rVal = false;
      
      Console.WriteLine("UpdateMLFB() attempting to set MLFB to [{0}]", newMLFB);

      try {
        OpenSerialPort(port);

        //Poll HWT to ensure we're in the correct mode first
        
        if (PollHWT(port) == false) {
          Console.WriteLine("UpdateMLFB() - PollHWT() failed. Check if relay is in HWT mode.");
          return rVal;
        }


        // The order is control word, MLFB write, then control word again. Each DoBinaryCommand
        // reopens and closes the port, and true requires all three to succeed.
        byte[] magicWord = Encoding.ASCII.GetBytes("866315");
        //Binary command CW password: IEC 60870-103ASDU Formats.xls
        if (DoBinaryCommand(port, BEF_CW, magicWord, magicWord.Length, BINARY_COMMAND_TIMEOUT, ref Result, CmdResponse, CmdResponse.Length)) {
          
          //Write new MLFB
          rVal = DoBinaryCommand(port, BEF_SETMLFB, newMLFBByteArray, newMLFBByteArray.Length, BINARY_COMMAND_TIMEOUT, ref Result, CmdResponse, CmdResponse.Length);
          
          if (rVal) {
            //CW program lock for a second time            
            rVal = DoBinaryCommand(port, BEF_CW, magicWord, magicWord.Length, BINARY_COMMAND_TIMEOUT, ref Result, CmdResponse, CmdResponse.Length);
            if (rVal) {
              Console.WriteLine("MLFB was updated to {0}", newMLFB);
            } else {
              Console.WriteLine("ERROR updating MLFB to ({0} - BEF_CW failed)", newMLFB);
            }
          } else {
              Console.WriteLine("ERROR updating MLFB to ({0} - BEF_SETMLFB failed)", newMLFB);
          }
        } else {
          Console.WriteLine("ERROR updating MLFB to ({0} - BEF_CW failed)", newMLFB);
        }

        OpenSerialPort(port);
      } catch (Exception e) {
        MessageBox.Show("Error executing binary command!\r\n" + e.Message, "Error with DoBinaryCommand",
          MessageBoxButtons.OK, MessageBoxIcon.Error);
      } finally {
        CloseAndDisposeSerialPort(port);
      }
      return rVal;
    }

    /// <summary>
    /// Function to get the MLFB from a connected device in HWT mode
    /// 
    /// NOTE: This function is extremely device specific, and uses strict protocol formatting
    /// </summary>
    /// <returns>The MLFB on success or empty string on failure.</returns>
    public static string GetMLFB(SerialPort port) {

      // Tries the binary command first and falls back to system information over the 103 protocol.
      // Returns an empty string on failure.
      string rVal = string.Empty;
      byte[] CmdResponse = new byte[512];
      byte Result = 0;

      try {

        OpenSerialPort(port);
        Class103 comObj = GetOrInitialiseFenlelio103Object();

        if (DoBinaryCommand(port, BEF_MLFB, null, PACK_NO_PARAMS, BINARY_COMMAND_TIMEOUT, ref Result, CmdResponse, CmdResponse.Length)) {
          
          Console.WriteLine("Successfully got MLFB via HWT command.");
          // The whole 512-byte buffer is decoded, which is why trailing zeros are trimmed at the
          // return.
          rVal = Encoding.ASCII.GetString(CmdResponse);
        
        } else {
          Console.WriteLine("Getting MLFB via HWT failed, trying via 103 protocol instead");

          Dictionary<string, string> sysinfo = new Dictionary<string, string>();

          // m_ComObj is the object fetched just above through GetOrInitialiseFenlelio103Object.
          Class103.eCommandResult res = m_ComObj.GetSystemInfo(out sysinfo);

          if (res == Class103.eCommandResult.Success) {
            // A missing key throws KeyNotFoundException, which is caught below and leaves the
            // result empty.
            rVal = sysinfo[cMLFB_TAG];
          }
        }

        if (String.IsNullOrEmpty(rVal)) {
          Console.WriteLine("Failed to get MLFB from System Information command or DoBinaryCommand (HWT).");
        }

      } catch (Exception e) {
        Console.WriteLine("ERROR GetMLFB(): {0}", e.Message);
      } finally {
        CloseAndDisposeSerialPort(port);
      }

      return rVal.Trim('\0');
    }

    static string GetValueFromINFFile(string fileName, string dir, string prefix) {

      string rVal = string.Empty;
      Class103 comObj = GetFenlelioUSBComPortObject();

      if (comObj != null) {
        byte[] tmpData;
        char[] slashes = { '\\' };
        // For example, dir "\m_drive\" and fileName "info.txt" give the device path
        // "\m_drive\info.txt".
        fileName = fileName.Trim(slashes);
        dir = dir.Trim(slashes);
        string filepath = string.Format("\\{0}\\{1}", dir, fileName);
        string tmpFile = Path.GetTempFileName();
        Class103.eCommandResult result = comObj.GetFile(filepath, out tmpData);

        if (result == Class103.eCommandResult.Success) {

          rVal = Encoding.ASCII.GetString(tmpData);

          //Remove the tag from the text
          rVal = rVal.Replace(prefix, "");
        }
      }
      // Empty when no com object exists or GetFile does not complete.
      return rVal;
    }

    /// <summary>
    /// Gets system information from a HWT present device
    /// </summary>
    /// <param name="sysInfo">A dictionary to fill with system information.</param>
    /// <returns>True on success, false on failure</returns>
    public static bool GetSystemInformation(out Dictionary<string, string> sysInfo) {

      bool rVal = false;
      // sysInfo is always a fresh dictionary, and it is left empty on failure.
      sysInfo = new Dictionary<string, string>();

      try {

        // This replaces the shared m_ComObj as well.
        m_ComObj = GetFenlelioUSBComPortObject();

        if (m_ComObj == null) {
          Console.Write("GetSystemInformation(): ERROR - m_ComObj was null. Check device is connected!");
          return rVal;
        }
        
        Class103.eCommandResult res = m_ComObj.Command_GetSystemInfo(out sysInfo);

        if (res == Class103.eCommandResult.Success) {
          rVal = true;
        }
      } catch (Exception e) {
        MessageBox.Show(String.Format("Error getting sysInfo to memory stream\r\n\nError: {0}\r\nStack Trace:\r\n{1}",
          e.Message, e.StackTrace),
          "GetSystemInformation<string, string> sysInfo, Stream steam)",
          MessageBoxButtons.OK,
          MessageBoxIcon.Error);
        rVal = false;
      }

      return rVal;
    }

    /// <summary>
    /// Function to get the serial number from a connected device in HWT mode.
    /// 
    /// NOTE: This function is extremely device specific, and uses strict protocol formatting
    /// </summary>
    /// <param name="port">The port to use (open or not)</param>
    /// <returns>String serial number or empty string</returns>
    public static string GetSerialNumber(SerialPort port) {

      byte Result = 0;
      byte[] CmdResponse = new byte[512];
      string SerialNumber = String.Empty;

      try {

        OpenSerialPort(port);
        Class103 comObj = GetOrInitialiseFenlelio103Object();
        GetPortNumberFromPortName(port);

        //Binary Extended function 82 to get Serial number to work
        if (DoBinaryCommand(port, BEF_SN, null, PACK_NO_PARAMS, BINARY_COMMAND_TIMEOUT, ref Result, CmdResponse, CmdResponse.Length)) {
          
          // The decoded buffer includes the zero terminator and the unused tail, so zeros are
          // trimmed.
          SerialNumber = Encoding.ASCII.GetString(CmdResponse).Trim('\0');
          Console.WriteLine("Serial number via HWT command is {0}", SerialNumber);
      
        } else {
          Dictionary<string, string> sysinfo = new Dictionary<string, string>();
          m_ComObj = GetFenlelioUSBComPortObject();
          
          Class103.eCommandResult res = m_ComObj.GetSystemInfo(out sysinfo);

          if (res == Class103.eCommandResult.Success) {
            // A missing key throws KeyNotFoundException, which is caught below and leaves the
            // serial number empty.
            SerialNumber = sysinfo["Serial Number"];
          }
          Console.WriteLine("Getting serial number via SystemInformation() returned ({0})", SerialNumber);
        }
      } catch (Exception e) {
        Console.WriteLine("Exception in GetSerialNumber(): ERROR:- " + e.Message);
      } finally {
        CloseAndDisposeSerialPort(port);
      }
      return SerialNumber;
    }

    /// <summary>
    /// Gets the serial number from a device port via the SystemInformationCommandV2
    /// </summary>
    /// <param name="comObj">Communication object to use</param>
    /// <returns>Serial number or empty string</returns>
    private static string GetSerialNumberFromSystemInformationCommand(Class103 comObj) {
      
      string rVal = String.Empty;
      Dictionary<string, string> sysInfo = new Dictionary<string, string>();

      // The reset result is only logged; system information is requested either way.
      if (comObj.OpenConnectionAndReset(true) == Class103.eCommandResult.Success) {
        Console.WriteLine("GetSerialNumberFromSystemInformationCommand()- OpenConnectionAndReset() worked...");
      }

      if (comObj.Command_GetSystemInfo(out sysInfo) == Class103.eCommandResult.Success) {

        // An absent key yields an empty string rather than an exception.
        if (sysInfo.ContainsKey("Serial Number")) {
          rVal = sysInfo["Serial Number"];
        }
      }

      return rVal;
    }

    /// <summary>
    /// Sets the serial number of a connected Fenlelio device.
    /// NOTE: This function is extremely device specific & uses strict protocol formatting.
    /// </summary>
    /// <param name="newSerialNumber">The new serial number (string)</param>
    /// <returns>True on success, false on failure</returns>
    public static bool SetSerialNumber(string newSerialNumber) {

      // A null newSerialNumber throws ArgumentNullException here, before the try, so the empty
      // check below only catches "".
      byte[] newSerialByteArray = Encoding.ASCII.GetBytes(newSerialNumber);
      byte Result = 0;
      byte[] CmdResponse = new byte[512];
      // This may be null. OpenSerialPort then throws inside the try, and the method returns false.
      SerialPort port = GetFenlelioUSBComPort();
      byte[] magicWord = Encoding.ASCII.GetBytes("866315");
      bool rVal = false;

      try {
        OpenSerialPort(port);

        if (String.IsNullOrEmpty(newSerialNumber)) {
          Console.WriteLine("ERROR: SetSerialNumber():- New serial to write is empty, aborting");
        } else {

          // The control word comes first and then BEF_SETBF. The result is true only when both
          // succeed.
          if (DoBinaryCommand(port, BEF_CW, magicWord, magicWord.Length, BINARY_COMMAND_TIMEOUT, ref Result, CmdResponse, CmdResponse.Length)) {
            if (DoBinaryCommand(port, BEF_SETBF, newSerialByteArray, newSerialByteArray.Length, BINARY_COMMAND_TIMEOUT, ref Result, CmdResponse, CmdResponse.Length)) {
              rVal = true;
            } else {
              rVal = false;
            }
          }
        }
      } catch (Exception e) {
        Console.WriteLine("SetSerialNumber(): Error:- {0}", e.Message);
      } finally {
        CloseAndDisposeSerialPort(port);
      }

      return rVal;
    }
    #endregion

    #region Private Fenlelio Hardware Methods

    /// <summary>
    /// Sends a binary extended function command to the device and waits for its response.
    /// </summary>
    /// <param name="sp">The serial port to use</param>
    /// <param name="Cmd">IEC 60870-103 command code</param>
    /// <param name="Params">Parameter data</param>
    /// <param name="Length">The length of the parameter data</param>
    /// <param name="dwTimeOutTime">Time to wait before giving up on a command</param>
    /// <param name="Result">Result byte of the response, 0xff if no valid response arrived</param>
    /// <param name="CmdResponse">Buffer receiving the response data</param>
    /// <param name="MaxCmdResp">The size of the response buffer</param>
    /// <returns>True if a valid response was received</returns>
    private static bool DoBinaryCommand(SerialPort sp, Byte Cmd, Byte[] Params, int Length,
     UInt32 dwTimeOutTime, ref Byte Result, Byte[] CmdResponse,  int MaxCmdResp) {

      // Builds a binary extended function frame in CmdBuffer, sends it and reads the reply into
      // the same buffer, so the sent frame is overwritten once bytes arrive. The port is closed on
      // every return path. Callers that send several commands in a row therefore depend on this
      // method reopening the port each time.
      Byte[] CmdBuffer = new Byte[300];  
      Int32 Payload = 0;
      // Result stays 0xff unless a reply passes the header, checksum and command echo checks
      // below.
      Result = 0xff;
      byte cs;
      DateTime TimeToStop;
      int RxCount, RxTotal;

      CmdBuffer[0] = 0x68;
      CmdBuffer[2] = Cmd;

      // With parameters the frame is 0x68, a length byte, Cmd, DATA, the parameter count, the
      // parameters and a checksum. The length byte counts everything from Cmd to the last
      // parameter. For the version poll with the single parameter 0x01 this gives 68 04 6F 03 01
      // 01 74, seven bytes in all, where 0x74 is 0x6F + 0x03 + 0x01 + 0x01.
      if (Length > 0) {
        // The length byte holds 3 + Length, so Length must stay at or below 252 to be represented.
        // The whole frame of Length + 6 bytes must also fit the 300-byte buffer.
        CmdBuffer[1] = (byte)(3 + Length);
        CmdBuffer[3] = DATA;
        CmdBuffer[4] = (byte)Length;
        // The checksum is the byte sum from Cmd onward and wraps modulo 256. The leading 0x68 and
        // the length byte are not part of it.
        cs = CmdBuffer[2];
        cs += CmdBuffer[3];
        cs += CmdBuffer[4];
        Payload = 5;

        for (uint i = 0; i < (uint)Length; i++) {
          CmdBuffer[Payload] = (byte)Params[i];
          cs += (byte)Params[i];
          Payload++;
        }
        CmdBuffer[Payload] = cs;
        // Length now becomes the number of bytes to write: five header bytes, the parameters and
        // the checksum.
        Length += 6;
      } else {
        // Without parameters the frame is five bytes: 0x68, 2, Cmd, 0 and a checksum equal to Cmd.
        // For BEF_MLFB this is 68 02 51 00 51.
        CmdBuffer[1] = 2;
        CmdBuffer[3] = PACK_NO_PARAMS;
        CmdBuffer[4] = (byte)(CmdBuffer[2] + CmdBuffer[3]);
        Length = 5;
      }

      // A port that cannot be opened raises an exception instead of a false result, so callers see
      // it in their catch blocks rather than as a missing reply.
      if (OpenSerialPort(sp) == false) {
        throw new InvalidOperationException("DoBinaryCommand():- OpenSerialPort() failed.");
      }

      // Bytes that arrive during the half-second pause are discarded, so earlier output from the
      // device is not parsed as the reply to this command.
      Thread.Sleep(500);
      sp.DiscardInBuffer();

      sp.Write(CmdBuffer, 0, Length);
      // The deadline is counted from after the write and checked against wall-clock time. The loop
      // below polls without sleeping until it passes.
      TimeToStop = System.DateTime.Now.AddMilliseconds(dwTimeOutTime);
      RxTotal = 0;

      while (TimeToStop > System.DateTime.Now)
      {
        if ((RxCount = sp.BytesToRead) > 0) {
          
          if (RxCount > (CmdBuffer.Length - RxTotal))
            RxCount = 0; // Setup to discard data again

          sp.Read(CmdBuffer, RxTotal, RxCount);
          RxTotal += RxCount;

          // One leading 0x48 byte is skipped. A reply that starts with any other byte in front of
          // 0x68 is never recognised, and the call runs until the deadline.
          if (RxTotal > 3) {
            int RespPacketStart = 0;

            if (0x48 == CmdBuffer[0]) {
              RespPacketStart++;
            }

            if (0x68 == CmdBuffer[RespPacketStart]) {
              int RxBufferLen = CmdBuffer[RespPacketStart + 1]; // Get length of message from header
            
              // A complete frame is the start byte, the length byte, RxBufferLen body bytes and
              // the checksum, hence the + 3.
              if (RxTotal - RespPacketStart >= RxBufferLen + 3) {
                cs = 0;
                Payload = RespPacketStart + 2;
                
                for (int i = 0; i < RxBufferLen; i++) {
                  cs += CmdBuffer[Payload + i];
                }

                // The checksum covers only the body bytes. The first body byte must echo the
                // command sent, so a reply to another command is ignored.
                if (cs == CmdBuffer[Payload + RxBufferLen] && CmdBuffer[Payload] == Cmd) {
                  Result = CmdBuffer[Payload + 1];

                  // In a data reply the body is Cmd, Result, DATA, a count byte and then the data,
                  // so the data length is the body length minus 4. For example, 68 07 6F 00 03 03
                  // 61 62 63 9B carries the three bytes 61 62 63 with Result 00.
                  if (DATA == CmdBuffer[Payload + 2]) { // Multiframe block
                    RxBufferLen -= 4;
                    // One byte of the response buffer is kept back for the terminating zero
                    // written after the data.
                    MaxCmdResp--;

                    if (RxBufferLen > MaxCmdResp) {
                      RxBufferLen = MaxCmdResp;
                    }

                    // The data is accepted only when its length, after clipping to the buffer,
                    // equals the count byte in the reply.
                    if (RxBufferLen == CmdBuffer[Payload + 3]) {
                      

                      System.Array.Copy(CmdBuffer, Payload + 4, CmdResponse, 0, RxBufferLen);
                      CmdResponse[RxBufferLen] = 0;

                      CloseAndDisposeSerialPort(sp);
                      return (true);
                    }
                  } else if (CmdBuffer[Payload + 2] == PACK_NO_PARAMS) {
                    CloseAndDisposeSerialPort(sp);
                    return true;
                  }
                }
              }
            }
          }
        }
      }

      // Reaching here means no valid reply arrived before the deadline.
      CloseAndDisposeSerialPort(sp);
      return false;
    }
    #endregion

    #region INI Handling
    /// <summary>
    /// Gets device information from a connected Fenlelio device in HWT mode
    /// and saves it to an INI file.
    /// </summary>
    /// <param name="iniFileName">The name of the ini file</param>
    /// <param name="sp">The serial port object</param>
    /// <returns>True on success, false on failure</returns>
    public static bool GetDeviceInfoToIniFile(string iniFileName, SerialPort sp) {

      bool rVal = false;
      Class103 comObj = GetOrInitialiseFenlelio103Object();

      //Get serial of attached device
      Dictionary<string, string> sysInfoDict = new Dictionary<string, string>();
      
      // The serial number is read before the MLFB, and each read closes the port.
      string serialnum = GetSerialNumber(sp);
      string mlfb = GetMLFB(sp);

      sysInfoDict.Add("Serial", serialnum);
      sysInfoDict.Add(cMLFB_TAG, mlfb);

      Console.WriteLine("Serial is: ({0})", serialnum);
      Console.WriteLine("MLFB is: ({0})", mlfb);

      // The file is written only when both values are non-empty; otherwise any existing file is
      // left as it was.
      if (serialnum != String.Empty && mlfb != String.Empty) {
        rVal = WriteDictionaryEntriesToIniFile(sysInfoDict, iniFileName);
      }

      return rVal;
    }

    /// <summary>
    /// Gets device content to INI file. This function depends on a device being present
    ///  
    /// NOTE:- This is a specific function. Takes the SN and MLFB from the device via USB.
    /// </summary>
    /// <param name="iniFile">The filepath of the file to be generated/overriden</param>
    public static bool GetDeviceInfoToIniFile(string iniFile) {

      bool rVal = false;

      // A null port makes GetSerialNumber return empty, so no file is written and the result is
      // false.
      SerialPort usbSerialPortObj = GetFenlelioUSBComPort();
      if (GetFenlelioUSBComObject() != null) {
        rVal = GetDeviceInfoToIniFile(iniFile, usbSerialPortObj);
      }
      return rVal;
    }

    /// <summary>
    /// <p>
    /// Saves a dictionary to file as an INI formatted file.
    /// </p>
    /// </summary>
    /// <param name="entries">The dictionary to save</param>
    /// <param name="filename">Path of the file to save</param>
    /// <returns>True on success, false on failure</returns>
    private static bool WriteDictionaryEntriesToIniFile(Dictionary<string, string> entries, string filename) {
      
      bool rVal = false;
      if (string.IsNullOrEmpty(filename)) {
        Console.WriteLine("WriteIniFile(): Path to save ini file to cannot be empty!");
        return rVal;
      }
      // StreamWriter overwrites an existing file. Exceptions from opening the file are outside the
      // try and reach the caller. The output is a comment line, then "[Relay]", then one key=value
      // line per entry, for example "Serial=..." and "MLFB=...".
      using (TextWriter tw = new StreamWriter(filename)) {
        try {
          WriteIniFileHeader(tw);
          WriteSection("Relay", entries, tw);
          tw.Close();
          rVal = true;
        } catch (Exception e) {
          Console.WriteLine("WriteIniFile() {0} - {1}", filename, e.Message);
          rVal = false;
        }
      }
      return rVal;
    }

    /// <summary>
    /// Private helper function to write a header to a INI file
    /// using a TextWriter object
    /// </summary>
    /// <param name="tw">Text writer object which should have been created from a FileStream or StreamWriter. This function
    /// does not close the text writer, this should be done by the client.</param>
    private static void WriteIniFileHeader(TextWriter tw) {
      
      if (tw == null) {
        Console.WriteLine("WriteIniFileHeader(): TextWriter object is null, so nothing to write header to.");
        return;
      }
      // The ';' makes this a comment line in INI format. Date and time use the current culture's
      // format.
      tw.WriteLine(";System Information - obtained via {0} - on {1} at {2}",
        Assembly.GetExecutingAssembly().FullName, DateTime.Now.ToShortDateString(), DateTime.Now.ToLongTimeString());
    }

    /// <summary>
    /// Private helper function to write a section to a INI file
    /// using a TextWriter object
    /// </summary>
    /// <param name="sectionName">The name of the section to write</param>
    /// <param name="entries">The dictionary contents for the section. ie, key and values</param>
    /// <param name="tw">Text writer object which should have been created from a FileStream or StreamWriter. This function
    /// does not close the text writer, this should be done by the client.</param>
    private static void WriteSection(string sectionName, Dictionary<string, string> entries, TextWriter tw) {

      // An empty dictionary writes nothing, not even the section line, and the caller still
      // reports success.
      if (tw == null || entries == null || entries.Count <= 0) {
        return;
      }
      StringBuilder sb = new StringBuilder();
      tw.WriteLine(string.Format("[{0}]", sectionName));

      List<string> sortedKeys = new List<string>();

      // Entries appear in dictionary enumeration order, which is not sorted.
      foreach (KeyValuePair<string, string> pair in entries) {
        tw.WriteLine("{0}={1}", pair.Key, pair.Value);
      }
    }

    /// <summary>Gets the relay mode. This function determines mode by
    /// attempting to determine whether a device is in U or R mode</summary>
    /// <param name="comPort">The port that the device is connected to</param>
    /// <returns>A RelayHWT.eRelayOperatingMode type value</returns>
    public static RelayHWT.eRelayOperatingMode GetRelayRunningMode(int comPort) {
      
      // Uses its own new port, not the shared one. It makes up to 5 attempts and returns Unknown
      // if the port cannot be opened or every attempt fails.
      RelayHWT.eRelayOperatingMode runMode = eRelayOperatingMode.eUnknownOperatingMode;
      SerialPort port = new SerialPort(string.Format("COM{0}", comPort),
                                DEFAULT_BAUD_RATE, 
                                DEFAULT_PARITY,
                                8,
                                StopBits.One);
      try
      {
        byte[] CmdResponse = new byte[512];
        byte Result = 0;
        int count = 5;

        byte[] param = new byte[] { 0x01 };
        Class103Serial comObj = new Class103Serial(port);

        Dictionary<string, string> sysInfo = new Dictionary<string, string>();

        if (OpenSerialPort(port)) {
          do {
            //Get HWT Mode
            if (DoBinaryCommand(port, BEF_VER, param, param.Length, BINARY_COMMAND_TIMEOUT, ref Result, CmdResponse, CmdResponse.Length)) {

              runMode = eRelayOperatingMode.eHWTMode;
              count = 0;
            } else {
              //Get system info, from system info determine mode
              Class103.eCommandResult comResult = comObj.GetSystemInfo(out sysInfo);

              if (Class103.eCommandResult.Success == comResult) {
                  runMode = eRelayOperatingMode.eApplicationSoftwareMode;
                  count = 0;
                } else {
                  count--;
                }
            }
          } while(count > 0);
        }
      } catch (Exception e) {

        // This fallback runs only after an exception in the attempts above.
        Console.WriteLine("GetRelayRunningMode() - Can't determine mode. Error:- " + e.Message);
        Class103Serial comObj = new Class103Serial(port);

        Dictionary<string, string> sysInfo = new Dictionary<string, string>();

        try {
          if (comObj.GetSystemInfo(out sysInfo) == Class103.eCommandResult.Success) {
            runMode = eRelayOperatingMode.eApplicationSoftwareMode;
          } else {
            if (PollHWT(GetPortNumberFromPortName(port)) == true) {
               runMode = eRelayOperatingMode.eHWTMode;
            }            
          }
        } catch (Exception ex) {
          Console.WriteLine("Unexpected exception in GetRelayRunningMode():- " + ex.Message);
        }
      } finally {
        CloseAndDisposeSerialPort(port);
      }

      return runMode;
    }

    private static string GetComPortNameFromFullDescription(string portName) {
      
      string rVal = string.Empty;

      foreach (string CurrentPortName in SerialPort.GetPortNames()) {

        // For example, "USB Serial Port (com 7)" gives "COM7".
        Match m = Regex.Match(portName, @"com ?(\d*)", RegexOptions.IgnoreCase);

        if (m.Groups.Count >= 2) {
          rVal = string.Format("COM{0}", m.Groups[1].Value);
        }
      }
      return rVal;
    }

    /// <summary>
    /// Gets the COM port number from serial port properties
    /// </summary>
    /// <param name="sp">The serial port object</param>
    /// <returns>The COM port number or -1</returns>
    public static int GetPortNumberFromPortName(SerialPort sp) {
      
      int portNumber = -1;

      // For example, "COM12" gives 12. A null sp throws.
      Match m = Regex.Match(sp.PortName, @"com ?(\d*)", RegexOptions.IgnoreCase);

      if (m.Groups.Count >= 2) {
        portNumber = int.Parse(m.Groups[1].Value);
      }

      return portNumber;
    }

    public static SerialPort GetFenlelioUSBPort() {

      SerialPort rVal = null;

      foreach (string dev in SerialPorts.GetSerialPortList()) {

        // Stops at the first Fenlelio device and returns the shared port.
        if (SerialPorts.IsFenlelioDevice(dev)) {
          string portname = string.Format("COM{0}", SerialPorts.GetPortNumberForFenlelioUSBDevice());

          rVal = GetOrInitialiseSerialPort();
          break;
        }
      }
      return rVal;
    }

    public static bool BinaryCommandWrapper(byte cmd, Byte[] param, int length, ref Byte Result, Byte[] CmdResponse, int MaxCmdResp) {

      // Uses a 2 s timeout on the port from GetFenlelioUSBPort. A null port makes DoBinaryCommand
      // throw, and the port is closed afterwards.
      uint timeoutms = 2000;
      return DoBinaryCommand(GetFenlelioUSBPort(), cmd, param, length, timeoutms, ref Result, CmdResponse, MaxCmdResp);
    }
    #endregion
  }
}
