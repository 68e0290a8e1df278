/*
 * Checks how UserWritesFileList decides a local file differs from the one logged as written to the
 * device: a file counts as current only when a log entry for its name records the same size and
 * CRC.
 */
using System.IO;
using Fenlelio.Comms.UserWritesList;
using Xunit;

namespace Fenlelio.Tests
{
    public class UserWritesListTests
    {
        [Fact]
        public void FilesAreComparedWithLoggedSizeAndCrc()
        {
            // A fresh temporary folder, deleted with everything in it at the end.
            string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            try
            {
                // 19255 (0x4B37) is the CRC-16/MODBUS of "123456789".
                File.WriteAllText(Path.Combine(dir, "same.cfg"), "123456789");
                // Same length as the logged 9 bytes but different content, so only the CRC
                // differs.
                File.WriteAllText(Path.Combine(dir, "changed.cfg"), "123456780");
                // Ten bytes against a logged nine.
                File.WriteAllText(Path.Combine(dir, "resized.cfg"), "1234567890");
                // No log entry names this file.
                File.WriteAllText(Path.Combine(dir, "new.cfg"), "123456789");
                string log = Path.Combine(dir, "UserWrites.txt");
                // same.cfg passes only if the entry written as SAME.cfg is matched to it despite
                // the case difference, since the first entry's CRC of 1 does not match.
                File.WriteAllLines(log, new[]
                {
                    @"10:00:00.000, 01/02/2024, \USER\same.cfg, 9 bytes, 1 CRC, Written",
                    @"10:00:01.000, 01/02/2024, \USER\SAME.cfg, 9 bytes, 19255 CRC, Written",
                    @"10:00:02.000, 01/02/2024, \USER\changed.cfg, 9 bytes, 19255 CRC, Written",
                    @"10:00:03.000, 01/02/2024, \USER\resized.cfg, 9 bytes, 19255 CRC, Written",
                });

                var list = new UserWritesFileList(log);
                Assert.False(list.FileOnDeviceNeedsUpdating(Path.Combine(dir, "same.cfg")));
                Assert.True(list.FileOnDeviceNeedsUpdating(Path.Combine(dir, "changed.cfg")));
                Assert.True(list.FileOnDeviceNeedsUpdating(Path.Combine(dir, "resized.cfg")));
                Assert.True(list.FileOnDeviceNeedsUpdating(Path.Combine(dir, "new.cfg")));
            }
            finally { Directory.Delete(dir, true); }
        }
    }
}
