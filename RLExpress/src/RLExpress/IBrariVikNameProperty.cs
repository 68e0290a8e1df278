/*
 * Contract for one string Name property that can be read and set.
 */
using System;

namespace RLExpress
{
    public interface IBrariVikNameProperty
    {
        String Name { get; set; }
    }
}
