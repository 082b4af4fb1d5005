/*
 * Loads score times from the text file at Config.ScoresPath into a dictionary keyed by elapsed
 * time, with an empty string as each value. The constructor creates the dictionary and then calls
 * Initialize, so the file is read once, when the object is created.
 */
using CalsaVia.Utils;
using System;
using System.Collections.Generic;

namespace CalsaVia.BusinessEntities
{
    /// <summary>
    /// Représente un score plus le temps depuis le début de l'enregistrement
    /// </summary>
    public class Scores
    {
        /// <summary>
        /// Identifie les scores enregistrés
        /// </summary>
        public Dictionary<TimeSpan, string> ScoreByTicks { get; set; }

        public Scores()
        {
            this.ScoreByTicks = new Dictionary<TimeSpan, string>();
            this.Initialize();
        }

        private void Initialize()
        {
            // When the file is missing, ScoreByTicks stays empty rather than throwing.
            if (System.IO.File.Exists(Config.ScoresPath))
            {
                string[] alines = System.IO.File.ReadAllLines(Config.ScoresPath);
                if (alines != null && alines.Length > 0)
                {
                    foreach (var line in alines)
                    {
                        // Blank lines and lines TimeSpan cannot parse are skipped; "00:01:20"
                        // becomes 80 seconds. A repeated time is kept only once.
                        if (!string.IsNullOrWhiteSpace(line) && TimeSpan.TryParse(line, out var time))
                        {
                            if (!this.ScoreByTicks.ContainsKey(time))
                            {
                                this.ScoreByTicks.Add(time, "");
                            }
                        }
                    }
                }
            }
        }
    }
}
