/*
 * Picks the property-grid wrapper for a logic object by testing its runtime type in a fixed order,
 * then returns a new wrapper bound to that same object, so edits made through the wrapper write
 * straight to it. Input/output objects are further split by their class into external or internal
 * signal wrappers.
 */
using Fenlelio.LogicProjectFile;

namespace RLExpress {
    /// <summary>
    /// Maps the derived BrariVikObjectProperties class to the logic object type that it is refering to.
    /// </summary>
    public static class BrariVikObjectPropertiesHandler {
        /// <summary>
        /// Gets the object properties based on the underlying logic object type.
        /// </summary>
        public static BrariVikObjectProperties GetObjectProperties(ProjectFileLogicBase LogicBase) {
            // Stays null when no branch matches, which includes a null LogicBase, since the is
            // test is false for null.
            BrariVikObjectProperties ObjectProperties = null;
            // XOr is tested before the general gate type, so an XOr object that would also pass
            // the gate test gets the comment-only XOr wrapper rather than the one with an input
            // count.
            if (LogicBase is ProjectFileLogicXOr) {
                ObjectProperties = new BrariVikXOrGateProperties((ProjectFileLogicXOr)LogicBase);
            } else if (LogicBase is ProjectFileLogicGate) {
                ObjectProperties = new BrariVikGateProperties((ProjectFileLogicGate)LogicBase);
            } else if (LogicBase is ProjectFileLogicInputOutput) {
                ProjectFileLogicInputOutput objIO = (ProjectFileLogicInputOutput)LogicBase;
                // Device class maps to the external signal wrapper and user class to the internal
                // one with a Name; any other class leaves the result null.
                if (objIO.InputOutputClass == eInputOutputClass.device) {
                    ObjectProperties = new BrariVikExternalSignalProperties(objIO);
                } else if (objIO.InputOutputClass == eInputOutputClass.user) {
                    ObjectProperties = new BrariVikInternalSignalProperties(objIO);
                }
            } else if (LogicBase is ProjectFileLogicTimer) {
                ObjectProperties = new BrariVikTimerProperties((ProjectFileLogicTimer)LogicBase);
            } else if (LogicBase is ProjectFileLogicCounter) {
                ObjectProperties = new BrariVikCounterProperties((ProjectFileLogicCounter)LogicBase);
            } else if (LogicBase is ProjectFileLogicLatch) {
                ObjectProperties = new BrariVikLatchPropeties((ProjectFileLogicLatch)LogicBase);
            } else if (LogicBase is ProjectFileLogicNotGate) {
                ObjectProperties = new BrariVikNotProperties((ProjectFileLogicNotGate)LogicBase);
            } else if (LogicBase is ProjectFileLogicLabel) {
                ObjectProperties = new BrariVikLabelProperties((ProjectFileLogicLabel)LogicBase);
            }
            // Each call builds a new wrapper, so the internal signal wrapper's OldName does not
            // carry over from one call to the next.
            return ObjectProperties;
        }
    }
}
