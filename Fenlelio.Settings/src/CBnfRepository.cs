/*
 * Caches expansions by exact definition text. Add does a linear search over the stored items and
 * returns the list of an earlier item with an equal string; otherwise it expands and stores a new
 * item.
 */
using System.Collections.Generic;

namespace Fenlelio.Settings
{
    public class CBnfRepository
    {                    
		//***********************************************************************
		// Private Members
        //***********************************************************************
        private List<CBnfListItem> BnfItems;

        public CBnfRepository()
        {
            BnfItems = new List<CBnfListItem>() ;
        }
        
        /// <summary>
        /// A repeated definition returns the same List instance, so every caller shares it and a
        /// change made through one caller is seen by all.
        /// </summary>
        public List<string> Add ( string Bnf )
        {
            CBnfListItem NewItem;
            foreach (CBnfListItem Item in BnfItems)
            {
                if (Item.Bnf == Bnf)
                {
                    return Item.Expanded;
                }
            }
            
            NewItem = new CBnfListItem(Bnf );
            BnfItems.Add(NewItem );
            return NewItem.Expanded;
        }
    }
}
