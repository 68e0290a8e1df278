/*
 * Keeps a list of lines whose Forward property yields them one by one in index order.
 */
using System.Collections.Generic;

namespace GraphControl
{
    public class LineList : List<LineItem>
    {
        public IEnumerable<LineItem> Forward
        {
            get
            {
                for (int i = 0; i < this.Count; i++ )
                {
                    yield return this[i];
                }
            }
        }
    }
}
