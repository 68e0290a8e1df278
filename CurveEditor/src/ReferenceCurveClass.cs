using System;
using GraphControl;

namespace CurveEditor
{
    /// <summary>
    /// Describes a curve that can be shown for reference
    /// </summary>
    public class ReferenceCurveClass
    {
        /// <summary>
        /// This is only a flag; this class removes nothing itself.
        /// </summary>
        private bool m_MarkForDeletion = false;

        private string m_CurveName = String.Empty;
        private bool m_OperateVisible = true;
        private bool m_ResetVisible = true;
        private bool m_ShowPoints = false;
        private System.Drawing.Color m_LineColour = System.Drawing.Color.Blue;
        private LineItem.PointMarker m_PointerMarker = LineItem.PointMarker.Circle;

        private ICurveEditorMode m_Mode;

        /// <summary>
        /// Whether this reference curve will be deleted
        /// </summary>
        public bool MarkForDeletion
        {
            get { return m_MarkForDeletion; }
            set { m_MarkForDeletion = value; }
        }

        /// <summary>
        /// The name of the curve.
        /// </summary>
        public string CurveName
        {
            get { return m_CurveName; }
            set { m_CurveName = value; }
        }

        /// <summary>
        /// Whether the operate curve should be shown
        /// </summary>
        public bool OperateVisible
        {
            // A line needs at least two points, so a part with zero or one point reports hidden
            // whatever the flag says.
            get { return m_OperateVisible && (Mode.ActiveCurve.OperateCurvePoints.Count > 1); }
            set { m_OperateVisible = value; }
        }
        
        /// <summary>
        /// Whether the reset curve should be shown
        /// </summary>
        public bool ResetVisible
        {
            get { return m_ResetVisible && (Mode.ActiveCurve.ResetCurvePoints.Count > 1); }
            set { m_ResetVisible = value; }
        }

        /// <summary>
        /// Whether the curve should have point markers
        /// </summary>
        public bool ShowPoints
        {
            get { return m_ShowPoints; }
            set { m_ShowPoints = value; }
        }

        /// <summary>
        /// The colour of the line for the curve
        /// </summary>
        public System.Drawing.Color LineColour
        {
            get { return m_LineColour; }
            set { m_LineColour = value; }
        }

        /// <summary>
        /// The type of marker that will be used at a point when ShowPoints is true.
        /// </summary>
        public LineItem.PointMarker PointerMarker
        {
            get { return m_PointerMarker; }
            set { m_PointerMarker = value; }
        }

        /// <summary>
        /// The mode with the reference curve
        /// </summary>
        public ICurveEditorMode Mode
        {
            get { return m_Mode; }
        }

        /// <summary>
        /// Create a new ReferenceCurveClass with an empty curve in a copy of the given mode
        /// </summary>
        /// <param name="Mode">The mode to copy, without its settings</param>
        public ReferenceCurveClass(ICurveEditorMode Mode)
        {
            // Works on a copy with default settings, so settings changed here do not reach the
            // source mode.
            this.m_Mode = Mode.CloneMode(false);
            // Starts with an empty curve, so both parts report hidden until points are added.
            this.m_Mode.ActiveCurve = new Curve();
        }        
    }
}
