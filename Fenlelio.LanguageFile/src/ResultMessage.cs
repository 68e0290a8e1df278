/*
 * Carries a success flag and an optional message back from an operation; the one-argument
 * constructor uses an empty message.
 */
namespace Fenlelio.LanguageFile
{
	public class ResultMessage
	{
		private bool m_Result;
		private string m_Message;

		public bool Result { get { return m_Result; } }
		public string Message { get { return m_Message; } }

		public ResultMessage(bool Result)
			: this(Result, string.Empty)
		{ }
		public ResultMessage(bool Result, string Message)
		{
			m_Result = Result;
			m_Message = Message;
		}
	}
}
