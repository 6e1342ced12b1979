/*
 * A dialog owned by the application's main window that closes when its close button is clicked.
 */
using System.Windows;
using AbGui;

namespace Codify.Controls.Dialogs
{
    /// <summary>
    /// Interaction logic for PasswordOverviewDialog.xaml
    /// </summary>
    public partial class PasswordOverviewDialog : ShadowedWindow
    {
        public PasswordOverviewDialog()
        {
            InitializeComponent();
            // An owned window stays above its owner and closes with it.
            Owner = Application.Current.MainWindow;
        }

        private void CloseButton_OnClick(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
