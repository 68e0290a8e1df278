/*
 * Turns a byte stream into tokens, one character at a time, and lets the parser push tokens back
 * for lookahead. GetToken returns pushed-back tokens first, most recent first, and only lexes new
 * input when none are left.
 */
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;

namespace Fenlelio.MLFB
{
    class TokenStream
    {
        public TokenStream(Stream InputStream)
        {
            m_InputStream = InputStream;
        }

        public Token GetToken()
        {
            if (m_PushedTokens.Count > 0)
            {
                return m_PushedTokens.Pop();
            }
            else
            {
                return Lex(m_InputStream);
            }

        }

        /// <summary>
        /// Pushed tokens are returned in last-in, first-out order, ahead of unread input.
        /// </summary>
        public void PushToken(Token PushedToken)
        {
            m_PushedTokens.Push(PushedToken);
        }

        private Token Lex(Stream InputStream)
        {
            Token OutputToken = new Token(Terminal.Unknown);

            // Reads one byte, so each token covers exactly one character.
            int GetByteFromStream = InputStream.ReadByte();

            // Past the end, every later read also gives EOF.
            if (GetByteFromStream == -1)
            {
                OutputToken = new Token(Terminal.EOF);
            }
            else
            {
                char ReadChar = (char)GetByteFromStream;
                OutputToken = new Token(Terminal.Unknown);

                switch (ReadChar)
                {
                    case '[':
                        OutputToken = new Token(Terminal.OpenSquareBracket);
                        break;
                    case ']':
                        OutputToken = new Token(Terminal.CloseSquareBracket);
                        break;
                    case '-':
                        OutputToken = new Token(Terminal.Hyphen);
                        break;
                    // Only lowercase 'x' is a wildcard. Other lowercase letters stay Unknown.
                    case 'x':
                        OutputToken = new Token(Terminal.Wildcard);
                        break;
                    // A backslash is left as Unknown, like any unmapped character.
                    case '\\':
                        break;
                    default:

                        // Only uppercase A to Z become Letter tokens and only 0 to 9 become Number
                        // tokens.
                        Match UpperMatch = Regex.Match(ReadChar.ToString(), "[A-Z]");
                        Match NumberMatch = Regex.Match(ReadChar.ToString(), "[0-9]");

                        if (UpperMatch.Success || NumberMatch.Success)
                        {
                            OutputToken = new TokenLetterNumber((UpperMatch.Success ? Terminal.Letter : Terminal.Number), ReadChar.ToString());
                        }

                        break;
                }
            }

            return OutputToken;
        }



        /* Code related to the token stream itself */
        private Stream m_InputStream;
        private Stack<Token> m_PushedTokens = new Stack<Token>();
    }
}
