namespace Fenlelio.Settings
{
    /// <summary>
    /// A setting's value in each group. While Locked, every group reads and writes the value of
    /// the first group, so a common setting holds one value for all groups.
    /// </summary>
    public class CValue
    {
        private object[] m_Values;

        public CValue(int Groups)
        {
            m_Values = new object[Groups];
        }

        public bool Locked { get; set; }

        public int Length
        {
            get { return m_Values.Length; }
        }

        public object this[int Group]
        {
            get { return m_Values[Locked ? 0 : Group]; }
            set { m_Values[Locked ? 0 : Group] = value; }
        }
    }
}
