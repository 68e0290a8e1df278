/*
 * Runs CompileEN100Binary.exe from the test assembly's folder as a child process and checks its
 * exit code, its standard output and the binary it writes. NewDevice gives each run a fresh
 * temporary folder holding an IXD and an SCD. Run starts the process with that folder as its
 * working directory, so the bare file names in the arguments resolve there.
 */
using System.Diagnostics;
using System.IO;
using Xunit;

namespace Fenlelio.Tests
{
    public class CompileEN100BinaryTests
    {
        static readonly string BinDir = Path.GetDirectoryName(typeof(CompileEN100BinaryTests).Assembly.Location);

        // A device's IXD and a station SCD, each holding the device's IED "D1".
        static string NewDevice()
        {
            // A random name gives every call its own folder, and the folder is not removed
            // afterwards.
            string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            const string scl = "<SCL xmlns=\"http://www.iec.ch/61850/2003/SCL\">{0}</SCL>";
            File.WriteAllText(Path.Combine(dir, "device.ixd"), string.Format(scl, "<IED name=\"D1\" type=\"7SJ64\"><AccessPoint name=\"S1\" /></IED>"));
            // D2 comes before D1 in the SCD, so the success test can show that only the IED named
            // by /ied is copied into the binary.
            File.WriteAllText(Path.Combine(dir, "station.scd"), string.Format(scl, "<IED name=\"D2\" /><IED name=\"D1\" type=\"7SJ64\" />"));
            return dir;
        }

        static int Run(string dir, string args, out string output)
        {
            ProcessStartInfo start = new ProcessStartInfo(Path.Combine(BinDir, "CompileEN100Binary.exe"), args)
                { UseShellExecute = false, RedirectStandardOutput = true, WorkingDirectory = dir };
            using (Process p = Process.Start(start))
            {
                // The output is read to its end before waiting, so the child cannot block on a
                // full pipe.
                output = p.StandardOutput.ReadToEnd();
                Assert.True(p.WaitForExit(60000));
                // The sbyte cast keeps negative codes negative where the platform reports exit
                // codes as one byte: 245 becomes -11, while -11 stays -11.
                return (sbyte)p.ExitCode;
            }
        }

        [Fact]
        public void BinaryIsBuiltFromTheDevicesIxdAndStationScd()
        {
            string dir = NewDevice(), output;

            Assert.Equal(0, Run(dir, "device.ixd station.scd /ied=\"D1\" /v", out output));

            Assert.Contains("\"IEC61850Binary.En100Bin\" created successfully", output);
            string binary = File.ReadAllText(Path.Combine(dir, "IEC61850Binary.En100Bin"));
            Assert.Contains("<IED name=\"D1\" type=\"7SJ64\" />", binary);
            Assert.DoesNotContain("D2", binary);
        }

        [Theory]
        [InlineData("missing.ixd station.scd /ied=D1", -11, "IXD file \"missing.ixd\" not found.")]
        [InlineData("device.ixd station.scd /ied=D1 missing.xml", -6, "CHR file \"missing.xml\" not found.")]
        [InlineData("device.ixd station.scd /ied=D3", -12, "IXD file \"device.ixd\" does not contain IED named \"D3\".")]
        [InlineData("device.ixd station.scd /ied=D1 /output=missing/x.En100Bin /v", -1, "Error updating binary.")]
        public void MissingInputGivesItsExitCodeAndMessage(string args, int exitCode, string message)
        {
            string output;

            Assert.Equal(exitCode, Run(NewDevice(), args, out output));

            Assert.Contains(message, output);
        }
    }
}
