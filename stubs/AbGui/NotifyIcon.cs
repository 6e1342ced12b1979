// Stand-in for the maker's notify icon: balloons shown in a popup at the bottom right of the work
// area for the given time, the default balloon content and its model.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using AbGui.Commands;
using AbSettings;

namespace AbGui.NotifyIcon
{
    public class TrayIcon
    {
        private Popup _popup;
        private DispatcherTimer _timer;

        public void Balloon(UIElement balloon, int milliseconds, PopupAnimation animation, bool staysOpen)
        {
            CloseBalloon();
            // Offsets past the work area are moved back onto the screen, so the popup ends up in the corner.
            _popup = new Popup
            {
                Child = balloon,
                PopupAnimation = animation,
                AllowsTransparency = true,
                StaysOpen = staysOpen,
                Placement = PlacementMode.AbsolutePoint,
                HorizontalOffset = SystemParameters.WorkArea.Right,
                VerticalOffset = SystemParameters.WorkArea.Bottom,
                IsOpen = true
            };
            _timer = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(milliseconds) };
            _timer.Tick += (sender, e) => CloseBalloon();
            _timer.Start();
        }

        public void CloseBalloon()
        {
            if (_timer != null) _timer.Stop();
            if (_popup != null) _popup.IsOpen = false;
        }
    }

    public class BalloonModel
    {
        public BalloonModel()
        {
            IsMainButtonVisible = true;
            CloseCommand = new DelegateCommand(param => G.N.CloseBalloon());
        }

        public string Text { get; set; }

        public string ButtonText { get; set; }

        public ICommand ButtonCommand { get; set; }

        public bool IsMainButtonVisible { get; set; }

        public ICommand CloseCommand { get; private set; }
    }
}

namespace AbGui.Controls.NotifyIcon
{
    public class DefaultNotificationPopup : UserControl
    {
        public DefaultNotificationPopup()
        {
            var text = new TextBlock { MaxWidth = 300, TextWrapping = TextWrapping.Wrap };
            text.SetBinding(TextBlock.TextProperty, "Text");
            var button = new Button { HorizontalAlignment = HorizontalAlignment.Right, Margin = new Thickness(0, 8, 0, 0), Padding = new Thickness(10, 2, 10, 2) };
            button.SetBinding(ContentProperty, "ButtonText");
            button.SetBinding(ButtonBase.CommandProperty, "ButtonCommand");
            button.SetBinding(VisibilityProperty, new Binding("IsMainButtonVisible") { Converter = new BooleanToVisibilityConverter() });
            Content = new Border
            {
                Background = SystemColors.InfoBrush,
                BorderBrush = Brushes.Gray,
                BorderThickness = new Thickness(1),
                Padding = new Thickness(10),
                Child = new StackPanel { Children = { text, button } }
            };
        }
    }
}
