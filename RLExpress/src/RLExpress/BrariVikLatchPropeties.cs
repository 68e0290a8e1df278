using Fenlelio.LogicProjectFile;
using System.ComponentModel;

namespace RLExpress {
    /// <summary>
    /// Exposes a latch's comment and persistence to the property grid.
    /// </summary>
    public class BrariVikLatchPropeties : BrariVikObjectProperties, IBrariVikCommentProperty, IBrariVikPersistentProperty {
        /// <summary>
        /// Gains access to the logic latch objects properties.
        /// </summary>
        private ProjectFileLogicLatch m_LogicLatch {
            // The constructor takes a ProjectFileLogicBase, so this cast is the first place a
            // wrong type would throw; the handler only passes ProjectFileLogicLatch.
            get { return (ProjectFileLogicLatch)m_LogicObject; }
        }

        /// <summary>
        /// Mapped to the comment of the logic latch object.
        /// </summary>
        [DisplayName("Comment")]
        [Category("Logic Latch Properties")]
        [Description("Comment associated with the logic latch.")]
        public string Comment {
            get { return m_LogicLatch.Comment; }
            set { m_LogicLatch.Comment = value; }
        }

        /// <summary>
        /// Mapped to the latch persistent attribute.
        /// </summary>
        [DisplayName("Persitent Across Restarts")]
        [Category("Logic Latch Properties")]
        [Description("Sets whether the latch state remains between device restarts.")]
        public bool Persistent {
            // The flag is read from and written to the latch itself, so this class holds no copy
            // of it.
            get { return m_LogicLatch.Persistent; }
            set { m_LogicLatch.Persistent = value; }
        }

        /// <summary>
        /// The handler passes only latches here, so the cast in m_LogicLatch matches.
        /// </summary>
        public BrariVikLatchPropeties(ProjectFileLogicBase LogicObject) : base(LogicObject) { }
    }
}
