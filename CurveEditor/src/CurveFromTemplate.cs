/*
 * Builds a curve through the Curve base constructor from a template and keeps that template
 * available through Template.
 */
using GraphControl;

namespace CurveEditor
{
    public class CurveFromTemplate : Curve
    {
        private ICurveTemplate m_Template;

        public ICurveTemplate Template
        {
            get { return m_Template; }
        }

        public CurveFromTemplate(ICurveTemplate Template)
            : base(Template)
        {
            this.m_Template = Template;
        }
    }
}
