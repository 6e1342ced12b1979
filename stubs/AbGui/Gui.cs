// Stand-ins for the maker's WPF helpers: window and control bases, a link label, process start
// and the delegate command.
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace AbGui
{
    public class ShadowedWindow : Window
    {
    }

    public class FormSwitcher : ContentControl
    {
    }

    public class Link : Label
    {
        public event EventHandler Click;

        public Link()
        {
            Cursor = Cursors.Hand;
            Foreground = Brushes.Blue;
        }

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);
            var handler = Click;
            if (handler != null) handler(this, EventArgs.Empty);
        }
    }

    public static class Helper
    {
        public static Process CreateProcess(string path)
        {
            return Process.Start(path);
        }
    }
}

namespace AbGui.Commands
{
    public class DelegateCommand : ICommand
    {
        private readonly Action<object> _execute;

        public DelegateCommand(Action<object> execute)
        {
            _execute = execute;
        }

        public event EventHandler CanExecuteChanged
        {
            add { }
            remove { }
        }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            _execute(parameter);
        }
    }
}
