/*
 * Writes three files with one old write time and indexes them as the stored index, which is read
 * back from its IndexString. It then changes one file's contents and time, adds a new file and
 * builds a current index that leaves out gone.cfg. DeviceIndexDiff, given the current index as A
 * and the stored one as B, must sort the names into same, newer on A and unique on each side.
 */
using System;
using System.IO;
using Fenlelio.SolmeRen.DeviceIndex;
using Xunit;

namespace Fenlelio.Tests
{
    public class DeviceIndexTests
    {
        [Fact]
        public void StoredAndCurrentIndexesAreCompared()
        {
            string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            DateTime old = new DateTime(2020, 1, 1, 12, 0, 0);
            foreach (string name in new[] { "same.cfg", "changed.cfg", "gone.cfg" })
            {
                File.WriteAllText(Path.Combine(dir, name), name);
                File.SetLastWriteTime(Path.Combine(dir, name), old);
            }
            DeviceIndexFile stored = new DeviceIndexFile();
            stored.AddLoadDateEntry(new DeviceIndexEntryLoadDate(old));
            foreach (string name in new[] { "same.cfg", "changed.cfg", "gone.cfg" })
                stored.AddFileEntry(new DeviceIndexEntryFile(Path.Combine(dir, name)));
            // Parsing the index string must give back the same string, as checked below.
            DeviceIndexFile storedRead = new DeviceIndexFile(stored.IndexString);

            File.WriteAllText(Path.Combine(dir, "changed.cfg"), "new contents");
            File.SetLastWriteTime(Path.Combine(dir, "changed.cfg"), old.AddDays(1));
            // gone.cfg stays on disk; it is unique to B only because the current index leaves it
            // out.
            File.WriteAllText(Path.Combine(dir, "added.cfg"), "added");
            DeviceIndexFile current = new DeviceIndexFile();
            foreach (string name in new[] { "same.cfg", "changed.cfg", "added.cfg" })
                current.AddFileEntry(new DeviceIndexEntryFile(Path.Combine(dir, name)));

            DeviceIndexDiff diff = new DeviceIndexDiff(current, storedRead);

            Assert.Equal(stored.IndexString, storedRead.IndexString);
            Assert.True(diff.IndexDiffers);
            Assert.Equal(new[] { "same.cfg" }, diff.FilesSameOnAAndB);
            Assert.Equal(new[] { "changed.cfg" }, diff.FilesNewerOnA);
            Assert.Empty(diff.FilesNewerOnB);
            Assert.Equal(new[] { "added.cfg" }, diff.FilesUniqueOnA);
            Assert.Equal(new[] { "gone.cfg" }, diff.FilesUniqueOnB);
        }
    }
}
