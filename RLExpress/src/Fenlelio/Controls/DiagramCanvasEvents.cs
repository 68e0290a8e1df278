/*
 * Immutable carriers for drag-and-drop data on a diagram canvas. The abstract base pairs the
 * dragged object with the object it came from. The derived class adds a tag for the kind of drag,
 * which a receiver can check before casting Data. A separate EventArgs type carries the two
 * connection points involved when one is dragged onto another.
 */
using System;
using System.Windows.Forms;

namespace Fenlelio.Controls
{
    #region GenericDaDEvents

    public abstract class DiagramCanvasBaseDaDEvent
    {
        private object m_Data;
        public object Source { get { return m_Source; } }
        private object m_Source;
        public object Data { get { return m_Data; } }

        public DiagramCanvasBaseDaDEvent(object Data, object Source)
        {
            m_Data = Data;
            m_Source = Source;
        }
    }

    public class DiagramCanvasDaDEvent : DiagramCanvasBaseDaDEvent
    {
        /// <summary>
        /// Set once in the constructor and exposed read-only.
        /// </summary>
        public enum eGenericDragDropType { ConnectionPoint, ListOfObjects, SelectionCreation, ConnectionSlider }
        private eGenericDragDropType m_DataType;
        public eGenericDragDropType DataType { get { return m_DataType; } }

        public DiagramCanvasDaDEvent(object Data, object Source, eGenericDragDropType DataType) : base(Data, Source)
        {
            m_DataType = DataType;
        }
    }

    #endregion
    #region DaDCpToCpEvents
    public class DiagramCanvasDraggedCpToCpEventArgs : EventArgs
    {
        private DiagramConnectionPoint m_ConnectionPoint1;
        public DiagramConnectionPoint ConnectionPoint1 { get { return m_ConnectionPoint1; } }
        private DiagramConnectionPoint m_ConnectionPoint2;
        public DiagramConnectionPoint ConnectionPoint2 { get { return m_ConnectionPoint2; } }

        /// <summary>
        /// Stores both points exactly as given, with no null check and no ordering between them.
        /// </summary>
        public DiagramCanvasDraggedCpToCpEventArgs(DiagramConnectionPoint ConnectionPoint1, DiagramConnectionPoint ConnectionPoint2)
        {
            m_ConnectionPoint1 = ConnectionPoint1;
            m_ConnectionPoint2 = ConnectionPoint2;
        }
    }
    #endregion
}
