namespace BRARENEX.Common.Constants
{
    /// <summary>
    /// The state of a subscription: the API's activation status (0-2), or expired by its end date.
    /// </summary>
    public enum Office365SubscriptionStatus
    {
        PendingActivation = 0,
        Active = 1,
        Suspended = 2,
        Expired = 3
    }

    /// <summary>
    /// The kind of subscriptions listed (the API's subscription type).
    /// </summary>
    public enum Office365SubscriptionsType
    {
        O365Type = 1,
        OnlineDesktopType = 2
    }

    /// <summary>
    /// How a subscription was bought: on demand by the user, or by the system (add-ons).
    /// </summary>
    public enum Office365SubscriptionsCategory
    {
        OnDemand,
        System
    }

    /// <summary>
    /// The state of the order at the partner.
    /// </summary>
    public enum Office365SubscriptionOrdersStatus
    {
        Successed
    }

    /// <summary>
    /// The kind of an upgrade (the partner's SKU id of an upgrade path).
    /// </summary>
    public enum Office365SubscriptionUpgradeType
    {
        AD = 1,
        Office = 2
    }
}
