using System;

namespace Fenlelio.SolmeRen.Templates
{
	#region Custom Exceptions

	// Custom Exception loading any template
	public class ExceptionInvalidTemplateName : DeviceTemplateException
	{
        //a class for the exception that occurs when a the template to be loaded is invalid.
        public ExceptionInvalidTemplateName(String Message) : base(Message) { }

	}
	#endregion
}
