/*
 * Checks that an input string follows a fixed layout of character classes and, for variant
 * strings, reports what each slot may hold. ParseMLFB and ParseVariant each wrap the string in a
 * TokenStream and walk the same terminal pattern in order. ParseMLFB only matches each terminal
 * exactly. ParseVariant also accepts, in each letter or number position, a wildcard or a bracketed
 * list of characters and ranges, and reports them through OnEmit. A listener sees value events
 * followed by optional range events, then one slot event at the end of each position, and must
 * keep that order to rebuild the slot.
 */
using System.Text;
using System.IO;

namespace Fenlelio.MLFB
{
    public class MLFBVariantParser
    {
        #region OnEmit event
        /// <summary>
        /// Only ParseVariant and its helpers raise this event; ParseMLFB raises none.
        /// </summary>
        public event OnEmitDelegate OnEmit;
        #endregion

        #region public methods

        #region parsing methods

        /// <summary>
        /// Parse the MLFB string and determine validity of characters
        /// This routine does NOT check for qualification which is implemented on
        /// the outside (for example the 6th character might only be valid if there is
        /// a specific model number
        /// </summary>
        /// <param name="MLFBString">The potentially finite length MLFB string</param>
        public void ParseMLFB(string MLFBString)
        {
            // ASCII gives one byte per character, so each ReadByte in the lexer reads exactly one
            // input character.
            MemoryStream InputMemoryStream = new MemoryStream(System.Text.Encoding.ASCII.GetBytes(MLFBString));
            TokenStream TheTokenStream = new TokenStream(InputMemoryStream);

            // The pattern has sixteen letter or number positions in groups of seven, five and
            // four, split by two hyphens and ending with EOF. Matching EOF rejects trailing input:
            // one extra digit fails with expected EOF and got Number.
            foreach (Terminal TheTerminal in MLFBTerminalMatchPattern)
            {
                ParseMatchOrException(TheTerminal, TheTokenStream);
            }
        }

        public void ParseVariant(string VariantString)
        {
            MemoryStream InputMemoryStream = new MemoryStream(System.Text.Encoding.ASCII.GetBytes(VariantString));
            TokenStream TheTokenStream = new TokenStream(InputMemoryStream);

            foreach (Terminal TheTerminal in MLFBTerminalMatchPattern)
            {
                switch (TheTerminal)
                {
                    case Terminal.Number:
                    case Terminal.Letter:
                        // Brackets, ranges and wildcards are allowed only in letter or number
                        // positions.
                        ParseVariantLetterNumber(TheTerminal, TheTokenStream);
                        // One slot event per position, so a listener closes sixteen slots for a
                        // valid string.
                        Emit(new OnEmitSlotEventArgs());
                        break;
                    default:
                        // Hyphens and EOF must appear literally, with no variant syntax.
                        ParseMatchOrException(TheTerminal, TheTokenStream);
                        break;
                }
            }
        }
        #endregion
        #endregion


        #region private methods

        #region Variant parsing methods
        private void ParseVariantLetterNumber(Terminal TargetTerminal, TokenStream TheTokenStream)
        {
            Token LookAheadToken = TheTokenStream.GetToken();

            // A wildcard is accepted in a letter position as well as in a number position.
            if (LookAheadToken.TokenType == Terminal.Wildcard)
            {
                Emit(new OnEmitWildcardEventArgs());
            }
            else if ((LookAheadToken.TokenType == TargetTerminal) && (LookAheadToken is TokenLetterNumber))
            {
                TokenLetterNumber TheLetterNumberToken = (TokenLetterNumber)LookAheadToken;
                Emit(new OnEmitLetterNumberEventArgs(TheLetterNumberToken.Value[0], (TheLetterNumberToken.TokenType == Terminal.Number)));
            }
            else if (LookAheadToken.TokenType == Terminal.OpenSquareBracket)
            {
                // The list must hold at least one value of the target type and must then be closed
                // by a square bracket, or a parse exception is thrown.
                ParseLetterNumberSequence(TargetTerminal, TheTokenStream);
                ParseMatchOrException(Terminal.CloseSquareBracket, TheTokenStream);
            }
            else
            {
                throw new ExceptionParse("Variant Parse Error: Was expecting to find a letter slot!");
            }

        }

