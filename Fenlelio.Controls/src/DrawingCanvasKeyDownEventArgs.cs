using System;
using System.Windows.Forms;

namespace Fenlelio.Controls {
    /// <summary>
    /// Holds information about a key event on a DrawingCanvas object.</summary>
    /// <remarks>Objects of this class are passed as arguments for the 
    /// DrawingCanvas.KeyDown event.</remarks>
    public class DrawingCanvasKeyDownEventArgs : EventArgs {

        /// <summary>
        /// Key may carry the modifier bits as well as the key code, so compare against
        /// Keys.KeyCode-masked values when only the key itself matters.
        /// </summary>
        private Keys m_Key;
        private Keys m_KeyState;

        /// <summary>
        /// Gets the keyboard key that was pressed.</summary>
        /// <returns>The key which was pressed combined with the key 
        /// modifiers.</returns>
        public Keys Key {
            get { return m_Key; }
        }

        /// <summary>
        /// Gets the modifier keys pressed when the KeyDown event 
        /// occurred.</summary>
        /// <returns>System.Windows.Forms.Keys value. 
        /// Keys.Control = Control key mask;
        /// Keys.Alt = Alt key mask;
        /// Keys.Shift = Shift key mask.</returns>
        public Keys KeyState {
            get { return m_KeyState; }
        }

        /// <summary>
        /// Creates a new instance of the DrawingCanvasKeyDownEventArgs 
        /// class.</summary>
        /// <param name="Key">The keys combination of which key was pressed and 
        /// what modifiers were pressed and held.</param>
        /// <param name="KeyState">The modifier keys pressed when the 
        /// KeyDown event occurred.</param>
        public DrawingCanvasKeyDownEventArgs(Keys Key, Keys KeyState) {
            // Both values are stored as passed; Key and KeyState are not checked against each
            // other.
            m_Key = Key;
            m_KeyState = KeyState;
        }

    }

}
