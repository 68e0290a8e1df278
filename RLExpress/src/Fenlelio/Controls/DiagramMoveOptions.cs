/*
 * Bundles the settings for moving a diagram object: an X/Y offset, whether that offset is added to
 * the current position or replaces it, and grid snapping. It is a mutable settings bag. Every
 * constructor chains to the five-argument one and fills omitted values from the private defaults,
 * so a default instance has offset (0, 0) and mode NoMove, and reports no snapping.
 */
namespace Fenlelio.Controls
{
    public class DiagramMoveOptions
    {
        public enum eObjectOffsetMode { Relative, Absolute, NoMove }; //Relative adds the move to the existing object position.  Absolute sets the absolute position regardless of previous position

        private const bool DefaultSnapToGrid = true;
        private const ushort DefaultGridSize = 0; //Grid size of zero is no grid. Default to no grid.
        private const int DefaultXOffset = 0;
        private const int DefaultYOffset = 0;
        private const eObjectOffsetMode DefaultOffsetMode = eObjectOffsetMode.NoMove;

        private bool m_SnapToGrid; //ie. FALLS TO THE GRID
        private ushort m_GridSize;
        private int m_XOffset;
        private int m_YOffset;
        private eObjectOffsetMode m_ObjectOffsetMode;

        /// <summary>
        /// Reports snapping only when a grid is set. With the default GridSize of 0, this reads
        /// false even though the stored flag defaults to true.
        /// </summary>
        public bool SnapToGrid { get { return m_SnapToGrid && (m_GridSize != 0); } set { m_SnapToGrid = value; } }
        public ushort GridSize { get { return m_GridSize; } set { m_GridSize = value; } }
        public int XOffset { get { return m_XOffset; } set { m_XOffset = value; } }
        public int YOffset { get { return m_YOffset; } set { m_YOffset = value; } }
        public eObjectOffsetMode ObjectOffsetMode { get { return m_ObjectOffsetMode; } set { m_ObjectOffsetMode = value; } }

        public DiagramMoveOptions() : this(DefaultXOffset, DefaultYOffset, DefaultOffsetMode, DefaultSnapToGrid, DefaultGridSize) { }
        public DiagramMoveOptions(bool SnapToGrid, ushort GridSize) : this(DefaultXOffset, DefaultYOffset, DefaultOffsetMode, SnapToGrid, GridSize) { }
        /// <summary>
        /// Snapping stays requested but inactive here, because the default grid size is zero.
        /// </summary>
        public DiagramMoveOptions(int XOffset, int YOffset, eObjectOffsetMode ObjectOffsetMode) : this(XOffset, YOffset, ObjectOffsetMode, DefaultSnapToGrid, DefaultGridSize){ }
        public DiagramMoveOptions(int XOffset, int YOffset, eObjectOffsetMode ObjectOffsetMode, bool SnapToGrid, ushort GridSize)
        {
            m_XOffset = XOffset;
            m_YOffset = YOffset;
            m_ObjectOffsetMode = ObjectOffsetMode;
            m_SnapToGrid = SnapToGrid;
            m_GridSize = GridSize;
        }
    }
}
