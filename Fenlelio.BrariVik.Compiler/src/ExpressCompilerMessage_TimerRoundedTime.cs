/*
 * Warns that a timer's pickup or dropoff time was rounded, keeping the timer's user name and ID
 * plus the previous and new times.
 */
using Fenlelio.RLD;
using Fenlelio.LogicProjectFile;

namespace Fenlelio.BrariVik.Compiler
{
    public class ExpressCompilerMessage_TimerRoundedTime : CompilerMessageObjectReference
    {
        /// <summary>
        /// The time of a timer
        /// </summary>
        public enum Timer { Pickup, Dropoff }
        private Timer m_TimerType;
        private uint m_PreviousTime;
        private uint m_NewTime;
        public Timer TimerType { get { return m_TimerType; } }
        public uint PreviousTime { get { return m_PreviousTime; } }
        public uint NewTime { get { return m_NewTime; } }
        /// <summary>
        /// The new time is read back from the timer, so the timer must already hold the rounded
        /// value when this is built; Dropoff selects DropoffTime, Pickup selects PickupTime.
        /// </summary>
        public ExpressCompilerMessage_TimerRoundedTime(Timer TimerType, ProjectFileLogicTimer TheTimer, uint PreviousTime, string DiagramPrefix)
            : base(CreateString(TimerType, TheTimer, PreviousTime), eCompilerMessageType.Warning, TheTimer.UserName, DiagramPrefix, TheTimer.ID)
        {
            m_PreviousTime = PreviousTime;
            m_NewTime = (TimerType == Timer.Dropoff) ? TheTimer.DropoffTime : TheTimer.PickupTime;
            m_TimerType = TimerType;
        }
        /// <summary>
        /// Static because it runs inside the base constructor call, before any instance field of
        /// this class is set.
        /// </summary>
        private static string CreateString(Timer TimerType, ProjectFileLogicTimer TheTimer, uint PreviousTime)
        {
            string S = string.Empty;
            // For example, Pickup with previous time 105 and a timer PickupTime of 100 gives
            // "Pickup rounded from 105 to 100".
            S = string.Format("{0} rounded from {1} to {2}", TimerType.ToString(), PreviousTime, ((TimerType == Timer.Dropoff) ? TheTimer.DropoffTime : TheTimer.PickupTime));
            return S;
        }
    }
}
