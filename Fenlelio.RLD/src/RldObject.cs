/*
 * Represents one diagram element: a number, a type, a page and an X/Y position, plus settings for
 * gates, inputs and outputs, timers, latches, counters and labels. The main constructor takes the
 * text that follows those header values and pulls each option out of it through RldParse.
 * SaveString rebuilds a line by choosing a writer for the type. Each writer starts from a shared
 * header, appends only the options that type uses, separates them with SeperatorCharacter and ends
 * with "[SE]". Several string properties swap the type name for a "%s" placeholder on set and back
 * on get, while the saved text keeps the placeholder form.
 */
using System;

namespace Fenlelio.RLD
{
    public class RldObject
    {
        /// <summary>
        /// Character code 16, written after the header and after every NAME=value option so the
        /// options can be told apart within one line.
        /// </summary>
        public static char SeperatorCharacter = Convert.ToChar(16);
        /// <summary>
        /// Character code 11 stands in for '\n' inside label text, so a multi-line label stays on
        /// one saved line; see LabelText.
        /// </summary>
        public static char NewlineReplacementCharacted = Convert.ToChar(11);

        //# Variables
        private int m_ObjectNumber;
        /// <summary>
        /// Set only by the constructor. The placeholder swaps in the name and description
        /// properties depend on it, which is why it has no setter.
        /// </summary>
        private eBrariVikObjectType m_ObjectType;
        private int m_Page;
        private int m_X;
        private int m_Y;

        /// <summary>
        /// Held in stored form, with the type name replaced by "%s". It also backs LabelText and is
        /// written to the file exactly as held.
        /// </summary>
        private string m_BrariVikName;
        private int m_NumberOfInputs;
        private string m_SettingName;
        private string m_Comment;
        private bool m_External;

        private bool m_LatchPersistent;

        private int m_LabelWidth;
        private int m_LabelHeight;

        private int m_TimerPickupTime;
        private string m_TimerPickupDescription;
        private bool m_TimerPickupSettingVisible;
        private int m_TimerDropoffTime;
        private string m_TimerDropoffDescription;
        private bool m_TimerDropoffSettingVisible;
        private bool m_TimerUseExtendedTimers;

        private int m_CounterThreshold;
        private string m_CounterDescription;
        private bool m_CounterSettingVisible;
        private bool m_CounterPersistent;

        //# Properties
        #region Properties
        public int ObjectNumber
        {
            get
            {
                return m_ObjectNumber;
            }
        }
        public eBrariVikObjectType ObjectType
        {
            get
            {
                return m_ObjectType;
            }
        }
        public int Page
        {
            get
            {
                return m_Page;
            }
        }
        public int X
        {
            get
            {
                return m_X;
            }
        }
        public int Y
        {
            get
            {
                return m_Y;
            }
        }

        /// <summary>
        /// Example: for an And object, setting "And 3" stores "%s 3" and reading returns "And 3".
        /// Every occurrence is replaced, so a name that contains the type name twice gets two
        /// placeholders.
        /// </summary>
        public string BrariVikName
        {
            get
            {
                //Have to put the object type back into the Name string
                return m_BrariVikName.Replace("%s", ObjectType.ToString());
            }
            set
            {
                //Have to store the object type as a placeholder in the name string
                m_BrariVikName = value.Replace(ObjectType.ToString(), "%s");
            }
        }
        public int NumberOfInputs
        {
            get
            {
                return m_NumberOfInputs;
            }
            set
            {
                m_NumberOfInputs = value;
            }
        }
        /// <summary>
        /// Uses the same placeholder scheme as BrariVikName. When saving, Input and Output objects
        /// write this stored form as N=, or the stored name if this one is empty.
        /// </summary>
        public string SettingName
        {
            get
            {
                //Have to put the object type back into the string
                return m_SettingName.Replace("%s", ObjectType.ToString());
            }
            set
            {
                //Have to store the object type as a placeholder in the name string
                m_SettingName = value.Replace(ObjectType.ToString(), "%s");
            }
        }
        public string Comment
        {
            get
            {
                return m_Comment;
            }
            set
            {
                m_Comment = value;
            }
        }
        public bool External
        {
            get
            {
                return m_External;
            }
            set
            {
                m_External = value;
            }
        }

