using System;
using System.Collections.Generic;

namespace Fenlelio.CommandLineParser
{
    /// <summary>
    /// An option given as "-x" or "--long"; values it could not take are kept in InvalidValues.
    /// </summary>
    public abstract class CommandLineOption
    {
        private char m_Short;
        private string m_Long;
        private bool m_Seen = false;
        private List<string> m_InvalidValues = new List<string>();

        public char Short { get { return m_Short; } }
        public string Long { get { return m_Long; } }
        public bool Seen { get { return m_Seen; } }
        public List<string> InvalidValues { get { return m_InvalidValues; } }

        /// <summary>
        /// True when the option reads the next argument as its value.
        /// </summary>
        public abstract bool TakesValue { get; }

        protected CommandLineOption(char Short, string Long)
        {
            m_Short = Short;
            m_Long = Long;
        }

        /// <summary>
        /// Called for each time the option is given; Value is null when none came with it.
        /// </summary>
        public virtual void SetSeen(string Value)
        {
            m_Seen = true;
        }
    }

    /// <summary>
    /// A switch without a value; a value given to it ("--compile=x") is invalid.
    /// </summary>
    public class CommandLineOptionSimple : CommandLineOption
    {
        public CommandLineOptionSimple(char Short, string Long) : base(Short, Long) { }

        public override bool TakesValue { get { return false; } }

        public override void SetSeen(string Value)
        {
            base.SetSeen(Value);
            if (Value != null)
                InvalidValues.Add(Value);
        }
    }

    /// <summary>
    /// An option with one string value ("-T value", "--title value" or "--title=value"); the last
    /// one given wins, and a missing value is invalid.
    /// </summary>
    public class CommandLineOptionString : CommandLineOption
    {
        private string m_Value;

        public CommandLineOptionString(char Short, string Long) : base(Short, Long) { }

        public override bool TakesValue { get { return true; } }

        public override void SetSeen(string Value)
        {
            base.SetSeen(Value);
            if (Value == null)
                InvalidValues.Add(String.Empty);
            else
                m_Value = Value;
        }

        public string GetValueStringOrDefault(string Default)
        {
            return m_Value ?? Default;
        }
    }

    public class CommandLineParser
    {
        private List<CommandLineOption> m_Options = new List<CommandLineOption>();
        private List<string> m_UnknownOptions = new List<string>();

        public List<string> UnknownOptions { get { return m_UnknownOptions; } }

        public List<CommandLineOption> InvalidOptions
        {
            get { return m_Options.FindAll(delegate(CommandLineOption Option) { return Option.InvalidValues.Count > 0; }); }
        }

        public bool IsValid { get { return m_UnknownOptions.Count == 0 && InvalidOptions.Count == 0; } }

        public void AddOption(CommandLineOption Option)
        {
            m_Options.Add(Option);
        }

        /// <summary>
        /// Reads the options from Args and returns the arguments that are not options, in order.
        /// "--" ends the options.
        /// </summary>
        public string[] Parse(string[] Args)
        {
            List<string> Unswitched = new List<string>();

            for (int i = 0; i < Args.Length; i++)
            {
                string Arg = Args[i];
                string Value = null;
                CommandLineOption Option = null;

                if (Arg == "--")
                {
                    for (i++; i < Args.Length; i++)
                        Unswitched.Add(Args[i]);
                    break;
                }
                else if (Arg.StartsWith("--"))
                {
                    string Name = Arg.Substring(2);
                    int Equals = Name.IndexOf('=');
                    if (Equals >= 0)
                    {
                        Value = Name.Substring(Equals + 1);
                        Name = Name.Substring(0, Equals);
                    }
                    Option = m_Options.Find(delegate(CommandLineOption o) { return o.Long == Name; });
                }
                else if (Arg.Length == 2 && Arg[0] == '-')
                {
                    Option = m_Options.Find(delegate(CommandLineOption o) { return o.Short == Arg[1]; });
                }
                else
                {
                    Unswitched.Add(Arg);
                    continue;
                }

                if (Option == null)
                {
                    m_UnknownOptions.Add(Arg);
                    continue;
                }

                if (Value == null && Option.TakesValue && i + 1 < Args.Length)
                    Value = Args[++i];

                Option.SetSeen(Value);
            }

            return Unswitched.ToArray();
        }
    }
}
