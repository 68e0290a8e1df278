/*
 * Holds two pieces of shared status, the current file set and a connection state, for binding.
 * Each setter compares against the stored value and raises PropertyChanged with the property's
 * name only when it differs, so assigning the same value again notifies nobody.
 */
using System.Windows;
using System.ComponentModel;

namespace Comms_Editor2
{
    class CStatus : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        PrinoroFileSet _files;
        public PrinoroFileSet FileSet
        {
            get
            {
                return _files;
            }
            set
            {
                if (_files != value)
                {
                    _files = value;
                    OnPropertyChanged("FileSet");
                }
            }
        }

        public enum ConnectionState
        {
            UNDEFINED, DISCONNECTED, AVAILABLE, CONNECTED
        }
        /// <summary>
        /// Starts as UNDEFINED, so the first assignment of any other state raises a change.
        /// </summary>
        ConnectionState _state = ConnectionState.UNDEFINED;
        public ConnectionState State
        {
            get
            {
                return _state;
            }
            set
            {
                if (_state != value)
                {
                    _state = value;
                    OnPropertyChanged("State");
                }
            }
        }


        void OnPropertyChanged(string info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }

    }

}
