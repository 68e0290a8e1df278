/*
 * Keeps an ordered list of settings and evaluates dependency rules that decide whether a setting
 * applies. CSettingsList finds a setting by identifier, by name with a leading "Gn " ignored, or
 * by name within the menu it sits under; every lookup is a linear scan that returns the first
 * match. Dependencies splits a rule string into tokens, which DependencyFactory turns into
 * DependencyRule objects kept in postfix order. ProcessDependancies runs those objects against one
 * shared stack: values and setting references push, and operators pop two and push a result.
 * Setting references are resolved against the list only when they are evaluated, so the list's
 * contents at evaluation time decide the outcome.
 */
using System;

using System.Collections.Generic;
using System.Linq;

using Fenlelio.Settings.SettingTypes;


namespace Fenlelio.Settings
{
    #region Exceptions
    /// <summary>
    /// Thrown for rule tokens that can't be classified, unknown operators, a stack with too few
    /// operands and a stack that ends with other than one value.
    /// </summary>
    public class CExceptionSettings : Exception
    {
        public CExceptionSettings(string Message) : base(Message) { }
        public CExceptionSettings(string Message, Exception InnerException) : base(Message, InnerException) { }
    }
    #endregion

    public class CSettingsList : System.Collections.ObjectModel.Collection<CSettingBase> {
        #region Public functions
        /// <summary>
        /// Used by the comms software to tell the next setting along in the list that you are dependant on it,
        /// ie tell the previous settings this one is dependant on it so it can redraw if the value changes.
        /// </summary>
        public void UseDependencies(bool IsUsed) {
            // Applies the same flag to every setting in the list, whatever its menu or type.
            foreach (CSettingBase sett in this) {
                sett.UseDependencies = IsUsed;
            }
        }           
        #endregion

        #region GetSetting
        public CSettingBase GetSettingByName(string SettingName) {
            // The "Gn " prefix is stripped from both sides before comparing, so "Gn Speed" matches
            // a lookup for "Speed" and the reverse. Returns null if nothing matches.
            return this.FirstOrDefault(Setting => CompareSettingNames(Setting.Name, SettingName));            
        }

        public bool GetSettingByName(string SettingName, out CSettingBase FoundSetting) {
            FoundSetting = GetSettingByName(SettingName);
            return (FoundSetting != null);
        }

        public CSettingBase GetSetting(string SettingIdentifier) {
            // Exact, case-sensitive identifier match. This is the lookup that identifier-style
            // dependency references resolve through.
            return this.FirstOrDefault(Setting => Setting.Identifier == SettingIdentifier);            
        }

        private static bool CompareSettingNames(string Name1, string Name2) {
            Name1 = RemoveGnFromSettingDescription(Name1);
            Name2 = RemoveGnFromSettingDescription(Name2);
            return (Name1 == Name2);
        }

        /// <summary>
        /// Only a leading "Gn " with its trailing space is removed, and only once: "GnSpeed" and
        /// "Gn" stay unchanged, and "Gn Gn X" becomes "Gn X".
        /// </summary>
        private static string RemoveGnFromSettingDescription(string Desc) {
            if (Desc.StartsWith("Gn ")) {
                Desc = Desc.Substring(3);
            }
            return Desc;
        }

        /// <summary>
        /// Get the setting by menu and setting name
        /// </summary>
        /// <param name="MenuName">The name of the menu</param>
        /// <param name="SettingName">The setting name</param>
        /// <returns>The setting, null if not found</returns>
        public CSettingBase GetSetting(string MenuName, string SettingName) {
            CSettingBase setting = null;
            string currentMenuName = string.Empty;

            setting = null;
            // Menus are tracked by order: each CSettingMenu met sets the current menu name for the
            // entries after it, and entries before the first menu have an empty menu name. For
            // example, in [Menu "Motor", "Speed", Menu "Pump", "Speed"], asking for ("Pump",
            // "Speed") passes the first "Speed" because its menu is "Motor" and returns the fourth
            // entry. A menu entry is itself under its own name, because the name is updated before
            // the comparison.
            foreach (CSettingBase sett in this) {
                if (sett is CSettingMenu) { currentMenuName = sett.Name; }
                if (CompareSettingNames(sett.Name, SettingName) && CompareSettingNames(currentMenuName, MenuName)) {
                    setting = sett;
                    break;
                }
            }

            return setting;
        }

