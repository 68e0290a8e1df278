/*
 * Plain data holders for channel samples, event and measurand descriptions, command definitions,
 * time-stamped event states and progress reporting. Only the progress class has logic: Percent
 * turns Done, measured against the total given at construction, into a whole-number percentage.
 */
using System;

namespace Fenlelio.Comms
{
    public class AnalogueChannel
    {
        /// <summary>
        /// Min starts at the largest value and Max at the smallest, so the first sample compared
        /// against them replaces both.
        /// </summary>
        public Int64 Min = Int64.MaxValue;
        public Int64 Max = Int64.MinValue;
        public Int64[] arrCh;

        public AnalogueChannel(Int32 Length)
        {
            // One slot per sample, with the length fixed by the constructor.
            arrCh = new Int64[Length];
        }
    }

    public class EventDescription
    {
        public int FUN;
        public int INF;
        public String Description;
        public bool RaisedOnly;

        public EventDescription(int iFun, int iInf, bool bRO, String Desc)
        {
            Description = Desc;
            FUN = iFun;
            INF = iInf;
            RaisedOnly = bRO;
        }
    }

    public class MeasurandDefinition
    {
        public int Number;
        public string Name;
        public string Unit;
        public UInt32 Flag;

        public MeasurandDefinition(int Num, string n, string u, UInt32 f)
        {
            Number = Num;
            Name = n;
            Unit = u;
            Flag = f;
        }
    }

    public class CommandDefinition
    {
        public byte FUN;
        public byte INF;
        public String Name;
        public bool IsDouble;

        public CommandDefinition(byte iFun, byte iInf, string n, bool bIsDouble)
        {
            FUN = iFun;
            INF = iInf;
            Name = n;
            IsDouble = bIsDouble;
        }
    }

    public class EventState
    {
        public byte FUN;
        public byte INF;
        public byte State;
        public UInt16 Years;
        public UInt16 ms;
        public byte Hours;
        public byte Mins;
        public byte Days;
        public byte Months;

        /// <summary>
        /// The parameter order differs from the field order: time of day (hours, minutes,
        /// milliseconds) comes before the date (days, months, years).
        /// </summary>
        public EventState(byte iFun, byte iInf, byte bState, byte Hrs, byte Mns, UInt16 msec, byte Dys, byte Mts, UInt16 Yrs)
        {
            FUN = iFun;
            INF = iInf;
            State = bState;
            Hours = Hrs;
            Mins = Mns;
            ms = msec;
            Days = Dys;
            Months = Mts;
            Years = Yrs;
        }
    }

    public class CommsProgressEventArgs
    {
        private long m_TotalToDo = 0;
        private long m_Done = 0;

        public CommsProgressEventArgs(long TotalToDo)
        {
            m_TotalToDo = TotalToDo;
        }

        
        /// <summary>
        /// The caller updates Done as work proceeds, while the total stays fixed after
        /// construction.
        /// </summary>
        public long Done
        {
            get
            {
                return m_Done;
            }

            set
            {
                m_Done = value;
            }
        }

        public int Percent
        {
            get
            {
                int Percentage = 0;

                try
                {
                    // Float division avoids integer truncation to zero. For example, Done 30 of
                    // 120 gives 0.25 × 100 = 25.
                    Percentage = (int)(((float)m_Done / (float)m_TotalToDo) * 100);

                    // The result is clamped to 0..100, so Done 150 of 100 reports 100.
                    Percentage = Math.Max(0, Percentage);
                    Percentage = Math.Min(100, Percentage);
                }
                catch
                {
                    Percentage = 0;
                }

                return Percentage;
            }
        }
    }
}
