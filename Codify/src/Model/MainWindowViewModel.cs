/*
 * Drives the main window: a text area whose content is encrypted or decrypted in place with the
 * current password, file encryption and decryption run on a thread pool worker, and a list of
 * saved password entries kept on disk as an encrypted XML file. UI actions arrive as lazily
 * created DelegateCommand objects that read and write the bound properties MainText,
 * EncryptionPassword and FileName. Adding, editing and deleting entries each end in
 * SerializePasswordEntries, which rewrites the whole store, while the field initializer loads it
 * once per instance. File workers report back only through Dispatcher.BeginInvoke.
 */
using AbGui;
using AbGui.Commands;
using AbGui.Controls.NotifyIcon;
using AbGui.NotifyIcon;
using AbSettings;
using Codify.Controls;
using Codify.Controls.Dialogs;
using Codify.Controls.Forms;
using Codify.Helper;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Security.Cryptography;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Xml.Serialization;
using System.Windows.Controls.Primitives;

namespace Codify.Model
{
    public class MainWindowViewModel : ViewModelBase
    {
        private bool _modeDecrypt;
        private string _mainText;
        private string _encryptionPassword;
        private string _fileName;
        /// <summary>
        /// Loaded when the instance is built, before the constructor body runs, so a store that
        /// cannot be decrypted or parsed makes construction throw.
        /// </summary>
        private ObservableCollection<PasswordEntry> _passwordEntries = DeserializePasswordEntries();

        public bool ModeDecrypt
        {

            get { return _modeDecrypt; }
            set
            {
                _modeDecrypt = value;
                InvokePropertyChanged("ModeDecrypt");

            }
        }

        public string MainText
        {
            get { return _mainText; }
            set
            {
                _mainText = value;
                InvokePropertyChanged("MainText");
            }
        }

        /// <summary>
        /// Shared by the text and file commands, and compared against the saved entries by
        /// isNewPassword to decide whether to offer saving it.
        /// </summary>
        public string EncryptionPassword
        {
            get { return _encryptionPassword; }
            set
            {
                _encryptionPassword = value;
                InvokePropertyChanged("EncryptionPassword");
            }
        }

        /// <summary>
        /// Set on the UI thread by the file commands just before a worker is queued, and read by
        /// that worker when it starts.
        /// </summary>
        public string FileName
        {
            get { return _fileName; }
            set
            {
                _fileName = value;
                InvokePropertyChanged("FileName");
            }
        }

        /// <summary>
        /// Builds an output path next to the source that does not exist yet, by appending
        /// ".crypted" and numbering the base name on collisions.
        /// </summary>
        static string createNewCryptedFilePath(string filePath)
        {
            string cryptedFileName = Path.GetDirectoryName(filePath) + "\\" + String.Format("{0}.crypted", Path.GetFileName(filePath));
            int i = 1;

            // Counting continues from 1 until a free name appears, so an existing file is never
            // overwritten.
            while(File.Exists(cryptedFileName))
            {

                // Example: for dir\a.txt, first dir\a.txt.crypted is tried, then
                // dir\a-1.txt.crypted, then dir\a-2.txt.crypted.
                cryptedFileName = Path.GetDirectoryName(filePath) + "\\" + String.Format("{0}.crypted", Path.GetFileNameWithoutExtension(filePath)+"-"+Convert.ToString(i)+Path.GetExtension(filePath));
                i++;
            }

            return cryptedFileName;
        }

