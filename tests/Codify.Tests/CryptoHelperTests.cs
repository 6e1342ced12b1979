/*
 * Round-trip tests of CryptoHelper: text and file data come back unchanged with the right
 * password, wrong passwords throw CryptographicException, and input not in its format throws
 * FormatException. Two generated passwords must also differ and be 1 to 99 characters long.
 */
using System.IO;
using System.Security.Cryptography;
using System.Threading.Tasks;
using System;
using Codify.Helper;
using Xunit;

namespace Codify.Tests
{
    public class CryptoHelperTests
    {
        [Fact]
        public void TextComesBackOnlyWithTheRightPassword()
        {
            string crypted = CryptoHelper.Encrypt("Geheimer Text ä", "right");

            Assert.Equal("Geheimer Text ä", CryptoHelper.Decrypt(crypted, "right"));
            // About one wrong key in 256 passes the padding check: every one must still be refused.
            Parallel.For(0, 500, i => Assert.Throws<CryptographicException>(() => CryptoHelper.Decrypt(crypted, "wrong" + i)));
            // The space and the '!' are not Base64 characters, so Convert.FromBase64String throws
            // before any key is derived.
            Assert.Throws<FormatException>(() => CryptoHelper.Decrypt("not base64!", "right"));
        }

        [Fact]
        public void FileComesBackOnlyWithTheRightPassword()
        {
            string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName;
            string plain = Path.Combine(folder, "plain.bin"), crypted = plain + ".crypted", back = Path.Combine(folder, "back.bin");
            byte[] bytes = { 0, 1, 2, 255, 254, 10, 13 };
            File.WriteAllBytes(plain, bytes);

            CryptoHelper.EncryptFile(plain, crypted, "right");
            CryptoHelper.DecryptFile(crypted, back, "right");

            Assert.Equal(bytes, File.ReadAllBytes(back));
            // The 7-byte plain file is shorter than the 71 bytes of magic, salt, HMAC and IV, so
            // the format check throws.
            Assert.Throws<FormatException>(() => CryptoHelper.DecryptFile(plain, back, "right"));
            Assert.Throws<CryptographicException>(() => CryptoHelper.DecryptFile(crypted, back, "wrong"));
        }

        [Fact]
        public void GeneratedPasswordsDifferAndFitThePasteLimit()
        {
            string first = CryptoHelper.GeneratePassword(), second = CryptoHelper.GeneratePassword();

            Assert.NotEqual(first, second);
            Assert.InRange(first.Length, 1, 99);
            Assert.InRange(second.Length, 1, 99);
        }
    }
}