        /// <summary>
        /// Get the setting by menu and setting name
        /// </summary>
        /// <param name="MenuName">The name of the menu</param>
        /// <param name="SettingName">The setting name</param>
        /// <param name="FoundSetting">The found setting; null if not found</param>
        /// <returns>true - if the setting was found; false otherwise</returns>
        public bool GetSetting(string MenuName, string SettingName, out CSettingBase FoundSetting) {

            FoundSetting = null;
            FoundSetting = GetSetting(MenuName, SettingName);

            return FoundSetting != null;
        }
        #endregion
    }

    #region Classes
    /// <summary>
    /// One element of a postfix rule. Operate reads or changes the shared stack, and GroupNumber
    /// selects which group's value a setting reference reads.
    /// </summary>
    internal abstract class DependencyRule {
        public abstract void Operate(Stack<DependencyValue> DependencyStack, int GroupNumber);
    }

    internal class DependencyValue : DependencyRule {
        /// <summary>
        /// Accepts the "V12" form or a bare "12"; the V is stripped before parsing. A token that is
        /// neither makes int.Parse throw, so callers check CanTokenBeThis first.
        /// </summary>
        public DependencyValue(string DependencyToken) : base() {
            if ( IsTokenRsf3Value(DependencyToken)) {
                DependencyToken = DependencyToken.Substring(1).Trim();
            }

            Value = int.Parse(DependencyToken);
        }

        public DependencyValue(bool value) {
            BoolValue = value;
        }

        public DependencyValue(int value) {
            Value = value;
        }

        private int m_Value;

        public int Value {
            get { return m_Value; }
            set { m_Value = value; }
        }

        /// <summary>
        /// Any nonzero value reads as true. Setting it stores 1 or 0, so operator results stay 0/1
        /// integers and can be compared with == later.
        /// </summary>
        public bool BoolValue {
            get {
                return Convert.ToBoolean(m_Value);
            }
            set {
                m_Value = value ? 1 : 0;
            }
        }

        /// <summary>
        /// Either "V" followed by an integer or a bare integer, so "-5" and "7" count as values.
        /// This means a bare number can never be read as an identifier reference.
        /// </summary>
        public static bool CanTokenBeThis(string Token) {
            return IsTokenRsf3Value(Token) || IsTokenRsf4Value(Token);
        }

        private static bool IsTokenRsf3Value(string Token) {
            int i;
            return Token.StartsWith("V") && int.TryParse(Token.Substring(1), out i);
        }

        private static bool IsTokenRsf4Value(string Token) {
            int i;
            return int.TryParse(Token, out i);
        }

        /// <summary>
        /// Values take no operands; they only add themselves to the stack.
        /// </summary>
        public override void Operate(Stack<DependencyValue> DependencyStack, int GroupNumber) {
            DependencyStack.Push(this);
        }
    }

    internal class DependencyOperator : DependencyRule {
        private string m_Operator;

        public string Operator {
            get { return m_Operator; }
        }

        public DependencyOperator(string DependencyToken)
            : base() {

            m_Operator = DependencyToken;
        }