        /// <summary>
        /// Reverses createNewCryptedFilePath by dropping the last extension, adding a number before
        /// the inner extension when that name is taken.
        /// </summary>
        static string createNewUnCryptedFilePath(string cryptedFilePath)
        {
            string unCryptedFileName = Path.GetDirectoryName(cryptedFilePath) + "\\" + Path.GetFileNameWithoutExtension(cryptedFilePath);
            int i = 1;

            while (File.Exists(unCryptedFileName))
            {
                // Example: for dir\a.txt.crypted, dir\a.txt is tried first; if it exists,
                // stripping two extensions gives "a" and the extension of the last tried name
                // gives ".txt", so dir\a-1.txt, then dir\a-2.txt follow.
                unCryptedFileName = Path.GetDirectoryName(cryptedFilePath) + "\\" + Path.GetFileNameWithoutExtension(Path.GetFileNameWithoutExtension(cryptedFilePath)) + "-" + Convert.ToString(i) + Path.GetExtension(unCryptedFileName);
                i++;
            }

            return unCryptedFileName;
        }

        /// <summary>
        /// Reads the password store from the roaming application-data folder: the encrypted file is
        /// decrypted to a plain XML file beside it, deserialized, and the plain file removed.
        /// </summary>
        static ObservableCollection<PasswordEntry> DeserializePasswordEntries()
        {
            ObservableCollection<PasswordEntry> entries;
            String PasswordPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\Obrotia\\Codify";

            if (File.Exists(PasswordPath + "\\CodifyPasswords.xml.crypted"))
            {
                String SourceFilePath = PasswordPath + "\\CodifyPasswords.xml.crypted";
                String DestinationFile = PasswordPath + "\\CodifyPasswords.xml";

                // The same key literal is used by SerializePasswordEntries, so both must change
                // together or the existing store becomes unreadable.
                CryptoHelper.DecryptFile(SourceFilePath, DestinationFile, "PASSWORD_STORE_KEY_PLACEHOLDER");

                Stream openFileStream = File.Open(DestinationFile, FileMode.Open);
                try
                {
                    XmlSerializer deserializer = new XmlSerializer(typeof(ObservableCollection<PasswordEntry>));

                    entries = (ObservableCollection<PasswordEntry>)deserializer.Deserialize(openFileStream);
                }
                finally
                {
                    // Runs even when deserialization throws, so the decrypted XML does not stay on
                    // disk after a parse failure.
                    openFileStream.Close();
                    File.Delete(DestinationFile);
                }

            }
            else
            {
                // No store yet, as on first run, gives an empty list rather than an error.
                entries = new ObservableCollection<PasswordEntry>();
            }

            return entries;
        }

        public ObservableCollection<PasswordEntry> PasswordEntries
        {
            get { return _passwordEntries; }
            set
            {
                _passwordEntries = value;
                InvokePropertyChanged("PasswordEntries");
            }
        }

        /// <summary>
        /// Rewrites the whole store: the list is serialized to plain XML, that file is encrypted to
        /// the .crypted file, and the plain file is deleted.
        /// </summary>
        public void SerializePasswordEntries()
        {
            String PasswordPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\Obrotia\\Codify\\";
            String DestinationFile = PasswordPath + "CodifyPasswords.xml";
            String DestinationFileCrypted = PasswordPath + "CodifyPasswords.xml.crypted";

            Stream openFileStream = File.Open(DestinationFile, FileMode.Create);
            try
            {
                XmlSerializer serializer = new XmlSerializer(typeof(ObservableCollection<PasswordEntry>));
                serializer.Serialize(openFileStream, PasswordEntries);
                // Closed before encryption so the XML is flushed and the file is no longer held
                // open when CryptoHelper reads it; the second Close in finally then has no further
                // effect.
                openFileStream.Close();

                CryptoHelper.EncryptFile(DestinationFile, DestinationFileCrypted, "PASSWORD_STORE_KEY_PLACEHOLDER");
            }
            finally
            {
                openFileStream.Close();
                // Deleting in finally removes the plain XML whether or not encryption succeeded.
                File.Delete(DestinationFile);
            }
        }

        /// <summary>
        /// Appends an entry and saves the store at once; a null entry throws before anything is
        /// changed.
        /// </summary>
        public void AddPasswordEntry(PasswordEntry entry)
        {
            if (entry == null)
                throw new ArgumentNullException("entry");

            PasswordEntries.Add(entry);
            InvokePropertyChanged("PasswordEntries");
            SerializePasswordEntries();
        }