        /// <summary>
        /// Read-only. It reports the flag matching the type and returns false for every other type,
        /// whatever flags were loaded.
        /// </summary>
        public bool Persistent
        {
            get
            {
                //Persistence only exists on Latches and Counters
                bool Result = false;

                if (m_ObjectType == eBrariVikObjectType.Latch)
                {
                    Result = LatchPersistent;
                }
                else if (m_ObjectType == eBrariVikObjectType.Counter)
                {
                    Result = CounterPersistent;
                }
                return Result;
            }
        }
        public bool LatchPersistent
        {
            get
            {
                return m_LatchPersistent;
            }
            set
            {
                m_LatchPersistent = value;
            }
        }

        public int LabelWidth
        {
            get
            {
                return m_LabelWidth;
            }
            set
            {
                m_LabelWidth = value;
            }
        }
        public int LabelHeight
        {
            get
            {
                return m_LabelHeight;
            }
            set
            {
                m_LabelHeight = value;
            }
        }
        /// <summary>
        /// Shares storage with BrariVikName, so setting one overwrites the other. This getter does
        /// not expand "%s", unlike BrariVikName.
        /// </summary>
        public string LabelText
        {
            get
            {
                return m_BrariVikName.Replace(NewlineReplacementCharacted, '\n');
            }
            set
            {
                m_BrariVikName = value.Replace('\n', NewlineReplacementCharacted);
            }
        }

        public int TimerPickupTime
        {
            get
            {
                return m_TimerPickupTime;
            }
            set
            {
                m_TimerPickupTime = value;
            }
        }
        /// <summary>
        /// Uses the same placeholder scheme. The timer writer saves the stored form in UD=, and DD=
        /// is handled the same way below.
        /// </summary>
        public string TimerPickupDescription
        {
            get
            {
                //Have to put the object type back into the string
                return m_TimerPickupDescription.Replace("%s", ObjectType.ToString());
            }
            set
            {
                //Have to store the object type as a placeholder in the string
                m_TimerPickupDescription = value.Replace(ObjectType.ToString(), "%s");
            }
        }
        public bool TimerPickupSettingVisible
        {
            get
            {
                return m_TimerPickupSettingVisible;
            }
            set
            {
                m_TimerPickupSettingVisible = value;
            }
        }
        public int TimerDropoffTime
        {
            get
            {
                return m_TimerDropoffTime;
            }
            set
            {
                m_TimerDropoffTime = value;
            }
        }
        public string TimerDropoffDescription
        {
            get
            {
                //Have to put the object type back into the string
                return m_TimerDropoffDescription.Replace("%s", ObjectType.ToString());
            }
            set
            {
                //Have to store the object type as a placeholder in the string
                m_TimerDropoffDescription = value.Replace(ObjectType.ToString(), "%s");
            }
        }
        public bool TimerDropoffSettingVisible
        {
            get
            {
                return m_TimerDropoffSettingVisible;
            }
            set
            {
                m_TimerDropoffSettingVisible = value;
            }
        }
        public bool TimerUseExtendedTimers
        {
            get
            {
                return m_TimerUseExtendedTimers;
            }
            set
            {
                m_TimerUseExtendedTimers = value;
            }
        }

        public int CounterThreshold
        {
            get
            {
                return m_CounterThreshold;
            }
            set
            {
                m_CounterThreshold = value;
            }
        }
        /// <summary>
        /// Unlike the timer descriptions, this is stored and returned unchanged, with no
        /// placeholder swap.
        /// </summary>
        public string CounterDescription
        {
            get
            {
                return m_CounterDescription;
            }
            set
            {
                m_CounterDescription = value;
            }
        }
        public bool CounterSettingVisible
        {
            get
            {
                return m_CounterSettingVisible;
            }
            set
            {
                m_CounterSettingVisible = value;
            }
        }
        public bool CounterPersistent
        {
            get
            {
                return m_CounterPersistent;
            }
            set
            {
                m_CounterPersistent = value;
            }
        }

