/*
 * Contract for one Boolean Persistent flag that can be read and set.
 */
using System;

namespace RLExpress
{
    public interface IBrariVikPersistentProperty
    {
        Boolean Persistent
        { get; set;  }

    }
}