        private PasswordEntry _selectedPasswordEntry;

        public PasswordEntry SelectedPasswordEntry
        {
            get { return _selectedPasswordEntry; }
            set
            {
                _selectedPasswordEntry = value;
                InvokePropertyChanged("SelectedPasswordEntry");
            }
        }

        private ICommand _editEntryCommand;

        public ICommand EditEntryCommand
        {
            // Each command is created on the first read and cached in its field, and assigning the
            // property replaces the cached command; the same pattern holds for every command
            // below.
            get { return _editEntryCommand ?? (_editEntryCommand = new DelegateCommand(param =>
            {
                if (SelectedPasswordEntry == null)
                    return;

                PasswordEntryEditDialog dialog = new PasswordEntryEditDialog();
                // The dialog model gets the selected entry and exposes the edited result as its
                // Entry, which is added on confirmation.
                PasswordEntryEditDialogModel dialogModel = new PasswordEntryEditDialogModel(SelectedPasswordEntry);
                // Kept in a local before the dialog opens, so the entry removed afterwards is the
                // one passed to the dialog, even if the selection changes meanwhile.
                PasswordEntry oldEntry = SelectedPasswordEntry;
                dialog.DataContext = dialogModel;
                dialog.ShowDialog();

                if(dialog.DialogResult.HasValue && dialog.DialogResult.Value)
                {
                    // Remove does not save, but AddPasswordEntry does, so the store ends up with
                    // the edited entry at the end of the list in place of the old one; a cancelled
                    // dialog changes nothing.
                    PasswordEntries.Remove(oldEntry);
                    AddPasswordEntry(dialogModel.Entry);
                }
            })); }
            set
            {
                _editEntryCommand = value;
                InvokePropertyChanged("EditEntryCommand");
            }
        }

        private ICommand _addEntryCommand;
        public ICommand AddEntryCommand
        {
            // Opens an empty add dialog and saves the new entry only when the dialog returns true.
            get { return _addEntryCommand ?? (_addEntryCommand = new DelegateCommand(param =>
            {
                PasswordEntryAddDialog dialog = new PasswordEntryAddDialog();
                PasswordEntryAddDialogModel dialogModel = new PasswordEntryAddDialogModel();
                dialog.DataContext = dialogModel;
                dialog.ShowDialog();

                if (dialog.DialogResult.HasValue && dialog.DialogResult.Value)
                {
                    AddPasswordEntry(dialogModel.Entry);
                }
            })); }
            set
            {
                _addEntryCommand = value;
                InvokePropertyChanged("AddEntryCommand");
            }

        }

        private ICommand _addPasswordEntryCommand;

        public ICommand AddPasswordEntryCommand
        {
            // Like AddEntryCommand, but does nothing without a current password and prefills the
            // new entry with it, so the user only supplies a name.
            get { return _addPasswordEntryCommand ?? (_addPasswordEntryCommand = new DelegateCommand(param =>
            {
                if (String.IsNullOrEmpty(EncryptionPassword))
                {
                    return;
                }

                PasswordEntryAddDialog dialog = new PasswordEntryAddDialog();
                PasswordEntryAddDialogModel dialogModel = new PasswordEntryAddDialogModel();
                dialogModel.Entry.Password = EncryptionPassword;
                dialog.DataContext = dialogModel;
                dialog.ShowDialog();

                if (dialog.DialogResult.HasValue && dialog.DialogResult.Value)
                {
                    AddPasswordEntry(dialogModel.Entry);
                }
            })); }
            set
            {
                _addPasswordEntryCommand = value;
                InvokePropertyChanged("AddPasswordEntryCommand");
            }
        }


