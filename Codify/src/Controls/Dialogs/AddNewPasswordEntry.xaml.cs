/*
 * An inline add form that switches between a plus button and an edit grid. Opening the form binds
 * a fresh PasswordEntry as DataContext, adding hands that entry to the shared App.ViewModel, and
 * closing reuses the delete handler.
 */
using System.Windows;
using System.Windows.Controls;

namespace Codify.Controls.Dialogs
{
    /// <summary>
    /// Interaction logic for AddNewPasswordEntry.xaml
    /// </summary>
    public partial class AddNewPasswordEntry
    {
        public AddNewPasswordEntry()
        {
            InitializeComponent();
            DataContext = new PasswordEntry();
            if(App.ViewModel.PasswordEntries.Count > 5)
            {
                Margin = new Thickness(-17, 0, 0, 0);
            }
        }

        private void Add_Button_OnClick(object sender, RoutedEventArgs e)
        {
            App.ViewModel.AddPasswordEntry((PasswordEntry)DataContext);
            // Checked right after the add, so the -17 left margin is applied exactly when the
            // count goes from five to six, the same threshold the constructor uses.
            if (App.ViewModel.PasswordEntries.Count == 6)
            {
                Margin = new Thickness(-17, 0, 0, 0);
            }
            // Reuses the delete handler to collapse the form once the entry is added.
            Delete_Button_OnClick(sender, e);
        }

        private void Delete_Button_OnClick(object sender, RoutedEventArgs e)
        {
            EditFormGrid.Visibility = Visibility.Collapsed;
            PlusButton.Visibility = Visibility.Visible;
        }

        private void Plus_Button_OnClick(object sender, RoutedEventArgs e)
        {
            DataContext = new PasswordEntry();
            EditFormGrid.Visibility = Visibility.Visible;
            PlusButton.Visibility = Visibility.Collapsed;
        }
    }
}
