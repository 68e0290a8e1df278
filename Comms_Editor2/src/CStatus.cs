/*
 * Holds the current file set and connection state, raising PropertyChanged with the property's
 * name only when a new value differs from the old one. It starts with no file set and the
 * UNDEFINED state.
 */
using System.ComponentModel;

namespace Comms_Editor2
{
    class CStatus: INotifyPropertyChanged
    {

        public event PropertyChangedEventHandler PropertyChanged = delegate{};

        public enum ConnectionState { UNDEFINED, DISCONNECTED, AVAILABLE, CONNECTED }

        private PrinoroFileSet _files = null;

        public PrinoroFileSet FileSet
        {
            get { return _files; }
            set
            {
                // Compared by reference, so setting the same object again raises nothing.
                if (_files != value) 
                {
                    _files = value;
                    OnPropertyChanged("FileSet");
                }
            }
        }

        private ConnectionState _state = ConnectionState.UNDEFINED;
        public ConnectionState State
        {
            get { return _state; }
            set
            {
                if (_state != value)
                {
                    _state = value;
                    OnPropertyChanged("State");
                }
            }
        }

        /// <summary>
        /// The empty default handler means the event can be raised with no subscribers.
        /// </summary>
        private void OnPropertyChanged(string info)
        {
            PropertyChanged(this,new PropertyChangedEventArgs(info));
        }
    }
}
