using System;

namespace Fenlelio.MLFB
{
    //Exception class specific to parsing
    //error strings should be constructed in the presentation layer
    class ExceptionInvalidMLFB : Exception
    {
        /// <summary>
        /// Formats the rejected string into the message.
        /// </summary>
        public ExceptionInvalidMLFB(string MLFBString) : base(string.Format("Invalid MLFB string: {0}", MLFBString))
        {

        }
    }

    //General parse exception
    class ExceptionParse : Exception
    {
        public ExceptionParse(string Message) : base(Message)
        {

        }
    }

    //Exception for not matching the expected terminal
    class ExceptionParseMatch : ExceptionParse
    {
        /// <summary>
        /// The message names both terminal types so a failing position can be found from the
        /// message alone.
        /// </summary>
        public ExceptionParseMatch(Terminal ExpectedTerminal, Terminal ActualTerminal) :
            base(string.Format("Was expecting to match token: {0} and got: {1}!", ExpectedTerminal.ToString(), ActualTerminal.ToString()))
        {

        }
    }

}
