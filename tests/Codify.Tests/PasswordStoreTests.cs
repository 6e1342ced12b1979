/*
 * Checks the password store through MainWindowViewModel: an added entry is written only as
 * CodifyPasswords.xml.crypted, and its password does not appear in that file's bytes. A fresh view
 * model then reads the entry back, recognises its password and rejects a null entry.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using Codify.Controls;
using Codify.Model;
using Xunit;

namespace Codify.Tests
{
    public class PasswordStoreTests : IsolatedFolders
    {
        [Fact]
        public void AddedEntryIsStoredEncryptedAndReadBack()
        {
            string store = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Obrotia", "Codify");
            Directory.CreateDirectory(store);

            new MainWindowViewModel().AddPasswordEntry(new PasswordEntry { EntryName = "Mail", Password = "s3cret-Passw0rd" });

            Assert.False(File.Exists(Path.Combine(store, "CodifyPasswords.xml")));
            string crypted = Encoding.UTF8.GetString(File.ReadAllBytes(Path.Combine(store, "CodifyPasswords.xml.crypted")));
            Assert.DoesNotContain("s3cret-Passw0rd", crypted);
            var reread = new MainWindowViewModel();
            Assert.Equal("Mail", reread.PasswordEntries.Single().EntryName);
            Assert.False(reread.isNewPassword("s3cret-Passw0rd"));
            // An empty password is expected to count as known rather than new.
            Assert.False(reread.isNewPassword(""));
            Assert.True(reread.isNewPassword("another"));
            Assert.Throws<ArgumentNullException>(() => reread.AddPasswordEntry(null));
        }
    }
}
