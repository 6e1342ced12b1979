/*
 * Code-behind for the settings window, which fills the language list and shows the version. It
 * handles links that check for updates, open the log folder and open the translation editor, and a
 * button that closes the window.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using AbFlexTrans;
using AbGui;
using AbSettings;

namespace Codify
{
    /// <summary>
    /// Interaction logic for SettingsView.xaml
    /// </summary>
    public partial class SettingsView
    {
        public SettingsView()
        {
            this.InitializeComponent();

            this.m_languageList.Items.Clear();
            // Fills the {0} ({1}) pattern with G.S.Year followed by G.S.AppVersion in parentheses.
            this.m_version.Text = string.Format(@"{0} ({1})", G.S.Year, G.S.AppVersion);
            foreach (LanguageInfo language in G.GetLanguages())
            {
                m_languageList.Items.Add(language);
            }
            m_languageList.SelectedItem = G.Language;
            this.DataContext = this.FindResource(@"static_C");
            this.Owner = Application.Current.MainWindow;
        }

        private void m_languageList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            this.Cursor = Cursors.Wait;
            // The wait cursor covers the language switch. The title is reread from
            // C.L.SettingsView_Title only after G.Language is set.
            G.Language = (LanguageInfo)m_languageList.SelectedItem;
            this.Title = C.L.SettingsView_Title;
            this.Cursor = Cursors.Arrow;
        }

        private void Link_Click(object sender, EventArgs e)
        {
            this.Cursor = Cursors.Wait;
            App.CheckForUpdates(false);
            this.Cursor = Cursors.Arrow;
        }

        private void Link_Click_1(object sender, EventArgs e)
        {
            AbGui.Helper.CreateProcess(Path.GetDirectoryName(G.GetLogFilePath()));
        }

        private void Link_Click_Language_Missing(object sender, EventArgs e)
        {
            this.Cursor = Cursors.Wait;

            var pathTransEditor = Path.Combine(G.GetAppDirectory(), "AbFlexTransEditor.exe");

            // With no default.lang yet, the editor is started with just "default". Otherwise it
            // gets that file's quoted path, the app name and showinstructions=true. The path is
            // built by plain concatenation, so GetLocalAppDataLangPath must end with a separator.
            if (!File.Exists(G.GetLocalAppDataLangPath() + "default.lang"))
            {
                System.Diagnostics.Process.Start(pathTransEditor, "default");
            }
            else
            {
                System.Diagnostics.Process.Start(pathTransEditor,
                    "filepath=\"" + G.GetLocalAppDataLangPath() + "default.lang\" appName=\"" + G.S.AppName + "\" showinstructions=true");
            }

            this.Cursor = Cursors.Arrow;
        }

        private void ButtonBase_OnClick(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
