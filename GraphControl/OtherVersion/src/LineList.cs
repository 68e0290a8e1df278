using System.Collections.Generic;
using System.Collections;
#if !SILVERLIGHT
using System.Drawing.Drawing2D;
#else
using System.Windows;
using System.Windows.Ink;
#endif

namespace GraphControl
{
    /// <summary>
    /// Simple list class for curves in the Curve Items collection.  This is simply implemented
    /// with using the generic List class
    /// </summary>
    public class LineList : List<LineItem>
    {
        /// <summary>
        /// A forward-direction iterator for the <see cref="LineList"/>.  This iterator allows
        /// the LineList to be used in a foreach statement, for example:
        /// <code>
        /// foreach ( LineItem curve in lineList.Forward )
        /// </code>
        /// </summary>
        public IEnumerable<LineItem> Forward
        {
            get
            {
                for ( int i = 0; i < Count; i++ )
                    yield return this[i];
            }
        }
    }
}
