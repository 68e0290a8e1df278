using Fenlelio.LogicProjectFile;
using System;
using System.ComponentModel;

namespace RLExpress {
    /// <summary>
    /// Exposes a counter's comment, threshold and persistence to the property grid.
    /// </summary>
    public class BrariVikCounterProperties : BrariVikObjectProperties, IBrariVikCommentProperty, IBrariVikPersistentProperty {
        /// <summary>
        /// Access the the counter specific listings
        /// </summary>
        private ProjectFileLogicCounter m_LogicCounter {
            get { return (ProjectFileLogicCounter)m_LogicObject; }
        }

        /// <summary>
        /// Mapped to the comment of the logic counter object.
        /// </summary>
        [Description("Comment associated with the logic timer.")]
        [Category("Logic Counter Properties")]
        [DisplayName("Comment")]
        public string Comment {
            get { return m_LogicCounter.Comment; }
            set { m_LogicCounter.Comment = value; }
        }

        /// <summary>
        /// Maximum counter threshold.
        /// </summary>
        const uint MAX_COUNTER_THRESHOLD = 60000;

        /// <summary>
        /// Mapped to the counter threshold.
        /// </summary>
        [Category("Logic Counter Properties")]
        [DisplayName("Counter Threshold")]
        [Description("Number of times a HIGH is detected on the counter input before the output is raised.")]
        public uint Threshold {
            // Values set through this class always lie between 1 and 60000; a value loaded some
            // other way is shown as stored.
            get { return m_LogicCounter.Threshold; }
            set {
                // 0 becomes 1 and anything above 60000 becomes 60000; the order of Min and Max
                // does not change the result.
                uint value_temp = Math.Min(MAX_COUNTER_THRESHOLD, value);
                value_temp = Math.Max(1, value_temp);
                m_LogicCounter.Threshold = value_temp;
            }
        }

        /// <summary>
        /// Mapped to the counter persistent attribute.
        /// </summary>
        [Category("Logic Counter Properties")]
        [DisplayName("Persitent Across Restarts")]
        [Description("Sets whether the counter state remains between device restarts.")]
        public bool Persistent {
            // Writes straight to the counter, so a change in the grid takes effect at once.
            get { return m_LogicCounter.Persistent; }
            set { m_LogicCounter.Persistent = value; }
        }

        public BrariVikCounterProperties(ProjectFileLogicCounter LogicObject) : base(LogicObject) { }
    }
}
