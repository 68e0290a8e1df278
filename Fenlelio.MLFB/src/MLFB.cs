using System;
using System.Collections.Generic;
using System.Linq;

namespace Fenlelio.MLFB
{
    /// <summary>
    /// Matches MLFB strings and quickly checks for compatibility.
    /// </summary>
    public class MLFB
    {
        #region Index accessor

        /// <summary>
        /// Gets the character at the specified index.
        /// </summary>
        /// <value>The character value at the given index.</value>
        public char this[int Index]
        {
            get
            {
                // Hyphens are stripped before indexing, so Index counts only the 16 letter and
                // digit positions; "1AB2345-6CD78-9EF0" gives this[7] == '6'.
                string StringWithoutHyphens = m_MLFBString.Replace("-", "");

                //Ensure legal index
                if (Index < 0 || Index >= StringWithoutHyphens.Length)
                {
                    // Any index past the last slot throws, and Variant.MatchToMLFB relies on this
                    // throw to report a mismatch.
                    throw new IndexOutOfRangeException();
                }

                //Return character
                char CharToReturn = StringWithoutHyphens[Index];

                return CharToReturn;
            }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Construct an instance of the MLFB class that is initialized with a string
        /// </summary>
        /// <param name="MLFBString">A finite length string composed of:
        /// [0-9], [A-Z], '-'
        /// </param>
        public MLFB(string MLFBString)
        {
            // The parser is used only for validation here; no OnEmit handler is attached, so a
            // malformed string surfaces as a parse exception from the constructor.
            MLFBVariantParser TheMLFBVariantParser = new MLFBVariantParser();

            TheMLFBVariantParser.ParseMLFB(MLFBString);

            //If the parser doesn't throw any exceptions, we can assume that the MLFBString is valid
            m_MLFBString = MLFBString;
        }

        #endregion

        #region Fields

        private string m_MLFBString = string.Empty;

        #endregion

        #region Methods

        /// <summary>
        /// Returns the original string
        /// </summary>
        /// <returns>The original string</returns>
        public override string ToString()
        {
            return m_MLFBString;
        }

        /// <summary>
        /// Checks to see if a variant is compatible with another variant
        /// </summary>
        /// <param name="Cmp">The variant to check for compatibility</param>
        /// <returns>True if compatible, False if otherwise</returns>
        public bool MatchToVariant(Variant Cmp)
        {
           // Matching is delegated to the variant, which walks its own slots against this code's
           // characters.
           return Cmp.MatchToMLFB(this);
        }

        #endregion
    }

    //Holds the possible characters of a single variant slot
    class VariantSlot
    {
        #region Public Fields

        /// <summary>
        /// Gets or sets the wildcard status of the slot
        /// </summary>
        /// <value>True if the value is set to a wildcard
        /// False if the value isn't set to a wildcard</value>
        public bool IsWildcard
        {
            get { return m_IsWildcard; }
            set { m_IsWildcard = value; }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Adds all contiguous characters in the inclusive range
        /// </summary>
        /// <param name="Low">The low character</param>
        /// <param name="High">The high character</param>
        public void AddRange(char Low, char High)
        {
            // Low is the loop variable, so a range with Low greater than High adds nothing; High
            // equal to char.MaxValue would never end the loop, but the lexer only produces A-Z and
            // 0-9.
            for(; Low <= High; Low++)
            {
                Add(Low);
            }
        }

        /// <summary>
        /// Adds a possible item to that slot
        /// </summary>
        /// <param name="CharToAdd">The character to add to the slots logical valuation list</param>
        public void Add(char CharToAdd)
        {
            // Duplicates are ignored and the list is kept sorted after each insert, so ToString
            // can merge consecutive runs.
            if (!m_ListOfPossible.Contains(CharToAdd))
            {
                m_ListOfPossible.Add(CharToAdd);
                m_ListOfPossible.Sort();
            }
        }

        /// <summary>
        /// Returns true if the character in the MLFB slot can be set to the variant's slot
        /// </summary>
        /// <param name="CheckCharacter">The character we are checking to determine if it's valid</param>
        /// <returns>True if the MLFB character is valid in this slot for matching, False otherwise</returns>
        public bool LegalForSlot(char CheckCharacter)
        {
            // A wildcard slot accepts any character even when explicit characters were also added.
            return m_ListOfPossible.Contains(CheckCharacter) || m_IsWildcard;
        }

        /// <summary>
        /// Get the string representation of the Variant Slot
        /// </summary>
        /// <returns>A "minimized" string representation of the Variant Slot</returns>
        public override string ToString()
        {
            //This complicated method simply takes the list of possible characters in the
            //m_ListOfPossible member field and outputs them similar to a regular expression
            //or a truth table
            //i.e., If I have A, B, C, E, F, G, Z I should output

            //A-C, E-G, Z

            //NOTE: I am only using a 3 element threshold

            string OutputString = string.Empty;
            List<char> RangeBuffer = new List<char>();

            // Sorting again keeps the range merging correct if the list was filled out of order.
            m_ListOfPossible.Sort();

            if (m_IsWildcard)
            {
                OutputString = "x";
            }
            else if (m_ListOfPossible.Count == 0)
            {
                // A slot with no characters and no wildcard prints as nothing and never matches in
                // LegalForSlot.
                OutputString = string.Empty; //This is an exceptional case, but could be found in the data
            }
            else if (m_ListOfPossible.Count == 1)
            {
                OutputString = m_ListOfPossible[0].ToString();
            }
            else
            {
                OutputString += "[";

                foreach (char TheChar in m_ListOfPossible)
                {
                    if (RangeBuffer.Count > 0)
                    {
                        // A run continues only while each character is exactly one code point
                        // above the previous, so '9' and 'A' are never merged.
                        if ((TheChar == (RangeBuffer[RangeBuffer.Count - 1] + 1)))
                        {
                            RangeBuffer.Add(TheChar);
                        }
                        else
                        {
                            // A gap ends the current run; it is flushed before the new run starts
                            // with this character.
                            OutputString = FlushSlotRangeBuffer(3, OutputString, RangeBuffer);
                            RangeBuffer.Clear();
                            RangeBuffer.Add(TheChar);
                        }
                    }
                    else //Prime the pump to start filling the buffer for ranges
                    {
                        RangeBuffer.Add(TheChar);
                    }
                }
                //Final flush
                OutputString = FlushSlotRangeBuffer(3, OutputString, RangeBuffer);

                OutputString += "]";
            }
            return OutputString;
        }

        #endregion

        #region Private Methods

        #region FlushSlotRangeBuffer

        /// <summary>
        /// This method takes the list of possible characters in the logical valuation list for the slot
        /// and makes it as short of a string as possible
        /// </summary>
        /// <param name="RangeThreshold">Sets the threshold of the range</param>
        /// <param name="OutputString">The string to put the "range reduced" character buffer onto</param>
        /// <param name="RangeBuffer">The character stream representing sequential characters</param>
        /// <returns>An OutputString that contains the "range reduced" character buffer which will
        /// be used for the string representation output or stored as a member field.</returns>
        private static string FlushSlotRangeBuffer(int RangeThreshold, string OutputString, List<char> RangeBuffer)
        {
            // Runs of three or more collapse to "first-last"; shorter runs are written out, so
            // A,B,C,E,F,Z gives "[A-CEFZ]" with no separators.
            if (RangeBuffer.Count >= RangeThreshold)
            {
                OutputString += RangeBuffer[0] + "-" + RangeBuffer[RangeBuffer.Count - 1];
            }
            else
            {
                foreach (char BufferChar in RangeBuffer)
                {
                    OutputString += BufferChar;
                }
            }

            return OutputString;

        }

        #endregion

        #endregion

        #region Private fields
        //Stores the list of possible characters for this slot 
        private List<char> m_ListOfPossible = new List<char>();

        //Stores a scope boolean for match all scenario
        private bool m_IsWildcard = false;

        #endregion
    }

