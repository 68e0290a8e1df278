/*
 * Holds one definition string and the option list that CExpandList.Expand fills from it once, in
 * the constructor.
 */
using System.Collections.Generic;

namespace Fenlelio.Settings
{
    internal class CBnfListItem
    {
        public string Bnf
        {
            get { return m_Bnf; }
        }

        public List<string> Expanded
        {
            get { return m_Expanded; }
        }

        private string m_Bnf;
        private List<string> m_Expanded;

        public CBnfListItem(string v)
        {
            m_Bnf = v ;
            m_Expanded = new List<string>();
            CExpandList.Expand(this.Expanded, v);
        }
    }
}
