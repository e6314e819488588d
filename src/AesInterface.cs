/*
 * Encrypts and decrypts whole files with AES, writing the randomly generated IV in clear at the
 * front of the encrypted file so decryption can read it back before building its decryptor.
 */
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace QuaviVex
{
    public static class AesInterface
    {
        public static bool EncryptFile(string sourceFile, string desFile, string key)
        {
            using var aes = Create(key);
            using var input = File.OpenRead(sourceFile);
            using var output = File.Create(desFile);
            output.Write(aes.IV);
            // Declared after output, so it is disposed first and writes the final padded block
            // before the file closes.
            using var crypto = new CryptoStream(output, aes.CreateEncryptor(), CryptoStreamMode.Write);
            input.CopyTo(crypto);
            return true;
        }

        public static bool DecryptFile(string sourceFile, string desFile, string key)
        {
            using var aes = Create(key);
            using var input = File.OpenRead(sourceFile);
            var iv = new byte[aes.IV.Length];
            input.ReadExactly(iv);
            aes.IV = iv;
            using var crypto = new CryptoStream(input, aes.CreateDecryptor(), CryptoStreamMode.Read);
            using var output = File.Create(desFile);
            crypto.CopyTo(output);
            return true;
        }

        private static Aes Create(string key)
        {
            var aes = Aes.Create();
            // The key's UTF-8 bytes become the AES key, so "0123456789abcdef" gives 16 bytes and
            // AES-128.
            aes.Key = Encoding.UTF8.GetBytes(key);
            return aes;
        }
    }
}