        /// <summary>
        /// Picks a writer by type. Types not listed return an empty string, which RldFile still
        /// writes as an empty line.
        /// </summary>
        public string SaveString
        {
            get
            {
                switch (ObjectType)
                {
                    case eBrariVikObjectType.And:
                    case eBrariVikObjectType.Or:
                    case eBrariVikObjectType.Xor:
                        return CreateVariableInputGateObjectString();

                    case eBrariVikObjectType.Input:
                    case eBrariVikObjectType.Output:
                        return CreateBinaryInputOutputObjectString();

                    case eBrariVikObjectType.Not:
                        return CreateNotGateObjectString();

                    case eBrariVikObjectType.PDTimer:
                        return CreateTimerObjectString();

                    case eBrariVikObjectType.Latch:
                        return CreateLatchObjectString();

                    case eBrariVikObjectType.Counter:
                        return CreateCounterObjectString();

                    case eBrariVikObjectType.Label:
                        return CreateLabelObjectString();
                }

                return "";
            }
        }
        #endregion


        //# Constructors
        #region Constructors
        public RldObject(int Number, eBrariVikObjectType ObjectType, int Page, int X, int Y, string RestOfObject)
        {
            // The parsed strings go straight into the fields and no setter runs. Names read from a
            // file therefore keep whatever placeholder form they had in the text.
            m_ObjectNumber = Number;
            m_ObjectType = ObjectType;
            m_Page = Page;
            m_X = X;
            m_Y = Y;
            InitialiseObjectPropertiesFromString(RestOfObject);
        }
        /// <summary>
        /// With an empty rest of object, External is false. Every other option gets whatever
        /// RldParse returns for an option that is absent.
        /// </summary>
        public RldObject(int Number, eBrariVikObjectType ObjectType, int Page, int X, int Y) : this(Number, ObjectType, Page, X, Y, "")
        {
        }
        /// <summary>
        /// Position defaults to page 0 at 0,0. The chained constructor runs first, so ObjectType is
        /// already set when the BrariVikName setter swaps the type name for "%s".
        /// </summary>
        public RldObject(int Number, eBrariVikObjectType ObjectType, string BrariVikName) : this(Number, ObjectType, 0, 0, 0)
        {
            this.BrariVikName = BrariVikName;
        }
        #endregion


        //# BrariVik File Parsing Functions
        #region Parse Object Strings
        void InitialiseObjectPropertiesFromString(string ObjectString)
        {
            // Every option is read whatever the object type, so fields meant for other types hold
            // whatever RldParse returns for absent options.
            m_BrariVikName = RldParse.ReturnStringForOption("B", ObjectString);
            m_NumberOfInputs = RldParse.ReturnIntForOption("NI", ObjectString);
            m_SettingName = RldParse.ReturnStringForOption("N", ObjectString);
            m_Comment = RldParse.ReturnStringForOption("C", ObjectString);
            // The external marker has no NAME= form. It matches the " E" that
            // CreateGenericObjectStartString writes after Y, and it is detected only when the
            // trimmed text starts with E.
            m_External = ObjectString.Trim().StartsWith("E");

            m_LatchPersistent = RldParse.ReturnBoolForOption("LP", ObjectString);

            m_LabelWidth = RldParse.ReturnIntForOption("W", ObjectString);
            m_LabelHeight = RldParse.ReturnIntForOption("H", ObjectString);

            m_TimerPickupTime = RldParse.ReturnIntForOption("UT", ObjectString);
            m_TimerPickupDescription = RldParse.ReturnStringForOption("UD", ObjectString);
            m_TimerPickupSettingVisible = RldParse.ReturnBoolForOption("UV", ObjectString);
            m_TimerDropoffTime = RldParse.ReturnIntForOption("DT", ObjectString);
            m_TimerDropoffDescription = RldParse.ReturnStringForOption("DD", ObjectString);
            m_TimerDropoffSettingVisible = RldParse.ReturnBoolForOption("DV", ObjectString);
            m_TimerUseExtendedTimers = RldParse.ReturnBoolForOption("EX", ObjectString);

            m_CounterThreshold = RldParse.ReturnIntForOption("CT", ObjectString);
            m_CounterDescription = RldParse.ReturnStringForOption("CD", ObjectString);
            m_CounterSettingVisible = RldParse.ReturnBoolForOption("CV", ObjectString);
            m_CounterPersistent = RldParse.ReturnBoolForOption("CP", ObjectString);
        }
        #endregion


