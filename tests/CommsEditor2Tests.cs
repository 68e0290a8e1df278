using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Runtime.Serialization;
using System.Threading;
using CE;
using Comms_Editor2;
using Fenlelio.RelayStandIn;
using Xunit;

namespace Fenlelio.Tests
{
    /// <summary>
    /// Comms_Editor2 (WPF, not run here): its windows need WPF to load, so only the relay side of
    /// Get Data (CE.RelayCommunications, as GetFilesFromDevice calls it with the relay options),
    /// the file helpers the lines write numbers with and lines that are read and written without
    /// being shown are run.
    /// </summary>
    public class CommsEditor2Tests
    {
        [Fact]
        public void GetDataListsTheRelaysCommsFilesWithTheAdvancedSettingsAndFetchesThem()
        {
            // A relay on the port the options name, not the default 50000.
            string relay = SettingsTests.NewFolder(), session = SettingsTests.NewFolder();
            File.WriteAllText(Path.Combine(relay, "SystemInfo.txt"), "7SR45 2.1 1.0 8W 4I 2O 2G Bay 1\nMLFB:7SR4503-1GA20-1CA0\n");
            string system = Directory.CreateDirectory(Path.Combine(relay, "SYSTEM")).FullName;
            string user = Directory.CreateDirectory(Path.Combine(relay, "USER")).FullName;
            File.WriteAllText(Path.Combine(system, "Feeder.2.dnp3"), "default points");
            File.WriteAllText(Path.Combine(system, "CFG-DNP3.inf"), "default settings");
            File.WriteAllText(Path.Combine(system, "readme.txt"), "not a comms file");
            File.WriteAllText(Path.Combine(user, "Feeder.2.dnp3"), "user points");
            using (Relay stand = new Relay(relay, "NONE", new IPEndPoint(IPAddress.Loopback, 50002)))
            {
                new Thread(stand.Run) { IsBackground = true }.Start();

                Assert.True(RelayCommunications.DoCommsReset(true, "127.0.0.1", 50002));
                Assert.True(RelayCommunications.SystemInfo(session, true, "127.0.0.1", 50002));
                Assert.Contains("Relay Type = 7SR45", File.ReadAllLines(Path.Combine(session, "SysInfo.ini")));
                List<RelayFileInfo> files = RelayCommunications.GetFileList(false, true, "127.0.0.1", 50002, UsefulGlobals.advNameDnp3, UsefulGlobals.advNameI101);
                Assert.Equal(new[] { @"\USER Feeder.2.dnp3", @"\SYSTEM CFG-DNP3.inf" }, files.Select(f => f.SourceDir + " " + f.Name));
                Assert.Equal(new[] { "user points", "default settings" }, files.Select(f =>
                {
                    RelayCommunications.CreateConnection(true, "127.0.0.1", 50002).GetFile(f.SourceDir + "\\" + f.Name, out byte[] data);
                    return System.Text.Encoding.ASCII.GetString(data);
                }));

                // The default files are the SYSTEM ones only.
                files = RelayCommunications.GetFileList(true, true, "127.0.0.1", 50002, UsefulGlobals.advNameDnp3, UsefulGlobals.advNameI101);
                Assert.Equal(new[] { @"\SYSTEM CFG-DNP3.inf", @"\SYSTEM Feeder.2.dnp3" }, files.Select(f => f.SourceDir + " " + f.Name).OrderBy(n => n));
            }
        }

        [Fact]
        public void ALineCommentedOutIsWrittenBackCommentedOut()
        {
            LineCmd cmd = new LineCmd("Open,16,160,1,1,0", false);
            Assert.False(cmd.IsEnabled);
            Assert.StartsWith(";//Open,", cmd.Get());
            Assert.StartsWith(";//Trip,", new LineIdr("Trip,T,16,160", false).Get());
        }

        [Fact]
        public void ACommentedOutEndMarkerIsWrittenBackCommentedOut()
        {
            // PrinoroFile's reading and writing show message boxes and the other handlers' lines
            // draw themselves, which needs WPF: the IDR handler is run alone.
            PrinoroFile file = (PrinoroFile)FormatterServices.GetUninitializedObject(typeof(PrinoroFile));
            file.Lines = new List<LineBlankComment>();
            Delegate idr = Delegate.CreateDelegate(typeof(PrinoroFile).GetNestedType("ProcessLine", BindingFlags.NonPublic), file, "HandleIdrLine");
            typeof(PrinoroFile).GetMethod("HandleLine", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(file, new object[] { "  ;//END", idr });
            Assert.Equal("  ;//END", file.Lines[0].GetPadding() + file.Lines[0].Get());
        }

        [Fact]
        public void AStoredValueWhoseSignIsChangedIsWritten()
        {
            Assert.Equal("  -1.5", FileUtils.GetDoubleAsString(-1.5, "   1.5", 6));
        }
    }
}
