using CalsaVia.Utils;
using System.Collections.Generic;

namespace CalsaVia.BusinessEntities
{
    public class Recorder
    {
        /// <summary>
        /// Contient la valeur du nom du recorder (caméra, télé)
        /// </summary>
        public string Nom { get; set; }

        /// <summary>
        /// Chemin du fichier où sont stockés les enregistrements du Device
        /// </summary>
        public string RecordsPath { get; set; }

        public Recorder()
        {
        }

        public static List<KeyValuePair<Recorder, string>> LoadFiles()
        {
            var aFiles = new List<KeyValuePair<Recorder, string>>();
            // Each angle is added only when its setting has text, so if only B is set, B is the
            // first entry.
            if (!string.IsNullOrWhiteSpace(Config.VideoAngleA))
            {
                // The name shown on the angle buttons is fixed here; the value is the configured
                // video path.
                aFiles.Add(new KeyValuePair<Recorder, string>(new Recorder { Nom = "Angle A" }, Config.VideoAngleA));
            }
            if (!string.IsNullOrWhiteSpace(Config.VideoAngleB))
            {
                aFiles.Add(new KeyValuePair<Recorder, string>(new Recorder { Nom = "Angle B" }, Config.VideoAngleB));
            }

            return aFiles;
        }
    }
}
