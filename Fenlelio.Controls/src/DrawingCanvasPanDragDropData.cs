using System.Drawing;

namespace Fenlelio.Controls {
    /// <summary>
    /// Provides information about a pan data object to pan events.</summary>
    internal class DrawingCanvasPanDragDropData {

        /// <summary>
        /// The initial point the pan was defined in Control co-ordinates.</summary>
        private Point m_InitialClientPoint;

        /// <summary>
        /// The canvas where the pan started, which lets a drop handler tell a pan from this canvas
        /// apart from other drag data.
        /// </summary>
        private DrawingCanvas m_Source;

        /// <summary>
        /// The initial point the pan was defined in Control co-ordinates.</summary>
        public Point InitialClientPoint {
            get { return m_InitialClientPoint; }
        }

        public DrawingCanvas Source {
            get { return m_Source; }
        }

        /// <summary>
        /// Point is a struct, so the start point is copied here; Source is kept by reference and
        /// may be null.
        /// </summary>
        public DrawingCanvasPanDragDropData(Point InitialClientPoint, DrawingCanvas Source) {
            m_InitialClientPoint = InitialClientPoint;
            m_Source = Source;
        }

    }

}
