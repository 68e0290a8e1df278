using System;

namespace RLExpress.MessageWindow
{
    /// <summary>
    /// Additional Event Details, these are required by both the MessageWindow and the Form
    /// </summary>
    public class WarningErrorEventArgs : EventArgs
    {
        /// <summary>
        /// The Warning or Error item, that the user selected
        /// </summary>
        private ErrorWarningListViewItem m_ErrorWarningItem;

        /// <summary>
        /// The Warning or Error item, that the user selected
        /// </summary>
        public ErrorWarningListViewItem ErrorWarningItem
        {
            get { return m_ErrorWarningItem; }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public WarningErrorEventArgs(ErrorWarningListViewItem ErrorWarningItem)
        {
            // Stored as given; the item keeps its CompilerMessage, so handlers can find the
            // diagram and object the message refers to.
            this.m_ErrorWarningItem = ErrorWarningItem;
        }
    }
}
