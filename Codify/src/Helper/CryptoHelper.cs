using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace Codify.Helper
{
    /// <summary>
    /// Password encryption of text and files: AES with a key derived from the password
    /// (Rfc2898DeriveBytes), a random salt and IV stored with the data, and an HMAC over IV and
    /// cipher text, so a wrong password is always told apart from a right one.
    /// </summary>
    public static class CryptoHelper
    {
        // Layout of encrypted data: Magic, salt, HMAC, IV, cipher text.
        private static readonly byte[] Magic = Encoding.ASCII.GetBytes("CODIFY1");
        private const int SaltSize = 16;
        private const int MacSize = 32;
        private const int IvSize = 16;
        private const int Iterations = 10000;
        private static readonly int MacOffset = Magic.Length + SaltSize;
        private static readonly int IvOffset = MacOffset + MacSize;

        // 64 characters, so every random byte maps onto them evenly.
        private const string PasswordCharacters = "abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789-_";

        public static string Encrypt(string text, string password)
        {
            return Convert.ToBase64String(Encrypt(Encoding.UTF8.GetBytes(text), password));
        }

        public static string Decrypt(string base64, string password)
        {
            return Encoding.UTF8.GetString(Decrypt(Convert.FromBase64String(base64), password));
        }

        public static void EncryptFile(string source, string destination, string password)
        {
            File.WriteAllBytes(destination, Encrypt(File.ReadAllBytes(source), password));
        }

        public static void DecryptFile(string source, string destination, string password)
        {
            File.WriteAllBytes(destination, Decrypt(File.ReadAllBytes(source), password));
        }

        public static string GeneratePassword()
        {
            return new string(RandomBytes(32).Select(b => PasswordCharacters[b % PasswordCharacters.Length]).ToArray());
        }

        private static byte[] Encrypt(byte[] plain, string password)
        {
            byte[] salt = RandomBytes(SaltSize);
            byte[] iv = RandomBytes(IvSize);
            byte[] aesKey, macKey;
            DeriveKeys(password, salt, out aesKey, out macKey);
            using (var aes = Aes.Create())
            using (var encryptor = aes.CreateEncryptor(aesKey, iv))
            {
                byte[] cipher = encryptor.TransformFinalBlock(plain, 0, plain.Length);
                byte[] data = Magic.Concat(salt).Concat(new byte[MacSize]).Concat(iv).Concat(cipher).ToArray();
                Mac(macKey, data).CopyTo(data, MacOffset);
                return data;
            }
        }

        private static byte[] Decrypt(byte[] data, string password)
        {
            if (data.Length < IvOffset + IvSize || !data.Take(Magic.Length).SequenceEqual(Magic))
                throw new FormatException("This was not encrypted by Codify.");

            byte[] aesKey, macKey;
            DeriveKeys(password, data.Skip(Magic.Length).Take(SaltSize).ToArray(), out aesKey, out macKey);
            if (!Mac(macKey, data).SequenceEqual(data.Skip(MacOffset).Take(MacSize)))
                throw new CryptographicException("The password is wrong.");

            using (var aes = Aes.Create())
            using (var decryptor = aes.CreateDecryptor(aesKey, data.Skip(IvOffset).Take(IvSize).ToArray()))
                return decryptor.TransformFinalBlock(data, IvOffset + IvSize, data.Length - IvOffset - IvSize);
        }

        // One block of PBKDF2-SHA256: half of it is the AES key, the other half the HMAC key.
        private static void DeriveKeys(string password, byte[] salt, out byte[] aesKey, out byte[] macKey)
        {
            using (var derived = new Rfc2898DeriveBytes(password, salt, Iterations, HashAlgorithmName.SHA256))
            {
                byte[] keys = derived.GetBytes(32);
                aesKey = keys.Take(16).ToArray();
                macKey = keys.Skip(16).ToArray();
            }
        }

        // HMAC-SHA256 of everything after the HMAC field: IV and cipher text.
        private static byte[] Mac(byte[] key, byte[] data)
        {
            using (var hmac = new HMACSHA256(key))
                return hmac.ComputeHash(data, IvOffset, data.Length - IvOffset);
        }

        private static byte[] RandomBytes(int count)
        {
            byte[] bytes = new byte[count];
            using (var random = RandomNumberGenerator.Create())
                random.GetBytes(bytes);
            return bytes;
        }
    }
}
