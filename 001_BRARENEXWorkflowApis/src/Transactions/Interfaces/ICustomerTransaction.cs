namespace BRARENEX.Workflow.Apis.Transactions.Interfaces
{
    using BRARENEX.Workflow.Apis.Models.Shared;

    /// <summary>
    /// What the customers' Office 365 subscriptions and add-ons cost, in each customer's currency.
    /// </summary>
    public interface ICustomerTransaction
    {
        /// <summary>
        /// The subscription's cost (unit price times quantity).
        /// </summary>
        MoneyDto GetSubscriptionCurrency(int owner, int apiUserId, int providerUserId, int customerDetailId, int o365SubscriptionId);

        /// <summary>
        /// The cost of the add-ons bought for the subscription of the type.
        /// </summary>
        MoneyDto GetAddOnCurrency(int owner, int apiUserId, int providerUserId, int customerDetailId, int subscriptionType, int subscriptionObjectId);

        /// <summary>
        /// The price of one licence of the add-on.
        /// </summary>
        MoneyDto GetAddOnLicenseCurrency(int owner, int apiUserId, int providerUserId, int customerDetailId, int subscriptionType, int subscriptionObjectId, int addOnObjectId);
    }
}
