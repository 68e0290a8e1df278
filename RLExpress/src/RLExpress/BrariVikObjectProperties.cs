using Fenlelio.LogicProjectFile;
using System.ComponentModel;

namespace RLExpress {
    /// <summary>
    /// Base class for managing properties into brarivik tool based on a logic object.
    /// </summary>
    public abstract class BrariVikObjectProperties : IBrariVikObjectProperties {
        /// <summary>
        /// Gains access to the logic object.
        /// Where "logic objects" are defined as in the Fenlelio.LogicProjectFile .NET DLL
        /// </summary>
        protected ProjectFileLogicBase m_LogicObject;
        /// <summary>
        /// Gains read-only access to the logic object ID.
        /// </summary>
        [Browsable(false)]
        public uint ID {
            // ID is read straight from the wrapped object on each access, so it always matches the
            // object this instance was built around.
            get { return m_LogicObject.ID; }
        }

        /// <summary>
        /// Each derived class casts m_LogicObject to its own type in a private accessor, so the
        /// object passed here must already be of that type.
        /// </summary>
        public BrariVikObjectProperties(ProjectFileLogicBase LogicObject) {
            m_LogicObject = LogicObject;
        }
    }
}
