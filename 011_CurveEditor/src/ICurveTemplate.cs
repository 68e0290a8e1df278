using System.Collections.Generic;
using GraphControl;

namespace CurveEditor
{
    public interface ICurvePointsGenerator
    {
        PointList GetCurvePoints(double Start, double End, double Step);
        PointList GetCurveResetPoints(double Start, double End, double Step);
    }

    public interface ICurveTemplateProvider
    {
        List<ICurveTemplate> CurveTemplates { get; }
    }
    public interface ICurveTemplate
    {
        /// <summary>
        /// Templates return fixed point lists; no range or step is passed, unlike
        /// ICurvePointsGenerator.
        /// </summary>
        PointList GetTemplateCurvePoints();
        PointList GetTemplateCurveResetPoints();
    }
}
