using Fenlelio.LogicProjectFile;
using System;
using System.ComponentModel;

namespace RLExpress {
    /// <summary>
    /// Gets and sets the set of properties available to the Property Editor prop grid.
    /// </summary>
    public class BrariVikTimerProperties : BrariVikObjectProperties, IBrariVikCommentProperty {
        /// <summary>
        /// Get access to all timer properties.
        /// </summary>
        private ProjectFileLogicTimer m_LogicTimer {
            // Casts on every access; the constructor only accepts a ProjectFileLogicTimer, so the
            // cast matches the stored object.
            get { return (ProjectFileLogicTimer)m_LogicObject; }
        }

        /// <summary>
        /// Mapped to the comment of the timer logic object.
        /// </summary>
        [DisplayName("Comment")]
        [Description("Comment associated with the pickup/dropoff timer.")]
        [Category("Pickup/Dropoff Timer Properties")]
        public string Comment {
            get { return m_LogicTimer.Comment; }
            set { m_LogicTimer.Comment = value; }
        }

        /// <summary>
        /// These constants let durations be stated in days or minutes; for example one day is 24 *
        /// 60 * 60 * 1000 = 86,400,000 ms.
        /// </summary>
        const uint m_MilliInSecond = 1000;                // Milliseconds in a second
        const uint m_SecondsInMinute = 60;                // Seconds in a minute
        const uint m_MilliInMinute = 60 * m_MilliInSecond; // Milliseconds in a minute
        const uint m_MinutesInHour = 60;                    // Minutes in an hour
        const uint m_MilliInHour = 60 * m_MilliInMinute;   // Milliseconds in an hour
        const uint m_HoursInDay = 24;                       // Hours in a day
        const uint m_MilliInDay = 24 * m_MilliInHour;      // Milliseconds in a day
        /// <summary>
        /// MAX_TIMER_MS is not read by the shown setters; both totals are capped with the extended
        /// limit.
        /// </summary>
        const uint MAX_TIMER_MS = 60000;
        /// <summary>
        /// 10 days = 864,000,000 ms, which fits both uint and the int that TimeSpan takes for
        /// milliseconds.
        /// </summary>
        const uint MAX_TIMER_MS_EXTENDED = 10 * m_MilliInDay;

        /// <summary>
        /// Mapped to the pickup timer time (in ms).
        /// </summary>
        [Category("Pickup Timer")]
        [DisplayName("Total (ms)")]
        [Description("Total time (in milliseconds) for the timer to pickup.")]
        public uint PickupTime {
            get { return m_LogicTimer.PickupTime; }
            set {
                // Every part setter also passes through here, so any combination of days to
                // milliseconds is capped to 10 days in total.
                uint Max = MAX_TIMER_MS_EXTENDED;
                m_LogicTimer.PickupTime = Math.Min(Max, value);
            }
        }

        /// <summary>
        /// Mapped to the pickup timer time in days.
        /// </summary>
        [DisplayName("Days")]
        [Category("Pickup Timer")]
        [Description("Number of days before a pickup.")]
        public uint PickupTimeDays {
            // The part getters split the stored total; for example 90,061,001 ms reads as 1 day, 1
            // hour, 1 minute, 1 second and 1 ms.
            get { return (uint)MillisecondsToTimeSpan(PickupTime).Days; }
            // Only the days change; the other parts come from the stored total, and the result is
            // capped by PickupTime.
            set { PickupTime = NewTime(m_LogicTimer.PickupTime, (int)value, -1, -1, -1, -1); }
        }

        /// <summary>
        /// Mapped to the pickup timer time in hours.
        /// </summary>
        [Category("Pickup Timer")]
        [DisplayName("Hours")]
        [Description("Number of hours before a pickup.")]
        public uint PickupTimeHours {
            get {  return (uint)MillisecondsToTimeSpan(PickupTime).Hours; }
            // An hours value over 23 is not rejected; TimeSpan carries it into days, so 25 hours
            // reads back as 1 day and 1 hour.
            set { PickupTime = NewTime(m_LogicTimer.PickupTime, -1, (int)value, -1, -1, -1); }
        }

        /// <summary>
        /// Mapped to the pickup timer time in minutes.
        /// </summary>
        [Category("Pickup Timer")]
        [Description("Number of minutes before a pickup.")]
        [DisplayName("Minutes")]
        public uint PickupTimeMinutes {
            get { return (uint)MillisecondsToTimeSpan(PickupTime).Minutes; }
            // Minutes over 59 carry into hours in the same way before the 10 day cap applies.
            set { PickupTime = NewTime(m_LogicTimer.PickupTime, -1, -1, (int)value, -1, -1); }
        }

        /// <summary>
        /// Mapped to the pickup timer time in seconds.
        /// </summary>
        [Description("Number of seconds before a pickup.")]
        [Category("Pickup Timer")]
        [DisplayName("Seconds")]
        public uint PickupTimeSeconds {
            get { return (uint)MillisecondsToTimeSpan(PickupTime).Seconds; }
            // Seconds over 59 carry into minutes before the cap.
            set { PickupTime = NewTime(m_LogicTimer.PickupTime, -1, -1, -1, (int)value, -1); }
        }

