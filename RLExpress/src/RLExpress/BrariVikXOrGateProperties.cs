using Fenlelio.LogicProjectFile;
using System.ComponentModel;

namespace RLExpress {
    /// <summary>
    /// Gets and sets the set of properties available to the Property Editor prop grid.
    /// </summary>
    public class BrariVikXOrGateProperties : BrariVikObjectProperties, IBrariVikCommentProperty {
        /// <summary>
        /// Mapped to the comment of the XOr gate logic object.
        /// </summary>
        [Category("Logic Gate Properties")]
        [DisplayName("Comment")]
        [Description("Comment associated with the logic gate.")]
        public string Comment {
            // Reads and writes go straight to the wrapped object, so a change in the grid is at
            // once a change to the diagram element.
            get { return m_LogicObject.Comment; }
            set { m_LogicObject.Comment = value; }
        }

        /// <summary>
        /// Only the comment is offered, since this class shows no other setting for an XOr gate.
        /// </summary>
        public BrariVikXOrGateProperties(ProjectFileLogicXOr LogicObject) : base(LogicObject) { }
    }
}
