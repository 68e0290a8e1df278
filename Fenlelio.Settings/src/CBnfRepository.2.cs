using System.Collections.Generic;


namespace Fenlelio.Settings
{
    /// <summary>
    /// Maintains a list of Bnf options and the expanded list
    /// </summary>
    public class CBnfRepository
    {
        /// <summary>
        /// The list of option items, their Bnf and the expanded list.
        /// </summary>
        private List<CBnfListItem> BnfItems;


        /// <summary>
        /// Caches expanded option lists so each distinct grammar is expanded only once.
        /// </summary>
        public CBnfRepository()
        {
            BnfItems = new List<CBnfListItem>();
        }


        /// <summary>
        /// Add the Backus–Naur Form (BNF) to the stored string and expand the options if required.
        /// </summary>
        /// <param name="Bnf">The Backus–Naur Form (BNF) syntax</param>
        public List<string> Add(string Bnf)
        {
            // Linear search by exact string. The returned list is shared, so a change made through
            // one setting is seen by every setting with the same grammar.
            foreach (CBnfListItem Item in BnfItems)
            {
                if (Item.Bnf == Bnf)
                    return Item.Expanded;
            }
            CBnfListItem Item2 = new CBnfListItem(Bnf);
            BnfItems.Add(Item2);
            return Item2.Expanded;
        }
    }
}