        /// <summary>
        /// The right operand is popped first because the stack is last-in first-out. For "S1 V3
        /// &lt;", S1's value is pushed and then 3, so Lhs is S1's value, Rhs is 3, and the test is
        /// S1 &lt; 3. Comparisons use the integer Value while &amp;&amp; and || use BoolValue; the
        /// result is pushed back as a 1/0 value.
        /// </summary>
        public override void Operate(Stack<DependencyValue> DependencyStack, int GroupNumber) {
            bool result;
            DependencyValue Rhs;
            DependencyValue Lhs;
            if (DependencyStack.Count >= 2) {
                Rhs = DependencyStack.Pop();
                Lhs = DependencyStack.Pop();
                switch (m_Operator) {
                    case "!=":
                        result = !(Lhs.Value == Rhs.Value);
                        break;
                    case "==":
                        result = (Lhs.Value == Rhs.Value);
                        break;
                    case "<":
                        result = (Lhs.Value < Rhs.Value);
                        break;
                    case ">":
                        result = (Lhs.Value > Rhs.Value);
                        break;
                    case "<=":
                        result = (Lhs.Value <= Rhs.Value);
                        break;
                    case ">=":
                        result = (Lhs.Value >= Rhs.Value);
                        break;

                    case "&&":
                        result = Lhs.BoolValue && Rhs.BoolValue;
                        break;

                    case "||":
                        result = Lhs.BoolValue || Rhs.BoolValue;
                        break;

                    default:
                        throw new CExceptionSettings("Error in dependency rule. Unknown Operator");
                }
            }
            else {
                throw new CExceptionSettings("Error in processing dependency rule. Not enough values on stack for operator to work on");
            }

            DependencyStack.Push(new DependencyValue(result));
        }

        /// <summary>
        /// This set has to stay in step with the cases Operate handles, since the factory
        /// classifies tokens with it.
        /// </summary>
        public static bool CanTokenBeThis(string DependencyToken) {
            bool result = false;
            switch (DependencyToken) {
                case "!=":
                case "==":
                case "<":
                case ">":
                case ">=":
                case "<=":
                case "&&":
                case "||":
                    result = true;
                    break;
                default:
                    result = false;
                    break;
            }

            return result;
        }
    }

    /// <summary>
    /// Base for tokens that point at another setting. The default Operate pushes that setting's
    /// value for the given group converted to int, so the reference has to resolve to a setting
    /// whose value converts to an integer.
    /// </summary>
    internal abstract class DependencyBase : DependencyRule {
        public abstract CSettingBase GetDependantSetting();

        public DependencyBase(CSettingsList SetsList) : base() {
            m_SettingList = SetsList;
        }

        protected CSettingsList m_SettingList;

        public override void Operate(Stack<DependencyValue> DependencyStack, int GroupNumber) {
            CSettingBase setting = GetDependantSetting();
            DependencyStack.Push(new DependencyValue(Convert.ToInt32(setting.Value[GroupNumber])));
        }
    }

    /// <summary>
    /// Made from "@" plus the next token. Unlike a plain reference, it pushes whether the target
    /// setting is visible (1/0) rather than the setting's value.
    /// </summary>
    internal class DependencyAt : DependencyBase {
        private DependencyBase m_DependantSetting;

        public DependencyAt(string Token, CSettingsList SetsList) : base(SetsList) {
            // The S-index form is tested first because Rsf4Dependency.CanTokenBeThis accepts
            // almost anything that isn't an index, operator or value.
            if ( Rsf3Dependency.CanTokenBeThis(Token)) {
                m_DependantSetting = new Rsf3Dependency(Token, SetsList);
            }
            else if ( Rsf4Dependency.CanTokenBeThis(Token)) {
                m_DependantSetting = new Rsf4Dependency(Token, SetsList);
            }
            else {
                throw new CExceptionSettings("Error parsing Dependency rule");
            }
        }

        public override void Operate(Stack<DependencyValue> DependencyStack, int GroupNumber) {
            CSettingBase Dependant = m_DependantSetting.GetDependantSetting();
            DependencyStack.Push(new DependencyValue(Dependant.IsVisible));
        }

        public override CSettingBase GetDependantSetting() {
            return m_DependantSetting.GetDependantSetting();
        }
    }

    /// <summary>
    /// A reference by identifier, looked up again on every call; it yields null if no setting in
    /// the list has that identifier.
    /// </summary>
    internal class Rsf4Dependency : DependencyBase {
        private string m_DependancyID;

        public Rsf4Dependency(string DependancyID, CSettingsList SetsList) : base(SetsList) {
            m_DependancyID = DependancyID;
        }

        public override CSettingBase GetDependantSetting() {
            return m_SettingList.GetSetting(m_DependancyID);
        }

