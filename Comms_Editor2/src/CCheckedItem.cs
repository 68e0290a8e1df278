/*
 * One named option with a checked flag and a fixed enabled flag, used as a bit in CBitwise.
 * Setting IsChecked to a new value raises CiChanged first, so owners can react, and then
 * PropertyChanged for bindings. The constructor sets the initial state before anyone can
 * subscribe, so no event fires for it.
 */
using System;
using System.ComponentModel;
using System.Windows;

namespace Comms_Editor2
{
    public class CCheckedItem : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged = delegate { };

        /// The checked item changed event handler.
        public delegate void CheckedItemChangedEventHandler(object Sender, EventArgs e);

        /// <summary>
        /// Has no default handler, unlike PropertyChanged, so OnCiChanged checks it for null.
        /// </summary>
        public event CheckedItemChangedEventHandler CiChanged;


        private void NotifyPropertyChanged(string info)
        {
            PropertyChanged(this, new PropertyChangedEventArgs(info));
        }
        
        //Used in Bitwise selections
        private bool m_IsChecked;
        public bool IsChecked
        {
            get { return m_IsChecked; }
            set
            {
                // Setting the same value raises no events.
                if (m_IsChecked != value)
                {
                    m_IsChecked = value;
                    OnCiChanged(new EventArgs()); // Call the OnCiChanged method.
                    NotifyPropertyChanged("IsChecked");
                }
            }
        }

        //Used in Bitwise selections
        private bool m_IsEnabled;
        /// <summary>
        /// Read-only; fixed by the constructor.
        /// </summary>
        public bool IsEnabled
        {
            get { return m_IsEnabled; }
        }

        private string m_Name;
        public string Name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }

        public CCheckedItem(string n, bool b, bool e)
        {
            Name     = n;
            // Goes through the setter, but CiChanged has no subscribers yet and PropertyChanged
            // only has its empty default handler.
            IsChecked = b;
            m_IsEnabled = e;
        }

        // The Method that raises the event
        protected virtual void OnCiChanged(EventArgs e)
        {
            if (CiChanged != null)
                CiChanged(this, e);
        }
    }
}
