using System.IO;
using GraphControl;

namespace CurveEditor
{
    /// <summary>
    /// A template read from a points (.pts) file. The file is read at each request, so every curve
    /// made from the template gets point lists of its own.
    /// </summary>
    public class CurveTemplateFile : ICurveTemplate
    {
        private string m_FilePath;

        public CurveTemplateFile(string FilePath)
        {
            m_FilePath = FilePath;
        }

        public PointList GetTemplateCurvePoints()
        {
            return new CurveFromPointsFile(m_FilePath).OperateCurvePoints;
        }

        public PointList GetTemplateCurveResetPoints()
        {
            return new CurveFromPointsFile(m_FilePath).ResetCurvePoints;
        }

        /// <summary>
        /// The template's name is its file name without the extension.
        /// </summary>
        public override string ToString()
        {
            return Path.GetFileNameWithoutExtension(m_FilePath);
        }
    }
}
