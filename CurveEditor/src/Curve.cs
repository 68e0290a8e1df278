using System;
using GraphControl;
using Fenlelio;

namespace CurveEditor
{
    /// <summary>
    /// A general form representing a curve.
    /// Has a list of points that represent the operate current. 
    /// Has an optional list of points that represent the reset current.
    /// </summary>
    public class Curve
    {
        /// <summary>
        /// Gets the operate curve points.
        /// </summary>
        /// <value>The points in the operate curve.</value>
        public PointList OperateCurvePoints { get { return m_OperatePoints; } }

        /// <summary>
        /// Gets the reset curve points.
        /// </summary>
        /// <value>The points in the reset curve.</value>
        public PointList ResetCurvePoints { get { return m_ResetPoints; } }

        /// <summary>
        /// The list of points that makes up the operate curve.
        /// </summary>
        protected PointList m_OperatePoints = new PointList();
        /// <summary>
        /// The list of points that makes up the reset curve.
        /// </summary>
        protected PointList m_ResetPoints = new PointList();


        /// <summary>
        /// Initializes a new instance of the <see cref="Curve"/> class.
        /// </summary>
        /// <param name="Generator">The curve points generator wil be used to generate the operate points.</param>
        /// <param name="OperateStart">Start value of the operate curve</param>
        /// <param name="OperateEnd">End of the operate curve</param>
        /// <param name="OperateStep">The step value.</param>
        public Curve(ICurvePointsGenerator Generator, double OperateStart, double OperateEnd, double OperateStep)
        {
            m_OperatePoints = Generator.GetCurvePoints(OperateStart, OperateEnd, OperateStep);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Curve"/> class.
        /// </summary>
        /// <param name="Generator">The curve points generator wil be used to generate the operate and reset points.</param>
        /// <param name="OperateStart">Start value of the operate curve</param>
        /// <param name="OperateEnd">End of the operate curve</param>
        /// <param name="OperateStep">The step value.</param>
        /// <param name="ResetStart">Start value of the reset curve</param>
        /// <param name="ResetEnd">End of the reset curve</param>
        /// <param name="ResetStep">The reset step.</param>
        public Curve(ICurvePointsGenerator Generator, double OperateStart, double OperateEnd, double OperateStep, double ResetStart, double ResetEnd, double ResetStep)
            :this(Generator, OperateStart, OperateEnd, OperateStep)
        {
            // The chained constructor runs first, so operate points are set before reset points
            // are generated.
            m_ResetPoints = Generator.GetCurveResetPoints(ResetStart, ResetEnd, ResetStep);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Curve"/> class.
        /// </summary>
        /// <param name="Template">The template.</param>
        public Curve(ICurveTemplate Template)
        {
            // Nulls from the template become empty lists, so both properties are non-null after
            // this constructor.
            m_OperatePoints = Template.GetTemplateCurvePoints() ?? new PointList();
            m_ResetPoints = Template.GetTemplateCurveResetPoints() ?? new PointList();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Curve"/> class.
        /// </summary>
        public Curve()
        {
            m_ResetPoints.Clear();
            m_OperatePoints.Clear();
        }
    }

    /// <summary>
    /// A general form representing a curve that had been loaded from a file.
    /// </summary>
    public abstract class CurveFromFile:Curve
    {
        /// <summary>
        /// The path to the file that the curve was loaded from.
        /// </summary>
        private string m_FilePath;

        /// <summary>
        /// Gets or sets the path to the file that the curve was loaded from..
        /// </summary>
        /// <value>The path to the file.</value>
        public String FilePath
        {
            get { return m_FilePath; }
            set { m_FilePath = value; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CurveFromFile"/> class.
        /// </summary>
        /// <param name="FilePath">The file path to the curve file.</param>
        public CurveFromFile(String FilePath)
        {
            // The base constructor has already left both point lists empty; subclasses such as the
            // CSV reader fill them after this.
            m_FilePath = FilePath;

        }
    }
}