        private ICommand _useEntryCommand;
        public ICommand UseEntryCommand
        {
            // Copies the selected entry's password into EncryptionPassword; with no selection
            // nothing happens.
            get { return _useEntryCommand ?? (_useEntryCommand = new DelegateCommand(param =>
            {
                if(SelectedPasswordEntry != null)
                {
                    EncryptionPassword = SelectedPasswordEntry.Password;
                }
            })); }
            set
            {
                _useEntryCommand = value;
                InvokePropertyChanged("UseEntryCommand");
            }

        }

        private ICommand _deleteEntryCommand;
        public ICommand DeleteEntryCommand
        {
            // Removes the selected entry and rewrites the store; with no selection the store is
            // left untouched.
            get { return _deleteEntryCommand ?? (_deleteEntryCommand = new DelegateCommand(param =>
            {
                if (SelectedPasswordEntry != null)
                {
                    PasswordEntries.Remove(SelectedPasswordEntry);
                    SerializePasswordEntries();
                }
            })); }
            set
            {
                _deleteEntryCommand = value;
                InvokePropertyChanged("DeleteEntryCommand");
            }
        }


        ICommand _generatePasswordCommand;

        public ICommand GeneratePasswordCommand {
            get { return _generatePasswordCommand ?? (_generatePasswordCommand = new DelegateCommand(param =>
            {
                // Replaces the current password with one made by CryptoHelper.GeneratePassword.
                EncryptionPassword = CryptoHelper.GeneratePassword();
            })); }
            set
            {
                _generatePasswordCommand = value;
                InvokePropertyChanged("GeneratePasswordCommand");
            }
        }

        ICommand _pastePasswordCommand;

        public ICommand PastePasswordCommand
        {
            get { return _pastePasswordCommand ?? (_pastePasswordCommand = new DelegateCommand(param =>
            {
                // Clipboard text of 100 or more characters is ignored, leaving the current
                // password unchanged.
                if (Clipboard.GetText().Length<100)
                    EncryptionPassword = Clipboard.GetText();
            })); }
            set
            {
                _pastePasswordCommand = value;
                InvokePropertyChanged("PastePasswordCommand");
            }
        }

        ICommand _fileNewCommand;

        public ICommand FileNewCommand
        {
            get { return _fileNewCommand ?? (_fileNewCommand = new DelegateCommand(param =>
            {
                // Only clears the text; the password and FileName stay as they are.
                MainText = String.Empty;
            })); }
            set
            {
                _fileNewCommand = value;
                InvokePropertyChanged("FileNewCommand");
            }

        }

        ICommand _fileOpenCommand;

        public ICommand FileOpenCommand
        {
            get { return _fileOpenCommand ?? (_fileOpenCommand = new DelegateCommand(param =>
            {
                OpenFileDialog fileDialog = new OpenFileDialog();

                fileDialog.DefaultExt = ".txt";
                fileDialog.Filter = "Text (.txt)|*.txt";

                // ShowDialog returns a nullable bool, so the comparison with true also treats a
                // closed dialog as cancel; the whole file is read into MainText.
                if (fileDialog.ShowDialog() == true)
                {
                    MainText = File.ReadAllText(fileDialog.FileName);
                }

            })); }
            set
            {
                _fileOpenCommand = value;
                InvokePropertyChanged("FileOpenCommand");
            }
        }

        ICommand _fileSaveCommand;

        public ICommand FileSaveCommand
        {
            get { return _fileSaveCommand ?? (_fileSaveCommand = new DelegateCommand(param =>
            {

                SaveFileDialog fileDialog = new SaveFileDialog();
                fileDialog.DefaultExt = ".txt";
                fileDialog.Filter = "Text (.txt)|*.txt";

                // Writes MainText to the chosen file, replacing any file of that name.
                if (fileDialog.ShowDialog() == true)
                {
                    File.WriteAllText(fileDialog.FileName, MainText);
                    return;
                }
            })); }
            set
            {
                _fileSaveCommand = value;
                InvokePropertyChanged("FileSaveCommand");
            }

        }

