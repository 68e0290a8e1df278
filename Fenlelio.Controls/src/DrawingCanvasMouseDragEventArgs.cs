using System;
using System.Windows.Forms;

namespace Fenlelio.Controls
{
    /// <summary>
    /// Holds information about how or if a mouse move 
    /// event affected the DrawingCanvas.</summary>
    /// <remarks>Objects of this class are passed as arguments 
    /// for the DrawingCanvas.MouseMove event.</remarks>
    public class DrawingCanvasMouseDragEventArgs : EventArgs
    {

        /// <summary>
        /// Diagram coordinates are in diagram units and mouse coordinates in pixels; both are set
        /// once in the constructor and never change.
        /// </summary>
        private double m_DiagramX;
        private double m_DiagramY;
        private double m_MouseX;
        private double m_MouseY;

        public double DiagramX
        {
            get { return m_DiagramX; }
        }

        public double DiagramY
        {
            get { return m_DiagramY; }
        }

        public double MouseX
        {
            get { return m_MouseX; }
        }

        public double MouseY
        {
            get { return m_MouseY; }
        }

        /// <summary>
        /// The values are stored as given, with no check or conversion between diagram and pixel
        /// units.
        /// </summary>
        public DrawingCanvasMouseDragEventArgs(double DiagramX, double DiagramY, 
            double MouseX, double MouseY)
        {
            m_DiagramX = DiagramX;
            m_DiagramY = DiagramY;
            m_MouseX = MouseX;
            m_MouseY = MouseY;
        }

    }

}
