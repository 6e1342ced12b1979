// Stand-in for the maker's settings library (AbSettings): application facts, a settings keeper
// kept in a file, the log, the UI language and the licence answer that Codify reads.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using AbCommons.Enums;
using AbFlexTrans;
using AbGui.NotifyIcon;

namespace AbSettings
{
    public class ViewModelBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public void InvokePropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;
            if (handler != null) handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    public class G
    {
        // <ApplicationData>\Obrotia\Codify, the folder of the settings, the log and the password store.
        private static readonly string DataDirectory = Directory.CreateDirectory(Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Obrotia", "Codify")).FullName;

        private static readonly LanguageInfo[] Languages = { new LanguageInfo("English", "en"), new LanguageInfo("Deutsch", "de") };

        private static TrayIcon _notifyIcon;

        public static readonly SettingsKeeper Sk = new SettingsKeeper(Path.Combine(DataDirectory, "Settings.xml"));

        public static readonly AppSettings S = new AppSettings();

        public static TrayIcon N
        {
            get { return _notifyIcon ?? (_notifyIcon = new TrayIcon()); }
        }

        public static bool AlwaysAskSaveNewPassword
        {
            get { return Sk.GetValue("AlwaysAskSaveNewPassword", true); }
        }

        // The licence stand-in: no licence server is reached, so every run is a trial.
        public static LicenseTypeEnum LicenseType
        {
            get { return LicenseTypeEnum.Trial; }
        }

        public static LanguageInfo Language
        {
            get { return Languages.FirstOrDefault(l => l.Code == Sk.GetValue("Language", "en")) ?? Languages[0]; }
            set { Sk.SetEntry("Language", value.Code); }
        }

        public static LanguageInfo[] GetLanguages()
        {
            return Languages;
        }

        public static string GetAppDirectory()
        {
            return AppDomain.CurrentDomain.BaseDirectory;
        }

        public static string GetLocalAppDataLangPath()
        {
            return Path.Combine(DataDirectory, "lang") + Path.DirectorySeparatorChar;
        }

        public static string GetLogFilePath()
        {
            return Path.Combine(DataDirectory, "Codify.log");
        }

        public static void log(string message)
        {
            File.AppendAllText(GetLogFilePath(), DateTime.Now.ToString("s") + " " + message + Environment.NewLine);
        }

        public static void ReportBug(Exception exception)
        {
            log("Bug: " + exception);
        }
    }

    public class C : G
    {
        public static Language L
        {
            get { return AbSettings.Language.Instance; }
        }
    }

    public class AppSettings
    {
        private static readonly AssemblyName EntryAssembly = (Assembly.GetEntryAssembly() ?? typeof(G).Assembly).GetName();

        public string AppName
        {
            get { return EntryAssembly.Name; }
        }

        public string ApplicationTitle
        {
            get { return AppName; }
        }

        public string AppVersion
        {
            get { return EntryAssembly.Version.ToString(); }
        }

        public string Year
        {
            get { return DateTime.Today.Year.ToString(CultureInfo.InvariantCulture); }
        }

        public string ApiKey
        {
            get { return G.Sk.GetValue("ApiKey", string.Empty); }
            set { G.Sk.SetEntry("ApiKey", value); }
        }
    }

    /// <summary>
    /// Named values kept in an XML file, written again on every change.
    /// </summary>
    public class SettingsKeeper
    {
        private readonly string _path;
        private readonly Dictionary<string, string> _values = new Dictionary<string, string>();

        public SettingsKeeper(string path)
        {
            _path = path;
            if (File.Exists(path))
                foreach (var entry in XElement.Load(path).Elements("entry"))
                    _values[(string)entry.Attribute("name")] = entry.Value;
        }

        public string GetValue(string name, string defaultValue)
        {
            string value;
            return _values.TryGetValue(name, out value) ? value : defaultValue;
        }

        public bool GetValue(string name, bool defaultValue)
        {
            bool value;
            return bool.TryParse(GetValue(name, null), out value) ? value : defaultValue;
        }

        public int GetValue(string name, int defaultValue)
        {
            int value;
            return int.TryParse(GetValue(name, null), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
        }

        public void SetEntry(string name, string value)
        {
            _values[name] = value;
            new XElement("settings", _values.Select(v => new XElement("entry", new XAttribute("name", v.Key), v.Value))).Save(_path);
        }

        public void SetEntry(string name, bool value)
        {
            SetEntry(name, value.ToString());
        }

        public void SetEntry(string name, int value)
        {
            SetEntry(name, value.ToString(CultureInfo.InvariantCulture));
        }
    }

    /// <summary>
    /// The UI strings Codify reads, in the language G.Language names.
    /// </summary>
    public class Language
    {
        public static readonly Language Instance = new Language();

        private static string T(string english, string german)
        {
            return G.Language.Code == "de" ? german : english;
        }

        public string UnknownPasswordQuestion { get { return T("This password is not in your password store. Save it?", "Dieses Passwort ist nicht gespeichert. Speichern?"); } }
        public string Save { get { return T("Save", "Speichern"); } }
        public string Ok { get { return T("OK", "OK"); } }
        public string NoPermission { get { return T("You have no permission to write there.", "Sie haben keine Berechtigung, dort zu schreiben."); } }
        public string FileEncryptionSuccess { get { return T("The file was encrypted.", "Die Datei wurde verschlüsselt."); } }
        public string FileDecryptionSuccess { get { return T("The file was decrypted.", "Die Datei wurde entschlüsselt."); } }
        public string Buy_InfoText3 { get { return T("Encrypting files is part of the full version.", "Das Verschlüsseln von Dateien gehört zur Vollversion."); } }
        public string SettingsView_Title { get { return T("Settings", "Einstellungen"); } }
        public string ContentMissing { get { return T("Please enter a text first.", "Bitte geben Sie zuerst einen Text ein."); } }
        public string PasswordMissing { get { return T("Please enter a password first.", "Bitte geben Sie zuerst ein Passwort ein."); } }
        public string ContentWrong { get { return T("This text is not encrypted by Codify.", "Dieser Text wurde nicht von Codify verschlüsselt."); } }
        public string PasswordWrong { get { return T("The password is wrong.", "Das Passwort ist falsch."); } }
    }
}
