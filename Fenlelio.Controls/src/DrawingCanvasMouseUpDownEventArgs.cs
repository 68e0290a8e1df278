using System.Windows.Forms;


namespace Fenlelio.Controls
{
    /// <summary>
    /// Holds information about the affect of a mouse 
    /// up or down event on a DrawingCanvas object.</summary>
    /// <remarks>Objects of this class are passed as arguments 
    /// for the DrawingCanvas.MouseUp and MouseDown events.</remarks>
    public class DrawingCanvasMouseUpDownEventArgs : DrawingCanvasMouseDragEventArgs
    {

        /// <summary>
        /// MouseButtons is a flags value, so more than one button can be set at once; zero means no
        /// button was pressed.
        /// </summary>
        private MouseButtons m_MouseState;
        /// <summary>
        /// Test modifiers with a mask, e.g. (KeyState &amp; Keys.Control) == Keys.Control, because
        /// Control, Alt and Shift may be combined.
        /// </summary>
        private Keys m_KeyState;

        /// <summary>
        /// Gets the mouse buttons pressed when the event 
        /// occurred.</summary>
        /// <returns>System.Windows.Forms.MouseButtons value. Zero if 
        /// no buttons were pressed.</returns>
        public MouseButtons MouseState
        {
            get { return m_MouseState; }
        }

        /// <summary>
        /// Gets the modifier keys pressed when the event 
        /// occurred.</summary>
        /// <returns>System.Windows.Forms.Keys value. 
        /// Keys.Control = Control key mask;
        /// Keys.Alt = Alt key mask;
        /// Keys.Shift = Shift key mask.</returns>
        public Keys KeyState
        {
            get { return m_KeyState; }
        }

        /// <summary>
        /// Creates a new instance of the DrawingCanvasMouseUpDownEventArgs 
        /// class.
        /// </summary>
        /// <param name="DiagramX">Horizontal position (in diagram units) 
        /// of the point that was clicked.</param>
        /// <param name="DiagramY">Vertical position (in diagram units) 
        /// of the point that was clicked.</param>
        /// <param name="MouseX">Horizontal mouse position (in pixels) of 
        /// the click.</param>
        /// <param name="MouseY">Vertical mouse position (in pixels) of the 
        /// click.</param>
        /// <param name="MouseState">The mouse buttons 
        /// pressed when the MouseDown or MouseUp event occurred.</param>
        /// <param name="KeyState">The modifier keys pressed when the 
        /// MouseDown or MouseUp event occurred.</param>
        public DrawingCanvasMouseUpDownEventArgs(double DiagramX, double DiagramY, 
            double MouseX, double MouseY, 
            MouseButtons MouseState, 
            Keys KeyState) : base(DiagramX, DiagramY, MouseX, MouseY)
        {
            m_MouseState = MouseState;
            m_KeyState = KeyState;
        }

    }

}
