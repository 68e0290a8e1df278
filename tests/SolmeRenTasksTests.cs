/*
 * Drives a device's task pane in SolmeRen's project window through the real form. Each test starts
 * the program on a written project and selects the Relay item. It activates a task by invoking the
 * list view's protected OnItemActivate through reflection, then lets Run pump messages and answer
 * dialogs until a condition holds. Progress is read from the project manager's private list of
 * active tasks, where an empty list marks a finished task. Results are then checked on disk, in
 * the external process's command line and working folder, or in the messages shown.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Fenlelio.Settings;
using Fenlelio.SolmeRen.Templates;
using Fenlelio.SolmeRen.Validator;
using SolmeRen;
using Xunit;
using static Fenlelio.Tests.SolmeRenItemsTests;
using static Fenlelio.Tests.SolmeRenTests;

namespace Fenlelio.Tests
{
    /// <summary>
    /// A device's tasks in SolmeRen's project window, as SolmeRenConfig.xml beside SolmeRen.exe
    /// gives them, run from its start on a device made from the shipped templates.
    /// </summary>
    public class SolmeRenTasksTests : SolmeRenStart
    {
        /// <summary>
        /// Flags for the private instance members the tests reach by reflection: protected list
        /// view methods and the project manager's and tasks' fields.
        /// </summary>
        private const BindingFlags Hidden = BindingFlags.NonPublic | BindingFlags.Instance;
        /// <summary>
        /// The pane is looked up by control name anywhere under the window; indexing with [0]
        /// throws if it is absent.
        /// </summary>
        private static ListView TaskPane(ToolboxForm form)
        {
            return (ListView)Window(form).Controls.Find("taskPaneListView", true)[0];
        }

        /// <summary>
        /// Task names of the selected item, sorted so that comparisons ignore the pane's groups and
        /// order.
        /// </summary>
        private static string[] Tasks(ToolboxForm form, string item)
        {
            Select(form, item);
            return TaskPane(form).Items.Cast<ListViewItem>().Select(i => i.Text).OrderBy(t => t).ToArray();
        }

        /// <summary>Runs the item's task (with no item, the project's) from the task pane, as activating it there does.</summary>
        internal static void RunTask(ToolboxForm form, string item, string task, Action<Form> answer, Func<bool> done)
        {
            if (item != null)
                Select(form, item);
            ListView pane = TaskPane(form);
            // First throws if the task is not listed, so a missing task fails here rather than
            // running something else.
            pane.Items.Cast<ListViewItem>().First(i => i.Text == task).Selected = true;
            // The flag keeps done from passing before activation, since conditions such as no
            // active tasks already hold before the task starts.
            bool ran = false;
            Run(form, () =>
            {
                // Activation happens inside Run's message loop, so a dialog the task opens is
                // answered by the timer instead of blocking the test.
                typeof(ListView).GetMethod("OnItemActivate", Hidden).Invoke(pane, new object[] { EventArgs.Empty });
                ran = true;
            }, answer, () => ran && done());
        }

        /// <summary>
        /// Reads the running tasks from private fields, the window's _taskManager and its
        /// _activeTasks collection, copied into an array so later changes don't reach the caller.
        /// </summary>
        private static object[] ActiveTasks(ToolboxForm form)
        {
            object manager = typeof(ProjectManager).GetField("_taskManager", Hidden).GetValue(Window(form));
            return ((IEnumerable)manager.GetType().GetField("_activeTasks", Hidden).GetValue(manager)).Cast<object>().ToArray();
        }

        /// <summary>
        /// Any message box is acknowledged with OK; any other dialog is taken as the save dialog
        /// and given the file.
        /// </summary>
        private static void AnswerSave(Form dialog, string file)
        {
            if (IsMessage(dialog))
                Press(dialog, "OK");
            else
                SaveAs(dialog, file);
        }

        /// <summary>
        /// Device1 is the device's folder next to the project file, where the tasks read and write
        /// its files.
        /// </summary>
        private static string DeviceFolder(string project)
        {
            return Path.Combine(Path.GetDirectoryName(project), "Device1");
        }

        [Fact]
        public void ADevicesTaskPaneAndContextMenuListItsTasks()
        {
            ToolboxForm form = Start(WriteProject(false));
            string[] tasks = new[] { "Comms Editor", "Comms Settings", "Current Curves", "Export ICD", "Export SCD", "Export as Single File", "Language Editor",
                "Logic Editor", "Synchronize", "Thermal Curves", "Update IXD", "Update Relay Firmware", "Voltage Curves" }.OrderBy(t => t).ToArray();

            Assert.Equal(tasks, Tasks(form, "Relay"));
            Assert.Equal(new[] { "Curves", "Device", "Export" }, TaskPane(form).Groups.Cast<ListViewGroup>().Select(g => g.Header).OrderBy(h => h));
            ContextMenuStrip menu = ItemList(form).ContextMenuStrip;
            // A right click on the list (the menu's own Show leaves its source control unset).
            Point at = ItemList(form).PointToScreen(new Point(5, 5));
            // The last argument packs the screen point with Y in the high 16 bits and X in the low
            // ones; at (105, 200) it is 200 << 16 | 105 = 13107305.
            Message rightClick = Message.Create(ItemList(form).Handle, 0x007B, ItemList(form).Handle, (IntPtr)(at.Y << 16 | at.X));
            // Sending it through the protected WndProc lets the control open its context menu as
            // for a real click, so the menu is filled before it is read.
            typeof(Control).GetMethod("WndProc", Hidden).Invoke(ItemList(form), new object[] { rightClick });
            ToolStripMenuItem[] entries = menu.Items.OfType<ToolStripMenuItem>().ToArray();
            menu.Close();
            // Task entries are told apart from fixed entries by their runtime type name and must
            // match the pane's tasks exactly.
            Assert.Equal(tasks, entries.Where(i => i.GetType().Name == "TaskToolStripMenuItem").Select(i => i.Text).OrderBy(t => t));
            // The last three entries are fixed; mnemonics and a trailing ellipsis are stripped, so
            // a text like "&Properties..." compares as "Properties".
            Assert.Equal(new[] { "Rename", "Delete", "Properties" }, entries.Skip(entries.Length - 3).Select(i => i.Text.Replace("&", "").TrimEnd('.')));

            // A double click on an empty part of the pane (Mono activates with nothing selected).
            typeof(ListView).GetMethod("OnItemActivate", Hidden).Invoke(TaskPane(form), new object[] { EventArgs.Empty });
            // Activation with nothing selected must start no task.
            Assert.Empty(ActiveTasks(form));
        }

        [Fact]
        public void CommsSettingsAreSavedForTheDeviceWithTheAddressOfItsStation()
        {
            string project = WriteProject(false);
            string saved = Path.Combine(DeviceFolder(project), "CommsSettings.xml");
            ToolboxForm form = Start(project);

            RunTask(form, "Relay", "Comms Settings", dialog =>
            {
                // The password box is found as the first text box with masked input, and the typed
                // value must reach the saved file unchanged.
                SolmeRenTests.All(dialog).OfType<TextBox>().First(t => t.UseSystemPasswordChar).Text = "SECRET";
                Press(dialog, "OK");
            }, () => File.Exists(saved) && ActiveTasks(form).Length == 0);

            // The saved file must carry both the typed value and the station's address, which the
            // dialog was never given.
            Assert.Equal("SECRET", Node(saved, "//Password"));
            Assert.Equal("192.168.0.10", Node(saved, "//IPAddress"));
        }

        [Fact]
        public void ExportAsSingleFilePacksTheDeviceIntoAZip()
        {
            string project = WriteProject(false);
            string archive = Path.Combine(SettingsTests.NewFolder(), "Relay.zip");
            ToolboxForm form = Start(project);

            // Besides the file and the empty task list, done waits until no modal form is open, so
            // no dialog from the export outlives the task.
            RunTask(form, "Relay", "Export as Single File", dialog => AnswerSave(dialog, archive),
                () => File.Exists(archive) && ActiveTasks(form).Length == 0 && Application.OpenForms.Cast<Form>().All(f => !f.Modal));

            string unpacked = SettingsTests.NewFolder();
            // Single requires exactly one device.icd anywhere in the unpacked tree, whatever
            // folder the archive nests it in.
            Assert.True(ZipArchiver.Decompress(archive, unpacked));
            Assert.Equal(File.ReadAllText(Path.Combine(DeviceFolder(project), "device.icd")), File.ReadAllText(Directory.GetFiles(unpacked, "device.icd", SearchOption.AllDirectories).Single()));
        }

        [Fact]
        public void ExportIcdAndExportScdCopyTheDevicesIcdAndItsStationsScd()
        {
            string project = WriteProject(false);
            string folder = SettingsTests.NewFolder(), icd = Path.Combine(folder, "Relay.icd"), scd = Path.Combine(folder, "Relay.scd");
            ToolboxForm form = Start(project);

            // The two exports run one after another, each waiting until its file exists and its
            // task has left the active list.
            RunTask(form, "Relay", "Export ICD", dialog => AnswerSave(dialog, icd), () => File.Exists(icd) && ActiveTasks(form).Length == 0);
            RunTask(form, "Relay", "Export SCD", dialog => AnswerSave(dialog, scd), () => File.Exists(scd) && ActiveTasks(form).Length == 0);

            // Each exported file must equal the text of the matching file in the device folder.
            Assert.Equal(File.ReadAllText(Path.Combine(DeviceFolder(project), "device.icd")), File.ReadAllText(icd));
            Assert.Equal(File.ReadAllText(Path.Combine(DeviceFolder(project), "Station.scd")), File.ReadAllText(scd));
        }

        [Fact]
        public void UpdateIxdTakesThePreTriggerTimeFromTheDevicesSettings()
        {
            string project = WriteProject(false);
            string device = DeviceFolder(project), ixd = Path.Combine(device, "device.ixd");
            CSettingsFile settings = new CSettingsFile(Path.Combine(device, "Device.SettingsTemplate"), device);
            // Every settings group gets the same values, so the result does not depend on which
            // group the task reads.
            for (int group = 0; group < settings.NumGroups; group++)
            {
                // SetValue reports whether the value was accepted; a rejected value would leave
                // the template's value in place and void the check below.
                Assert.True(settings.SettingsList.GetSetting("PRETRIG").SetValue("50", group));
                Assert.True(settings.SettingsList.GetSetting("RECDUR").SetValue("1 Sec", group));
            }
            // Saved before Start so that the program reads the changed settings from disk.
            settings.SaveFiles();
            ToolboxForm form = Start(project);

            // The task opens no dialog, so the answer does nothing.
            RunTask(form, "Relay", "Update IXD", dialog => { }, () => ActiveTasks(form).Length == 0);

            // 50 % of a 1 s record is 500 ms, 50 cycles of 10 ms.
            Assert.Equal("50", Node(ixd, "//@value"));
        }

        [Fact]
        public void UpdateRelayFirmwareRunsTheChosenProgramUntilItExits()
        {
            string folder = SettingsTests.NewFolder();
            string updater = Path.Combine(folder, "Update.exe"), release = Path.Combine(folder, "release"), done = Path.Combine(folder, "done");
            // The chosen program is a shell script that loops until the release file appears and
            // then creates the done file, so the test decides when it exits.
            File.WriteAllText(updater, "#!/bin/sh\nwhile [ ! -f " + release + " ]; do sleep 0.1; done\ntouch " + done + "\n");
            // The script must be executable to run, and WaitForExit makes the mode change finish
            // before the task starts it.
            Process.Start("chmod", "+x " + updater).WaitForExit();
            ToolboxForm form = Start(WriteProject(false));
            bool cancelled = false;

            // A cancelled choice ends the task at once.
            RunTask(form, "Relay", "Update Relay Firmware", dialog => { Press(dialog, "Cancel"); cancelled = true; }, () => cancelled && ActiveTasks(form).Length == 0);
            Assert.Empty(ActiveTasks(form));

            bool chosen = false;
            // After the program is chosen the task stays active while the script waits, so done
            // looks for exactly one active task.
            RunTask(form, "Relay", "Update Relay Firmware", dialog => { AnswerFileDialog(dialog, updater); chosen = true; }, () => chosen && ActiveTasks(form).Length == 1);
            Assert.Single(ActiveTasks(form));
            // Creating the release file lets the script finish; Run with an empty action then only
            // pumps messages until the task notices the exit.
            File.WriteAllText(release, "");
            Run(form, () => { }, dialog => { }, () => ActiveTasks(form).Length == 0);
            Assert.Empty(ActiveTasks(form));
            // The done file shows the script ran to its end.
            Assert.True(File.Exists(done));
        }

        /// <summary>
        /// RLExpress is started on the device's logic with the arguments and folder the config
        /// gives; running the task again while it runs starts no second one.
        /// </summary>
        [Fact]
        public void LogicEditorStartsRLExpressOnTheDevicesLogic()
        {
            string project = WriteProject(false);
            string device = DeviceFolder(project);
            ToolboxForm form = Start(project);

            RunTask(form, "Relay", "Logic Editor", dialog => { }, () => ActiveTasks(form).Length == 1);
            // The external process is read from the task's private _process field so the test can
            // inspect it and kill it later.
            Process logicEditor = (Process)ActiveTasks(form)[0].GetType().GetField("_process", Hidden).GetValue(ActiveTasks(form)[0]);
            try
            {
                Assert.NotEqual("", CurveEditorTests.FindWindow("Brarivik Express - P/Relay"));
                // /proc/<pid>/cmdline holds the arguments separated and ended by NUL, hence the
                // trailing empty string expected below; entries before RLExpress.exe are dropped.
                string[] arguments = File.ReadAllText("/proc/" + logicEditor.Id + "/cmdline").Split('\0').SkipWhile(a => !a.EndsWith("RLExpress.exe")).ToArray();
                Assert.Equal(new[] { BinDir + "/RLExpress.exe", "-T", "P/Relay", "-D", Variant1, "-I", BinDir + "/Templates", device + "/UserLogic.rlep", "" }, arguments);
                // readlink on /proc/<pid>/cwd prints the process's working directory, which must
                // be the device folder.
                Process readlink = Process.Start(new ProcessStartInfo("readlink", "/proc/" + logicEditor.Id + "/cwd") { UseShellExecute = false, RedirectStandardOutput = true });
                Assert.Equal(device, readlink.StandardOutput.ReadToEnd().Trim());

                // With done always true this returns as soon as activation has run; a second
                // process would have added a second active task.
                RunTask(form, "Relay", "Logic Editor", dialog => { }, () => true);
                Assert.Single(ActiveTasks(form));
            }
            finally
            {
                // The process is killed even when an assertion fails, so no editor outlives the
                // test.
                logicEditor.Kill();
            }
            // After the kill the task must notice the exit and leave the active list.
            Run(form, () => { }, dialog => { }, () => ActiveTasks(form).Length == 0);
            Assert.Empty(ActiveTasks(form));
        }

        [Fact]
        public void CurrentCurvesStartsTheCurveEditorInTheDevicesFolder()
        {
            string project = WriteProject(false);
            ToolboxForm form = Start(project);

            RunTask(form, "Relay", "Current Curves", dialog => { }, () => ActiveTasks(form).Length == 1);
            // Taken from the task so it can be killed in the finally block; this test does not
            // wait for the task to end afterwards.
            Process curveEditor = (Process)ActiveTasks(form)[0].GetType().GetField("_process", Hidden).GetValue(ActiveTasks(form)[0]);
            try
            {
                Assert.NotEqual("", CurveEditorTests.FindWindow("P/Relay - Fenlelio Curve Editor (Current Curve)"));
                // The editor's own folder appearing under the device folder shows where it was
                // started.
                Assert.True(Directory.Exists(Path.Combine(DeviceFolder(project), "Curve Editor")));
            }
            finally
            {
                curveEditor.Kill();
            }
        }

        /// <summary>
        /// The device's logic capability names its validator, run from beside SolmeRen.exe on the
        /// device's folder and its template's folder.
        /// </summary>
        [Fact]
        public void TheLogicValidatorOfADeviceReportsValidAndInvalidLogic()
        {
            string device = DeviceFolder(WriteProject(false));
            DeviceTemplateMapping template = new DeviceTemplateMapping(SolmeRenPaths.TemplateDirectory, Variant1, SolmeRenPaths.CapabilitiesDirectory);
            // Single demands exactly one capability with a validator, and its name is checked
            // below.
            DeviceCapability logic = template.Capabilities.Single(c => c.Validator != string.Empty);
            // The validator receives the device folder and the template folder through these
            // environment variables.
            Dictionary<string, string> environment = new Dictionary<string, string>
            {
                { "reyval_devicedirectory", device }, { "reyval_devicetemplatedirectory", template.DevicePath }
            };
            // Each call first overwrites the device's logic file with a valid or faulty project,
            // then runs the validator on it.
            Func<bool, ValidatorOutput> validate = faulty =>
            {
                LogicTests.Project(faulty).XmlDoc.Save(Path.Combine(device, "UserLogic.rlep"));
                return Validator.Call(Path.Combine(SolmeRenPaths.ApplicationDirectory, logic.Validator), environment);
            };

            Assert.Equal("BrariVik Express", logic.Name);
            Assert.Equal(eReturnCode.Success, validate(false).ReturnCode);
            ValidatorOutput invalid = validate(true);
            Assert.Equal(eReturnCode.Invalid, invalid.ReturnCode);
            // The faulty project must also be explained by this message, not only flagged by the
            // Invalid code.
            Assert.Contains("input 2 is not connected", invalid.OutputString);
        }

        /// <summary>
        /// The settings editor (removeIfNotFound) is listed only when its program is beside
        /// SolmeRen.exe; another missing program is reported when its task runs.
        /// </summary>
        [Fact]
        public void ATaskWhoseProgramIsMissingIsLeftOutOrReportedAsTheConfigSays()
        {
            string project = WriteProject(false);
            string settingEditor = Path.Combine(BinDir, "SettingEditor.exe"), languageEditor = Path.Combine(BinDir, "LanguageEditor.exe");
            // The settings editor is absent here; a second Start after its file is created is
            // needed to see the change.
            Assert.DoesNotContain("Settings Editor", Tasks(Start(project), "Relay"));
            File.WriteAllText(settingEditor, "");
            // The language editor is moved away instead of deleted so the finally block can put it
            // back.
            File.Move(languageEditor, languageEditor + ".away");
            try
            {
                ToolboxForm form = Start(project);
                Assert.Contains("Settings Editor", Tasks(form, "Relay"));

                string message = null;
                // The message text is read before OK is pressed, and done waits only for that
                // text.
                RunTask(form, "Relay", "Language Editor", dialog => { message = MessageText(dialog); Press(dialog, "OK"); }, () => message != null);
                Assert.Equal(string.Format("File \"{0}\" not found.", BinDir + "/LanguageEditor.exe"), message);
                // A missing program leaves no task running.
                Assert.Empty(ActiveTasks(form));
            }
            finally
            {
                // Restoring the bin folder keeps later tests from seeing the empty
                // SettingEditor.exe or a missing language editor.
                File.Delete(settingEditor);
                File.Move(languageEditor + ".away", languageEditor);
            }
        }
    }
}
