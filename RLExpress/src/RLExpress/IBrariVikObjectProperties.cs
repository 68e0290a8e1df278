/*
 * Contract for a read-only uint ID, hidden from property grids by Browsable(false).
 */
using System.ComponentModel;

namespace RLExpress
{
    public interface IBrariVikObjectProperties
    {
        [Browsable(false)]
        uint ID { get; }
    }
}
