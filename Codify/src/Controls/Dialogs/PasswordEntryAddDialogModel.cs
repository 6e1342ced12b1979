/*
 * Holds the PasswordEntry that the add dialog edits and raises a change notification when the
 * entry is replaced.
 */
using AbSettings;

namespace Codify.Controls.Dialogs
{
    /// <summary>
    /// View model for PasswordEntryAddDialog.xaml
    /// </summary>
    public class PasswordEntryAddDialogModel : ViewModelBase
    {
        private PasswordEntry _entry;

        public PasswordEntry Entry
        {
            get
            {
                // Lazily creates an entry, so Entry is never null for bindings even before
                // anything is assigned.
                if (_entry == null)
                {
                    _entry = new PasswordEntry();
                }
                return _entry;

            }
            set
            {
                _entry = value;
                InvokePropertyChanged("Entry");
            }
        }
    }
}
