/*
 * Builds a small logic diagram in code and passes it through the project file, the compiler and
 * the external validation tool. Project creates the diagram each test starts from, and
 * WriteTemplate supplies the device signals that diagram refers to. Compile hands the template to
 * the compiler through a global notification filter and points PATH and the current directory
 * where the compiler needs them. The compiled output is then read back from that directory.
 * Validate runs ValidateBrarivikExpress.exe as a separate process and returns its exit code.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Fenlelio.BrariVik.Compiler;
using Fenlelio.LogicProjectFile;
using Fenlelio.LogicTemplateFile;
using Fenlelio.Notification;
using Fenlelio.RLD;
using Xunit;

namespace Fenlelio.Tests
{
    public class LogicTests
    {
        /// <summary>
        /// This is the test assembly's folder, where both executables are looked for.
        /// </summary>
        static readonly string BinDir = Path.GetDirectoryName(typeof(LogicTests).Assembly.Location);

        internal static string NewDir()
        {
            // A random name under the temp folder gives each test its own folders.
            string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            return dir;
        }

        // Start and Block come into the logic from the device, Trip goes out to it.
        internal static string WriteTemplate(string dir)
        {
            // The user names Start, Block and Trip match those the diagram uses and map to BI1,
            // BI2 and OUT1.
            string path = Path.Combine(dir, "LogicTemplate.rlet");
            File.WriteAllText(path, "<?xml version=\"1.0\" encoding=\"utf-8\"?><device>" +
                "<objects><logic name=\"timer\"><max>4</max></logic></objects><limits><max-ops>100</max-ops></limits><signals>" +
                "<signal type=\"source\"><system>BI1</system><user>Start</user></signal>" +
                "<signal type=\"source\"><system>BI2</system><user>Block</user></signal>" +
                "<signal type=\"sink\"><system>OUT1</system><user>Trip</user></signal></signals></device>");
            return path;
        }

        // Trip = latch(set: timer(Start AND NOT Block), reset: Block); a counter of trips drives an
        // internal signal. The faulty one leaves the AND gate's second input open.
        internal static ProjectFile Project(bool faulty)
        {
            ProjectFileDiagram d = new ProjectFileDiagram("Main logic", "Main");
            d.Objects.Add(new ProjectFileLogicOutput(8, 400, 10, "", "Trip", eInputOutputClass.device, "Trip", true));
            d.Objects.Add(new ProjectFileLogicInput(1, 10, 10, "start", "Start", eInputOutputClass.device, "Start", false));
            d.Objects.Add(new ProjectFileLogicInput(2, 10, 60, "", "Block", eInputOutputClass.device, "Block", false));
            d.Objects.Add(new ProjectFileLogicNotGate(3, 60, 60, ""));
            d.Objects.Add(new ProjectFileLogicAnd(4, 100, 20, "", 2));
            d.Objects.Add(new ProjectFileLogicTimer(5, 150, 20, "", "Delay", "Delay PU", 100, true, "Delay DO", 0, false));
            d.Objects.Add(new ProjectFileLogicLatch(6, 250, 20, "", "Hold", false));
            d.Objects.Add(new ProjectFileLogicCounter(7, 250, 80, "", "Trips", true, 3));
            d.Objects.Add(new ProjectFileLogicOutput(9, 400, 80, "", "Count done", eInputOutputClass.user, "Count done", false));
            d.Objects.Add(new ProjectFileLogicLabel(10, 10, 200, "", "Trip logic"));
            // Each row is source id, target id and target input number, so {3, 4, 2} feeds the NOT
            // into input 2 of the AND. Connection ids are the row index plus one, so the faulty
            // project skips id 3 instead of renumbering.
            uint[,] wires = { { 2, 3, 1 }, { 1, 4, 1 }, { 3, 4, 2 }, { 4, 5, 1 }, { 5, 6, 1 }, { 2, 6, 2 }, { 6, 7, 1 }, { 2, 7, 2 }, { 6, 8, 1 }, { 7, 9, 1 } };
            for (uint i = 0; i < wires.GetLength(0); i++)
                if (!(faulty && i == 2))
                    d.Connections.Add(new ProjectFileConnection(i + 1, wires[i, 0], wires[i, 1], wires[i, 2], i == 4 ? (uint?)7 : null));
            ProjectFile project = new ProjectFile();
            project.TemplateName = "Test device";
            project.Signals.Add(new ProjectFileSignal("Trip", "OUT1"));
            project.Diagrams.Add(d);
            return project;
        }

        static BrarivikExpressCompiler Compile(ProjectFile project, string dir)
        {
            LogicTemplate template = LogicTemplate.CreateIOTemplateOrNull(WriteTemplate(dir));
            NotificationManager.GlobalNotificationManagerEnabled = true;
            // The compiler obtains its template through NotificationLogicTemplateRequest, and this
            // filter answers each such request with the template written above.
            NotificationManager.GlobalNotificationManagerAddNotificationFilter(typeof(NotificationLogicTemplateRequest), true, n => ((NotificationLogicTemplateRequest)n).Data = template);
            // The test host lives elsewhere, so here the compiler finds PrinoroComp.exe on PATH.
            string cwd = Directory.GetCurrentDirectory(), path = Environment.GetEnvironmentVariable("PATH");
            // PATH and the current directory are process-wide, so finally restores both even if
            // compiling throws. The outputs land in dir because it is the current directory.
            Environment.SetEnvironmentVariable("PATH", BinDir + Path.PathSeparator + path);
            Directory.SetCurrentDirectory(dir);
            try
            {
                BrarivikExpressCompiler c = new BrarivikExpressCompiler();
                Dictionary<string, string> names;
                c.Compile(project.Diagrams, null, out names);
                // names maps system names to user names, so OUT1 must map back to Trip.
                Assert.Equal("Trip", names["OUT1"]);
                return c;
            }
            finally { Directory.SetCurrentDirectory(cwd); Environment.SetEnvironmentVariable("PATH", path); }
        }

        static int Validate(string deviceDir, string templateDir)
        {
            ProcessStartInfo start = new ProcessStartInfo(Path.Combine(BinDir, "ValidateBrarivikExpress.exe")) { UseShellExecute = false };
            // Inherited values are removed first so that passing null really leaves a variable
            // unset; the -3 case depends on this.
            start.EnvironmentVariables.Remove("reyval_devicedirectory");
            start.EnvironmentVariables.Remove("reyval_devicetemplatedirectory");
            if (deviceDir != null) start.EnvironmentVariables["reyval_devicedirectory"] = deviceDir;
            if (templateDir != null) start.EnvironmentVariables["reyval_devicetemplatedirectory"] = templateDir;
            using (Process p = Process.Start(start))
            {
                Assert.True(p.WaitForExit(60000));
                // The cast keeps only the low byte, read as signed, so an exit code of 254 reads
                // as -2, the same as -2 itself.
                return (sbyte)p.ExitCode;
            }
        }

        [Fact]
        public void ProjectIsWrittenAndReadBack()
        {
            string path = Path.Combine(NewDir(), "UserLogic.rlep");
            ProjectFile project = Project(false);
            project.XmlDoc.Save(path);

            ProjectFile read = new ProjectFile(path);

            // The reread document must match the saved one exactly.
            Assert.Equal(project.XmlDoc.OuterXml, read.XmlDoc.OuterXml);
            Assert.Equal("Test device", read.TemplateName);
            Assert.Equal("OUT1", read.Signals[0].SystemName);
            // Diagrams are looked up by the prefix Main, not by the name Main logic.
            ProjectFileDiagram d = read.DiagramPrefixMappings["Main"];
            Assert.Equal("Main logic", d.Name);
            // Outputs keep the order they were added: Trip first with the device class, then Count
            // done with the user class.
            Assert.Equal(eInputOutputClass.device, d.Outputs[0].InputOutputClass);
            Assert.True(d.Outputs[0].CreateSetting);
            Assert.Equal(eInputOutputClass.user, d.Outputs[1].InputOutputClass);
            Assert.Equal("start", d.Inputs[0].Comment);
            Assert.Equal(2u, d.AndGates[0].Inputs);
            Assert.Single(d.NotGates);
            Assert.Equal(100u, d.Timers[0].PickupTime);
            Assert.Equal("Delay DO", d.Timers[0].DropoffName);
            Assert.False(d.Timers[0].DropoffShow);
            Assert.False(d.Latches[0].Persistent);
            Assert.True(d.Counters[0].Persistent);
            Assert.Equal(3u, d.Counters[0].Threshold);
            Assert.Equal("Trip logic", d.Labels[0].Text);
            Assert.Equal(10, d.Connections.Count);
            // Connections[4] is the timer-to-latch wire, the only one with a midpoint.
            // Connections[2] is the NOT wire into input 2.
            Assert.Equal(7u, d.Connections[4].MidPoint);
            Assert.Null(d.Connections[0].MidPoint);
            Assert.Equal(2u, d.Connections[2].Input);
        }

        [Fact]
        public void ValidProjectCompiles()
        {
            string dir = NewDir();

            BrarivikExpressCompiler c = Compile(Project(false), dir);

            Assert.True(c.Success, string.Join("\n", c.CompilerMessages.Select(m => m.Message)));
            RldFile rld = new RldFile(File.ReadAllText(Path.Combine(dir, "tmp", "Main.rld")));
            // The RLD keeps all 10 objects, the label included, and all 10 wires.
            Assert.Equal(10, rld.Objects.Length);
            Assert.Equal(10, rld.Connections.Length);
            string[] rls = File.ReadAllLines(Path.Combine(dir, "UserLogic.rls"));
            // Returns the index of the first line starting with the prefix, or -1 if none does.
            Func<string, int> line = s => Array.FindIndex(rls, l => l.StartsWith(s));
            // The AND inputs appear in input-number order, and device inputs are named by their
            // system signal.
            Assert.Equal("AND UserLogic_And0 <- BI1, UserLogic_Not0", rls[line("AND ")]);
            // The latch was built non-persistent and its line ends with P=0. Its second input is
            // the Block signal, BI2.
            Assert.Equal("LATCH UserLogic_Latch0 <- UserLogic_Timer, BI2 ; P=0", rls[line("LATCH ")]);
            Assert.Equal("OUTPUT UserLogic_InternalSignal0 <- UserLogic_Counter", rls[line("OUTPUT UserLogic_")]);
            // Statements must follow the signal flow, each after the ones feeding it, with OUT1
            // after the latch that drives it.
            Assert.True(line("NOT ") < line("AND ") && line("AND ") < line("PDTIMER ") && line("PDTIMER ") < line("LATCH ") && line("LATCH ") < line("OUTPUT OUT1 "));
        }

        [Fact]
        public void UnconnectedInputIsReportedOnItsObject()
        {
            string dir = NewDir();

            BrarivikExpressCompiler c = Compile(Project(true), dir);

            Assert.False(c.Success);
            // Exactly one object-linked error is expected. It names the AND gate by its generated
            // name and its id, 4.
            CompilerMessageObjectReference error = c.Errors.OfType<CompilerMessageObjectReference>().Single();
            Assert.Equal("Main", error.DiagramPrefix);
            Assert.Equal("UserLogic_And0", error.ObjectName);
            Assert.Equal(4u, error.ID);
            Assert.Contains("input 2", error.Message);
            Assert.False(File.Exists(Path.Combine(dir, "UserLogic.rls")));
        }

        [Fact]
        public void ValidateBrarivikExpressReportsByExitCode()
        {
            string templateDir = NewDir(), valid = NewDir(), invalid = NewDir();
            WriteTemplate(templateDir);
            Project(false).XmlDoc.Save(Path.Combine(valid, "UserLogic.rlep"));
            Project(true).XmlDoc.Save(Path.Combine(invalid, "UserLogic.rlep"));

            // The valid project exits with 0 and writes UserLogic.rls into its own folder. The
            // faulty one exits with -2, and a run with no template folder gives -3.
            Assert.Equal(0, Validate(valid, templateDir));
            Assert.True(File.Exists(Path.Combine(valid, "UserLogic.rls")));
            Assert.Equal(-2, Validate(invalid, templateDir));
            Assert.Equal(-3, Validate(valid, null));
        }
    }
}
