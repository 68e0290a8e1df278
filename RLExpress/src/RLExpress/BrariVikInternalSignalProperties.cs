using Fenlelio.LogicProjectFile;
using System.ComponentModel;

namespace RLExpress {
    /// <summary>
    /// Gets and sets the set of properties available to the Property Editor prop grid.
    /// </summary>
    public class BrariVikInternalSignalProperties : BrariVikObjectProperties, IBrariVikCommentProperty, IBrariVikNameProperty {
        /// <summary>
        /// Gains access to the internal signal objects properties.
        /// </summary>
        private ProjectFileLogicInputOutput m_InternalSignal {
            // The handler only builds this class for an input/output whose class is Internal, so
            // this cast matches the object it was given.
            get { return (ProjectFileLogicInputOutput)m_LogicObject; }
        }

        /// <summary>
        /// Gains access to the internal signal objects properties.
        /// </summary>
        [Browsable(false)]
        public ProjectFileLogicInputOutput InternalSignal {
            // Hidden from the grid with Browsable(false), so other code can reach the wrapped
            // signal without it showing as an editable row.
            get { return m_InternalSignal; }
        }

        /// <summary>
        /// Mapped to the comment of the internal signal logic object.
        /// </summary>
        [DisplayName("Comment")]
        [Category("Internal Signal Properties")]
        [Description("Comment associated with the internal signal.")]
        public string Comment {
            get { return m_InternalSignal.Comment; }
            set { m_InternalSignal.Comment = value; }
        }

        /// <summary>
        /// Mapped to the user name of the internal signal logic object.
        /// </summary>
        [DisplayName("Name")]
        [Category("Internal Signal Properties")]
        [Description("Name of the Internal Signal.")]
        public string Name {
            // The grid label is "Name", but the value is read from and written to UserName on the
            // wrapped signal.
            get { return m_InternalSignal.UserName; }
            set { m_OldName = m_InternalSignal.UserName; m_InternalSignal.UserName = value; }
        }

        /// <summary>
        /// The name before the last change through Name. Mono's property grid passes the new value
        /// as the change event's OldValue, so the rename handler reads the old name here.
        /// </summary>
        [Browsable(false)]
        public string OldName {
            get { return m_OldName; }
        }
        private string m_OldName;

        public BrariVikInternalSignalProperties(ProjectFileLogicInputOutput LogicObject) : base(LogicObject) { }
    }
}
