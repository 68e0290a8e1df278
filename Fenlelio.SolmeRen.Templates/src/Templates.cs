/*
 * Defines device template errors as an abstract base exception that passes a message and optional
 * inner exception to Exception, plus one concrete capability subclass.
 */
using System;
using System.Windows.Forms;

using System.Xml.XPath;


using Fenlelio.SolmeRen.DeviceIndex;
using Fenlelio.SolmeRen.Templates;

namespace Fenlelio.SolmeRen.Templates {
    /// <summary>
    /// Being abstract, it cannot be thrown directly, but one catch of this type handles every
    /// subclass.
    /// </summary>
    public abstract class DeviceTemplateException : Exception {
        public DeviceTemplateException( string Message ) : base( Message ) { }
        public DeviceTemplateException( string Message, Exception InnerException ) : base( Message, InnerException ) { }
    }

    public class DeviceCapabilityException : DeviceTemplateException {
        public DeviceCapabilityException( string Message ) : base(Message) { }
        public DeviceCapabilityException( string Message, Exception InnerException ) : base(Message, InnerException) { }
    }
}
