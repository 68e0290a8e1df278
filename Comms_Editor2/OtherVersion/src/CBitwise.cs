/*
 * Keeps a row of named on/off options whose checked states map to the bits of an int mask, and a
 * text summary of the checked names. Option i stands for bit 1 << i, so the order of the titles
 * passed to the constructor sets the bit layout. Changing any item raises its change event, which
 * rebuilds DisplayText through ToString; setting BitMask rewrites every item and then rebuilds the
 * text again.
 */
using System;
using System.Collections.ObjectModel;

namespace Comms_Editor2
{
    public class CBitwise
    {
        /// <summary>
        /// One item per title, in title order; an item's position is its bit number.
        /// </summary>
        private ObservableCollection<CCheckedItem> m_Options = new ObservableCollection<CCheckedItem>();
        public ObservableCollection<CCheckedItem> Options
        {
            get { return m_Options; }
            protected set { m_Options = value; }
        }

        /// <summary>
        /// Summary text that bindings can watch; it is replaced on every change, and CDisplayText
        /// only notifies when the string differs.
        /// </summary>
        private CDisplayText m_DisplayText = new CDisplayText("");
        public CDisplayText DisplayText
        {
            get { return m_DisplayText; }
            set { m_DisplayText = value; }
        }
 
        private string m_DefaultText = "";
        private string m_Separator = "";
        private string m_Prefix = "";

        /// <summary>
        /// Getter example: three items with the first and third checked gives 1 | 4 = 5; bits above
        /// the item count never appear.
        /// </summary>
        public int BitMask
        {
            get 
            {
                int Mask = 0;

                // Walks a one-bit mask alongside the items, so item 0 is bit 0, item 1 is bit 1,
                // and so on.
                int iCount = 1;
                foreach (CCheckedItem item in Options)
                {
                    if (item.IsChecked)
                    {
                        Mask |= iCount;
                    }
                    iCount <<= 1;
                }
                return Mask;
            }

            // Setter example: value 6 on three items unchecks item 0 and checks items 1 and 2;
            // bits above the item count are ignored.
            set
            {
                int Mask = value;
                int iCount = 1;

                foreach (CCheckedItem item in Options)
                {
                    item.IsChecked = ((Mask & iCount) == 0) ? false : true;
                    iCount <<= 1;
                }

                // Each item whose state changed already refreshed the text through
                // OnCheckedItemChanged; this call leaves the text right after the whole mask is
                // applied.
                DisplayText.Value = ToString();
            }
        }

        /// <summary>
        /// BitMask gives the initial checked bits and EnabledMask gives the bits whose items are
        /// enabled, using the same bit per title as the getter.
        /// </summary>
        public CBitwise(int BitMask, ObservableCollection<string> Titles, string DefText, string Prefix, string Separator, int EnabledMask)
        {
            int iCount = 1;

            m_DefaultText = DefText;
            m_Prefix = Prefix;
            m_Separator = Separator;

            foreach(string str in Titles)
            {
                // The item is built with its checked state before the handler is attached, so no
                // change event fires here.
                CCheckedItem ci = new CCheckedItem(str, ((BitMask&iCount)==0)? false:true, ((EnabledMask&iCount) == 0) ? false : true);
                ci.CiChanged += new CCheckedItem.CheckedItemChangedEventHandler(OnCheckedItemChanged);
                Options.Add(ci);
                iCount<<=1;
            }

            // Needed because building the items raised no events, so the text would otherwise stay
            // empty.
            DisplayText.Value = ToString();
        }

        public void OnCheckedItemChanged(object Sender, EventArgs e)
        {
            DisplayText.Value = ToString();
        }

        /// <summary>
        /// Joins the checked names after the prefix, with the separator only between names; with
        /// none checked the whole result is the default text, with no prefix. Example: prefix "",
        /// separator "+", "Pulse On" and "Latch On" checked gives "Pulse On+Latch On".
        /// </summary>
        public override string ToString()
        {
            string str = m_Prefix;
            string sep = "";
            bool    bDef = true;

            foreach (CCheckedItem item in Options)
            {
                if (item.IsChecked)
                {
                    str = str + sep + item.Name;
                    sep = m_Separator;
                    bDef = false;
                }
            }

            if (bDef)
            {
                str= m_DefaultText;
            }
            
            return str;
        }
    }
}
