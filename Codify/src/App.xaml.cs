using System.Windows;
using AbSettings;
using Codify.Model;

namespace Codify
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App
    {
        public static MainWindowViewModel ViewModel { get; private set; }

        private void App_OnStartup(object sender, StartupEventArgs e)
        {
            // The first use of G creates the folder that the settings, the log and the password
            // store live in, before the view model reads the store.
            G.log("Starting " + G.S.ApplicationTitle + " " + G.S.AppVersion);
            ViewModel = new MainWindowViewModel();
            new MainWindow().Show();
        }

        public static void CheckForUpdates(bool silent)
        {
            new ApplicationTemplateApiCall().Execute();
        }
    }
}
