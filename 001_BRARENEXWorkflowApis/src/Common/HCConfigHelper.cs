namespace BRARENEX.Common
{
    using System;
    using System.Configuration;
    using System.IO;

    /// <summary>
    /// The certificate settings (appSettings CertificatesPath, CertPasswordKey, CertCommonName) of the panel's own certificate.
    /// </summary>
    public static class HCConfigHelper
    {
        /// <summary>
        /// The folder of the panel's certificates.
        /// </summary>
        public static string GetCertificatesPath()
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ConfigurationManager.AppSettings["CertificatesPath"] ?? "App_Data/Certificates");
        }

        /// <summary>
        /// The password of the certificate's file.
        /// </summary>
        public static string GetCertPasswordKey()
        {
            return ConfigurationManager.AppSettings["CertPasswordKey"];
        }

        /// <summary>
        /// The certificate's common name; its file is "name.pfx" in the certificates folder.
        /// </summary>
        public static string GetCertCommonName()
        {
            return ConfigurationManager.AppSettings["CertCommonName"];
        }
    }
}
