/*
 * Holds an editable copy of a PasswordEntry for the edit dialog and raises a change notification
 * when that copy is replaced.
 */
using AbSettings;

namespace Codify.Controls.Dialogs
{
    /// <summary>
    /// View model for PasswordEntryEditDialog.xaml
    /// </summary>
    public class PasswordEntryEditDialogModel : ViewModelBase
    {
        private PasswordEntry _entry;

        public PasswordEntry Entry
        {
            get
            {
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

        public PasswordEntryEditDialogModel(PasswordEntry entry)
        {
            // Entry is still null here, so the getter creates a new entry, and only the name and
            // password are copied into it. Edits to Entry therefore leave the passed entry
            // unchanged.
            Entry.EntryName = entry.EntryName;
            Entry.Password = entry.Password;
        }
    }
}
