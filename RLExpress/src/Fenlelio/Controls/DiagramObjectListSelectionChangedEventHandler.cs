/*
 * Declares a separate handler type with the same sender and EventArgs signature.
 */
using System;

namespace Fenlelio.Controls
{
    public delegate void DiagramObjectListSelectionChangedEventHandler(object sender, EventArgs e);
}
