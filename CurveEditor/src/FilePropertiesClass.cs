/*
 * Holds descriptive metadata for a file: version, author and company strings, a project file name,
 * and two timestamps, each a plain get/set property with no validation. Clear resets all six to
 * their initial defaults, and CopyFrom overwrites all six from another instance.
 */
using System;

namespace CurveEditor
{
    public class FilePropertiesClass {
        private string _versionString = string.Empty;
        private string _authorString = string.Empty;
        private string _companyString = string.Empty;
        private string _projectFileName = string.Empty;
        /// <summary>
        /// DateTime.MinValue marks an unset date for both timestamps, and Clear restores it.
        /// </summary>
        private DateTime _projectModifiedDate = DateTime.MinValue;
        private DateTime _fileModifiedDate = DateTime.MinValue;

        public string Version {
            get { return _versionString; }
            set { _versionString = value; }
        }

        public string Author {
            get { return _authorString; }
            set { _authorString = value; }
        }

        public string Company {
            get { return _companyString; }
            set { _companyString = value; }
        }

        public string ProjectFile {
            get { return _projectFileName; }
            set { _projectFileName = value; }
        }

        public DateTime ProjectModifiedDate {
            get { return _projectModifiedDate; }
            set { _projectModifiedDate = value; }
        }

        public DateTime FileModifiedDate {
            get { return _fileModifiedDate; }
            set { _fileModifiedDate = value; }
        }

        /// <summary>
        /// Uses the same defaults as the field initializers, so a cleared instance matches a newly
        /// constructed one.
        /// </summary>
        public void Clear() {
            Company = string.Empty;
            Author = string.Empty;
            Version = string.Empty;

            ProjectModifiedDate = DateTime.MinValue;
            ProjectFile = string.Empty;
            FileModifiedDate = DateTime.MinValue;
        }

        /// <summary>
        /// Source is read directly, so it must not be null. Every field is a string or DateTime, so
        /// later assignments on Source leave this copy unchanged.
        /// </summary>
        public void CopyFrom(FilePropertiesClass Source) {
            Company = Source.Company;
            Author = Source.Author;
            Version = Source.Version;

            ProjectModifiedDate = Source.ProjectModifiedDate;
            ProjectFile = Source.ProjectFile;
            FileModifiedDate = Source.FileModifiedDate;
        }
    }
}
