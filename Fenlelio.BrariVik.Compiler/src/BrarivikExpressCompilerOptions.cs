/*
 * Holds three settable options and their defaults: clearing earlier messages and adding a blank
 * diagram to an empty scheme are both on, and the output name is UserLogic.rls.
 */
using Fenlelio.RLD;
using Fenlelio.LogicProjectFile;
using Fenlelio.LogicTemplateFile;
using Fenlelio.Notification;

namespace Fenlelio.BrariVik.Compiler
{
    public class BrarivikExpressCompilerOptions
    {
        private bool m_ClearMessagesBefore = true;
        private bool m_AddBlankDiagramIfEmptyScheme = true;
        /// <summary>
        /// Keeps the .rls extension that BrariVikCompiler.Compile insists on.
        /// </summary>
        private string m_OutputFilename = "UserLogic.rls";

        public bool ClearMessagesBefore { get { return m_ClearMessagesBefore; } set { m_ClearMessagesBefore = value; } }
        public string OutputFilename { get { return m_OutputFilename; } set { m_OutputFilename = value; } }
        public bool AddBlankDiagramIfEmptyScheme { get { return m_AddBlankDiagramIfEmptyScheme; } set { m_AddBlankDiagramIfEmptyScheme = value; } }

        /// <summary>
        /// The parameterless constructor leaves every option at its field default.
        /// </summary>
        public BrarivikExpressCompilerOptions() { }
    }
}
