namespace BRARENEX.Web.Models.CustomerSettings
{
    /// <summary>
    /// A setting of a customer, by key (CustomerSettingKeyConstants).
    /// </summary>
    public class CustomerSettingDto
    {
        public int OwnerId { get; set; }

        public string SettingKey { get; set; }

        public string Value { get; set; }
    }
}