        ICommand _fileExitCommand;

        public ICommand FileExitCommand
        {
            get { return _fileExitCommand ?? (_fileExitCommand = new DelegateCommand(param =>
            {
                // Ends the process at once with exit code 0, without the normal WPF shutdown
                // sequence.
                Environment.Exit(0);
            })); }
            set
            {
                _fileExitCommand = value;
                InvokePropertyChanged("FileExitCommand");
            }

        }

        ICommand _mainTextCopyCommand;

        public ICommand MainTextCopyCommand
        {
            get { return _mainTextCopyCommand ?? (_mainTextCopyCommand = new DelegateCommand(param =>
            {
                // A null MainText is copied as an empty string, because Clipboard.SetText rejects
                // null.
                if (MainText == null)
                {
                    Clipboard.SetText("");
                    return;
                }
                else
                {
                    Clipboard.SetText(MainText);
                    return;
                }

            })); }
            set
            {
                _mainTextCopyCommand = value;
                InvokePropertyChanged("MainTextCopyCommand");
            }

        }

        ICommand _mainTextDeleteCommand;

        public ICommand MainTextDeleteCommand
        {
            get { return _mainTextDeleteCommand ?? (_mainTextDeleteCommand = new DelegateCommand(param =>
            {
                MainText = "";

            })); }
            set
            {
                _mainTextDeleteCommand = value;
                InvokePropertyChanged("MainTextDeleteCommand");
            }

        }

        /// <summary>
        /// True only for a non-empty password that matches no saved entry exactly; the comparison
        /// is ordinal and case-sensitive, so "Abc" and "abc" count as different.
        /// </summary>
        public Boolean isNewPassword (String password)
        {
            if(String.IsNullOrEmpty(password))
            {
                return false;
            }

                foreach (var entry in PasswordEntries)
                {
                    if (password.Equals(entry.Password))
                    {
                        return false;
                    }
                }
            
            return true;
        }
               




        /// <summary>
        /// Shows a balloon asking whether to save the password, whose button opens the password
        /// overview.
        /// </summary>
        private void showSavePasswordBalloon()
        {
            DefaultNotificationPopup popup = new DefaultNotificationPopup();
            var viewModel = new BalloonModel {Text= AbSettings.Language.Instance.UnknownPasswordQuestion, ButtonCommand= OpenPasswordOverviewCommand, ButtonText=AbSettings.Language.Instance.Save };
            popup.DataContext = viewModel;
            G.N.Balloon(popup,20000,PopupAnimation.Slide,false);
        }

        private void showBalloon(String Message)
        {
            DefaultNotificationPopup popup = new DefaultNotificationPopup();
            var viewModel = new BalloonModel { Text = Message, ButtonText = AbSettings.Language.Instance.Ok };
            // The button offers the password overview only when the current password is not saved
            // yet and the setting asks for it; otherwise it just closes the balloon.
            if(isNewPassword(EncryptionPassword)&&G.AlwaysAskSaveNewPassword)
            {
                viewModel.ButtonCommand = OpenPasswordOverviewCommand;
            }
            else
            {
                viewModel.ButtonCommand = viewModel.CloseCommand;
            }
            popup.DataContext = viewModel;
            G.N.Balloon(popup, 20000, PopupAnimation.Slide, false);
        }

        /// <summary>
        /// Returns MainText with every space, tab, carriage return and line feed removed, so
        /// ciphertext that was wrapped or indented can still be decrypted.
        /// </summary>
        public String removeEmpty(String text)
        {
          String toReturn = MainText.Replace(" ", String.Empty);
          toReturn = toReturn.Replace("\t", String.Empty);
          toReturn = toReturn.Replace("\n", String.Empty);
          toReturn = toReturn.Replace("\r", String.Empty);
          toReturn = toReturn.Replace(Environment.NewLine, String.Empty);

          return toReturn;

        }

