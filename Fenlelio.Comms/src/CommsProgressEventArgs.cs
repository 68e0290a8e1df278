/*
 * Holds a total fixed at construction and a settable done count, from which Percent derives a
 * whole-number percentage clamped to 0–100.
 */
using System;
using System.Linq;

namespace Fenlelio.Comms
{
    public class CommsProgressEventArgs
    {
        public long Done
        {
            get { return m_Done; }
            set { m_Done = value; }
        }

        public int Percent
        {
            get 
            {
                int p = 0;
                try 
                { 
                
                    // Float division, then truncation toward zero: 50 of 200 gives 25, 1 of 3
                    // gives 33.
                    p =(int) ((float)m_Done / (float)m_TotalToDo *100.0F); 
                    // Clamping keeps the result within 0–100 when Done exceeds the total or is
                    // negative.
                    p = Math.Max(0,p);
                    p = Math.Min(100,p);
                }
                catch
                {
                    p = 0;
                }
                return p;
            }
        }

        private long m_TotalToDo = 0;
        private long m_Done = 0;

        public CommsProgressEventArgs(long TotalToDo)
        {
            m_TotalToDo = TotalToDo;
        }
    }
}
