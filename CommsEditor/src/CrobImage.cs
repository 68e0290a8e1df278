/*
 * Builds a bitmap of a given size with a line of text drawn near its left edge and an icon drawn
 * near its right edge, using the font and text colour from application settings. SetVariables
 * stores the size and text in fields, allocates the bitmap, then calls CreateImage, which draws
 * onto that bitmap using those same fields. Errors are shown in message boxes rather than thrown,
 * and the captions carry a step counter telling how far drawing got.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace CommsEditor
{
    class CrobImage
    {
        private Bitmap m_NewBitmap;


        public Bitmap NewBitmap
        {
            get => m_NewBitmap;
            set => m_NewBitmap = value;
        }

        private int Width;
        private int Height;
        private string Text;
        private Font Default;

        public void SetVariables(int W, int H, string T)
        {
            try
            {
                Width = W;
                Height = H;
                Text = T;

                // A zero size only warns and carries on, so the Bitmap constructor below then
                // throws and CreateImage still runs against whatever NewBitmap already held.
                if (W == 0 || H == 0)
                {
                    MessageBox.Show("Error Width = " + W + " Height = " + H, "NewBitmap");
                }

                try
                {
                    NewBitmap = new Bitmap(Width, Height);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.ToString(), "NewBitmap");
                }

                CreateImage();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString(), "SetVariables");
            }
        }

        private void CreateImage()
        {
            int intStep = 0;

            try
            {
                // The font size is truncated to an int and used to lift both the text and the icon
                // above the vertical centre.
                var FontSize = (int) Properties.Settings.Default.DefaultFont.Size;

                // Each intStep value records the last step completed, so the error caption shows
                // where drawing stopped.
                intStep = 1;

                Graphics gGraph = Graphics.FromImage(NewBitmap);

                intStep = 2;

                // Example: with Width 100, Height 30 and font size 8, the 15x15 icon box starts at
                // x 82, y 7, ending three pixels short of the right edge.
                Rectangle rCRect = new Rectangle(Width - 18, Height / 2 - FontSize, 15, 15);

                intStep = 3;

                SolidBrush sDraw = new SolidBrush(Properties.Settings.Default.TextColour);

                intStep = 4;

                Default = Properties.Settings.Default.DefaultFont;

                intStep = 5;

                gGraph.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;

                intStep = 6;

                gGraph.DrawString(Text, Default, sDraw, 1, Height / 2 - FontSize);

                intStep = 7;

                int ICOcC = 0;

                try
                {
                    Icon oIcon;

                    oIcon = Properties.Resources.XP_Collection;

                    ICOcC = 1;

                    gGraph.DrawIcon(oIcon, rCRect);

                    ICOcC = 2;

                    oIcon.Dispose();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.ToString(), "" + ICOcC + " DrawIcon etc");
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString(), "" + intStep + " CreateImage");
            }
        }
    }
}
