/*
 * A modal window owned by the main window. Its save button reports acceptance through
 * DialogResult, while its close button only closes the window.
 */
using System.Windows;
using System.Windows.Controls;
using AbGui;

namespace Codify.Controls.Dialogs
{
    /// <summary>
    /// Interaction logic for PasswordEntryAddDialog.xaml
    /// </summary>
    public partial class PasswordEntryAddDialog : ShadowedWindow
    {
        public PasswordEntryAddDialog()
        {
            InitializeComponent();
            Owner = Application.Current.MainWindow;
        }

        private void SaveButton_OnClick(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult closes a window opened with ShowDialog and makes that call
            // return true, whereas Close leaves it false.
            DialogResult = true;
        }

        private void CloseButton_OnClick(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
