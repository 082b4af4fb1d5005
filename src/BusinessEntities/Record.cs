using System.Collections.Generic;

namespace CalsaVia.BusinessEntities
{
    /// <summary>
    /// Représente un repérage d'enregistrement de lecture
    /// </summary>
    public class Record
    {
        /// <summary>
        /// Scores pendant le repérage
        /// </summary>
        public Scores Scores { get; set; }

        /// <summary>
        /// Snapshots pendant le repérage
        /// </summary>
        public Snapshots Snapshots { get; set; }

        /// <summary>
        /// Contient les fichiers associés aux Recorders du repérage
        /// </summary>
        public List<KeyValuePair<Recorder, string>> Files { get; set; }

        /// <summary>
        /// Scores and Snapshots read their files here, and the Files list is built from the
        /// settings, so the record is filled when it is created.
        /// </summary>
        public Record()
        {
            this.Scores = new Scores();
            this.Snapshots = new Snapshots();
            // Files holds zero to two entries in angle order A then B, and the player looks them
            // up by that index.
            this.Files = Recorder.LoadFiles();
        }
    }
}
