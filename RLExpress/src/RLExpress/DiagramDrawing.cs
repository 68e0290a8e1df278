/*
 * Renders diagram objects and connections onto a GDI+ Graphics surface. To draw an object,
 * GetBrariVikGeometry picks a geometry class from the runtime type of the object's logic object.
 * For inputs and outputs, the choice also depends on their input/output class. The geometry draws
 * the body, and then every input and output connection point is drawn on the same Graphics.
 * Connections use no geometry and are drawn straight from their stored point list. All methods are
 * static and keep no state between calls.
 */
using Fenlelio.LogicProjectFile;
using Fenlelio.Controls;
using System.Drawing;

namespace RLExpress
{
    public static class DiagramDrawing
    {

        #region PUBLIC DRAWING METHODS

        /// <summary>
        /// A new geometry is built on every draw, so connection point positions are recalculated
        /// before the points are drawn below.
        /// </summary>
        public static void DrawObject(Graphics GraphicsContext, BrariVikObject ObjectToDraw, DrawingOptions ObjectDrawingOptions)
        {
            // The geometry also gets GraphicsContext, so it draws on the same surface this method
            // was given; Draw itself receives only the drawing options.
            BrariVikGeometry ObjectGeometry = GetBrariVikGeometry(GraphicsContext, ObjectToDraw);
            // Throws if the object type has no geometry, since the factory returns null for
            // unmatched types.
            ObjectGeometry.Draw(ObjectDrawingOptions);

            // The points are drawn after the body, so they paint over it. Inputs come before
            // outputs, and every point gets false as its second argument.
            foreach (DiagramConnectionPoint ConnectionPoint in ObjectToDraw.InputConnectionPoints)
            {
                ConnectionPoint.Draw(GraphicsContext, false);
            }

            foreach (DiagramConnectionPoint ConnectionPoint in ObjectToDraw.OutputConnectionPoints)
            {
                ConnectionPoint.Draw(GraphicsContext, false);
            }

        }

        /// <summary>
        /// The line follows ConnectionPoints in order; it is black unless selected.
        /// </summary>
        public static void DrawConnection(Graphics GraphicsContext, BrariVikConnection ConnectionToDraw, DrawingOptions ConnectionDrawingOptions)
        {
            // A new Pen of default width is created on every call.
            Pen LinePen = new Pen(Color.Black);

            if (ConnectionDrawingOptions.Selected)
            {
                LinePen.Color = Color.Blue;
            }

            // DrawLines joins consecutive points, so points A, B, C give the segments A–B and B–C.
            GraphicsContext.DrawLines(LinePen, ConnectionToDraw.ConnectionPoints);
        }

        #endregion

        #region STATIC CONSTRUCTION METHODS

        /// <summary>
        /// Returns null when the logic object matches none of the listed types, or an input or
        /// output has an unhandled class.
        /// </summary>
        public static BrariVikGeometry GetBrariVikGeometry(Graphics GraphicsContext, BrariVikObject ObjectToDraw)
        {
            // This stays null unless one of the branches below assigns it.
            BrariVikGeometry objGeometry = null;

            // The is checks run in order and the first match wins. Because is also matches derived
            // types, a logic object whose type derives from an earlier-listed type takes that
            // earlier branch.
            if (ObjectToDraw.LogicObject is ProjectFileLogicGate)
            {
                // Gates check their input points before the geometry is built, because the gate
                // geometry positions them.
                ObjectToDraw.CheckInputConnectionPoints();
                objGeometry = new BrariVikGateGeometry((ProjectFileLogicGate)ObjectToDraw.LogicObject, GraphicsContext, ObjectToDraw);
            }
            else if (ObjectToDraw.LogicObject is ProjectFileLogicOutput)
            {
                objGeometry = GetOutputGeometry((ProjectFileLogicOutput)ObjectToDraw.LogicObject, GraphicsContext, ObjectToDraw);
            }
            else if (ObjectToDraw.LogicObject is ProjectFileLogicInput)
            {
                objGeometry = GetInputGeometry((ProjectFileLogicInput)ObjectToDraw.LogicObject, GraphicsContext, ObjectToDraw);
            }
            else if (ObjectToDraw.LogicObject is ProjectFileLogicTimer)
            {
                objGeometry = new BrariVikTimerGeometry((ProjectFileLogicTimer)ObjectToDraw.LogicObject, GraphicsContext, ObjectToDraw);
            }
            else if (ObjectToDraw.LogicObject is ProjectFileLogicLatch)
            {
                objGeometry = new BrariVikLatchGeometry((ProjectFileLogicLatch)ObjectToDraw.LogicObject, GraphicsContext, ObjectToDraw);
            }
            else if (ObjectToDraw.LogicObject is ProjectFileLogicCounter)
            {
                objGeometry = new BrariVikCounterGeometry((ProjectFileLogicCounter)ObjectToDraw.LogicObject, GraphicsContext, ObjectToDraw);
            }
            else if (ObjectToDraw.LogicObject is ProjectFileLogicNotGate)
            {
                objGeometry = new BrariVikNotGeometry((ProjectFileLogicNotGate)ObjectToDraw.LogicObject, GraphicsContext, ObjectToDraw);
            }
            else if (ObjectToDraw.LogicObject is ProjectFileLogicLabel)
            {
                objGeometry = new BrariVikLabelGeometry((ProjectFileLogicLabel)ObjectToDraw.LogicObject, GraphicsContext, ObjectToDraw);
            }

            return objGeometry;
        }

        /// <summary>
        /// A user input gets the internal-signal geometry and a device input gets the
        /// external-input geometry.
        /// </summary>
        private static BrariVikGeometry GetInputGeometry(ProjectFileLogicInput ObjectToDraw, Graphics GraphicsContext, BrariVikObject FullObject)
        {
            BrariVikGeometry objGeometry = null;

            // Internal inputs and outputs share one geometry; only external ones differ by
            // direction.
            if (ObjectToDraw.InputOutputClass == eInputOutputClass.user)
            {
                objGeometry = new BrariVikInternalSignalGeometry(ObjectToDraw, GraphicsContext, FullObject);
            }
            else if (ObjectToDraw.InputOutputClass == eInputOutputClass.device)
            {
                objGeometry = new BrariVikExternalInputGeometry(ObjectToDraw, GraphicsContext, FullObject);
            }

            // The result is null when the class is neither user nor device, and DrawObject then
            // fails on it.
            return objGeometry;
        }

        private static BrariVikGeometry GetOutputGeometry(ProjectFileLogicOutput ObjectToDraw, Graphics GraphicsContext, BrariVikObject FullObject)
        {
            BrariVikGeometry objGeometry = null;

            // This mirrors GetInputGeometry, except that device outputs get the external-output
            // geometry.
            if (ObjectToDraw.InputOutputClass == eInputOutputClass.user)
            {
                objGeometry = new BrariVikInternalSignalGeometry(ObjectToDraw, GraphicsContext, FullObject);
            }
            else if (ObjectToDraw.InputOutputClass == eInputOutputClass.device)
            {
                objGeometry = new BrariVikExternalOutputGeometry(ObjectToDraw, GraphicsContext, FullObject);
            }

            return objGeometry;
        }

        #endregion
    }
}
