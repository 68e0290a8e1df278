/*
 * Token types and the event delegate shared by the lexer and the parser.
 */
namespace Fenlelio.MLFB
{
    public delegate void OnEmitDelegate(object sender, OnEmitEventArgs e);

    /// <summary>
    /// Unknown covers any character the lexer does not map, and EOF marks the end of the input.
    /// </summary>
    enum Terminal
    {
        Letter,
        Number,
        OpenSquareBracket,
        CloseSquareBracket,
        Hyphen,
        Wildcard,
        Unknown,
        EOF
    }

    /// <summary>
    /// Carries only its type. It is used for punctuation, wildcard, unknown and EOF tokens.
    /// </summary>
    class Token
    {
        private Terminal m_TokenType;

        public Terminal TokenType
        {
            get
            {
                return m_TokenType;
            }
        }

        public Token(Terminal TheType)
        {
            m_TokenType = TheType;
        }
    }

    /// <summary>
    /// Carries the matched character as a one-character string, which the parser reads by indexing
    /// its first character.
    /// </summary>
    class TokenLetterNumber : Token
    {
        private string m_Value;

        public string Value
        {
            get
            {
                return m_Value;
            }
        }

        public TokenLetterNumber(Terminal TokenType, string TokenValue) : base(TokenType)
        {
            m_Value = TokenValue;
        }
    }

   

}