        /// <summary>
        /// Mapped to the pickup timer time in milliseconds.
        /// </summary>
        [Description("Number of milliseconds before a pickup.")]
        [Category("Pickup Timer")]
        [DisplayName("Milliseconds")]
        public uint PickupTimeMilliseconds {
            get { return (uint)MillisecondsToTimeSpan(PickupTime).Milliseconds; }
            // Milliseconds over 999 carry into seconds before the cap.
            set { PickupTime = NewTime(m_LogicTimer.PickupTime, -1, -1, -1, -1, (int)value); }
        }

        /// <summary>
        /// Mapped to the dropoff timer time (in ms).
        /// </summary>
        [Description("Total time (in milliseconds) for the timer to dropoff.")]
        [Category("Dropoff Timer")]
        [DisplayName("Total (ms)")]
        public uint DropoffTime {
            // The dropoff parts below follow the same rules as the pickup parts, using DropoffTime
            // as their total.
            get { return m_LogicTimer.DropoffTime; }
            set {
                uint Max = MAX_TIMER_MS_EXTENDED;
                // A value over 864,000,000 ms is stored as 864,000,000 ms.
                m_LogicTimer.DropoffTime = Math.Min(Max, value);
            }
        }

        /// <summary>
        /// Mapped to the dropoff timer time in days.
        /// </summary>
        [Category("Dropoff Timer")]
        [Description("Number of days before a dropoff.")]
        [DisplayName("Days")]
        public uint DropoffTimeDays {
            get { return (uint)MillisecondsToTimeSpan(DropoffTime).Days; }
            set { DropoffTime = NewTime(m_LogicTimer.DropoffTime, (int)value, -1, -1, -1, -1); }
        }

        /// <summary>
        /// Mapped to the dropoff timer time in hours.
        /// </summary>
        [Description("Number of hours before a dropoff.")]
        [Category("Dropoff Timer")]
        [DisplayName("Hours")]
        public uint DropoffTimeHours {
            get { return (uint)MillisecondsToTimeSpan(DropoffTime).Hours; }
            set { DropoffTime = NewTime(m_LogicTimer.DropoffTime, -1, (int)value, -1, -1, -1); }
        }

        /// <summary>
        /// Mapped to the dropoff timer time in minutes.
        /// </summary>
        [DisplayName("Minutes")]
        [Description("Number of minutes before a dropoff.")]
        [Category("Dropoff Timer")]
        public uint DropoffTimeMinutes {
            get { return (uint)MillisecondsToTimeSpan(DropoffTime).Minutes; }
            set { DropoffTime = NewTime(m_LogicTimer.DropoffTime, -1, -1, (int)value, -1, -1); }
        }

        /// <summary>
        /// Mapped to the dropoff timer time in seconds.
        /// </summary>
        [Description("Number of seconds before a dropoff.")]
        [Category("Dropoff Timer")]
        [DisplayName("Seconds")]
        public uint DropoffTimeSeconds {
            get { return (uint)MillisecondsToTimeSpan(DropoffTime).Seconds; }
            set { DropoffTime = NewTime( m_LogicTimer.DropoffTime, -1, -1, -1, (int)value, -1); }
        }

        /// <summary>
        /// Mapped to the dropoff timer time in milliseconds.
        /// </summary>
        [Category("Dropoff Timer")]
        [Description("Number of milliseconds before a dropoff.")]
        [DisplayName("Milliseconds")]
        public uint DropoffTimeMilliseconds {
            get { return (uint)MillisecondsToTimeSpan(DropoffTime).Milliseconds; }
            set { DropoffTime = NewTime(m_LogicTimer.DropoffTime, -1, -1, -1, -1, (int)value); }
        }

        public BrariVikTimerProperties(ProjectFileLogicTimer LogicObject) : base(LogicObject) { }

        /// <summary>
        /// Handle the requests to set a particular timer element.
        /// </summary>
        private uint NewTime(uint ExistingTimeMs, int NewDays, int NewHours, int NewMinutes, int NewSeconds, int NewMilliseconds) {
            // -1 in any parameter below means keep that part of the existing time; any other value
            // replaces that part.
            TimeSpan Time = new TimeSpan(0, 0, 0, 0, (int)ExistingTimeMs);
            NewDays = NewDays == -1 ? Time.Days : NewDays;
            NewHours = NewHours == -1 ? Time.Hours : NewHours;
            NewMinutes = NewMinutes == -1 ? Time.Minutes : NewMinutes;
            NewSeconds = NewSeconds == -1 ? Time.Seconds : NewSeconds;
            NewMilliseconds = NewMilliseconds == -1 ? Time.Milliseconds : NewMilliseconds;
            // The TimeSpan constructor normalises the parts, so out-of-range parts carry into the
            // larger units instead of failing.
            TimeSpan NewTime = new TimeSpan(NewDays, NewHours, NewMinutes, NewSeconds, NewMilliseconds);
            // The total is returned without a cap; callers pass it through the PickupTime or
            // DropoffTime setter, which caps it.
            return (uint)NewTime.TotalMilliseconds;
        }

        /// <summary>
        /// Convert milliseconds into a timespan.
        /// </summary>
        private TimeSpan MillisecondsToTimeSpan(uint RawValue) {
            // The cast to int is within range for stored totals, because the setters cap them at
            // 864,000,000 ms.
            TimeSpan Ts = new TimeSpan(0, 0, 0, 0, (int)RawValue);
            return Ts;
        }
    }
}
