// Stand-ins for small types of the maker's libraries: the language description, the licence kinds
// and the first-run registration wizard (a welcome window that registers nothing).
using System.Windows;
using System.Windows.Controls;
using AbSettings;

namespace AbFlexTrans
{
    public class LanguageInfo
    {
        public LanguageInfo(string name, string code)
        {
            Name = name;
            Code = code;
        }

        public string Name { get; private set; }

        public string Code { get; private set; }

        public override string ToString()
        {
            return Name;
        }
    }
}

namespace AbCommons.Enums
{
    public enum LicenseTypeEnum
    {
        Trial,
        Full
    }
}

namespace AbLiteRegistration
{
    public class WizardView : Window
    {
        public WizardView()
        {
            Title = G.S.ApplicationTitle;
            SizeToContent = SizeToContent.WidthAndHeight;
            WindowStartupLocation = WindowStartupLocation.CenterScreen;
            var closeButton = new Button { Content = "Close", HorizontalAlignment = HorizontalAlignment.Right, Margin = new Thickness(0, 10, 0, 0) };
            closeButton.Click += (sender, e) => Close();
            Content = new StackPanel
            {
                Margin = new Thickness(20),
                Children = { new TextBlock { Text = "Welcome to " + G.S.AppName + "." }, closeButton }
            };
        }
    }
}
