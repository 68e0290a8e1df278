/*
 * Extends a compiler message with the name, diagram prefix and numeric ID of the object it
 * concerns, all fixed at construction and exposed read-only.
 */
using Fenlelio.RLD;
using Fenlelio.LogicProjectFile;

namespace Fenlelio.BrariVik.Compiler
{
    /// <summary>
    /// This class holds messages specific to a compiler message + an object reference
    /// </summary>
    public class CompilerMessageObjectReference : CompilerMessage
    {
        private string m_ObjectName;
        private string m_DiagramPrefix;
        private uint m_ID;

        public string ObjectName { get { return m_ObjectName; } }
        public string DiagramPrefix { get { return m_DiagramPrefix; } }
        public uint ID { get { return m_ID; } }

        /// <summary>
        /// Text and type go straight to the base constructor, and the three reference values are
        /// stored unchanged, with no check for null or zero.
        /// </summary>
        public CompilerMessageObjectReference(string Message, eCompilerMessageType MessageType, string ObjectName, string DiagramPrefix, uint ID)
            : base(Message, MessageType)
        {
            m_ObjectName = ObjectName;
            m_DiagramPrefix = DiagramPrefix;
            m_ID = ID;
        }
    }
}
