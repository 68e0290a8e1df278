using System;

namespace CommsEditor
{
    /// <summary>
    /// A comment's text together with the file line number it belongs to. The default constructor
    /// gives an empty text and line 0.
    /// </summary>
    public class Comments
    {
        public Comments()
        {
            comment = "";
            lineNum = 0;
        }

        public Comments(String Comment, Int32 LineNum)
        {
            comment = Comment;
            lineNum = LineNum;
        }

        private String comment;

        public String Comment
        {
            get { return comment; }
            set { comment = value; }
        }

        private Int32 lineNum;

        public Int32 LineNum
        {
            get { return lineNum; }
            set { lineNum = value; }
        }

    }
}
