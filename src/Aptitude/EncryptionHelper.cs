using System;
using System.Security.Cryptography;
using System.Text;

namespace Aptitude
{
    // Encrypts a device id for the log; the key lives only as long as the process.
    public static class EncryptionHelper
    {
        static readonly Aes aes = Aes.Create();

        public static string Encrypt(string plain)
        {
            byte[] data = Encoding.UTF8.GetBytes(plain);
            return Convert.ToBase64String(aes.EncryptCbc(data, aes.IV));
        }
    }
}
