namespace GraphControl
{
    /// <summary>
    /// Points are read by index and changed only through Add and Clear. The indexer may build a new
    /// object on each read, so edits to a returned point need not persist.
    /// </summary>
    public interface PointListInterface
    {
        /// <summary>
        /// Get count of points to plot
        /// </summary>
        int Count { get;}


        /// <summary>
        /// Get point by index
        /// </summary>
        GraphPoint this[int index] { get;}

        /// <summary>
        /// Clear (delete) all points
        /// </summary>
        void Clear();

        /// <summary>
        /// Add point specifying x,y coordinates
        /// </summary>
        void Add(double x, double y);

        /// <summary>
        /// Add point specifying GraphPoint object
        /// </summary>
        void Add(GraphPoint point);
    }
}
