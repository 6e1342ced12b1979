/*
 * Holds the application's form switcher and exposes the most recently constructed MainModel
 * through the static Instance property, raising a change notification whenever the switcher is
 * replaced.
 */
using System.Windows;
using Codify.Controls;

namespace Codify.Model
{
    public class MainModel : AbSettings.ViewModelBase
    {
        public static MainModel _instance;

        public static MainModel Instance
        {
            get { return _instance; }
        }


        private AbGui.FormSwitcher _formSwitcher;

        public AbGui.FormSwitcher FormSwitcher
        {
            get { return _formSwitcher; }
            set
            {
                _formSwitcher = value;
                InvokePropertyChanged("FormSwitcher");
            }
        }

        public MainModel(AbGui.FormSwitcher control)
        {
            // Instance stays null until the first construction, and each later construction
            // replaces it.
            _instance = this;
            _formSwitcher = control;
        }
    }
}
