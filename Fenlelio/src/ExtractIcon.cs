using System.Drawing;

namespace Fenlelio
{
    /// <summary>
    /// The icon a program file shows, as bitmaps for 16x16 and 32x32 image lists.
    /// </summary>
    public static class ExtractIcon
    {
        public static Bitmap ExtractSmallIconAsBitmap(string fileName)
        {
            return new Bitmap(Icon.ExtractAssociatedIcon(fileName).ToBitmap(), 16, 16);
        }

        public static Bitmap ExtractLargeIconAsBitmap(string fileName)
        {
            return new Bitmap(Icon.ExtractAssociatedIcon(fileName).ToBitmap(), 32, 32);
        }
    }
}
