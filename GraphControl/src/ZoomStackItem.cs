using System.Drawing;

namespace GraphControl
    {
    /// <summary>
    /// Represents a single zoom operation of the graph. There is a 1:1 correspondence between ZoomStackItem
    /// objects in the ZoomStack and the number of times the user has zoomed the graph.
    /// </summary>
    public class ZoomStackItem
        {
        /// <summary>
        /// Zoom factors for X and Y, kept together as one PointF; only its X and Y parts are read
        /// or written.
        /// </summary>
        private PointF _zoomScale;
        private PointF _panValue;
        /// <summary>
        /// Graph size when this item was made; used as the divisor when pan offsets are rescaled to
        /// a later size.
        /// </summary>
        private float _width;
        private float _height;

        #region Accessors
        /// <summary>
        /// Gets/Sets the X scale of the item
        /// </summary>
        public float ZoomX
            {
            get { return _zoomScale.X; }
            set { _zoomScale.X = value; }
            }

        /// <summary>
        /// Gets/Sets the Y scale of the item
        /// </summary>
        public float ZoomY
            {
            get { return _zoomScale.Y; }
            set { _zoomScale.Y = value; }
            }

        /// <summary>
        /// Sets the offset of the graph items from the center of the control on the X axis
        /// </summary>
        public float PanX
            {
            // Write-only. The raw pan is read back only through GetCurrentXOffset, already scaled
            // to the current width.
            set { _panValue.X = value; }
            }

        /// <summary>
        /// Sets the offset of the graph from the center of the control on the Y axis
        /// </summary>
        public float PanY
            {
            set { _panValue.Y = value; }
            }
        #endregion

        /// <summary>
        /// Constructor
        ///     Takes the scale in X and Y of the graph and dimensions of the window upon zooming/panning
        /// </summary>
        /// <param name="ZoomX">Scale in the X axis when zoomed</param>
        /// <param name="ZoomY">Scale in the Y axis when zoomed</param>
        /// <param name="Width">Width of graph when zoomed</param>
        /// <param name="Height">Height of graph when zoomed</param>
        public ZoomStackItem(float ZoomX, float ZoomY, float Width, float Height)
            {
            // Pan starts at zero, so an item whose pan is never set yields an offset of 0 at any
            // size.
            _panValue = PointF.Empty;
            _zoomScale = new PointF(ZoomX, ZoomY);
            _width = Width;
            _height = Height;
            }

        /// <summary>
        /// Gets the offset from the X axis. It properly converts the stored absolute offset into one relative
        ///   to the current screen size.
        ///     This allows us to zoom/resize/zoom and we'll get the proper offset every time.
        ///     e.g. The graph control is 100 wide and we pan -25 px, that means we now have [75,50] as the x indices
        ///          in view. If we resize the graph to 200, the same graph can now fit in the same space we panned to.
        ///          when we zoom again, we'll use this function to get the offset needed for the current size.
        /// </summary>
        public float GetCurrentXOffset(float GraphWidth)
            {
            // Stays 0 when the recorded width is zero or negative, which also means no division by
            // zero takes place.
            float Offset = 0;
            // can't perform without actual data
            if (_width > 0)
                {
                // ZoomStackItem records the ratio of normal height/width for which the panning was an absolute value.
                // In order to normalize all future uses, we need to scale the panning from that ratio to a "fresh" ratio
                // of current size to "original" size
                double dRatio = GraphWidth / _width;
                // E.g. recorded width 100, pan -25, current width 200: ratio 2, so the offset is
                // -50.
                Offset = (float)(_panValue.X * dRatio);
                }
            return Offset;
            }

        /// <summary>
        /// Gets the offset from the Y axis. It properly converts the stored absolute offset into one relative
        ///   to the current screen size.
        ///     This allows us to zoom/resize/zoom and we'll get the proper offset every time.
        ///     e.g. The graph control is 100 wide and we pan -25 px, that means we now have [75,50] as the x indices
        ///          in view. If we resize the graph to 200, the same graph can now fit in the same space we panned to.
        ///          when we zoom again, we'll use this function to get the offset needed for the current size.
        /// </summary>
        public float GetCurrentYOffset(float GraphHeight)
            {
            // Stays 0 when the recorded height is zero or negative, so no division by zero takes
            // place.
            float Offset = 0;
            // can't perform without actual data
            if (_height > 0)
                {
                // ZoomStackItem records the ratio of normal height/width for which the panning was an absolute value.
                // In order to normalize all future uses, we need to scale the panning from that ratio to a "fresh" ratio
                // of current size to "original" size
                double dRatio = GraphHeight / _height;
                // E.g. recorded height 80, pan 10, current height 40: ratio 0.5, so the offset is
                // 5.
                Offset = (float)(_panValue.Y * dRatio);
                }
            return Offset;
            }
        } // ZoomStackItem
    } // namespace GraphControl
