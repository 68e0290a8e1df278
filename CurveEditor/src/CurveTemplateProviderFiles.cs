using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace CurveEditor
{
    /// <summary>
    /// Provides curve templates from curve files
    /// </summary>
    public class CurveTemplateProviderFiles : ICurveTemplateProvider
    {
        private string m_TemplatePath;

        /// <summary>
        /// The list is rebuilt from disk on every read, so new files appear without a restart. A
        /// missing folder gives an empty list.
        /// </summary>
        public List<ICurveTemplate> CurveTemplates
        {
            get
            {
                List<ICurveTemplate> Templates = new List<ICurveTemplate>();

                if (Directory.Exists(m_TemplatePath) == true)
                {
                    DirectoryInfo TemplateDirectory = new DirectoryInfo(m_TemplatePath);
                    // With a three-letter extension pattern, GetFiles also matches longer
                    // extensions that start with .pts.
                    FileInfo[] CurveFiles = TemplateDirectory.GetFiles("*.pts");
                    foreach (FileInfo F in CurveFiles)
                    {
                        Templates.Add(new CurveTemplateFile(F.FullName));
                    }
                }

                return Templates;
            }
        }

        /// <summary>
        /// Create a CurveTemplateProviderFiles that provides the templates in a directory of curve files
        /// </summary>
        /// <param name="TemplatePath">The path that contains the templates</param>
        public CurveTemplateProviderFiles(string TemplatePath)
        {
            m_TemplatePath = TemplatePath;
        }
    }
}
