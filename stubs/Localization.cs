// Stand-in for the localization plug-in's ScriptLocalization: not the plug-in. Looks a term up in
// the game's terms file, Terms.csv (a header line, then term,English text), copied beside the
// program.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace I2.Loc
{
    public static class ScriptLocalization
    {
        private static Dictionary<string, string> _terms;

        /// <summary>
        /// The English text of the term, or null when the file has no such term.
        /// </summary>
        public static string Get(string term, bool fixForRightToLeft)
        {
            if (_terms == null)
            {
                _terms = File.ReadLines(Path.Combine(AppContext.BaseDirectory, "Terms.csv")).Skip(1)
                    .Select(l => l.Split(new[] { ',' }, 2)).ToDictionary(p => p[0], p => p[1]);
            }

            string text;
            return _terms.TryGetValue(term, out text) ? text : null;
        }
    }
}
