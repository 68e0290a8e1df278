using System.Collections.Generic;
using GraphControl;

namespace CurveEditor
{
    /// <summary>
    /// Provides the voltage IDMTL template, t = 1 / (M - 1), from 1.1 up to a multiple of 20. The
    /// template is its own provider.
    /// </summary>
    public class CurveTemplateVoltageIDMTL : ICurveTemplateProvider, ICurveTemplate
    {
        public List<ICurveTemplate> CurveTemplates
        {
            get
            {
                List<ICurveTemplate> Templates = new List<ICurveTemplate>();
                Templates.Add(this);
                return Templates;
            }
        }

        public PointList GetTemplateCurvePoints()
        {
            CurveEquationOpReset Equation = new CurveEquationOpReset();
            Equation.A = 1.0;
            Equation.P = 1.0;
            return Equation.GetCurvePoints(1.1, 20.05, 0.1);
        }

        public PointList GetTemplateCurveResetPoints()
        {
            return null;
        }

        public override string ToString()
        {
            return "IDMTL Voltage (t = 1 / (V/Vs - 1))";
        }
    }
}
