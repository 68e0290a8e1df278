namespace CurveEditor
{
    using GraphControl;
    using System.Windows.Forms;

    /// <summary>
    /// A concrete implementation of the thermal curve template.
    /// </summary>
    public class CurveTemplateThermal : ICurveTemplate
    {
        /// <summary>
        /// Start, end and step are passed unchanged to the thermal equation each time points are
        /// requested.
        /// </summary>
        private double m_Start;
        private double m_End;
        private double m_Step;


        // Hour glass should be used in the Settings Configuration panel. If using our splash screen directly
        // we can just skip over this and use the Tauh curve directly.
        private ICurvePointsGenerator m_Curve;

        /// <summary>
        /// Create a curve template instance with pre-configured 'real' template curve 
        /// generators.
        /// </summary>
        public CurveTemplateThermal(double Start, double End, double Step)
        {
            m_Start = Start;
            m_End = End;
            m_Step = Step;

            // We can only use the hour glass points generator for the templates
            // of the manual curve. As automatic curves do not have a user
            // configurable curve, we need a curve equation template for this.

            m_Curve = new CurveEquationThermal();
        }

        /// <summary>
        /// Get the template curve points for this curve template.
        /// </summary>
        public PointList GetTemplateCurvePoints()
        {
            // Generate standard thermal curve.
            return m_Curve.GetCurvePoints(m_Start, m_End, m_Step);
        }

        /// <summary>
        /// Get the reset template curve points for this curve template.
        /// </summary>
        public PointList GetTemplateCurveResetPoints()
        {
            // This template has no reset curve, so callers must handle a null result.
            return null;
        }

        /// <summary>
        /// Simple readable name for the template.
        /// </summary>
        public override string ToString()
        {
            // The name is set by its field initializer, which runs before the constructor body
            // despite being declared last.
            return m_TemplateName;
        }

        /// <summary>
        /// Stores the human readable name of the template type.
        /// </summary>
        private string m_TemplateName = "IEC60255-8 (Thermal Electrical Relays)";
    }
}