        /// <summary>
        /// Replaces MainText with its ciphertext wrapped in colons; missing text or password is
        /// reported on the main window and nothing changes.
        /// </summary>
        public ICommand EncryptTextCommand
        {
            get { return _encryptTextCommand ?? (_encryptTextCommand = new DelegateCommand(param =>
            {
                if (String.IsNullOrEmpty(MainText))
                {
                    MainWindow.Instance.contentMissing();
                    return;
                }

                if (String.IsNullOrEmpty(EncryptionPassword))
                {
                    MainWindow.Instance.passwordMissing();
                    return;
                }

                try
                {
                    // On a FormatException or CryptographicException, MainText keeps its old value
                    // and the matching error is shown on the main window.
                    MainText = ":" + CryptoHelper.Encrypt(MainText, EncryptionPassword) + ":";
                }
                catch (FormatException) { MainWindow.Instance.contentWrong(); }
                catch (CryptographicException) { MainWindow.Instance.passwordWrong(); }

                // Runs even after a failed encryption, offering to save a password that is not in
                // the list yet.
                if (isNewPassword(EncryptionPassword) && G.AlwaysAskSaveNewPassword)
                {
                    OpenPasswordOverviewCommand.Execute(null);
                }

            })); }
            set
            {
                _encryptTextCommand = value;
                InvokePropertyChanged("EncryptTextCommand");
            }
        }
        ICommand _encryptTextCommand;

        /// <summary>
        /// Strips whitespace and the wrapping colons from MainText and replaces it with the
        /// plaintext.
        /// </summary>
        public ICommand DecryptTextCommand
        {
            get { return _decryptTextCommand ?? (_decryptTextCommand = new DelegateCommand(param =>
            {

                // Fewer than 4 characters is treated as missing content before any whitespace is
                // removed.
                if (String.IsNullOrEmpty(MainText) || MainText.Length < 4)
                {
                    MainWindow.Instance.contentMissing();
                    return;
                }

                if (String.IsNullOrEmpty(EncryptionPassword))
                {
                    MainWindow.Instance.passwordMissing();
                    return;
                }

                String removedMainText = removeEmpty(MainText);

                // Guards the Substring below, which needs at least two characters to drop the
                // first and last.
                if (removedMainText.Length < 2)
                {
                    MainWindow.Instance.contentMissing();
                    return;
                }

                // Drops the first and last characters, which are the colons added by
                // EncryptTextCommand; for example ":ab c=:" becomes ":abc=:" after removeEmpty and
                // then "abc=".
                String toDecrypt = removedMainText.Substring(1, removedMainText.Length - 2);

                try
                {
                    MainText = CryptoHelper.Decrypt(toDecrypt, EncryptionPassword);
                }
                catch (FormatException) { MainWindow.Instance.contentWrong(); }
                catch (CryptographicException) { MainWindow.Instance.passwordWrong(); }

                if (isNewPassword(EncryptionPassword) && G.AlwaysAskSaveNewPassword)
                {
                    OpenPasswordOverviewCommand.Execute(null);
                }

            })); }
            set
            {
                _decryptTextCommand = value;
                InvokePropertyChanged("DecryptTextCommand");
            }
        }
        ICommand _decryptTextCommand;


