/*
 * Defines two Error messages about a signal object in an Express scheme, each carrying the
 * object's name, diagram prefix and ID so the object can be located.
 */
namespace Fenlelio.BrariVik.Compiler
{
    public class ExpressCompilerMessage_SignalNotInLogicTemplate : CompilerMessageObjectReference
    {
        public ExpressCompilerMessage_SignalNotInLogicTemplate(string ObjectName, string DiagramPrefix, uint ObjectID)
            : base("Signal does not exist in active logic template!", eCompilerMessageType.Error, ObjectName, DiagramPrefix, ObjectID)
        { }
    }

    /// <summary>
    /// The text is fixed, so only the object reference tells one clashing output signal from
    /// another.
    /// </summary>
    public class ExpressCompilerMessage_SignalDrivenInMultiplePlaces : CompilerMessageObjectReference
    {
        public ExpressCompilerMessage_SignalDrivenInMultiplePlaces(string ObjectName, string DiagramPrefix, uint ObjectID)
            : base("Output signal driven in multiple locations!", eCompilerMessageType.Error, ObjectName, DiagramPrefix, ObjectID)
        { }
    }
}