    //Variant Class for matching against MLFB
    public class Variant
    {
        #region Public Fields
        public string LoadedString
        {
            get
            {
                return m_LoadedString;
            }
        }
        #endregion
        #region Other Fields

        private string m_LoadedString = string.Empty;

        #endregion

        #region Methods

        #region Constructor

        public Variant(string VariantString)
        {
            // A fresh slot must exist before parsing, since the emit handler writes into
            // CurrentSlot as events arrive.
            CurrentSlot = new VariantSlot();
            m_LoadedString = VariantString;

            MLFBVariantParser Parser = new MLFBVariantParser();
            // The handler is attached before parsing so every slot event builds m_Slots during
            // ParseVariant.
            Parser.OnEmit += new OnEmitDelegate(VariantParser_OnEmit);
            Parser.ParseVariant(VariantString);
        }

        #endregion

        #region Overrides

        public override string ToString()
        {
            string OutputString = string.Empty;
            foreach (VariantSlot Slot in m_Slots)
            {
                OutputString += Slot.ToString();

                //Add hyphens
                if (Slot == m_Slots[6] || Slot == m_Slots[11])
                {
                    OutputString += "-";
                }
            }

            return OutputString;
        }

        #endregion

        #region Matching method

        public bool MatchToMLFB(MLFB Cmp)
        {
            bool IsMatch = true;

            try
            {
                for (int SlotIndex = 0; SlotIndex < m_Slots.Count; SlotIndex++)
                {
                    VariantSlot Slot = m_Slots[SlotIndex];

                    // The loop runs over the variant's 16 slots; an MLFB with fewer positions
                    // throws from the indexer, which the catch turns into false.
                    IsMatch &= Slot.LegalForSlot(Cmp[SlotIndex]);
                }
            }
            catch
            {
                IsMatch = false;
            }

            return IsMatch;
        }

        #endregion

        #region Parse/lexing methods

        private void VariantParser_OnEmit(object sender, OnEmitEventArgs e)
        {
            if (e is OnEmitLetterNumberEventArgs)
            {
                //Draw this onto the stack for later pops and usage
                OnEmitLetterNumberEventArgs ThisArgs = (OnEmitLetterNumberEventArgs)e;
                // Every letter or number is pushed first, so a following range event can pop its
                // two endpoints.
                m_ParseStack.Push(ThisArgs.Value);
            }

            if (e is OnEmitWildcardEventArgs)
            {
                CurrentSlot.IsWildcard = true;
            }
            else if (e is OnEmitRangeEventArgs)
            {
                // The high end was pushed last, so it is popped first.
                char HighValue = m_ParseStack.Pop();
                char LowValue = m_ParseStack.Pop();

                CurrentSlot.AddRange(LowValue, HighValue);
            }
            else if (e is OnEmitSlotEventArgs)
            {
                // The stack is drained into the slot at slot end, so single characters and ranges
                // in one bracket end up in the same slot.
                while (m_ParseStack.Count > 0)
                {
                    CurrentSlot.Add(m_ParseStack.Pop());
                }

                m_Slots.Add(CurrentSlot);
                // Each slot gets a new object, which ToString's reference comparison relies on.
                CurrentSlot = new VariantSlot();
            }
        }

        #endregion

        #endregion

        #region Fields

        private List<VariantSlot> m_Slots = new List<VariantSlot>();
        private VariantSlot CurrentSlot;
        private Stack<char> m_ParseStack = new Stack<char>();

        #endregion
    }

    
}
