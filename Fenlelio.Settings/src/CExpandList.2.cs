/*
 * Turns a bracketed option definition into a list of option texts. Expand extracts the part inside
 * the square brackets, ExpandField splits it into count{body} segments, Eval either adds one
 * quoted text or fills positions up to the count, and ExpandExpression computes each filled entry
 * from its position. All segments append to the same list in order, so each range starts at the
 * list's current length.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;



namespace Fenlelio.Settings
{
    class CExpandList
    {
        public static void Expand(List<string> options, string sExBnf)
        {
            // The greedy .+ captures up to the last closing brace before the final bracket, so
            // several segments stay together in group 1. The optional minus sign is not captured.
            // Input with no match leaves the list unchanged.
            Regex oRegex = new Regex(@"\[{1}[-]?([0-9]+\{.+\})\]");                    
            Match oMatch = oRegex.Match(sExBnf);
            
            if (oMatch.Success)
            {
                ExpandField(options, oMatch.Groups[1].Value);
            }
        }


        /// <summary>
        /// Expands the list of options.
        /// </summary>
        private static string ExpandExpression(int StartIndex, string Expression)
        {
            // Evaluates a brace body strictly left to right, with no operator precedence, where ?
            // stands for the entry's index. For index 3 and ?+1*2}, 3+1 gives 4 and then 4*2 gives
            // 8, returned as "8". A body that starts with anything other than ? or a digit, or
            // that contains any other character, yields the ??? marker text instead.
            string FirstVal = "";
            string SecondVal = "";
            char Op = ' ';
            int i = 0;
            if ('?' == Expression[0])
            {
                FirstVal = StartIndex.ToString();
                i = 1;
            }
            else if (char.IsDigit(Expression[0]))
            {
                while (char.IsDigit(Expression[i]))
                {
                    FirstVal += Expression[i];
                    i++;
                }
            }
            else
            {
                return "??? " + StartIndex.ToString() + " ???";
            }
            while (i < Expression.Length)
            {
                if (char.IsDigit(Expression[i]))
                {
                    SecondVal += Expression[i];
                }
                else if (('}' == Expression[i]) && ("" == SecondVal))
                {
                    // A closing brace with no pending digits ends the body. So 7} gives 7 for
                    // every index, and ?} gives the index itself.
                    break;
                }
                else if ('?' == Expression[i])
                {
                    SecondVal = StartIndex.ToString();
                }
                else if (' ' == Expression[i])
                {
                    //OK it's a space
                }
                else if (('+' == Expression[i]) || ('-' == Expression[i]) || ('*' == Expression[i]) || ('/' == Expression[i]) || ('}' == Expression[i]))
                {
                    // Each operator, and the closing brace, applies the previous operator to the
                    // value collected so far and the digits read since that operator.
                    double FirstValNum = Convert.ToDouble(FirstVal);
                    double SecondValNum = ("" == SecondVal) ? 0 : Convert.ToDouble(SecondVal);
                    switch (Op)
                    {
                        case '+':
                            FirstValNum = FirstValNum + SecondValNum;
                            break;
                        case '-':
                            FirstValNum = FirstValNum - SecondValNum;
                            break;
                        case '*':
                            FirstValNum = FirstValNum * SecondValNum;
                            break;
                        case '/':
                            FirstValNum = FirstValNum / SecondValNum;
                            break;
                        default:
                            break;
                    }
                    FirstVal = FirstValNum.ToString();
                    Op = Expression[i];
                    SecondVal = "";
                }
                else
                {
                    return "??? " + StartIndex.ToString() + " ???";
                }
                i++;
            }
            double RetVal = Convert.ToDouble(FirstVal);
            return RetVal.ToString();
        }

        private static void Eval(List<string> options, string item)
        {
            // The item needs exactly one opening brace. A body that starts with a quote is a
            // literal: Substring drops the leading quote and the last two characters, so 0{"Off"}
            // adds Off.
            string[] bits = item.Split('{');
            if (2 != bits.Length)
                return;
            if ('\"' == bits[1][0])
            {
                options.Add(bits[1].Substring(1, bits[1].Length - 3));
            }
            else
            {
                // Fills indexes from the current count up to the number before the brace,
                // inclusive. With an empty list, 2{?*10} adds 0, 10 and 20; if the list already
                // holds more entries than that number, nothing is added.
                int EndIndex = Convert.ToInt32(bits[0]);
                for (int i = options.Count; i <= EndIndex; i++)
                    options.Add(ExpandExpression(i, bits[1]));
            }

        }

        /// <summary>
        /// Expands an options string from the DSD.
        /// </summary>
        /// <param name="options">The list that the expanded string should be added to</param>
        /// <param name="sOptDef">The string to be expanded</param>
        private static void ExpandField(List<string> options, string sOptDef)
        {
            Regex oRegex = new Regex(@"([0-9]+\{[^\}]+\})");
            MatchCollection oMatchCollection = oRegex.Matches(sOptDef);

            foreach (Match oMatch in oMatchCollection)
            {
                Eval(options, oMatch.Value);
            }
        }
    }
}
