/*
 * Adds two Error messages for Express schemes: one for exceeding an object-type limit and one for
 * an internal signal name clashing with the template.
 */
using Fenlelio.RLD;
using Fenlelio.LogicProjectFile;
using Fenlelio.LogicTemplateFile;

namespace Fenlelio.BrariVik.Compiler
{
    public class ExpressCompilerMessage_MaxOfObjectType : CompilerMessage
    {
        /// <summary>
        /// The parameters put MaxValue before ActualValue but the text shows the actual count
        /// first: MaxValue 10 and ActualValue 12 read "The scheme currently has 12 and the maximum
        /// is 10!"; no object reference is kept.
        /// </summary>
        public ExpressCompilerMessage_MaxOfObjectType(eBrariVikObjectType ObjectType, uint MaxValue, uint ActualValue)
            : base(string.Format("Maximum number of objects breached: {0}. The scheme currently has {1} and the maximum is {2}!", ObjectType.ToString(), ActualValue, MaxValue), eCompilerMessageType.Error)
        {
        }
    }

    public class ExpressCompilerMessage_SignalNameClashesWithTemplate : CompilerMessageObjectReference
    {
        public ExpressCompilerMessage_SignalNameClashesWithTemplate(string ObjectName, string DiagramPrefix, uint ObjectID)
            : base("Internal signal name conflicts with an external signal in the logic template!", eCompilerMessageType.Error, ObjectName, DiagramPrefix, ObjectID)
        { }
    }
}
