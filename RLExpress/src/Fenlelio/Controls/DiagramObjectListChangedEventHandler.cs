/*
 * Declares a handler signature taking a sender and plain, data-free EventArgs.
 */
using System;

namespace Fenlelio.Controls
{
    public delegate void DiagramObjectListChangedEventHandler(object sender, EventArgs e);
}
