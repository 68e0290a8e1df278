/*
 * Holds three progress values (a status text, a per-file percentage and an overall percentage) and
 * notifies bound listeners when any of them changes. Each setter stores the new value and raises
 * PropertyChanged with the property's name only when the value differs, so assigning the same
 * value again sends nothing.
 */
using System;
using System.ComponentModel;
using System.Windows;

namespace Comms_Editor2
{
    public class CGetSetStatus : INotifyPropertyChanged
    {
        #region INotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;

        private string _Status;
        private double _FilePercent;
        private double _OverallPercent;

        public string Status
        {
            get
            {
                return _Status;
            }
            set
            {
                if (_Status != value)
                {
                    _Status = value;
                    OnPropertyChanged("Status");
                }

            }
        }

        public double FilePercent
        {
            get
            {
                return _FilePercent;
            }
            set
            {
                if (_FilePercent!=value)
                {
                    _FilePercent = value;
                    OnPropertyChanged("FilePercent");
                }

            }
        }

        public double OverallPercent
        {
            get
            {
                return _OverallPercent;
            }
            set
            {
                if (_OverallPercent!=value)
                {
                    _OverallPercent = value;
                    OnPropertyChanged("OverallPercent");
                }

            }
        }

        public CGetSetStatus()
        {
            // Status starts as an empty string rather than null, and the two percentages start at
            // zero.
            _Status=String.Empty;
        }

        private void OnPropertyChanged(string info)
        {
            // With no subscribers the event field is null, so this check skips the call.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }
        #endregion
    }
}
