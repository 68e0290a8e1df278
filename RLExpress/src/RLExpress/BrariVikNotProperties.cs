using Fenlelio.LogicProjectFile;
using System.ComponentModel;

namespace RLExpress {
    /// <summary>
    /// Exposes an inverter's comment; no other setting is offered for it.
    /// </summary>
    public class BrariVikNotProperties : BrariVikObjectProperties, IBrariVikCommentProperty {
        /// <summary>
        /// Gains access to the logic not gate objects properties.
        /// </summary>
        private ProjectFileLogicNotGate m_LogicNot {
            // Casts on every access; the constructor only accepts a ProjectFileLogicNotGate.
            get { return (ProjectFileLogicNotGate)m_LogicObject; }
        }

        /// <summary>
        /// Mapped to the comment of the logic not object.
        /// </summary>
        [Category("Logic Not Properties")]
        [DisplayName("Comment")]
        [Description("Comment associated with the logic not gate.")]
        public string Comment {
            get { return m_LogicNot.Comment; }
            set { m_LogicNot.Comment = value; }
        }

        public BrariVikNotProperties(ProjectFileLogicNotGate LogicObject) : base(LogicObject) { }
    }
}
