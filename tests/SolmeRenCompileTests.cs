/*
 * Drives the EN100 binary compile on a project opened through the program's start, checking the
 * background compile queue, the recompile dialog and each device's recompile status. Each test
 * writes a project with WriteProject, opens it, and selects the Relay item to get its project XML
 * node. That node is handed to the compiler and comes back as the queued task's Tag. The
 * constructor writes the configurator's InstallPath registry value and Dispose deletes it, so each
 * test that completes construction runs with that value set.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using Fenlelio.Controls;
using Fenlelio.ExecutionQueue;
using Microsoft.Win32;
using SolmeRen;
using SolmeRen.Compile;
using Xunit;
using static Fenlelio.Tests.SolmeRenItemsTests;
using static Fenlelio.Tests.SolmeRenTests;

namespace Fenlelio.Tests
{
    /// <summary>
    /// SolmeRen's EN100 binary compile (CompileEN100Binary.exe beside the program) on a project
    /// opened from its start, as its device sync list runs it.
    /// </summary>
    public class SolmeRenCompileTests : SolmeRenStart
    {
        /// <summary>
        /// This is the folder of the assembly holding ToolboxForm, which is written as the
        /// configurator's install path.
        /// </summary>
        private static readonly string BinDir = Path.GetDirectoryName(typeof(ToolboxForm).Assembly.Location);

        /// <summary>
        /// CreateSubKey opens the key if it already exists. Dispose deletes only the InstallPath
        /// value and leaves the key in place.
        /// </summary>
        private readonly RegistryKey _configurator = Registry.CurrentUser.CreateSubKey(@"Software\Fenlelio\IEC61850 System Configurator");
        private string _project;
        private ToolboxForm _form;

        public SolmeRenCompileTests()
        {
            // The station configurator is the stand-in beside the tests.
            _configurator.SetValue("InstallPath", BinDir);
        }

        /// <summary>
        /// The base teardown runs before the registry value is removed.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            _configurator.DeleteValue("InstallPath");
        }

        /// <summary>
        /// The folder holding the .rpf file, with Device1 and Station1 under it as WriteProject
        /// lays them out. It is null until Start has set _project.
        /// </summary>
        private string ProjectDirectory
        {
            get { return Path.GetDirectoryName(_project); }
        }

        /// <summary>
        /// Opens a project whose device Relay holds the first shipped variant's files, assigned
        /// to the station North when asked; returns the Relay's node.
        /// </summary>
        private XmlNode Start(bool assigned)
        {
            // The project must be written before it is opened, and _form is needed later by
            // Recompile to run the dialog.
            _project = WriteProject(assigned);
            _form = Start(_project);
            // Select marks the item as selected and returns it. The cast exposes the project XML
            // node that the compile APIs and RecompileStatus take.
            return ((XmlListViewItem)Select(_form, "Relay")).XmlNode;
        }

        private string DeviceFile(string name)
        {
            return Path.Combine(ProjectDirectory, "Device1", name);
        }

        /// <summary>
        /// The station configurator rebuilds the station's SCD.
        /// </summary>
        private void UpdateStation()
        {
            // PerformStationUpdate reports success as a bool, so a failed rebuild stops the test
            // here rather than in a later compile.
            Assert.True(global::SolmeRen.Station.ClassKpf.PerformStationUpdate(Path.Combine(ProjectDirectory, "Station1", "Station.kpf")));
        }

        /// <summary>
        /// Shows the recompile dialog until its compiles end, then disposes of it (as the device
        /// sync list does, which lets go of the compiler's exit event); true on errors.
        /// </summary>
        private bool Recompile(RecompileEN100BinaryForDevices recompile)
        {
            // The using disposes of the dialog even when an assert inside throws.
            using (recompile)
            {
                DialogResult? result = null;
                // result stays null while the dialog is open, so the wait ends only once
                // ShowDialog has returned.
                Run(_form, () => result = recompile.ShowDialog(), dialog => { }, () => result != null);
                Assert.Equal(DialogResult.OK, result);
                // ErrorsCompiling is read after the dialog has closed, so it covers every compile
                // the dialog ran.
                return recompile.ErrorsCompiling;
            }
        }

        [Fact]
        public void ADevicesBinaryIsCompiledInTheBackgroundAndItsChecksumsRecorded()
        {
            XmlNode device = Start(false);
            // SolmeRenPaths is built from the project folder, which is where the compiler looks
            // for the device folders.
            BackgroundCompileEN100Binary compiler = new BackgroundCompileEN100Binary(new SolmeRenPaths(ProjectDirectory));
            QueueTaskExitEventArgs exit = null;
            // The handler keeps the exit arguments, so the wait below can tell when the background
            // compile has ended and how it ended.
            compiler.TaskExit += (sender, e) => exit = e;

            // The compile runs against the Station.scd copy in the device's own folder, because
            // this device has no station assigned.
            Assert.True(compiler.CompileBinary(device, DeviceFile("Station.scd"), true));
            // The newest entry in the shared task list is this compile, and its Tag is the device
            // node passed in.
            QueueTaskListViewItem item = SingleInstanceBackgroundTaskForm.TaskList.Items.Last();
            Assert.Same(device, item.Task.Tag);
            // The wait needs both the exit event and the background task list form showing before
            // the results are read.
            Run(_form, () => { }, dialog => { }, () => exit != null && Application.OpenForms.OfType<BackgroundTaskListForm>().Single().Visible);

            Assert.Equal(eQueueTaskSuccessState.Success, exit.SuccessState);
            Assert.StartsWith("EN100BIN", File.ReadAllText(DeviceFile("IEC61850Binary.En100Bin")));
            Assert.Contains("IEC61850 IP Address=192.168.0.10", File.ReadAllLines(DeviceFile("IPAddress.inf")));
            // The device node records the MD5 of device.ixd as its ixdChecksum attribute once the
            // compile succeeds.
            Assert.Equal(ProjectFileUtilities.GetFileMD5Checksum(DeviceFile("device.ixd")), device.Attributes["ixdChecksum"].Value);
        }

        [Fact]
        public void AStationsDevicesAreRecompiledAfterAStationChange()
        {
            // Here the device is assigned to North, and UpdateStation builds the station SCD
            // before the first compile.
            XmlNode device = Start(true);
            UpdateStation();
            BackgroundCompileEN100Binary compiler = new BackgroundCompileEN100Binary(new SolmeRenPaths(ProjectDirectory));
            // The station's device list is taken once and reused for the second recompile after
            // the ICD changes.
            XmlNodeList stationDevices = ProjectFileUtilities.GetDevicesAssociatedWithStation(device.OwnerDocument.SelectSingleNode("//Station"));
            // ForceRecompile makes this first pass compile the device whatever its status; false
            // means the pass ran without errors.
            Assert.False(Recompile(new RecompileEN100BinaryForDevices(compiler, ProjectDirectory,
                new List<Iec61850DeviceState> { new Iec61850DeviceState(ProjectDirectory, device) { ForceRecompile = true } })));

            // The device's ICD changes and the station is rebuilt from it.
            File.WriteAllText(DeviceFile("device.icd"), File.ReadAllText(DeviceFile("device.icd")).Replace("Overcurrent relay", "Feeder relay"));
            UpdateStation();
            // After the station rebuild, the changed ICD marks the device as needing a recompile
            // again.
            Assert.True(RecompileStatus.DoesDeviceRequireRecompile(ProjectDirectory, device));
            Assert.False(Recompile(new RecompileEN100BinaryForDevices(compiler, ProjectDirectory, stationDevices)));

            Assert.Contains("desc=\"Feeder relay\"", File.ReadAllText(DeviceFile("IEC61850Binary.En100Bin")));
            // The address now comes from the IPInfo of the device's IED entry in the station file,
            // not from the device's own files as in the first test.
            Assert.Contains("IEC61850 IP Address=10.0.0.5", File.ReadAllLines(DeviceFile("IPAddress.inf")));
            Assert.False(RecompileStatus.DoesDeviceRequireRecompile(ProjectDirectory, device));
        }

        [Fact]
        public void AFailingCompileIsReportedAndTheDeviceStillNeedsARecompile()
        {
            XmlNode device = Start(false);
            // Only the project node is renamed, so the device's files hold no IED with this name
            // and the compile fails.
            device.Attributes["iedName"].Value = "FEEDER1";
            BackgroundCompileEN100Binary compiler = new BackgroundCompileEN100Binary(new SolmeRenPaths(ProjectDirectory));

            // This constructor takes one device node; true here means the recompile reported
            // errors.
            Assert.True(Recompile(new RecompileEN100BinaryForDevices(compiler, ProjectDirectory, device)));

            QueueTask task = SingleInstanceBackgroundTaskForm.TaskList.Items.Last().Task;
            Assert.Same(device, task.Tag);
            Assert.Equal(eQueueTaskSuccessState.Failure, task.TaskSuccess);
            Assert.Contains("does not contain IED named \"FEEDER1\"", task.ErrorMessage);
            // The failed compile writes no binary and leaves the device still needing a recompile.
            Assert.False(File.Exists(DeviceFile("IEC61850Binary.En100Bin")));
            Assert.True(RecompileStatus.DoesDeviceRequireRecompile(ProjectDirectory, device));
        }
    }
}
