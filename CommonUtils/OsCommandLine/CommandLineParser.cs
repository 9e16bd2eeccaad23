/*
 * Parses arguments into a case-insensitive switch table that HasSwitch and GetValue query.
 */
using System;
using System.Collections.Generic;
namespace CommonUtils.OsCommandLine
{
    public interface ICommandLineParser
    {
        bool HasSwitch(string name);
        string GetValue(string name);
    }

    /// <summary>
    /// 命令行开关："-name value" 或单独的 "-name"
    /// </summary>
    public class CommandLineParser : ICommandLineParser
    {
        private readonly Dictionary<string, string> m_switches = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public CommandLineParser(string[] args)
        {
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i].StartsWith("-"))
                {
                    // The next argument is the value only if it exists and has no leading dash:
                    // "-log a.txt -fcode" gives log "a.txt" and fcode "".
                    bool hasValue = i + 1 < args.Length && !args[i + 1].StartsWith("-");
                    // A repeated switch keeps its last value, and stray arguments are dropped.
                    m_switches[args[i].Substring(1)] = hasValue ? args[i + 1] : "";
                    if (hasValue) i++;
                }
            }
        }

        public bool HasSwitch(string name)
        {
            return m_switches.ContainsKey(name);
        }

        public string GetValue(string name)
        {
            string value;
            // Null for an absent switch, empty for a switch without a value.
            return m_switches.TryGetValue(name, out value) ? value : null;
        }
    }
}