        //File Encryption Thread
        private void encryptFile()
        {
            // Runs on a thread pool thread, so every UI update below is posted through the
            // dispatcher, and each outcome hides the loading indicator before reporting.
            string cryptedFile = createNewCryptedFilePath(FileName);
            try
            {
                CryptoHelper.EncryptFile(FileName, cryptedFile, EncryptionPassword);
            }
            catch (FormatException fexception)
           
            {
                
                // The exception is captured by the closure, so its message is still available when
                // the dispatcher runs the delegate.
                Application.Current.Dispatcher.BeginInvoke(new ThreadStart(() =>
                {
                    MainWindow.Instance.toggleLoadingProgress(false);
                    showBalloon(fexception.Message);
                }));
                return;
            }
            catch (UnauthorizedAccessException)
            {
                Application.Current.Dispatcher.BeginInvoke(new ThreadStart(() =>
                {
                    MainWindow.Instance.toggleLoadingProgress(false);
                    showBalloon(AbSettings.Language.Instance.NoPermission);
                }));
                return;
            }
            catch (IOException ioexception)
            {
                Application.Current.Dispatcher.BeginInvoke(new ThreadStart(() =>
                {
                    MainWindow.Instance.toggleLoadingProgress(false);
                    showBalloon(ioexception.Message);
                }));
                return;
            }
            catch(System.Security.Cryptography.CryptographicException) 
            {
                // A cryptographic failure is reported as a wrong password, not through a balloon.
                Application.Current.Dispatcher.BeginInvoke(new ThreadStart(() =>
                {
                    MainWindow.Instance.toggleLoadingProgress(false);
                    MainWindow.Instance.passwordWrong();
                }));
                return;
            }
            
            // Reached only when no listed exception was thrown, so the success message is shown
            // only after EncryptFile returned.
            Application.Current.Dispatcher.BeginInvoke(new ThreadStart(() =>
            {
                MainWindow.Instance.toggleLoadingProgress(false);
                showBalloon(AbSettings.Language.Instance.FileEncryptionSuccess);
            }));

            return;
        }

        //File Decryption Thread
        private void decryptFile()
        {
            // Same flow as encryptFile, writing the plaintext to a new non-colliding path and
            // reporting through the dispatcher.
            string unCryptedFile = createNewUnCryptedFilePath(FileName);
            try
            {
                CryptoHelper.DecryptFile(FileName, unCryptedFile, EncryptionPassword);
            }
            catch (FormatException fexception) 
            {
               
                Application.Current.Dispatcher.BeginInvoke(new ThreadStart(() =>
                {
                    MainWindow.Instance.toggleLoadingProgress(false);
                    showBalloon(fexception.Message);
                }));
                return;
            }
            catch (UnauthorizedAccessException)
            {
                Application.Current.Dispatcher.BeginInvoke(new ThreadStart(() =>
                {
                    MainWindow.Instance.toggleLoadingProgress(false);
                    showBalloon(AbSettings.Language.Instance.NoPermission);
                }));
                return;
            }
            catch (IOException ioexception)
            {
                Application.Current.Dispatcher.BeginInvoke(new ThreadStart(() =>
                {
                    MainWindow.Instance.toggleLoadingProgress(false);
                    showBalloon(ioexception.Message);
                }));
                return;
            }

            catch (System.Security.Cryptography.CryptographicException) 
            {
                Application.Current.Dispatcher.BeginInvoke(new ThreadStart(() =>
                {
                    MainWindow.Instance.toggleLoadingProgress(false);
                    MainWindow.Instance.passwordWrong();
                }));
                return;
            }
            // Success is reported only when DecryptFile returned without an exception.
            Application.Current.Dispatcher.BeginInvoke(new ThreadStart(() =>
            {
                MainWindow.Instance.toggleLoadingProgress(false);
                showBalloon(AbSettings.Language.Instance.FileDecryptionSuccess);
            }));

            return;
        }


        ICommand _encryptFileCommand;

