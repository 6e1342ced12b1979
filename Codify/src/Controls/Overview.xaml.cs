/*
 * Backs the main view that encrypts and decrypts text with a password through CryptoHelper. The
 * constructor sets an OverviewModel as the data context. On the first run it also opens the wizard
 * and stores IsFirstRun as false. The model keeps the plain text, the cipher text and the
 * password, and each setter raises change notices for its own property and for whichever of
 * CanEncrypt or CanDecrypt depends on it. Each command writes its result into the opposite text
 * property, so encrypting fills the decrypt box and decrypting fills the encrypt box.
 */
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Forms;
using System.Windows.Input;
using AbGui;
using AbGui.Commands;
using AbGui.Controls.NotifyIcon;
using AbGui.NotifyIcon;
using AbLiteRegistration;
using AbSettings;
using Codify.Controls.Forms;
using Codify.Helper;
using MessageBox = System.Windows.MessageBox;

namespace Codify.Controls
{
    public partial class Overview
    {
        public Overview()
        {
            this.InitializeComponent();

            DataContext = new OverviewModel();

            // True is passed as the default for IsFirstRun. The wizard is shown without waiting,
            // and the entry is written as false right after so later starts skip it.
            if (G.Sk.GetValue("IsFirstRun", true))
            {
                new WizardView().Show();
                G.Sk.SetEntry("IsFirstRun", false);
            }
        }

        internal class OverviewModel : ViewModelBase
        {
            private string _textToEncrypt;
            private string _textToDecrypt;
            private string _encryptionPassword;

            private ICommand _encryptCommand;
            private ICommand _decryptCommand;

            public string TextToEncrypt
            {
                get { return _textToEncrypt; }
                set
                {
                    _textToEncrypt = value;
                    InvokePropertyChanged("TextToEncrypt");
                    InvokePropertyChanged("CanEncrypt");
                }
            }

            public string TextToDecrypt
            {
                get { return _textToDecrypt; }
                set
                {
                    _textToDecrypt = value;
                    InvokePropertyChanged("TextToDecrypt");
                    InvokePropertyChanged("CanDecrypt");
                }
            }

            public string EncryptionPassword
            {
                get { return _encryptionPassword; }
                set
                {
                    _encryptionPassword = value;
                    InvokePropertyChanged("EncryptionPassword");
                    InvokePropertyChanged("CanEncrypt");
                    InvokePropertyChanged("CanDecrypt");
                }
            }

            /// <summary>
            /// False when either the text or the password is null or empty: text "abc" with
            /// password "" gives false, and with password "k" gives true.
            /// </summary>
            public bool CanEncrypt
            {
                get
                {
                    if (string.IsNullOrEmpty(_textToEncrypt) || string.IsNullOrEmpty(_encryptionPassword)) return false;
                    return true;
                }
            }

            public bool CanDecrypt
            {
                get
                {
                    if (string.IsNullOrEmpty(_textToDecrypt) || string.IsNullOrEmpty(_encryptionPassword)) return false;
                    return true;
                }
            }

            public ICommand EncryptCommand
            {
                get
                {
                    if (_encryptCommand == null)
                    {
                        // Created on first read and reused after that. The result goes through the
                        // TextToDecrypt setter, so CanDecrypt is notified. That cipher text is
                        // copied to the clipboard before a notification popup with its main button
                        // hidden is shown.
                        _encryptCommand = new DelegateCommand(param =>
                            {
                                TextToDecrypt = CryptoHelper.Encrypt(TextToEncrypt, EncryptionPassword);
                                System.Windows.Clipboard.SetText(TextToDecrypt);
                                var notificationPopup = new DefaultNotificationPopup();
                                var balloonModel = new BalloonModel { IsMainButtonVisible = false };
                                notificationPopup.DataContext = balloonModel;
                                C.N.Balloon(notificationPopup, 2500, PopupAnimation.Slide, false);
                            });
                    }
                    return _encryptCommand;
                }
                set
                {
                    _encryptCommand = value;
                    InvokePropertyChanged("EncryptCommand");
                }
            }

            public ICommand DecryptCommand
            {
                get
                {
                    if (_decryptCommand == null)
                    {
                        _decryptCommand = new DelegateCommand(param =>
                        {
                            // Reads the current cipher text and password and writes the plain text
                            // back through the TextToEncrypt setter, which also notifies
                            // CanEncrypt.
                            TextToEncrypt = CryptoHelper.Decrypt(TextToDecrypt, EncryptionPassword);
                        });
                    }
                    return _decryptCommand;
                }
                set
                {
                    _decryptCommand = value;
                    InvokePropertyChanged("DecryptCommand");
                }
            }
        }
    }
}
