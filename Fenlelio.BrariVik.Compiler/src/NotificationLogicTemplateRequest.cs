/*
 * Requests a logic template by notification: Stop turns true once Data holds a LogicTemplate, and
 * LogicTemplate returns it, or null for any other Data.
 */
using Fenlelio.Notification;
using Fenlelio.LogicTemplateFile;

namespace Fenlelio.BrariVik.Compiler
{
    public class NotificationLogicTemplateRequest : NotificationDataRequest
    {
        public override bool Stop { get { return Data != null && Data is LogicTemplate; } }
        public LogicTemplate LogicTemplate { get { return (Data is LogicTemplate) ? (LogicTemplate)Data : null; } }
        public NotificationLogicTemplateRequest(object Sender)
            : base(Sender)
        { }
    }
}