        /// <summary>
        /// This is the fallback class: any token that isn't an S-index, an operator or a value
        /// counts as an identifier, e.g. "Pump1", "Sx" or a lone "S".
        /// </summary>
        public static bool CanTokenBeThis(string Token) {
            return (!Rsf3Dependency.CanTokenBeThis(Token) && 
                !DependencyOperator.CanTokenBeThis(Token) && 
                !DependencyValue.CanTokenBeThis(Token));
        }

        /// <summary>
        /// Resolves the setting and rebuilds the reference against that setting's own SettingList
        /// using its Identifier. The reverse operator does the same with Index.
        /// </summary>
        public static explicit operator Rsf4Dependency(Rsf3Dependency Rsf3) {
            CSettingBase Setting = Rsf3.GetDependantSetting();
            return new Rsf4Dependency(Setting.Identifier, Setting.SettingList);
        }
    }

    /// <summary>
    /// A reference by position in the list: "S5" points at element 5. GetDependantSetting returns
    /// null when the index is at or past Count.
    /// </summary>
    internal class Rsf3Dependency : DependencyBase {
        private int m_DependancyIndex;

        public Rsf3Dependency(int DependancyIndex, CSettingsList SetsList) : base(SetsList) {
            m_DependancyIndex = DependancyIndex;
        }

        public Rsf3Dependency(string Token, CSettingsList SetsList) : base(SetsList) {
            m_DependancyIndex = int.Parse(Token.Substring(1).Trim());
        }

        public override CSettingBase GetDependantSetting() {
            CSettingBase setting = null;

            if (m_DependancyIndex < m_SettingList.Count) {
                setting = m_SettingList[m_DependancyIndex];
            }
            return setting;
        }

        public static bool CanTokenBeThis(string Token) {
            int index;

            // The length check rejects a lone "S", which then falls through to being read as an
            // identifier.
            return (Token.StartsWith("S") && Token.Length >= 2 && int.TryParse(Token.Substring(1), out index));

        }

        public static explicit operator Rsf3Dependency(Rsf4Dependency Rsf4) {
            CSettingBase Setting = Rsf4.GetDependantSetting();
            return new Rsf3Dependency(Setting.Index, Setting.SettingList);
        }
    }

    #endregion Classes

    public class Dependencies {
        #region Private Members
        private List<DependencyRule> m_Dependencies;
        private string m_DependencyRule;

