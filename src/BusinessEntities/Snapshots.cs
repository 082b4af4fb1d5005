/*
 * Loads capture positions from the text file at Config.SnapshotsPath into a list, keeping the
 * file's order. The constructor creates the list and then calls Initialize; when the file is
 * missing, Ticks stays empty.
 */
using CalsaVia.Utils;
using System;
using System.Collections.Generic;

namespace CalsaVia.BusinessEntities
{
    /// <summary>
    /// Repère les captures effectuées pendant l'enregistrement
    /// </summary>
    public class Snapshots
    {
        /// <summary>
        /// Identifie les captures enregistrées
        /// </summary>
        public List<TimeSpan> Ticks { get; set; }

        public Snapshots()
        {
            this.Ticks = new List<TimeSpan>();
            this.Initialize();
        }

        private void Initialize()
        {
            if (System.IO.File.Exists(Config.SnapshotsPath))
            {
                string[] alines = System.IO.File.ReadAllLines(Config.SnapshotsPath);
                if (alines != null && alines.Length > 0)
                {
                    foreach (var line in alines)
                    {
                        // Blank or unparseable lines are dropped. Duplicates are found by
                        // comparing TotalMilliseconds, so "00:01:20" and "00:01:20.000" count as
                        // one tick.
                        if (!string.IsNullOrWhiteSpace(line) && TimeSpan.TryParse(line, out var position) && !this.Ticks.Exists(ts => ts.TotalMilliseconds == position.TotalMilliseconds))
                        {
                            this.Ticks.Add(position);
                        }
                    }
                }
            }
        }
    }
}
