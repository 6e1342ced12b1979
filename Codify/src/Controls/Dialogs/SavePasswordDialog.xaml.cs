/*
 * A modal save window owned by the main window that reports acceptance through DialogResult.
 */
using System.Windows;
using System.Windows.Controls;
using AbGui;

namespace Codify.Controls.Dialogs
{
    /// <summary>
    /// Interaction logic for SavePasswordDialog.xaml
    /// </summary>
    public partial class SavePasswordDialog : ShadowedWindow
    {
        public SavePasswordDialog()
        {
            InitializeComponent();
            Owner = Application.Current.MainWindow;
            // Bindings resolve against the application-wide App.ViewModel rather than a model
            // specific to this dialog.
            DataContext = App.ViewModel;
        }

        private void SaveButton_OnClick(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }

        private void CloseButton_OnClick(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
