/*
 * Holds one shared pair of image lists, small and large. The static constructor builds them once
 * with 32-bit colour, and the large list uses 32x32 images. Callers add images under a key, and
 * every control bound to these lists sees the same keyed images.
 */
using System.Drawing;using System.Windows.Forms;

namespace SolmeRen
{
    internal static class ImageLists
    {
        private static ImageList smallImageList;
        private static ImageList largeImageList;

        static ImageLists()
        {
            smallImageList = new ImageList();
            largeImageList = new ImageList();
            // The large images added are 32x32 (ExtractLargeIconAsBitmap).
            largeImageList.ImageSize = new Size(32, 32);
            
            smallImageList.ColorDepth = ColorDepth.Depth32Bit;
            largeImageList.ColorDepth = ColorDepth.Depth32Bit;
        }

        public static void AddImageToImageLists( string key, Image smallImage, Image largeImage )
        {
            // If the key is already present, its first image stays and the new one is ignored.
            // Each list is checked separately, so a key missing from only one list is added there
            // alone.
            if( smallImageList.Images[ key ] == null )
            {
                smallImageList.Images.Add( key, smallImage );
            }

            if( largeImageList.Images[ key ] == null )
            {
                largeImageList.Images.Add( key, largeImage );
            }
        }

        public static ImageList SmallImageList
        {
            get { return smallImageList; }
        }

        public static ImageList LargeImageList
        {
            get { return largeImageList; }
        }
    }
}
