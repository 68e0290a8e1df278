/*
 * Wraps one string and raises a change notification when it is set to a different value, so a
 * bound view can show it.
 */
using System.ComponentModel;
using System.Windows;

namespace Comms_Editor2
{
    public class CDisplayText : INotifyPropertyChanged
    {
        /// <summary>
        /// The empty handler lets the event be raised without a null check.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged = delegate { };

        private string m_Value;
        public string Value
        {
            get { return m_Value; }
            set
            {
                if (value != m_Value) //Checks to see if text has changed. To stop infinit loops.
                {
                    m_Value = value;
                    // An empty property name tells WPF bindings that all properties of the object
                    // changed.
                    NotifyPropertyChanged("");
                }
            }
        }

        public CDisplayText(string Init)
        {
            m_Value = Init;
        }

        private void NotifyPropertyChanged(string info)
        {
            PropertyChanged(this, new PropertyChangedEventArgs(info));
        }
    }
}
