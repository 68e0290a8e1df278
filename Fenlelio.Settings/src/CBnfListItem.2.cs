using System.Collections.Generic;

namespace Fenlelio.Settings
{
    /// <summary>
    /// A list of possible options from The Backus–Naur Form (BNF) syntax
    /// </summary>
    class CBnfListItem
    {
        private string m_Bnf;
        private List<string> m_Expanded;

        /// <summary>
        /// The Backus–Naur Form (BNF)
        /// </summary>
        public string Bnf { get { return m_Bnf; } }

        /// <summary>
        /// The expanded options
        /// </summary>
        public List<string> Expanded { get { return m_Expanded; } }


        /// <summary>
        /// expands the options
        /// </summary>
        /// <param name="v">The Backus–Naur Form (BNF)</param>
        public CBnfListItem(string v)
        {
            m_Bnf = v;
            m_Expanded = new List<string>();
            // The list is filled at construction, so Expanded is complete and never null.
            CExpandList.Expand(Expanded, v);
        }
    }
}
