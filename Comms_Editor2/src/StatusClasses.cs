/*
 * Holds state for data binding. CGetSetStatus and CPrintStatus expose percent and text properties
 * whose setters raise PropertyChanged only when the value really changes, so a bound view updates
 * only on real changes. SectionHeader is a plain holder for a title list, a line count and two
 * names set once in its constructor.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Comms_Editor2
{
    // Status shown while files are transferred to or from the device
    public class CGetSetStatus : INotifyPropertyChanged
    {
        private string _Status;
        private double _FilePercent;
        private double _OverallPercent;

        public event PropertyChangedEventHandler PropertyChanged;

        public string Status
        {
            get { return _Status; }
            set
            {
                // Assigning the same text again raises no event; the string passed to
                // OnPropertyChanged must match the property name or bound controls will not
                // refresh.
                if (_Status != value)
                {
                    _Status = value;
                    OnPropertyChanged("Status");
                }
            }
        }

        public double FilePercent
        {
            get { return _FilePercent; }
            set
            {
                if (_FilePercent != value)
                {
                    _FilePercent = value;
                    OnPropertyChanged("FilePercent");
                }
            }
        }

        public double OverallPercent
        {
            get { return _OverallPercent; }
            set
            {
                if (_OverallPercent != value)
                {
                    _OverallPercent = value;
                    OnPropertyChanged("OverallPercent");
                }
            }
        }

        public CGetSetStatus()
        {
            // Status starts as an empty string rather than null, so bindings and comparisons see
            // text from the start.
            _Status = string.Empty;
        }

        private void OnPropertyChanged(string info)
        {
            // The delegate is copied to a local first so a subscriber detaching between the null
            // check and the call cannot leave a null to invoke.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(info));
            }
        }
    }

    // Progress shown while printing
    public class CPrintStatus : INotifyPropertyChanged
    {
        private double _Percent;

        public event PropertyChangedEventHandler PropertyChanged;

        public double Percent
        {
            get { return _Percent; }
            set
            {
                // A double is compared exactly, so any change at all, however small, raises the
                // event.
                if (_Percent != value)
                {
                    _Percent = value;
                    OnPropertyChanged("Percent");
                }
            }
        }

        public CPrintStatus()
        {
        }

        private void OnPropertyChanged(string info)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(info));
            }
        }
    }

    internal class SectionHeader
    {
        public List<string> _Titles;
        public int _Lines;
        public string _SecName;
        public string _SubTitle;

        public SectionHeader(List<string> Titles, int Lines, string SecName, string SubTitle)
        {
            // The list reference is stored as given, so later changes the caller makes to that
            // list show through _Titles.
            _Titles = Titles;
            _Lines = Lines;
            _SecName = SecName;
            _SubTitle = SubTitle;
        }
    }
}
