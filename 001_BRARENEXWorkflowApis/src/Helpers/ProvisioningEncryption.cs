namespace BRARENEX.Workflow.Apis.Helpers
{
    using System;
    using System.Configuration;
    using System.Linq;
    using System.Security.Cryptography;
    using System.Text;

    /// <summary>
    /// The stored form of provisioning credentials: AES-256-CBC under the SHA-256 of a shared key, the random IV
    /// before the cipher text, all in base64.
    /// </summary>
    public static class ProvisioningEncryption
    {
        /// <summary>
        /// The shared key: appSettings "PasswordSharedKey" (empty when unset).
        /// </summary>
        public static string PasswordSharedKey => ConfigurationManager.AppSettings["PasswordSharedKey"] ?? string.Empty;

        /// <summary>
        /// The stored form of the text (null stays null).
        /// </summary>
        public static string EncryptStringToBase64String(string plainText, string key)
        {
            if (plainText == null)
            {
                return null;
            }

            using (var aes = Create(key))
            using (var encryptor = aes.CreateEncryptor())
            {
                var plain = Encoding.UTF8.GetBytes(plainText);
                return Convert.ToBase64String(aes.IV.Concat(encryptor.TransformFinalBlock(plain, 0, plain.Length)).ToArray());
            }
        }

        /// <summary>
        /// The text of a stored form (null stays null).
        /// </summary>
        public static string DecryptStringFromBase64String(string cipherText, string key)
        {
            if (cipherText == null)
            {
                return null;
            }

            var data = Convert.FromBase64String(cipherText);
            using (var aes = Create(key))
            {
                aes.IV = data.Take(16).ToArray();
                using (var decryptor = aes.CreateDecryptor())
                {
                    return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(data, 16, data.Length - 16));
                }
            }
        }

        private static Aes Create(string key)
        {
            var aes = Aes.Create();
            using (var sha = SHA256.Create())
            {
                aes.Key = sha.ComputeHash(Encoding.UTF8.GetBytes(key ?? string.Empty));
            }

            return aes;
        }
    }
}
