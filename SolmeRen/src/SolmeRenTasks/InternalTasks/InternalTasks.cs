/*
 * Signature of internal task methods: the running task plus its XML node.
 */
using System.Xml;

namespace SolmeRen.SolmeRenTasks.InternalTasks
{
    public delegate void InternalTaskMethodHandler(
                        ISolmeRenTask taskRunner,
                        XmlNode node);
}
