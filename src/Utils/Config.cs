namespace CalsaVia.Utils
{
    /// <summary>
    /// Every property reads the settings again on each access; no value is cached.
    /// </summary>
    public static class Config
    {
        /// <summary>
        /// Couleur des slider
        /// </summary>
        public static string FillSliderElapsedColor => ObnoVex_Utils.Utils.Config.ReadString(nameof(FillSliderElapsedColor));

        /// <summary>
        /// Angle de vue A
        /// </summary>
        public static string VideoAngleA => ObnoVex_Utils.Utils.Config.ReadString("VideoAngle1");

        /// <summary>
        /// Angle de vue B
        /// </summary>
        public static string VideoAngleB => ObnoVex_Utils.Utils.Config.ReadString("VideoAngle2");

        /// <summary>
        /// Chemin du fichier captures
        /// </summary>
        public static string SnapshotsPath => ObnoVex_Utils.Utils.Config.ReadString(nameof(SnapshotsPath));

        /// <summary>
        /// Chemin du fichier scores
        /// </summary>
        public static string ScoresPath => ObnoVex_Utils.Utils.Config.ReadString(nameof(ScoresPath));

        /// <summary>
        /// Nombre de milisecondes déduites aux snapshots et scores
        /// </summary>
        public static int TimeToSubstract => ObnoVex_Utils.Utils.Config.ReadInt(nameof(TimeToSubstract));
    }
}
