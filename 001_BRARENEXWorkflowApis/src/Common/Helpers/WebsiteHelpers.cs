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
    }
}
