using Fenlelio.LogicProjectFile;
using System;
using System.ComponentModel;

namespace RLExpress {
    /// <summary>
    /// Gets and sets the set of properties available to the Property Editor prop grid.
    /// </summary>
    public class BrariVikGateProperties : BrariVikObjectProperties, IBrariVikCommentProperty {
        /// <summary>
        /// Gains access to the logic and/or gate objects properties.
        /// </summary>
        private ProjectFileLogicGate m_LogicGate {
            // The handler tests for ProjectFileLogicXOr first, so XOr gates get their own class
            // and only other gates come here.
            get { return (ProjectFileLogicGate)m_LogicObject; }
        }

        /// <summary>
        /// Mapped to the comment of the logic gate/buffer object.
        /// </summary>
        [Description("Comment associated with the logic gate.")]
        [Category("Logic Gate Properties")]
        [DisplayName("Comment")]
        public string Comment {
            get { return m_LogicGate.Comment; }
            set { m_LogicGate.Comment = value; }
        }

        /// <summary>
        /// Mapped to the logic gate/buffer's number of inputs.
        /// </summary>
        [DisplayName("Number of Inputs")]
        [Description("Number of inputs for the logic gate.")]
        [Category("Logic Gate Properties")]
        public uint NumberOfInputs {
            // The value read back is whatever the gate holds, so a count loaded some other way is
            // shown as stored.
            get { return m_LogicGate.Inputs; }
            set {
                uint value_temp = value;
                // Counts set here always lie between 2 and 16; for example 0 or 1 becomes 2 and 20
                // becomes 16.
                value_temp = Math.Max(2, value_temp);
                value_temp = Math.Min(16u, value_temp);
                m_LogicGate.Inputs = value_temp;
            }
        }

        public BrariVikGateProperties(ProjectFileLogicGate LogicObject) : base(LogicObject) { }
    }
}
