namespace Fenlelio.Comms.UserWritesList
{
    using System;
    using System.IO;

    /// <summary>
    /// Tells, per local file, whether the device copy differs from it, using the entries parsed
    /// from the device's user-writes log.
    /// </summary>
    public class UserWritesFileList
    {
        private FileList m_FileList;

        /// <summary>
        ///  Initializes a new instance of the <see cref="UserWritesFileList"/> class.
        /// </summary>
        /// <param name="userWritesFile">The file that contains a list of written files (i.e. UserWrites.txt)</param>
        public UserWritesFileList(string userWritesFile)
        {
            string[] fileAsText = File.ReadAllLines(userWritesFile);
            m_FileList = new FileListUserWrites(fileAsText);
        }

        public UserWritesFileList(string[] userWriteLines)
        {
            m_FileList = new FileListUserWrites(userWriteLines);
        }

        /// <summary>
        /// Determines whether the file needs writing to the device, i.e. it is not listed in the user writes list or is listed with a different size or CRC.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        /// <returns></returns>
        public bool FileOnDeviceNeedsUpdating(string fileName)
        {
            FileInfo file = new FileInfo(fileName);
            return FileOnDeviceNeedsUpdating(file);
        }

        public bool FileOnDeviceNeedsUpdating(FileInfo file)
        {
            bool fileNeedsWriting = false;

            // Matched by file name only, ignoring directory and case, so same-named files in
            // different folders share one log entry.
            FileEntry fileEntry = m_FileList.FindFile(file.Name);

            if (fileEntry == null)
            {
                fileNeedsWriting = true;
            }
            else
            {
                // Size is compared first, so the file is read for its CRC only when the sizes
                // agree.
                if (fileEntry.FileSize != file.Length)
                {
                    fileNeedsWriting = true;
                }
                else
                {
                    if (fileEntry.CRC16 != GetFileCRC16(file.FullName))
                    {
                        fileNeedsWriting = true;
                    }
                }
            }

            return fileNeedsWriting;
        }

        #region Private Methods
        private UInt16 GetFileCRC16(string fileName)
        {
            UInt16 crc = 0;
            // The success flag is not checked: a missing or unreadable file gives CRC 0 and is
            // compared as such.
            Crc16.GetFileCrc16(fileName, ref crc);
            return crc;
        }
        #endregion
    }
}
