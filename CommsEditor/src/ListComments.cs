/*
 * A list of Comments whose first entry can hold a timestamp line.
 */
using System;
using System.Collections.Generic;

namespace CommsEditor
{
    public class ListComments : List<Comments>
    {
        /// <summary>
        /// Replaces the first comment with NewTimeStamp when it already contains TIME_STAMP;
        /// otherwise puts NewTimeStamp on its own line above it. An empty list is left unchanged.
        /// </summary>
        public void ChangeTimeStamp(String NewTimeStamp, String TIME_STAMP)
        {
            if (Count > 0)
            {
                if (this[0].Comment.Contains(TIME_STAMP))
                {
                    this[0].Comment = NewTimeStamp;
                }
                else
                {
                    this[0].Comment = NewTimeStamp + "\r\n" + this[0].Comment;
                }
            }
        }
    }
}
