using Fenlelio.LogicProjectFile;
using System.ComponentModel;

namespace RLExpress {
    /// <summary>
    /// Exposes a label's comment and the text shown on the diagram.
    /// </summary>
    public class BrariVikLabelProperties : BrariVikObjectProperties, IBrariVikCommentProperty {
        /// <summary>
        /// Gains access to the logic label objects properties.
        /// </summary>
        private ProjectFileLogicLabel m_LogicLabel {
            // Casts on every access; the constructor only accepts a ProjectFileLogicLabel.
            get { return (ProjectFileLogicLabel)m_LogicObject; }
        }

        /// <summary>
        /// Mapped to the comment of the logic label object.
        /// </summary>
        [Description("Comment associated with the label.")]
        [DisplayName("Comment")]
        [Category("Label Properties")]
        public string Comment {
            get { return m_LogicLabel.Comment; }
            set { m_LogicLabel.Comment = value; }
        }

        /// <summary>
        /// Mapped to the label text.
        /// </summary>
        [Category("Label Properties")]
        [DisplayName("Text")]
        [Description("Label text to display on the diagram.")]
        public string Text {
            // Text is separate from Comment: Text is what the diagram shows, while Comment is only
            // held with the element.
            get { return m_LogicLabel.Text; }
            set {
                // The value is stored as given; nothing here checks for null, empty text or
                // length.
                m_LogicLabel.Text = value;
            }
        }

        public BrariVikLabelProperties(ProjectFileLogicLabel LogicObject) : base(LogicObject) { }
    }
}
