/*
 * Paints Windows Forms tool strips, menus and their items in a silver and amber scheme by
 * overriding the ToolStripRenderer hooks, which the framework calls per strip and per item while
 * painting. Strips whose Parent is a Form get a gradient background and no border. Any other
 * strip, such as a context menu, gets a solid fill and a one-pixel border. Buttons pick a
 * two-colour vertical gradient from their state. Each hook builds its brushes and pens from the
 * colour fields and disposes them before returning, so no GDI objects are kept between paints.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;
using Fenlelio.Properties;

namespace Fenlelio
{
    public class ToolStripSilverRenderer : ToolStripRenderer
    {
        /// <summary>
        /// No shown code changes these colour fields after construction. Each button state uses a
        /// top and bottom pair passed to a 90-degree gradient, which runs top to bottom with the
        /// first colour at the top.
        /// </summary>
        private Color _buttonCheckedTopColour = Color.FromArgb(255, 220, 150);
        private Color _buttonCheckedBottomColour = Color.FromArgb(255, 171, 83);

        private Color _buttonHoverTopColour = Color.FromArgb(225, 253, 218);
        private Color _buttonHoverBottomColour = Color.FromArgb(255, 208, 144);

        private Color _buttonPressTopColour = Color.FromArgb(254, 132, 66);
        private Color _buttonPressBottomColour = Color.FromArgb(255, 214, 146);

        private Color _buttonCheckColour = Color.FromArgb(255, 192, 111);

        private Color _toolStripMarginColour = Color.DarkGray;

        private Color _menuBorderColour = Color.DarkGray;
        private Color _menuBackgroundColour = Color.Silver;
        /// <summary>
        /// This is the second stop of the menu-bar gradient but the first stop of the idle
        /// overflow-button gradient.
        /// </summary>
        private Color _menuBackgroundBlendColour = Color.LightGray;
        private Color _separatorColor = Color.White;

        /// <summary>
        /// Fills a selected menu item, which is outlined with _hoverItemBorderColour.
        /// _selectedItemBorderColour outlines check images and active buttons instead.
        /// </summary>
        private Color _selectedMenuItemColour = Color.FromArgb(102, 102, 102);
        private Color _selectedItemBorderColour = Color.MidnightBlue;
        private Color _hoverItemBorderColour = Color.BlueViolet;

        protected override void OnRenderImageMargin(ToolStripRenderEventArgs e)
        {
            SolidBrush marginBrush = new SolidBrush(_toolStripMarginColour);
            e.Graphics.FillRectangle(marginBrush, e.AffectedBounds);
            marginBrush.Dispose();

            // Only draw the border with context menus.
            if (!(e.ToolStrip.Parent is Form))
            {
                // Width and Height are reduced by one because DrawRectangle with a one-pixel pen
                // covers X through X+Width inclusive. For a 100-wide area the right edge would
                // otherwise land on column 100, just outside the bounds.
                Pen borderPen = new Pen(_menuBorderColour);
                e.Graphics.DrawRectangle(borderPen, e.AffectedBounds.X, e.AffectedBounds.Y,
                                         e.AffectedBounds.Width - 1, e.AffectedBounds.Height - 1);
                borderPen.Dispose();
            }
        }

        protected override void OnRenderToolStripBackground(ToolStripRenderEventArgs e)
        {
            // Fill gradient transition in menu for non-context menus.
            if (e.ToolStrip.Parent is Form)
            {
                // An angle of 0 runs the gradient left to right, silver at the left edge blending
                // to light gray at the right.
                LinearGradientBrush menuGradientBrush = new LinearGradientBrush(e.AffectedBounds,
                                                                                _menuBackgroundColour,
                                                                                _menuBackgroundBlendColour, 0.0f);

                e.Graphics.FillRectangle(menuGradientBrush, e.AffectedBounds);
                menuGradientBrush.Dispose();
            }
            else
            {
                SolidBrush menuBrush = new SolidBrush(_menuBackgroundColour);
                e.Graphics.FillRectangle(menuBrush, e.AffectedBounds);
                menuBrush.Dispose();
            }


            // Only draw the border with context menus.
            if (!(e.ToolStrip.Parent is Form))
            {
                Pen borderPen = new Pen(_menuBorderColour);
                e.Graphics.DrawRectangle(borderPen, e.AffectedBounds.X, e.AffectedBounds.Y,
                                         e.AffectedBounds.Width - 1, e.AffectedBounds.Height - 1);
                borderPen.Dispose();
            }
        }

        protected override void OnRenderMenuItemBackground(ToolStripItemRenderEventArgs e)
        {
            // Item-local rectangle inset one pixel on every side. For a 120x22 item it is
            // (1,1,118,20), and the outline then covers x 1..119 and y 1..21. Unselected items
            // draw nothing here, so the strip background shows through.
            Rectangle itemBounds = new Rectangle(1, 1, e.Item.Width - 2, e.Item.Height - 2);

            // Fill and draw the border of the selected item.
            if (e.Item.Selected)
            {
                Brush selectedItemBrush = new SolidBrush(_selectedMenuItemColour);
                e.Graphics.FillRectangle(selectedItemBrush, itemBounds);
                selectedItemBrush.Dispose();

                Pen hoverItemBorderPen = new Pen(_hoverItemBorderColour);
                e.Graphics.DrawRectangle(hoverItemBorderPen, itemBounds);
                hoverItemBorderPen.Dispose();
            }
        }

        protected override void OnRenderItemCheck(ToolStripItemImageRenderEventArgs e)
        {
            SolidBrush checkBackgroundBrush = new SolidBrush(_buttonCheckColour);
            Rectangle borderBounds = e.ImageRectangle;
            // The net change is X-2, Y-2, Width+3, Height+3. A 16x16 image at (4,2) gives
            // (2,0,19,19). The border then covers x 2..21 around image pixels 4..19, leaving a
            // one-pixel band of fill between image and border on every side.
            borderBounds.Inflate(1, 1);
            borderBounds.X -= 1;
            borderBounds.Y -= 1;
            borderBounds.Width += 1;
            borderBounds.Height += 1;

            e.Graphics.FillRectangle(checkBackgroundBrush, borderBounds);
            checkBackgroundBrush.Dispose();

            // Drawn after the fill so the image sits on the tint, and before the border so the
            // border is never painted over.
            e.Graphics.DrawImage(e.Image, e.ImageRectangle);

            Pen checkBorderPen = new Pen(_selectedItemBorderColour);
            e.Graphics.DrawRectangle(checkBorderPen, borderBounds);
            checkBorderPen.Dispose();
        }

        protected override void OnRenderButtonBackground(ToolStripItemRenderEventArgs e)
        {
            // Precondition: the item must be a ToolStripButton, otherwise this cast throws
            // InvalidCastException.
            ToolStripButton button = (ToolStripButton)e.Item;

            Color gradientTopColour = SystemColors.Control;
            Color gradientBottomColour = SystemColors.Control;
            bool fillButton = false;

            // Pressed is tested first, so a checked button being clicked shows the press colours.
            // Hover colours apply only when the button is neither pressed nor checked. With none
            // of the three states, nothing is drawn.
            if (button.Pressed)
            {
                gradientTopColour = _buttonPressTopColour;
                gradientBottomColour = _buttonPressBottomColour;
                fillButton = true;
            }
            else if (button.Checked)
            {
                gradientTopColour = _buttonCheckedTopColour;
                gradientBottomColour = _buttonCheckedBottomColour;
                fillButton = true;
            }
            else if (button.Selected)
            {
                gradientTopColour = _buttonHoverTopColour;
                gradientBottomColour = _buttonHoverBottomColour;
                fillButton = true;
            }

            if (fillButton)
            {
                LinearGradientBrush gradientBrush = new LinearGradientBrush(button.Bounds, gradientTopColour,
                                                                            gradientBottomColour, 90f);
                // The fill and the border share one rectangle. FillRectangle paints Width-1
                // columns (0..W-2), and DrawRectangle then draws its right and bottom lines on the
                // last column and row (W-1).
                Rectangle fillBounds = new Rectangle(0, 0, button.Width - 1, button.Height - 1);
                Rectangle borderBounds = new Rectangle(0, 0, button.Width - 1, button.Height - 1);
                e.Graphics.FillRectangle(gradientBrush, fillBounds);
                gradientBrush.Dispose();
                Pen borderPen = new Pen(_selectedItemBorderColour);
                e.Graphics.DrawRectangle(borderPen, borderBounds);
                borderPen.Dispose();
            }
        }

        protected override void OnRenderDropDownButtonBackground(ToolStripItemRenderEventArgs e)
        {
            // Precondition: the item must be a ToolStripDropDownButton, otherwise the cast throws.
            ToolStripDropDownButton button = (ToolStripDropDownButton)e.Item;

            Color gradientTopColour = SystemColors.Control;
            Color gradientBottomColour = SystemColors.Control;
            bool fillButton = false;

            if (button.Selected) //Parent menu has the focus.
            {
                // A selected drop-down button mixes the hover top colour with the press bottom
                // colour.
                gradientTopColour = _buttonHoverTopColour;
                gradientBottomColour = _buttonPressBottomColour;
                fillButton = true;
            }

            Rectangle borderBounds = new Rectangle(0, 0, button.Width - 1, button.Height - 1);

            // While the drop-down is pressed open, the gradient is skipped, but the border below
            // is still drawn because fillButton stays true.
            if (fillButton && !button.Pressed)
            {
                LinearGradientBrush gradientBrush = new LinearGradientBrush(button.Bounds, gradientTopColour,
                                                                            gradientBottomColour, 90f);
                Rectangle fillBounds = new Rectangle(0, 0, button.Width - 1, button.Height - 1);
                e.Graphics.FillRectangle(gradientBrush, fillBounds);
                gradientBrush.Dispose();
            }

            // Drop-down buttons that sit inside another drop-down get the border even when not
            // selected.
            if (fillButton || button.IsOnDropDown)
            {
                Pen borderPen = new Pen(_selectedItemBorderColour);
                e.Graphics.DrawRectangle(borderPen, borderBounds);
                borderPen.Dispose();
            }
        }

        protected override void OnRenderSeparator(ToolStripSeparatorRenderEventArgs e)
        {
            // The same three-pixel inset is applied to the top and bottom in the vertical branch.
            int horizontalInset = 3; // Offset of the separator.
            Rectangle bounds = new Rectangle(Point.Empty, e.Item.Size);

            if (e.Vertical)
            {
                bounds.Y += horizontalInset;
                // Example: a 25-pixel-high item gives Y=3 and Height 19. Because 19 is at least 4,
                // Inflate makes Y=5 and Height 15, and the line runs from y 5 to 19. Math.Max
                // stops items shorter than six pixels from getting a negative height.
                bounds.Height = Math.Max(0, bounds.Height - horizontalInset * 2);

                if (bounds.Height >= 4)
                {
                    bounds.Inflate(0, -2); // No fade in or out, so shrink the bounds by 4 pixels.
                }

                Pen separatorPen = new Pen(_separatorColor);
                int x = bounds.Width / 2;
                e.Graphics.DrawLine(separatorPen, x, bounds.Top, x, bounds.Bottom - 1);
                separatorPen.Dispose();
            }
            else
            {
                // This branch starts from Bounds in the parent's coordinates, so Left keeps the
                // item's X. Width loses six pixels taken only from the right, while y is half the
                // height measured from zero. For Bounds (0,40,150,7), the line runs from x 0 to
                // 143 at y 3.
                bounds = e.Item.Bounds;
                bounds.Width = Math.Max(0, bounds.Width - horizontalInset * 2);
                int y = bounds.Height / 2;
                Pen separatorPen = new Pen(_separatorColor);
                e.Graphics.DrawLine(separatorPen, bounds.Left, y, bounds.Right - 1, y);
                separatorPen.Dispose();
            }
        }

        protected override void OnRenderOverflowButtonBackground(ToolStripItemRenderEventArgs e)
        {
            // Draw background and arrow only when the button is enabled.
            if (e.ToolStrip.OverflowButton.Enabled)
            {
                // First, draw gradient depending on the button state.
                LinearGradientBrush gradientBrush;
                // Selected is tested before Pressed, so hover colours win when both are set.
                if (e.ToolStrip.OverflowButton.Selected)
                {
                    gradientBrush = new LinearGradientBrush(
                        e.Item.Bounds, _buttonHoverTopColour, _buttonHoverBottomColour, 90f);
                }
                else if (e.ToolStrip.OverflowButton.Pressed)
                {
                    gradientBrush = new LinearGradientBrush(e.Item.Bounds,
                                                            _buttonPressTopColour, _buttonPressBottomColour, 90f);
                }
                else
                {
                    // The idle state reverses the menu colours vertically, with light gray at the
                    // top and silver at the bottom.
                    gradientBrush = new LinearGradientBrush(e.Item.Bounds,
                                                            _menuBackgroundBlendColour, _menuBackgroundColour, 90f);
                }

                // Only a right-aligned strip as wide as the arrow bitmap is filled, at full item
                // height. For example, a 16-wide item with a 10-wide bitmap fills x 6..15.
                Rectangle buttonBounds = new Rectangle(e.Item.Width - Resources.OverflowArrow.Width, 0,
                                                       Resources.OverflowArrow.Width, e.Item.Bounds.Height);

                e.Graphics.FillRectangle(gradientBrush, buttonBounds);

                if (e.ToolStrip.OverflowButton.ShowDropDownArrow)
                {
                    // The arrow is drawn into buttonBounds, so its width matches the bitmap but
                    // its height is stretched to the item's height.
                    e.Graphics.DrawImage(Resources.OverflowArrow, buttonBounds);
                }

                gradientBrush.Dispose();
            }
        }
    }
}
