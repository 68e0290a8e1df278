using System;
using System.Drawing;
using System.Windows.Forms;

namespace Fenlelio.Controls
{
    /// <summary>
    /// Holds the data the DrawingCanvas control needs to 
    /// be passed to paint subroutines.
    /// </summary>
    public class DrawingCanvasDrawEventArgs : EventArgs
    {

        /// <summary>
        /// The Graphics is held by reference, not copied; it is only usable while the paint call
        /// that created these arguments is running, so handlers must not keep it for later.
        /// </summary>
        private Graphics m_GraphicsContext;
        private bool m_FontScaling;

        /// <summary>
        /// Returns the Graphics Context of the Drawing Canvas object.
        /// </summary>
        /// <returns>A single <see langword="System.Drawing.Graphics" /> object</returns>
        public Graphics GraphicsContext
        {
            get { return m_GraphicsContext; }
        }

        /// <summary>
        /// Gets a value indicating if the DrawingCanvas 
        /// font scaling is turned on.</summary>
        /// <returns>True if font scaling is turned on 
        /// for the DrawingCanvas control.</returns>
        public bool FontScaling
        {
            get { return m_FontScaling; }
        }

        /// <summary>
        /// Creates a new instance of the DrawingCanvasDrawEventArgs class.
        /// </summary>
        /// <param name="GraphicsContext">The Graphics context of 
        /// the DrawingCanvas control.</param>
        /// <param name="FontScaling">True if font scaling is 
        /// turned on for the DrawingCanvas object.</param>
        public DrawingCanvasDrawEventArgs(Graphics GraphicsContext, bool FontScaling)
        {
            m_GraphicsContext = GraphicsContext;
            // No null check is made, so GraphicsContext returns null if the caller passed null.
            m_FontScaling = FontScaling;
        }

    }

}
