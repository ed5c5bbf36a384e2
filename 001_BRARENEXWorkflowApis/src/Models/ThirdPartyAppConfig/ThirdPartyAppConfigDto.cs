/*
 * Classes that XmlSerializer maps to a "get-marketplace" XML document holding a record count and
 * one record row with version, update time, download link and size. MarketplaceConfigDto and
 * MarketplaceDto read the same element names as Getmarketplace and Getmarketplacerecordrow, and
 * the config class also carries StatusDto status plus values with no XML attribute.
 */
using BRARENEX.Workflow.Apis.Models.Shared;
using System.Xml.Serialization;

namespace BRARENEX.Workflow.Apis.Models.ThirdPartyAppConfig
{
    [XmlRoot(ElementName = "get-marketplace")]
    public class MarketplaceConfigDto : StatusDto
    {
        /// <summary>
        /// Without an XmlElement attribute, XmlSerializer uses the property name itself as the
        /// element name.
        /// </summary>
        public string SizeOfApp { set; get; }
        public string CurrentAppVersion { set; get; }
        public bool IsUpdateAvailable { set; get; }
        /// <summary>
        /// Kept as a string, so the count is not parsed or checked as a number here.
        /// </summary>
        [XmlElement(ElementName = "recordcount")]
        public string Recordcount { get; set; }
        /// <summary>
        /// Maps the row element into one object, not a list.
        /// </summary>
        [XmlElement(ElementName = "get-marketplace-recordrow")]
        public MarketplaceDto AppDto { get; set; }
        public string UpdatedOn { set; get; }
    }

    /// <summary>
    /// XmlRoot only applies when this type is serialized on its own; nested in
    /// MarketplaceConfigDto, the property's XmlElement name is used.
    /// </summary>
    [XmlRoot(ElementName = "get-marketplace-recordrow")]
    public class MarketplaceDto
    {
        [XmlElement(ElementName = "get-marketplace-Version")]
        public string Version { get; set; }
        [XmlElement(ElementName = "get-marketplace-UpdatedOn")]
        public string UpdatedOn { get; set; }
        [XmlElement(ElementName = "get-marketplace-DownloadLink")]
        public string DownloadLink { get; set; }
        [XmlElement(ElementName = "get-marketplace-Size")]
        public string SizeOfApp { get; set; }

    }

    [XmlRoot(ElementName = "get-marketplace-recordrow")]
    public class Getmarketplacerecordrow
    {
        [XmlElement(ElementName = "get-marketplace-Version")]
        public string GetmarketplaceVersion { get; set; }
        [XmlElement(ElementName = "get-marketplace-UpdatedOn")]
        public string GetmarketplaceUpdatedOn { get; set; }
        [XmlElement(ElementName = "get-marketplace-DownloadLink")]
        public string GetmarketplaceDownloadLink { get; set; }
        [XmlElement(ElementName = "get-marketplace-Size")]
        public string GetmarketplaceSize { get; set; }
    }
    
    [XmlRoot(ElementName = "get-marketplace")]
    public class Getmarketplace
    {
        [XmlElement(ElementName = "recordcount")]
        public string Recordcount { get; set; }
        [XmlElement(ElementName = "get-marketplace-recordrow")]
        public Getmarketplacerecordrow Getmarketplacerecordrow { get; set; }
    }
}
