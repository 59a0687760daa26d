// Stands in for I2 Localization (ScriptLocalization.Get): a small replacement written from the
// client's calls. The texts come from the client's plain term table Localization.csv (lines
// "term;text", one language) beside the program.
using System;
using System.Collections.Generic;
using System.IO;

namespace I2.Loc
{
    /// <summary>Looks up the text of a term.</summary>
    public static class ScriptLocalization
    {
        /// <summary>The term table, read at the first lookup.</summary>
        private static Dictionary<string, string> terms;

        /// <summary>Gets the text of the term; a term with no entry comes back as itself.</summary>
        public static string Get(string term)
        {
            if (ScriptLocalization.terms == null)
            {
                ScriptLocalization.terms = ScriptLocalization.Load();
            }

            string text;
            return ScriptLocalization.terms.TryGetValue(term, out text) ? text : term;
        }

        /// <summary>Reads Localization.csv (the first ';' of a line ends the term).</summary>
        private static Dictionary<string, string> Load()
        {
            var table = new Dictionary<string, string>();
            var path = Path.Combine(AppContext.BaseDirectory, "Localization.csv");
            foreach (var line in File.ReadAllLines(path))
            {
                var split = line.IndexOf(';');
                if (split >= 0)
                {
                    table[line.Substring(0, split)] = line.Substring(split + 1);
                }
            }

            return table;
        }
    }
}
