using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace SelsaRen.Decrypt.Helpers
{
    /// <summary>
    /// Encrypts text with a passphrase: AES-256 keyed by PBKDF2, with the random salt and IV
    /// stored before the cipher text.
    /// </summary>
    internal static class StringCipher
    {
        private const int SaltSize = 16;
        private const int Iterations = 10000;

        public static byte[] Encrypt(string plainText, string passphrase)
        {
            byte[] salt = new byte[SaltSize];
            using (var random = RandomNumberGenerator.Create())
            {
                random.GetBytes(salt);
            }
            using (Aes aes = CreateAes(passphrase, salt))
            using (var stream = new MemoryStream())
            {
                aes.GenerateIV();
                stream.Write(salt, 0, salt.Length);
                stream.Write(aes.IV, 0, aes.IV.Length);
                using (var crypto = new CryptoStream(stream, aes.CreateEncryptor(), CryptoStreamMode.Write))
                {
                    byte[] plain = Encoding.UTF8.GetBytes(plainText);
                    crypto.Write(plain, 0, plain.Length);
                }
                return stream.ToArray();
            }
        }

        public static string Decrypt(byte[] cipherText, string passphrase)
        {
            byte[] salt = new byte[SaltSize];
            System.Array.Copy(cipherText, salt, SaltSize);
            using (Aes aes = CreateAes(passphrase, salt))
            {
                byte[] iv = new byte[aes.BlockSize / 8];
                System.Array.Copy(cipherText, SaltSize, iv, 0, iv.Length);
                aes.IV = iv;
                int offset = SaltSize + iv.Length;
                using (var stream = new MemoryStream(cipherText, offset, cipherText.Length - offset))
                using (var crypto = new CryptoStream(stream, aes.CreateDecryptor(), CryptoStreamMode.Read))
                using (var reader = new StreamReader(crypto, Encoding.UTF8))
                {
                    return reader.ReadToEnd();
                }
            }
        }

        private static Aes CreateAes(string passphrase, byte[] salt)
        {
            Aes aes = Aes.Create();
            using (var keyDerivation = new Rfc2898DeriveBytes(passphrase, salt, Iterations))
            {
                aes.Key = keyDerivation.GetBytes(32);
            }
            return aes;
        }
    }
}
