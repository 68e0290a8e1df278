using System.Collections.Generic;
using System.Collections;

namespace GraphControl
    {
    /// <summary>
    /// This is a history list of the user's zoom actions on the graph. Based on a last-in-first-out approach
    /// </summary>
    public class ZoomStack
        {
        #region Statics
        /// <summary>
        /// Once this many items are held, each new one drops the oldest, so undo reaches back at
        /// most fifty steps.
        /// </summary>
        private const int MAX_ZOOM_PAN_HISTORY = 50;    // maximum number of zoomable histories to save
        #endregion

        #region Class Varaiables
        /// <summary>
        /// Index 0 is the oldest step and the last index is the active one. Every reader casts
        /// entries to ZoomStackItem, so only that type is expected here.
        /// </summary>
        private ArrayList _zoomObjects = new ArrayList(MAX_ZOOM_PAN_HISTORY);
        #endregion

        #region Accessors
        /// <summary>
        /// Gets the number of items in the zoom stack
        /// </summary>
        public int Count
            {
            get { return _zoomObjects.Count; }
            }

        /// <summary>
        /// Gets whether the graph is zoomed of not based on whether the zoom stack has nay items in it
        /// </summary>
        public bool IsZoomed
            {
            get
                {
                // True as soon as one item is held, whatever its zoom factors are.
                bool IsZoomed = false;
                if (_zoomObjects.Count > 0)
                    {
                    IsZoomed = true;
                    }
                return IsZoomed;
                }
            }

        /// <summary>
        /// Gets the current active zoom ratio in the X axis. If the graph isn't zoomed, then return 1
        /// </summary>
        public float CurrentZoomX
            {
            get
                {
                // 1 stands for no scaling when nothing is stored.
                float fZoomX = 1;
                if (_zoomObjects.Count > 0)
                    {
                    // The last element is the active zoom.
                    ZoomStackItem zsi = (ZoomStackItem)_zoomObjects[_zoomObjects.Count - 1];
                    fZoomX = zsi.ZoomX;
                    }
                return fZoomX;
                }
            }

        /// <summary>
        /// Gets the current active zoom ratio in the Y axis. If the graph isn't zoomed, then return 1
        /// </summary>
        public float CurrentZoomY
            {
            get
                {
                float fZoomY = 1;
                if (_zoomObjects.Count > 0)
                    {
                    ZoomStackItem zsi = (ZoomStackItem)_zoomObjects[_zoomObjects.Count - 1];
                    fZoomY = zsi.ZoomY;
                    }
                return fZoomY;
                }
            }

        /// <summary>
        /// Gets the offset from the X axis. It properly converts the stored absolute offset into one relative
        ///   to the current screen size.
        ///     This allows us to zoom/resize/zoom and we'll get the proper offset every time.
        ///     e.g. The graph control is 100 wide and we pan -25 px, that means we now have [75,50] as the x indices
        ///          in view. If we resize the graph to 200, the same graph can now fit in the same space we panned to.
        ///          when we zoom again, we'll use this function to get the offset needed for the current size.
        /// </summary>
        public float GetCurrentPanX(float Width)
            {
            // With no history there is no pan, so the offset is 0.
            float fPanX = 0;
            if (_zoomObjects.Count > 0)
                {
                ZoomStackItem zsi = (ZoomStackItem)_zoomObjects[_zoomObjects.Count - 1];
                fPanX = zsi.GetCurrentXOffset(Width);
                }
            return fPanX;
            }

        /// <summary>
        /// Gets the offset from the Y axis. It properly converts the stored absolute offset into one relative
        ///   to the current screen size.
        ///     This allows us to zoom/resize/zoom and we'll get the proper offset every time.
        ///     e.g. The graph control is 100 wide and we pan -25 px, that means we now have [75,50] as the x indices
        ///          in view. If we resize the graph to 200, the same graph can now fit in the same space we panned to.
        ///          when we zoom again, we'll use this function to get the offset needed for the current size.
        /// </summary>
        public float GetCurrentPanY(float Height)
            {
            float fPanY = 0;
            if (_zoomObjects.Count > 0)
                {
                ZoomStackItem zsi = (ZoomStackItem)_zoomObjects[_zoomObjects.Count - 1];
                fPanY = zsi.GetCurrentYOffset(Height);
                }
            return fPanY;
            }

        #endregion

        #region Methods
        /// <summary>
        /// Adds a zoom item to the stack
        /// </summary>
        /// <param name="item">%Zoom Stack item to add</param>
        public void Add(ZoomStackItem item)
            {
            // Equality is enough because Add is the only way to grow the list and it adds one item
            // per call, so Count never passes the cap. RemoveAt(0) shifts every remaining item
            // down by one.
            if (_zoomObjects.Count == MAX_ZOOM_PAN_HISTORY)
                {
                // remove the oldest
                _zoomObjects.RemoveAt(0);
                }
            // The item is stored as given; a null entry would make the zoom and pan getters throw
            // once it is on top.
            _zoomObjects.Add(item);
            }

        /// <summary>
        /// This method is for undo-ing a zoom.
        /// </summary>
        public void RemoveLastZoomItem()
            {
            // Undo on an empty stack does nothing; the getters then fall back to zoom 1 and pan 0.
            if (_zoomObjects.Count > 0)
                {
                _zoomObjects.RemoveAt(_zoomObjects.Count - 1);
                }
            }

        /// <summary>
        /// Removes all the zoom items in the stack (effectively resetting the graph for un-zoomed view)
        /// </summary>
        public void RemoveAll()
            {
            // Afterwards IsZoomed is false, the zoom factors read 1 and the pan offsets read 0.
            _zoomObjects.Clear();
            }
        #endregion
        } // ZoomStack
    } // namespace GraphControl
