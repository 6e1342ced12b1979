/*
 * Main window: it records itself as Instance, binds to App.ViewModel and passes its form switcher
 * to a new MainModel. Other code calls its public methods to report input problems in a message
 * box titled like the window, or to show or collapse the loading indicator.
 */
using System.Windows;
using AbSettings;
using Codify.Model;

namespace Codify
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow
    {
        public static MainWindow Instance { get; private set; }

        public MainWindow()
        {
            InitializeComponent();
            Instance = this;
            // App_OnStartup creates App.ViewModel before it builds this window, so on that path
            // the binding gets a view model rather than null.
            DataContext = App.ViewModel;
            new MainModel(m_formSwitcher);
        }

        public void contentMissing()
        {
            tell(C.L.ContentMissing);
        }

        public void passwordMissing()
        {
            tell(C.L.PasswordMissing);
        }

        public void contentWrong()
        {
            tell(C.L.ContentWrong);
        }

        public void passwordWrong()
        {
            tell(C.L.PasswordWrong);
        }

        public void toggleLoadingProgress(bool isLoading)
        {
            m_loadingProgress.Visibility = isLoading ? Visibility.Visible : Visibility.Collapsed;
        }

        private void tell(string message)
        {
            MessageBox.Show(this, message, Title);
        }

        private void SettingsButton_OnClick(object sender, RoutedEventArgs e)
        {
            new SettingsView().ShowDialog();
        }
    }
}
