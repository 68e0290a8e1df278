/*
 * Packs files into a ZIP-format archive through System.IO.Packaging and unpacks them again into a
 * folder. An instance collects full file paths in a list through the Add and Remove methods.
 * Compress then writes each listed file as a package part, naming the part by the file's path
 * relative to the root folder given to the constructor. The static Compress walks a whole folder
 * tree instead. Decompress maps each part URI back to a file path under a target folder, and
 * IsArchive only checks the first four bytes of a file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Packaging;

namespace Fenlelio
{
    public class ZipArchiver
    {
        private static byte[] FileHeader = new byte[] { 0x53, 0x43, 0x46, 0x00 };

        /// <summary>
        /// Holds full paths in the order they were added, duplicates included. Compress assumes
        /// each one starts with sourceRootFolder, because it cuts that many characters off the
        /// front to build the part name.
        /// </summary>
        private List<string> fileList = new List<string>();
        private string sourceRootFolder = string.Empty;

        public ZipArchiver(string rootFolder)
        {
            // The root is made absolute so its length matches the prefix of the absolute paths
            // that AddFile stores.
            sourceRootFolder = Path.GetFullPath(rootFolder);
        }

        public void AddDirectory(string directory, string fileFilter, bool recursive)
        {
            // A directory that does not exist is skipped silently, with no error and nothing
            // added.
            if (Directory.Exists(directory))
            {
                SearchOption so = recursive ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly;
                string[] dir = Directory.GetFiles(directory, fileFilter, so);

                AddFiles(dir);
            }
        }

        public void AddDirectory(string directory, bool recursive)
        {
            AddDirectory(directory, "*.*", recursive);
        }

        public void AddDirectories(string[] directories, string fileFilter, bool recursive)
        {
            foreach (string directory in directories)
            {
                AddDirectory(directory, fileFilter, recursive);
            }
        }

        public void AddDirectories(string[] directories, bool recursive)
        {
            foreach (string directory in directories)
            {
                AddDirectory(directory, "*.*", recursive);
            }
        }


        public void RemoveDirectory(string directory)
        {
            // The trailing separator keeps "C:\a" from matching files under "C:\ab"; the match
            // ignores case.
            string prefix = Path.GetFullPath(directory).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
            // Walks backwards so that RemoveAt does not shift entries that have not yet been
            // checked.
            for (int i = fileList.Count - 1; i >= 0; i--)
            {
                if (fileList[i].StartsWith(prefix, StringComparison.OrdinalIgnoreCase))
                {
                    fileList.RemoveAt(i);
                }
            }
        }

        public void RemoveDirectories(string[] directories)
        {
            foreach (string directory in directories)
            {
                RemoveDirectory(directory);
            }
        }


        public void AddFile(string fileName)
        {
            // Normalising here lets RemoveDirectory compare prefixes and lets AddFileToArchive
            // strip the root by length.
            fileList.Add(Path.GetFullPath(fileName));
        }


        public void AddFiles(string[] fileNames)
        {
            foreach (string fileName in fileNames)
            {
                AddFile(fileName);
            }
        }


        public void RemoveFile(string fileName)
        {
        }


        public void RemoveFiles(string[] fileNames)
        {
            foreach (string fileName in fileNames)
            {
                RemoveFile(fileName);
            }
        }

        public bool Compress(string TargetArchive)
        {
            bool retCode = false;

            try
            {

                // FileMode.Create replaces any existing archive. Package throws if two listed
                // paths produce the same part URI, so a file added twice makes Compress fail.
                using (Package zip = Package.Open(TargetArchive, FileMode.Create, FileAccess.ReadWrite))
                {
                    foreach (string fileName in fileList)
                    {
                        AddFileToArchive(zip, fileName, sourceRootFolder);
                    }

                    zip.Close();
                }

                retCode = true;
            }
            catch (Exception e)
            {
                // Every failure is rethrown wrapped with the original exception text, so Compress
                // returns true or throws and never returns false.
                throw new Exception(string.Concat("Compress failed : \r\n\r\n", e.ToString()));
            }

            return retCode;
        }

        private static void AddFileToArchive(Package zip, string fileName, string RootFolder)
        {
            // Replace the directory seperator char with a URI separator char.
            string strUri = fileName.Substring(RootFolder.Length);
            // Example: root "C:\src" and file "C:\src\a b\x.txt" give "\a b\x.txt", then "/a
            // b/x.txt", and after escaping "/a%20b/x.txt".
            strUri = strUri.Replace(Path.DirectorySeparatorChar, '/');

            // A Uri always starts with a forward slash "/".
            if (strUri[0] != '/')
            {
                strUri = "/" + strUri;
            }

            // Very common that these contain spaces, exception if we don't encode
            strUri = Uri.EscapeUriString(strUri);

            // Create the Uri to refer to the data in the package.
            Uri partUri = new Uri(strUri, UriKind.Relative);

            // Create the part for the package.
            PackagePart newPart = zip.CreatePart(partUri, "application/zip", CompressionOption.Normal);

            // Copy the file into the Archive part's stream.
            byte[] fileBytes = File.ReadAllBytes(fileName);
            // Each file is read whole into memory before it is written to the part stream.
            newPart.GetStream().Write(fileBytes, 0, fileBytes.Length);
        }

        public static bool Compress(string TargetArchive, string SourceRootFolder)
        {
            bool retCode = false;

            try
            {

                using (Package zip = Package.Open(TargetArchive, FileMode.Create, FileAccess.ReadWrite))
                {
                    // These paths keep SourceRootFolder exactly as passed, so stripping its length
                    // in AddFileToArchive works even when the root is relative.
                    string[] fileNames = Directory.GetFiles(SourceRootFolder, "*.*", SearchOption.AllDirectories);

                    foreach (string fileName in fileNames)
                    {
                        // Leaves out the archive being written when it sits inside the folder
                        // being packed.
                        if (Path.GetFullPath(fileName) != Path.GetFullPath(TargetArchive))
                        {
                            AddFileToArchive(zip, fileName, SourceRootFolder);
                        }
                    }

                    zip.Close();
                }

                retCode = true;
            }
            catch (Exception e)
            {
                throw new Exception(string.Concat("Compress failed : \r\n\r\n", e.ToString()));
            }

            return retCode;
        }


        private static void ExtractFile(string TargetRootFolder, ZipPackagePart zpp)
        {
            // Reverses the escaping done when packing. "/a%20b/x.txt" becomes "/a b/x.txt", then
            // "\a b\x.txt" on Windows.
            string fn = Uri.UnescapeDataString(zpp.Uri.OriginalString);

            fn = fn.Replace('/', Path.DirectorySeparatorChar);
            // The root gets a trailing separator so the containment check below cannot accept a
            // sibling such as "C:\out2" for root "C:\out".
            string rootFullPath = Path.GetFullPath(TargetRootFolder + Path.DirectorySeparatorChar);
            TargetRootFolder = TargetRootFolder + fn;

            // The part name already starts with a separator, so plain concatenation yields
            // "C:\out\a b\x.txt". A name containing ".." that resolves outside the root is
            // refused.
            if (!Path.GetFullPath(TargetRootFolder).StartsWith(rootFullPath, StringComparison.OrdinalIgnoreCase))
            {
                throw new IOException(string.Concat("Archive entry is outside the target folder: ", zpp.Uri.OriginalString));
            }

            Directory.CreateDirectory(Path.GetDirectoryName(TargetRootFolder));
            Stream partStream = zpp.GetStream();
            byte[] bytes = new byte[partStream.Length];
            int total = 0;
            // Read may return fewer bytes than asked, so the loop keeps going until the buffer is
            // full or the stream reports no more data.
            while (total < bytes.Length)
            {
                int n = partStream.Read(bytes, total, bytes.Length - total);
                if (n == 0)
                {
                    break;
                }
                total += n;
            }

            File.WriteAllBytes(TargetRootFolder, bytes);
        }

        public static bool Decompress(string SourceArchive, string TargetRootFolder)
        {
            bool retCode = false;

            try
            {

                using (Package zip = Package.Open(SourceArchive, FileMode.Open, FileAccess.Read))
                {
                    foreach (ZipPackagePart zpp in zip.GetParts())
                    {
                        ExtractFile(TargetRootFolder, zpp);
                    }

                    zip.Close();
                }

                retCode = true;
            }
            catch (Exception e)
            {
                throw new Exception(string.Concat("Decompress failed : \r\n\r\n", e.ToString()));
            }

            return retCode;
        }

        public static bool IsArchive(string SourceArchive)
        {
            bool retCode = false;

            try
            {
                using (FileStream fs = new FileStream(SourceArchive, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    byte[] buffer = new byte[6];

                    fs.Read(buffer, 0, 4); // 50 4B 03 04

                    // Compares against the ZIP local file header signature read as a little-endian
                    // integer. A missing or unreadable file, or any other exception, leaves the
                    // result false.
                    retCode = (0x04034b50 == BitConverter.ToUInt32(buffer, 0));

                    fs.Close();
                }
            }
            catch (Exception)
            {
                // Assume that it is not what we are expecting
            }

            return retCode;
        }
    }
}
