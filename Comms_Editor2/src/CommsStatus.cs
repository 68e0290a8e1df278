/*
 * Holds a status record of flags and counters that callers read and update as work proceeds.
 * MaxFiles and MaxData are fixed by the constructor and have only getters. Finished, Success,
 * FileName, FileNumber and FileData are plain settable values. Nothing here ties FileNumber or
 * FileData to their maxima or keeps them non-negative, so keeping them in range is up to the code
 * that sets them.
 */
namespace Comms_Editor2
{
    public class CommsStatus
    {
        public CommsStatus(int MaxFiles, int MaxData)
        {
            _MaxFiles = MaxFiles;
            _MaxData = MaxData;
        }
        #region Class Variables
        private bool _Finished;
        private bool _Success;
        /// <summary>
        /// Starts as an empty string, so FileName reads as non-null until it is explicitly set
        /// otherwise.
        /// </summary>
        private string _FileName = "";
        private int _MaxFiles;
        private int _MaxData;
        private int _FileNumber;
        private int _FileData;
        #endregion

        #region Access
        public bool Finished
        {
            get
            {
                return this._Finished;
            }
            set
            {
                this._Finished = value;
            }
        }
        public bool Success
        {
            get
            {
                return _Success;
            }
            set
            {
                _Success = value;
            }
        }
        public string FileName
        {
            get
            {
                return this._FileName;
            }
            set
            {
                this._FileName = value;
            }
        }
        public int MaxFiles
        {
            get
            {
                return this._MaxFiles;
            }
        }
        public int MaxData
        {
            get
            {
                return this._MaxData;
            }
        }
        public int FileNumber
        {
            get
            {
                return this._FileNumber;
            }
            set
            {
                this._FileNumber = value;
            }
        }
        public int FileData
        {
            get
            {
                return this._FileData;
            }
            set
            {
                this._FileData = value;
            }
        }
        #endregion
    }
}
