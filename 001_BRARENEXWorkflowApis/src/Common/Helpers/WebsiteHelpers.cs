namespace BRARENEX.Common.Helpers
{
    using System.IO;
    using System.Linq;
    using System.Net.Http.Formatting;
    using System.Security.Cryptography;
    using System.Security.Cryptography.X509Certificates;
    using System.Text;
    using Newtonsoft.Json;

    /// <summary>
    /// Decrypts what was encrypted with the public key of the panel's certificate.
    /// </summary>
    public static class HCAssymentricEncryptDecrypt
    {
        /// <summary>
        /// The text of the base-64 cipher, decrypted with the private key of "certCommonName.pfx" in the folder.
        /// </summary>
        public static string AssymentricDecrypt(string certificatesPath, string certPasswordKey, string certCommonName, string cipherText)
        {
            using (var certificate = new X509Certificate2(Path.Combine(certificatesPath, certCommonName + ".pfx"), certPasswordKey))
            using (var rsa = certificate.GetRSAPrivateKey())
            {
                return Encoding.UTF8.GetString(rsa.Decrypt(System.Convert.FromBase64String(cipherText), RSAEncryptionPadding.Pkcs1));
            }
        }
    }

    /// <summary>
    /// The JSON formatters of the answers.
    /// </summary>
    public static class SerializerHelper
    {
        /// <summary>
        /// A JSON formatter that writes null members too.
        /// </summary>
        public static MediaTypeFormatter GetSerializerSettingsWithNullValues()
        {
            return new JsonMediaTypeFormatter { SerializerSettings = { NullValueHandling = NullValueHandling.Include } };
        }
    }

    /// <summary>
    /// The checksum that the hosted web core keeps of a system user's password.
    /// </summary>
    public static class PassportHelper
    {
        /// <summary>
        /// The CRC-32 of the text's UTF-8 bytes, in lower-case hex.
        /// </summary>
        public static string CRC32(string text)
        {
            uint crc = 0xFFFFFFFF;
            foreach (var b in Encoding.UTF8.GetBytes(text ?? string.Empty))
            {
                crc ^= b;
                for (var i = 0; i < 8; i++)
                {
                    crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
                }
            }

            return (~crc).ToString("x8");
        }
    }

    /// <summary>
    /// String helpers.
    /// </summary>
    public static class StringExtensions
    {
        /// <summary>
        /// Whether the text is null or empty.
        /// </summary>
        public static bool IsNullOrEmpty(this string text)
        {
            return string.IsNullOrEmpty(text);
        }

        #region Marketplace

        /// <summary>
        /// Whether the text is null, empty or only white space.
        /// </summary>
        public static bool IsEmpty(this string text)
        {
            return string.IsNullOrWhiteSpace(text);
        }

        /// <summary>
        /// The trimmed, non-empty items of a comma-separated list; none for null.
        /// </summary>
        public static string[] SplitStringIntoArray(this string text)
        {
            return (text ?? string.Empty).Split(',').Select(s => s.Trim()).Where(s => s.Length > 0).ToArray();
        }

        /// <summary>
        /// Whether an item equals the value (case ignored), an item's '*' standing for any text.
        /// </summary>
        public static bool WCExists(this string[] items, string value)
        {
            return value != null && items.Any(i => System.Text.RegularExpressions.Regex.IsMatch(value,
                "^" + System.Text.RegularExpressions.Regex.Escape(i).Replace(@"\*", ".*") + "$", System.Text.RegularExpressions.RegexOptions.IgnoreCase));
        }

        /// <summary>
        /// The text between the first two double quotes; empty when there are none.
        /// </summary>
        public static string DwDoubleQuotesValue(this string text)
        {
            var parts = (text ?? string.Empty).Split('"');
            return parts.Length > 2 ? parts[1] : string.Empty;
        }

        /// <summary>
        /// A token made from the text: the lower-case hex of its SHA-256.
        /// </summary>
        public static string GenerateToken(this string text)
        {
            using (var sha = SHA256.Create())
            {
                return string.Concat(sha.ComputeHash(Encoding.UTF8.GetBytes(text ?? string.Empty)).Select(b => b.ToString("x2")));
            }
        }

        #endregion
    }
}
