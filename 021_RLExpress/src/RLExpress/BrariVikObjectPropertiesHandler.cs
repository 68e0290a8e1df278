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
            // The result stays null for any type not matched below and for an input/output that is
            // neither External nor Internal, so callers must handle null.
            BrariVikObjectProperties LogicObject = null;
            // XOr is tested before ProjectFileLogicGate; if XOr derives from it, moving this later
            // would give XOr gates the general gate grid.
            if (LogicBase is ProjectFileLogicXOr) {
                LogicObject = new BrariVikXOrGateProperties((ProjectFileLogicXOr)LogicBase);
            } else if (LogicBase is ProjectFileLogicGate) {
                LogicObject = new BrariVikGateProperties((ProjectFileLogicGate)LogicBase);
            } else if (LogicBase is ProjectFileLogicInputOutput) {
                ProjectFileLogicInputOutput objIO = (ProjectFileLogicInputOutput)LogicBase;
                // Both signal kinds share one object type, so InputOutputClass decides which grid
                // is built.
                if (objIO.InputOutputClass == eInputOutputClass.device) {
                    LogicObject = new BrariVikExternalSignalProperties(objIO);
                } else if (objIO.InputOutputClass == eInputOutputClass.user) {
                    LogicObject = new BrariVikInternalSignalProperties(objIO);
                }
            } else if (LogicBase is ProjectFileLogicTimer) {
                LogicObject = new BrariVikTimerProperties((ProjectFileLogicTimer)LogicBase);
            } else if (LogicBase is ProjectFileLogicCounter) {
                LogicObject = new BrariVikCounterProperties((ProjectFileLogicCounter)LogicBase);
            } else if (LogicBase is ProjectFileLogicLatch) {
                LogicObject = new BrariVikLatchPropeties((ProjectFileLogicLatch)LogicBase);
            } else if (LogicBase is ProjectFileLogicNotGate) {
                LogicObject = new BrariVikNotProperties((ProjectFileLogicNotGate)LogicBase);
            } else if (LogicBase is ProjectFileLogicLabel) {
                LogicObject = new BrariVikLabelProperties((ProjectFileLogicLabel)LogicBase);
            }
            return LogicObject;
        }
    }
}