        private static class DependencyFactory {
            /// <summary>
            /// Tokens come from splitting on spaces and commas with empty parts dropped, so "S3,V1
            /// ==" and "S3 V1 ==" parse alike. Each token is classified in a fixed order: operator,
            /// value, "@", S-index, then identifier. For example, "S3 V1 ==" gives Rsf3(3),
            /// Value(1), Operator(==). A null or empty rule gives an empty list.
            /// </summary>
            public static List<DependencyRule> ParseDependency(string DependencyRule, CSettingsList SetsList) {
                List<DependencyRule> Dependencies = new List<DependencyRule>();

                if (!String.IsNullOrEmpty(DependencyRule)) {
                    string[] parts = DependencyRule.Split(new char[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);
                    int counter = 0;

                    for (counter = 0; counter < parts.Length; counter++) {
                        string token = parts[counter].Trim();

                        if (DependencyOperator.CanTokenBeThis(token)) {
                            Dependencies.Add(new DependencyOperator(token));
                        }
                        else if ( DependencyValue.CanTokenBeThis(token)) {
                            Dependencies.Add(new DependencyValue(token));
                        }
                        else if (token == "@") {
                            // "@" consumes the following part as its target, and the loop moves
                            // past it so it isn't classified again. An "@" has to be followed by
                            // another token.
                            counter++;
                            token = parts[counter];

                            Dependencies.Add(new DependencyAt(token, SetsList));
                        }
                        else if ( Rsf3Dependency.CanTokenBeThis(token)) {
                            Dependencies.Add(new Rsf3Dependency(token, SetsList));
                        }
                        else if ( Rsf4Dependency.CanTokenBeThis(token)) {
                            Dependencies.Add(new Rsf4Dependency(token, SetsList));
                        }
                        else {
                            throw new CExceptionSettings("Error while parsing dependency rule");
                        }
                    }
                }

                return Dependencies;
            }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// For a RSF4 setting, the RSF4 style dependency rule
        /// </summary>
        public string DependencyRule {
            // Rebuilds rule text from the parsed tokens, each separated by a space. S-index
            // references are written from the resolved setting's current Index, identifiers from
            // its Identifier, "@" as "@," followed by the target's identifier, and every value
            // with a "V" prefix. So a parsed "S3 7 ==" comes back as "S3 V7 ==" if setting 3 still
            // reports Index 3. Each reference has to resolve to a setting for the text to be
            // built.
            get {
                string rtnString = "";
                foreach (DependencyRule token in m_Dependencies) {
                    DependencyBase dependency = null;
                    DependencyAt atDependency = null;
                    DependencyOperator opDependency = null;
                    DependencyValue valDependency = null;

                    if ((dependency = token as Rsf3Dependency) != null) {
                        rtnString += "S" + dependency.GetDependantSetting().Index.ToString();
                    }
                    else if ((dependency = token as Rsf4Dependency) != null) {
                        rtnString += dependency.GetDependantSetting().Identifier;
                    }
                    else if ((atDependency = token as DependencyAt) != null) {
                        rtnString += "@,";
                        rtnString += atDependency.GetDependantSetting().Identifier;
                    }
                    else if ((opDependency = token as DependencyOperator) != null) {
                        rtnString += opDependency.Operator;
                    }
                    else if ((valDependency = token as DependencyValue) != null) {
                        rtnString += "V" + valDependency.Value.ToString();
                    }
                    else {
                        throw new CExceptionSettings("Unknown in Dependency rule");
                    }

                    rtnString += " ";
                }

                rtnString = rtnString.Trim();
                return rtnString;
            }
        }

        /// <summary>
        /// Gets the RSF4 style dependency rule
        /// </summary>
        public string DependencyRuleRSF4 {
            get { return DependencyRule; }
        }

        /// <summary>
        /// Gets the RSF3 style dependency rule
        /// </summary>
        public string DependencyRuleRSF3 {
            // The raw text given to the constructor, returned unparsed.
            get { return m_DependencyRule; }
        }

        public Dependencies(string DependancyRule, CSettingsList SetsList) {
            m_DependencyRule = DependancyRule;
            // Parsing happens once here. Setting references are held as tokens and resolved only
            // when the rule is evaluated or written back out.
            m_Dependencies = DependencyFactory.ParseDependency(DependancyRule, SetsList);
        }

        /// <summary>
        ///  Returns true if any of the dependency rules match in a specified group
        /// </summary>
        /// <param name="GroupNumber">Group Number to check. A match in any group means return true</param>
        /// <returns>True or false</returns>
        public bool ProcessDependancies(int GroupNumber) {
            // A null or empty rule means no condition, so the result is true. Otherwise a fresh
            // stack is built and every token runs in order for the single group asked for. For
            // example, with "S2 V0 !=" and setting 2 holding 4 in that group, 4 and then 0 are
            // pushed, != leaves 1, and the result is true.
            bool returnVal = true;
            if (!String.IsNullOrEmpty(m_DependencyRule)) {
                Stack<DependencyValue> Stack = new Stack<DependencyValue>();

                foreach (DependencyRule token in m_Dependencies) {
                    token.Operate(Stack, GroupNumber);
                }

                // At the end of processing we should have one value left on the stack
                if (Stack.Count != 1) {
                    // Leftover or missing operands, as in "S1 V2" with no operator, end up here.
                    throw new CExceptionSettings("Error while parsing Dependency Rule");
                }

                returnVal = Stack.Pop().BoolValue;

            }

            return returnVal;
        }

        public void NotifyDependants() {
            // Every setting reference, whether by index, by identifier or through "@", marks its
            // target as having dependants. References that don't resolve are skipped, and
            // operators and values are ignored.
            foreach (DependencyRule token in m_Dependencies) {
                if (token is DependencyBase) {
                    CSettingBase Dependant = ((DependencyBase)token).GetDependantSetting();
                    if (Dependant != null) {
                        Dependant.AreAnyDependantOnMe = true;
                    }
                }
            }
        }
        #endregion
    } //end of class 'dependencies'
}