        //# BrariVik File Editing Functions
        #region Save Object Strings
        private string CreateVariableInputGateObjectString()
        {
            string Result = CreateGenericObjectStartString();
            // NI is left out for two or fewer inputs, so only a count above two survives a save. A
            // count of 3 writes "NI=3" and the separator, while 2 writes nothing.
            if (m_NumberOfInputs > 2)
            {
                Result += string.Format("NI={0}{1}", m_NumberOfInputs, SeperatorCharacter);
            }
            Result += "[SE]";
            return Result;
        }
        private string CreateNotGateObjectString()
        {
            return CreateGenericObjectStartString() + "[SE]";
        }
        private string CreateBinaryInputOutputObjectString()
        {
            string Result = CreateGenericObjectStartString();
            // Falls back to the stored name when no setting name is held, so N= is always written
            // for inputs and outputs.
            Result += string.Format("N={0}{1}", (m_SettingName != "" ? m_SettingName : m_BrariVikName), SeperatorCharacter);
            Result += "[SE]";
            return Result;
        }
        private string CreateTimerObjectString()
        {
            string Result = CreateGenericObjectStartString();
            // Timer options are written in the fixed order UT, UD, UV, DT, DD, DV, EX. Each is
            // written even when it is zero or empty, and the booleans are written as 1 or 0.
            Result += string.Format("UT={0}{1}", m_TimerPickupTime, SeperatorCharacter);
            Result += string.Format("UD={0}{1}", m_TimerPickupDescription, SeperatorCharacter);
            Result += string.Format("UV={0}{1}", (m_TimerPickupSettingVisible ? "1" : "0"), SeperatorCharacter);
            Result += string.Format("DT={0}{1}", m_TimerDropoffTime, SeperatorCharacter);
            Result += string.Format("DD={0}{1}", m_TimerDropoffDescription, SeperatorCharacter);
            Result += string.Format("DV={0}{1}", (m_TimerDropoffSettingVisible ? "1" : "0"), SeperatorCharacter);
            Result += string.Format("EX={0}{1}", (m_TimerUseExtendedTimers ? "1" : "0"), SeperatorCharacter);
            Result += "[SE]";
            return Result;
        }
        private string CreateCounterObjectString()
        {
            string Result = CreateGenericObjectStartString();
            // Counters always write all four options, in the order CT, CD, CV, CP, with the
            // booleans as 1 or 0.
            Result += string.Format("CT={0}{1}", m_CounterThreshold, SeperatorCharacter);
            Result += string.Format("CD={0}{1}", m_CounterDescription, SeperatorCharacter);
            Result += string.Format("CV={0}{1}", (m_CounterSettingVisible ? "1" : "0"), SeperatorCharacter);
            Result += string.Format("CP={0}{1}", (m_CounterPersistent ? "1" : "0"), SeperatorCharacter);
            Result += "[SE]";
            return Result;
        }
        private string CreateLatchObjectString()
        {
            string Result = CreateGenericObjectStartString();
            // A latch adds only its persistence flag, as 1 or 0, after the shared header.
            Result += string.Format("LP={0}{1}", (m_LatchPersistent ? "1" : "0"), SeperatorCharacter);
            Result += "[SE]";
            return Result;
        }
        private string CreateLabelObjectString()
        {
            // Labels build their own header: no " E" marker and no C= comment, only B=, W= and H=.
            // The name is the stored form, so any newlines set through LabelText appear as code
            // 11.
            string Result = string.Format("[SS{0}]{1} {2} {3} {4}{5}", ObjectNumber, (int)ObjectType, Page, X, Y, SeperatorCharacter);
            Result += string.Format("B={0}{1}W={2}{1}H={3}{1}", m_BrariVikName, SeperatorCharacter, m_LabelWidth, m_LabelHeight);
            Result += "[SE]";
            return Result;
        }
        private string CreateGenericObjectStartString()
        {
            string Result;
            string ExternalString = (External ? " E" : "");
            // Header example: object 7 on page 1 at 40,60, external, gives "[SS7]", the type's
            // integer value, " 1 40 60 E" and the separator. The comment is left out when it is
            // empty, and B= always follows.
            Result = string.Format("[SS{0}]{1} {2} {3} {4}{5}{6}", ObjectNumber, (int)ObjectType, Page, X, Y, ExternalString, SeperatorCharacter);
            Result += (Comment != "" ? string.Format("C={0}{1}", m_Comment, SeperatorCharacter) : "");
            Result += string.Format("B={0}{1}", m_BrariVikName, SeperatorCharacter);
            return Result;
        }
        #endregion
    }
}
