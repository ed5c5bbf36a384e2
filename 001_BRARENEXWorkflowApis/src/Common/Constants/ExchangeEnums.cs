namespace BRARENEX.Common.Constants
{
    using System.ComponentModel;

    /// <summary>
    /// The enumerations of the Exchange actions.
    /// </summary>
    public static class Enums
    {
        /// <summary>
        /// The states of an organisation (organizations.state_id).
        /// </summary>
        public enum OrganizationStates
        {
            Active = 1
        }

        /// <summary>
        /// The Exchange command sets a server is picked for.
        /// </summary>
        public enum ExchangeServerApiSets
        {
            NewRemoveExchangeMobileDeviceMailboxPolicy = 1
        }
    }

    /// <summary>
    /// The keys of the per-customer settings (customer_settings).
    /// </summary>
    public static class CustomerSettingKeyConstants
    {
        /// <summary>
        /// Whether the customer's users see every domain of the customer (true) or only their own.
        /// </summary>
        public const string CanViewAllDomains = "CanViewAllDomains";

        /// <summary>
        /// Whether the customer may install marketplace applications ("true"); the first install switches it on.
        /// </summary>
        public const string ApplicationEnabled = "ApplicationEnabled";
    }

    /// <summary>
    /// The error codes of the mail domain responses.
    /// </summary>
    public enum ErrorCodeEnum
    {
        Duplicate = 409,
        InternalServerError = 500
    }

    /// <summary>
    /// The kinds of provisioned application (provisioned_applications.application_type_id).
    /// </summary>
    public enum ApplicationTypeEnum
    {
        Exchange = 1
    }

    /// <summary>
    /// The products a server serves.
    /// </summary>
    public enum ProductTypeEnum
    {
        Exchange = 1,
        DC = 2
    }

    /// <summary>
    /// The types of server (servers.server_type_id).
    /// </summary>
    public enum ServerTypeEnum
    {
        InService = 1
    }

    /// <summary>
    /// The statuses of a server (servers.server_status_id).
    /// </summary>
    public enum ServerStatusEnum
    {
        Active = 1
    }

    /// <summary>
    /// The provisioning status of an application.
    /// </summary>
    public enum ApplicationSiteStatus
    {
        [Description("In Progress")]
        InProgress,
        [Description("Active")]
        Active
    }
}
