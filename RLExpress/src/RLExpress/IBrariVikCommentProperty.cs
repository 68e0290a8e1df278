/*
 * Contract for one string Comment property that can be read and set.
 */
using System;

namespace RLExpress
{
    public interface IBrariVikCommentProperty
    {
        String Comment { get; set;}
    }
}
