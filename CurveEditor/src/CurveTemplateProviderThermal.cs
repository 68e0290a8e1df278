using System.Collections.Generic;

namespace CurveEditor
{
    /// <summary>
    /// Provides the thermal curve template, from 1.05 up to the thermal mode's maximum level of 10.
    /// </summary>
    public class CurveTemplateProviderThermal : ICurveTemplateProvider
    {
        public List<ICurveTemplate> CurveTemplates
        {
            get
            {
                List<ICurveTemplate> Templates = new List<ICurveTemplate>();
                Templates.Add(new CurveTemplateThermal(1.05, 10.05, 0.05));
                return Templates;
            }
        }
    }
}
