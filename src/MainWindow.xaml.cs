/*
 * Main window that creates a Record in its constructor, which reads the configured scores,
 * snapshots and video paths from disk at that point. On load it becomes the application's main
 * window and closes with a message when no video file is configured.
 */
using CalsaVia.BusinessEntities;
using System.Windows;

namespace CalsaVia
{
    /// <summary>
    /// Logique d'interaction pour MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        #region PROPERTIES
        /// <summary>
        /// Enr repéré par sa télé seule ou avec camera
        /// </summary>
        public Record Record
        {
            get { return (Record)GetValue(RecordProperty); }
            set { SetValue(RecordProperty, value); }
        }

        /// <summary>
        /// Identifie l'enregistrement en cours.
        /// </summary>
        public static readonly DependencyProperty RecordProperty = DependencyProperty.Register(nameof(Record), typeof(Record), typeof(MainWindow), new PropertyMetadata(null));
        #endregion
        #region CONSTRUCTOR
        public MainWindow()
        {
            this.InitializeComponent();

            // Record is set after InitializeComponent; because it is a dependency property,
            // bindings to it update when it is assigned.
            this.Record = new Record();
        }
        #endregion
        #region EVENTS
        private void This_Loaded(object sender, RoutedEventArgs e)
        {
            Application.Current.MainWindow = this;

            // Files is empty when neither VideoAngle1 nor VideoAngle2 is configured, and then the
            // window closes.
            if (this.Record.Files?.Count == 0)
            {
                MessageBox.Show("Aucun fichier trouvé pour la lecture, fermeture de l'application !");
                this.Close();
            }
        }
        #endregion
    }
}
