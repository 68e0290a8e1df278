/*
 * Holds a sync's start/end phase and its stop outcome as an immutable pair, and carries it in
 * event arguments for sync state change notifications. Succes and Canceled are true only once the
 * phase is SyncEnded with the matching stop state.
 */
using System;
using System.Windows.Forms;

namespace Fenlelio.SolmeRen.DeviceSync
{
    public class SyncStateHolder : IComparable
    {
        public enum eStartEndStates
        {
            None,
            SyncStarted,
            SyncEnded
        }

        public enum eStopStates
        {
            None,
            Success,
            Fail,
            Cancel
        }

        private eStartEndStates m_StartEndState = eStartEndStates.None;
        public eStartEndStates StartEndState { get { return m_StartEndState; } }

        private eStopStates m_StopState = eStopStates.None;
        public eStopStates StopState { get { return m_StopState; } }

        public bool Succes { get { return (StartEndState == eStartEndStates.SyncEnded && StopState == eStopStates.Success); } }

        public bool Canceled { get { return (StartEndState == eStartEndStates.SyncEnded && StopState == eStopStates.Cancel); } }

        public SyncStateHolder(eStartEndStates StartEndState, eStopStates StopState)
        {
            m_StartEndState = StartEndState;
            m_StopState = StopState;
        }

        /// <summary>
        /// Returns 0 only when both states match and 1 for any difference, never a negative value,
        /// so it acts as an equality test rather than an ordering. An argument of another type
        /// makes the cast throw, and null throws when its members are read.
        /// </summary>
        public int CompareTo(object other)
        {
            SyncStateHolder Compare = (SyncStateHolder)other;
            if (StartEndState != Compare.StartEndState)
            {
                return 1;
            }
            if (StopState != Compare.StopState)
            {
                return 1;
            }
            return 0;
        }
    }

    public delegate void SyncStateChangedEventHandler(object sender, SyncStateChangedEventArgs e);

    public class SyncStateChangedEventArgs : EventArgs
    {
        /// <summary>
        /// The constructor replaces this default, so State is whatever was passed in, including
        /// null.
        /// </summary>
        private SyncStateHolder m_State = new SyncStateHolder(SyncStateHolder.eStartEndStates.None, SyncStateHolder.eStopStates.None);
        public SyncStateHolder State { get { return m_State; } }

        public SyncStateChangedEventArgs(SyncStateHolder State)
        {
            m_State = State;
        }
    }
}
