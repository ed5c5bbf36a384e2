namespace BRARENEX.Common.Constants
{
    /// <summary>
    /// Texts of the Office 365 answers.
    /// </summary>
    public static class CommonMessages
    {
        public const string AddO365LicenseSuccessMessage = "The licences are being assigned.";
        public const string AddO365UserSuccessMessage = "The Office 365 user is being added.";
        public const string AddSubscriptionSucessMessage = "The subscription is being added.";
        public const string DeactivatedLicenseIsRequired = "A licence to remove is required.";
        public const string DeleteSuccessMessagePlural = "Deleted successfully.";
        public const string DeletedSuccessMessage = "{0} deleted successfully.";
        public const string DuplicateRecordMessage = "The record exists already.";
        public const string FetchO365OrganizationSuccessMessage = "Fetched successfully.";
        public const string FetchSharedOfferSuccessful = "Fetched the offers.";
        public const string FetchSubcriptionAddOnSuccessMessage = "Fetched the add-ons.";
        public const string FetchSubcriptionSuccessMessage = "Fetched the subscriptions.";
        public const string LastOffersSnapTime = " Last snapshot {0}.";
        public const string LicenseIsRequired = "A licence to assign is required.";
        public const string NewOffice365OrganizationSuccessMessage = "The Office 365 organization was added.";
        public const string OfferSucessfulSavedMessage = "Saved successfully.";
        public const string RemoveO365LicenseSuccessMessage = "The licences are being removed.";
        public const string SaveSuccessMessagePlural = "Saved successfully.";
        public const string UpdateSubscriptionSucessMessage = "The subscription was updated.";
        public const string UpdatedSuccessMessagePlural = "Updated successfully.";
        public const string UpgradeSubscriptionSucessMessage = "The subscription is being upgraded.";
    }

    /// <summary>
    /// The licence types of the renewal plans.
    /// </summary>
    public static class ProtocolConstants
    {
        public static class LicenseType
        {
            public const string Office365 = "Office365";
        }
    }

    /// <summary>
    /// The kinds of provisioning job the Office 365 worker runs.
    /// </summary>
    public enum JobType
    {
        AddUserOffice365,
        O365UserLicenseEdit,
        RemoveUserOffice365,
        ChangePassword,
        AddOrPurchaseO365SubscriptionLicense,
        ReActivateSubscriptionLicense,
        SuspendSubscriptionLicense,
        AddOrPurchaseO365AddOns,
        UpgradeO365Subscription
    }

    /// <summary>
    /// The workers that take provisioning jobs.
    /// </summary>
    public enum ProvisioningServers
    {
        WorkflowO365 = 1
    }

    /// <summary>
    /// How a provisioning worker reaches its target.
    /// </summary>
    public enum ProvisioningServerTypes
    {
        PowerShell = 1
    }

    /// <summary>
    /// The order in which queued jobs run (lower first).
    /// </summary>
    public enum JobExecutionOrder
    {
        Second = 2,
        ChangePassword = 3,
        AddOrPurchaseO365SubscriptionLicense = 4,
        AddAddOns = 5,
        UpgradeO365Subscription = 6
    }

    /// <summary>
    /// The roles of the servers that provision Office 365 (servers.server_role_id).
    /// </summary>
    public enum ServerRoles
    {
        O365ProvisioningExchange = 11,
        O365ProvisioningSharePoint = 12
    }

    /// <summary>
    /// The regions the panel is run in (appSettings "Region").
    /// </summary>
    public enum Region
    {
        Global,
        Australia
    }

    /// <summary>
    /// The activation status of a subscription.
    /// </summary>
    public enum ActivationStatus
    {
        PendingActivation = 0,
        Active = 1,
        Suspended = 2
    }

    /// <summary>
    /// How a subscription is looked up.
    /// </summary>
    public enum O365SubscriptionSearchType
    {
        BySubscriptionId = 1
    }

    /// <summary>
    /// The kind of an organisation's subscriptions.
    /// </summary>
    public enum TransferSubscriptionType
    {
        None = 0,
        O365Type = 1,
        OnlineDesktopType = 2
    }

    /// <summary>
    /// Which subscriptions a listing keeps by their end date.
    /// </summary>
    public enum ExpireType
    {
        All = 0,
        Active = 1,
        Expired = 2
    }
}
