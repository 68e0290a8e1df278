/*
 * Declares a callback that receives an item, column titles and a WPF Grid.
 */
using System.Collections.Generic;
using System.Windows.Controls;


namespace Comms_Editor2
{
    public delegate void PrintItemDelegate(object item, List<string> Titles, Grid grd);
}
