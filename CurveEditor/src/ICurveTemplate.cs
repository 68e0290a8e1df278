/*
 * Supplies a template curve's operate points and its reset points as two separate PointList
 * results.
 */
using System.Collections.Generic;
using GraphControl;

namespace CurveEditor
{
    public interface ICurveTemplate
    {
        PointList GetTemplateCurvePoints();
        PointList GetTemplateCurveResetPoints();
    }
}
