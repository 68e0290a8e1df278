/*
 * Event payloads raised by the parser while it reads a variant string. The base class carries no
 * data, and a listener tells the events apart by their runtime type.
 */
using System;

namespace Fenlelio.MLFB
{
    public class OnEmitEventArgs : EventArgs
    {
        #region Constructor
        public OnEmitEventArgs()
        {
        }
        #endregion

    }

    /// <summary>
    /// Marks the end of one letter or number position, after all of its values and ranges.
    /// </summary>
    public class OnEmitSlotEventArgs : OnEmitEventArgs
    {

        #region Constructor
       public OnEmitSlotEventArgs()
        {

        }
#endregion
    }

    /// <summary>
    /// Carries a single accepted character and whether it came from a number position or a letter
    /// position.
    /// </summary>
    public class OnEmitLetterNumberEventArgs : OnEmitEventArgs
    {
#region Private Fields
        private char m_Value;
        private bool m_IsNumber;
#endregion

        #region Public Fields
        public char Value
        {
            get
            {
                return m_Value;
            }
        }

        public bool IsNumber
        {
            get
            {
                return m_IsNumber;
            }
        }

        public bool IsLetter
        {
            get
            {
                // Always the opposite of IsNumber.
                return !m_IsNumber;
            }
        }
#endregion

        #region Constructor
        public OnEmitLetterNumberEventArgs(char LetterOrNumber, bool IsNumber)
        {
            m_Value = LetterOrNumber;
            m_IsNumber = IsNumber;
        }
#endregion
    }

    /// <summary>
    /// Marks the current position as accepting any character.
    /// </summary>
    public class OnEmitWildcardEventArgs : OnEmitEventArgs
    {
        #region Constructors
        public OnEmitWildcardEventArgs()
        {
        }
        #endregion

    }

    /// <summary>
    /// Says that the two most recent values form an inclusive low-to-high range.
    /// </summary>
    public class OnEmitRangeEventArgs : OnEmitEventArgs
    {
#region Constructor
        public OnEmitRangeEventArgs()
        {
        }
#endregion
    }
}
