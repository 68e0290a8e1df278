using Fenlelio.LogicProjectFile;
using System.ComponentModel;

namespace RLExpress {
    /// <summary>
    /// Gets and sets the set of properties available to the Property Editor prop grid.
    /// </summary>
    public class BrariVikExternalSignalProperties : BrariVikObjectProperties, IBrariVikCommentProperty {
        /// <summary>
        /// Gains access to the external signal objects properties.
        /// </summary>
        private ProjectFileLogicInputOutput m_ExternalSignal {
            // The cast runs on every access; the handler only builds this class for an
            // input/output whose class is External.
            get { return (ProjectFileLogicInputOutput)m_LogicObject; }
        }

        /// <summary>
        /// Mapped to the comment of the external signal logic object.
        /// </summary>
        [DisplayName("Comment")]
        [Category("External Signal Properties")]
        [Description("Comment associated with the external signal.")]
        public string Comment {
            // The comment lives on the wrapped object, so it is the same value the base class
            // holds through m_LogicObject.
            get { return m_ExternalSignal.Comment; }
            set { m_ExternalSignal.Comment = value; }
        }

        public BrariVikExternalSignalProperties(ProjectFileLogicInputOutput LogicObject) : base(LogicObject) { }
    }
}