        public ICommand EncryptFileCommand
        {
            get { return _encryptFileCommand ?? (_encryptFileCommand = new DelegateCommand(param =>
            {
                // Trial licences get the buy dialog instead of file encryption.
                if (G.LicenseType == AbCommons.Enums.LicenseTypeEnum.Trial)
                {
                    BuyFormViewer buyFormViewer = new BuyFormViewer {DataContext = App.ViewModel, m_infoText = {Text = AbSettings.Language.Instance.Buy_InfoText3} };
                    buyFormViewer.ShowDialog();
                    return;
                }

                if (String.IsNullOrEmpty(EncryptionPassword))
                {
                    MainWindow.Instance.passwordMissing();
                    return;
                }

                // Any file type may be chosen; the .txt default extension only affects names typed
                // without an extension.
                OpenFileDialog fileDialog = new OpenFileDialog();

                fileDialog.DefaultExt = ".txt";
                fileDialog.Filter = "All files (*.*)|*.*";

                if (fileDialog.ShowDialog() == true)
                {
                    // The indicator is shown and FileName set on the UI thread before queueing, so
                    // the worker always sees the chosen file.
                    MainWindow.Instance.toggleLoadingProgress(true);
                    FileName = fileDialog.FileName;
                    // Queue a threaded job to encrypt the file
                    ThreadPool.QueueUserWorkItem(state =>
                    {
                        // The worker reads FileName and EncryptionPassword when it runs, so
                        // changing either before it starts changes what is encrypted.
                        encryptFile();
                    });
                }

            })); }
            set
            {
                _encryptFileCommand = value;
                InvokePropertyChanged("EncryptFileCommand");
            }

        }

        ICommand _decryptFileCommand;

        public ICommand DecryptFileCommand
        {
            get { return _decryptFileCommand ?? (_decryptFileCommand = new DelegateCommand(param =>
            {
                // Same licence and password checks as EncryptFileCommand.
                if (G.LicenseType == AbCommons.Enums.LicenseTypeEnum.Trial)
                {
                    BuyFormViewer buyFormViewer = new BuyFormViewer { DataContext = App.ViewModel, m_infoText = { Text = AbSettings.Language.Instance.Buy_InfoText3 } };
                    buyFormViewer.ShowDialog();
                    return;
                }

                if (String.IsNullOrEmpty(EncryptionPassword))
                {
                    MainWindow.Instance.passwordMissing();
                    return;
                }

                OpenFileDialog fileDialog = new OpenFileDialog();

                // Only files ending in .crypted are offered, matching the names
                // createNewCryptedFilePath produces.
                fileDialog.DefaultExt = ".crypted";
                fileDialog.Filter = "All files (*.crypted)|*.crypted";

                if (fileDialog.ShowDialog() == true)
                {
                    MainWindow.Instance.toggleLoadingProgress(true);
                    FileName = fileDialog.FileName;
                    // Queue a threaded job to decrypt the file
                    ThreadPool.QueueUserWorkItem(state =>
                    {
                        decryptFile();
                    });
                }

            })); }
            set
            {
                _decryptFileCommand = value;
                InvokePropertyChanged("DecryptFileCommand");
            }

        }

        ICommand _openPasswordOverviewCommand;

        public ICommand OpenPasswordOverviewCommand
        {
            // Opens the password overview dialog modally, prefilling a new entry with the current
            // password when it is not saved yet.
            get { return _openPasswordOverviewCommand ?? (_openPasswordOverviewCommand = new DelegateCommand(param =>
            {
                PasswordOverviewDialog dlg = new PasswordOverviewDialog();
                // The dialog is bound to App.ViewModel, not to this instance.
                dlg.DataContext = App.ViewModel;

                if(isNewPassword(EncryptionPassword))
                {
                    // Raises a Click on the dialog's plus button, then writes the current password
                    // into the PasswordEntry bound to NewEntry, so the dialog opens ready for the
                    // user to name it.
                    dlg.NewEntry.PlusButton.RaiseEvent(new RoutedEventArgs(ButtonBase.ClickEvent));
                    ((PasswordEntry)dlg.NewEntry.DataContext).Password = EncryptionPassword;
                }

                dlg.ShowDialog();

            })); }
            set
            {
                _openPasswordOverviewCommand = value;
                InvokePropertyChanged("OpenPasswordOverviewCommand");
            }

        }

 }
}