        private void ParseLetterNumberSequence(Terminal TargetTerminal, TokenStream TheTokenStream)
        {
            ParseLetterNumberOrRange(TargetTerminal, TheTokenStream);

            Token RevisitToken;

            //If we leave this method, we should be looking at a possibility for a close square bracket
            do
            {
                // Peeks at the next token: it is read and then pushed back, so
                // ParseLetterNumberOrRange reads it again.
                RevisitToken = TheTokenStream.GetToken();
                TheTokenStream.PushToken(RevisitToken);

                // The loop stops at the first token that is not of the target type, and that token
                // stays pushed back for the closing-bracket match. A digit inside a letter list
                // therefore ends the loop and then fails that match.
                if (RevisitToken.TokenType == TargetTerminal)
                {
                    //May or may not have a hyphen
                    ParseLetterNumberOrRange(TargetTerminal, TheTokenStream);
                }

            } while (RevisitToken.TokenType == TargetTerminal);
        }

        private void ParseLetterNumberOrRange(Terminal TargetTerminal, TokenStream TheTokenStream)
        {
            Token TheLowToken;
            Token TheHighToken;

            TheLowToken = ParseMatchOrException(TargetTerminal, TheTokenStream);
            // The low value is emitted before checking for a hyphen. For "[A-C]" the events are A,
            // C and then a range, and the listener pops C and A and adds A, B and C.
            Emit(new OnEmitLetterNumberEventArgs(((TokenLetterNumber)TheLowToken).Value[0], (TheLowToken.TokenType == Terminal.Number)));
            Token TheOptionalHyphen = TheTokenStream.GetToken();

            if (TheOptionalHyphen.TokenType == Terminal.Hyphen)
            {
                TheHighToken = ParseMatchOrException(TargetTerminal, TheTokenStream);

                Emit(new OnEmitLetterNumberEventArgs(((TokenLetterNumber)TheHighToken).Value[0], (TheHighToken.TokenType == Terminal.Number)));
                Emit(new OnEmitRangeEventArgs());
            }
            else
            {
                // Puts the token back so the caller's next read sees it.
                TheTokenStream.PushToken(TheOptionalHyphen);
            }
        }

        private Token ParseMatchOrException(Terminal TerminalType, TokenStream TheTokenStream)
        {
            Token InputToken = TheTokenStream.GetToken();

            return ParseMatchOrException(TerminalType, InputToken);
        }

        private Token ParseMatchOrException(Terminal TerminalType, Token InputToken)
        {
            // Throws ExceptionParseMatch, which names the expected and actual terminal, on the
            // first mismatch, so the parse stops there.
            if (TerminalType != InputToken.TokenType)
            {
                throw new ExceptionParseMatch(TerminalType, InputToken.TokenType);
            }

            return InputToken;
        }

        #endregion

        #region event emission
        //The simplest way to provide a multicast here would be to use events
        private void Emit(OnEmitEventArgs e)
        {
            // With no subscriber the events are simply dropped.
            if (OnEmit != null)
            {
                OnEmit(this, e);
            }
        }

        #endregion
        #endregion

        #region private fields
        //Define patterns
        static private Terminal[] MLFBTerminalMatchPattern =
            {
                Terminal.Number,
                Terminal.Letter,
                Terminal.Letter,
                Terminal.Number,
                Terminal.Number,
                Terminal.Number,
                Terminal.Number,
                Terminal.Hyphen,
                Terminal.Number,
                Terminal.Letter,
                Terminal.Letter,
                Terminal.Number,
                Terminal.Number,
                Terminal.Hyphen,
                Terminal.Number,
                Terminal.Letter,
                Terminal.Letter,
                Terminal.Number,
                Terminal.EOF
            };
        #endregion
    }
}
