using System.Windows;

namespace Codify.Controls.Forms
{
    /// <summary>
    /// Interaction logic for BuyFormViewer.xaml: tells what the full version offers; the shop
    /// itself is not part of this program.
    /// </summary>
    public partial class BuyFormViewer
    {
        public BuyFormViewer()
        {
            InitializeComponent();
            Owner = Application.Current.MainWindow;
        }

        private void CloseButton_OnClick(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
