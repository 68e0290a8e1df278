using System.Drawing;
using System.Windows.Forms;

namespace SolmeRen
{
    /// <summary>
    /// Window placement helpers for saving and restoring window positions.
    /// </summary>
    static class WindowsUtils
    {
        /// <summary>
        /// True when the point moved in by margin pixels lies inside the working area of any
        /// screen, so at least that much of a window placed there can be seen and grabbed.
        /// </summary>
        public static bool IsItemVisibleOnScreen(Point location, int margin)
        {
            bool visible = false;
            foreach (Screen screen in Screen.AllScreens)
            {
                if (screen.WorkingArea.Contains(location.X + margin, location.Y + margin))
                {
                    visible = true;
                    break;
                }
            }
            return visible;
        }

        /// <summary>
        /// The bounds the window has, or would have, in the Normal state, whether it is now
        /// maximized or minimized.
        /// </summary>
        public static Rectangle GetNormalWindowSize(System.IntPtr handle)
        {
            Form form = (Form)Control.FromHandle(handle);
            return form.WindowState == FormWindowState.Normal ? form.Bounds : form.RestoreBounds;
        }
    }
}
