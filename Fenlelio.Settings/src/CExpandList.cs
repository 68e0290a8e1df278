/*
 * Expands a bracketed repetition definition into a list of option strings. Expand takes the text
 * inside '[' and ']', ExpandField splits it into N{...} segments, and Eval turns each segment into
 * entries. A quoted constant adds one entry; an expression adds one entry per index from the
 * list's current count up to N, each computed by ExpandExpression. Because indices continue from
 * options.Count, segments build on each other in order.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Fenlelio.Settings
{
    internal class CExpandList
    {
        public static void Expand(List<string> options, string sExBnf)
        {
            //	test for and expand ranges within { }
            Regex Rexp = new Regex(@"\[{1}[-]?([0-9]+\{.+\})\]");        
            // The greedy group runs from the first count to the last '}' before ']', so several
            // segments such as 2{?}4{"x"} arrive together. Text with no such bracket adds nothing.
            Match Mtch = Rexp.Match(sExBnf);
            if (Mtch.Success)
            {
                ExpandField(options,  Mtch.Groups[1].Value);
            }
            
        }
        
        /// <summary>
        /// Evaluates strictly left to right with no operator precedence, with '?' standing for
        /// StartIndex. For example, with StartIndex 4, "?+2*3}" gives (4+2)*3 = 18. Text it cannot
        /// read yields a "??? n ???" marker instead of a number.
        /// </summary>
        private static string ExpandExpression( int StartIndex, string Expression )
        {
            string Left     = "";
            string Right    = "";
            char   Op       = '\0';
            int    X        = 0;
            //      Expression is first digit or ? until '}'
            //      and maybe calculation following ? e.g. 8{?-2}
            if ('?' == Expression[0] )
            {
                // just use index
                Left = StartIndex.ToString();
                X++;
            }
            else if (Char.IsDigit(Expression[0]))
            {
                while (Char.IsDigit(Expression[X]))
                {
                    Left = Left + Expression[X];
                    X++;
                }
            }
            else
            {
                return "??? " + StartIndex.ToString() + " ???";
            }
            while (X < Expression.Length)
            {
                if (Char.IsDigit(Expression[X]))
                {
                    Right = Right + Expression[X];
                }
                else if ('}' == Expression[X])
                {
                    break;                        // Exit From Loop on '}'
                }
                else if ('?' == Expression[X])
                {
                    Right = StartIndex.ToString();
                }
                else if (' ' == Expression[X])
                {
                    // white space ignore
                }
                else 
                {
                    // is an operator
                    if ('+' == Expression[X]
                        || '-' == Expression[X]
                        || '*' == Expression[X]
                        || '/' == Expression[X])
                    {
                        // A pending operator is applied only when the next one arrives, folding
                        // the running total into Left.
                        if ('\0' != Op)
                        {
                            Left = ApplyOperator(Left, Op, Right);
                        }
                        Op = Expression[X];
                        Right = "";
                    }
                    else
                    {
                        return "??? " + StartIndex.ToString() + " ???";
                    }
                }
                //      Increment and continue loop
                X++;
            }
            if ('\0' != Op)
            {
                Left = ApplyOperator(Left, Op, Right);
            }
            // Passing the result through double prints whole numbers without a fraction and drops
            // leading zeros, while division can give a fractional string.
            return ( Convert.ToDouble(Left).ToString() ); 
        }

        private static string ApplyOperator(string Left, char Op, string Right)
        {
            double calc = Convert.ToDouble(Left);
            double arg = Convert.ToDouble(Right);
            switch( Op)
            {
                case '+': calc = calc + arg; break;
                case '-': calc = calc - arg; break;
                case '*': calc = calc * arg; break;
                case '/': calc = calc / arg; break;
            }
            return calc.ToString();
        }
    
        private static void Eval(List<string> options, string item )
        {
        //              eval repetition string
        //              could be "string"   or expression to eval
            string[] part = item.Split('{');
            // A segment with other than exactly one '{', such as a quoted constant containing '{',
            // adds nothing.
            if (part.Length != 2) 
                return;

            //      Constant Strings are {"string"}
            if( part[1][0]== '"')
            {
                // Drops the opening quote and the closing quote plus '}', so "abc"} gives abc.
                options.Add(part[1].Substring(1, part[1].Length-3));
                return;
            }
            
            int value = Convert.ToInt32(part[0]);
            
            // Runs from the current count up to value inclusive. On an empty list, 3{?} adds "0"
            // to "3" (four entries), and a following 5{?*2} adds "8" and "10". If the list already
            // holds more than value entries, nothing is added.
            for (int X = options.Count; X <= value; X++)
            {
                 options.Add(CExpandList.ExpandExpression (X, part[1] ));
            }
        }
    
        private static void ExpandField(List<string> options,  string sOptDef )
        {
        //		look for repeats
            Regex Rexp = new Regex( @"([0-9]+\{[^\}]+\})" );
            MatchCollection Matches = Rexp.Matches(sOptDef);
            foreach (Match Mtch in Matches )
            {
                Eval(options, Mtch.Value);
            }
        }
    }
}
