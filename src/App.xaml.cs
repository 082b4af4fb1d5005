/*
 * Lets only one instance run by claiming a named system mutex at startup, then copies a configured
 * color into the application resources as a brush.
 */
using System.Threading;
using System.Windows;

namespace CalsaVia
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        public static new App Current => (App)Application.Current;

        Mutex singleAppMutex;

        protected override void OnStartup(StartupEventArgs e)
        {
            // createdNew is false when another process already created this name, so this instance
            // shuts down before any initialization.
            singleAppMutex = new Mutex(true, "CalsaVia", out bool createdNew);
            if (!createdNew)
            { // App is already running!
                singleAppMutex = null;
                Application.Current.Shutdown(); return;
            }

            InitApplication();
            base.OnStartup(e);
        }

        void InitApplication()
        {
            InitColors();
        }

        void InitColors()
        {
            // BrushConverter parses the configured color string into a Brush that XAML can look up
            // by this key.
            Application.Current.Resources["FillSliderElapsedColorBrush"] = new System.Windows.Media.BrushConverter().ConvertFrom(Utils.Config.FillSliderElapsedColor);
        }
    }
}
