/*
 * Prices a customer's Office 365 subscription, its add-ons, or a single add-on, and returns the
 * amount together with the organisation's currency code. Each query computes the amount in a
 * scalar subquery wrapped in coalesce. It then appends the shared Customer tail, which reads the
 * currency from the organisation row belonging to the given owner.
 */
namespace BRARENEX.Workflow.Apis.Transactions
{
    using BRARENEX.Workflow.Apis.Models.Shared;
    using BRARENEX.Workflow.Apis.Transactions.Interfaces;

    /// <summary>
    /// The customers' Office 365 costs over o365_subscriptions, o365_subscription_addons and o365_addons, in the
    /// currency of the customer (organizations.currency_code).
    /// </summary>
    public class CustomerTransaction : ServicesBaseTransaction, ICustomerTransaction
    {
        /// <summary>
        /// Tail appended after the amount expression. If the organisation does not belong to the
        /// owner, no row comes back and the result is null, whatever the amount.
        /// </summary>
        private const string Customer = " as amount, o.currency_code from organizations o where o.organization_id = @customerDetailId and o.owner_id = @owner";

        /// <inheritdoc />
        public MoneyDto GetSubscriptionCurrency(int owner, int apiUserId, int providerUserId, int customerDetailId, int o365SubscriptionId)
        {
            // The amount is unit price times quantity, so 12.50 × 4 gives 50.00. A subscription of
            // another organisation, or an unknown one, counts as 0.
            return Db.QueryFirstOrDefault<MoneyDto>("select coalesce((select unit_price * quantity from o365_subscriptions where o365_subscription_id = @o365SubscriptionId " +
                "and organization_id = @customerDetailId), 0)" + Customer, new { owner, customerDetailId, o365SubscriptionId });
        }

        /// <inheritdoc />
        public MoneyDto GetAddOnCurrency(int owner, int apiUserId, int providerUserId, int customerDetailId, int subscriptionType, int subscriptionObjectId)
        {
            // Sums unit price times quantity over the subscription's add-ons, so 2 × 3.00 plus 1 ×
            // 5.00 gives 11.00. With no matching add-ons the amount is 0.
            return Db.QueryFirstOrDefault<MoneyDto>("select coalesce((select sum(a.unit_price * sa.quantity) from o365_subscription_addons sa join o365_addons a on a.addon_id = sa.addon_id " +
                "join o365_subscriptions s on s.o365_subscription_id = sa.o365_subscription_id where s.o365_subscription_id = @subscriptionObjectId " +
                "and s.organization_id = @customerDetailId and s.subscription_type = @subscriptionType), 0)" + Customer,
                new { owner, customerDetailId, subscriptionType, subscriptionObjectId });
        }

        /// <inheritdoc />
        public MoneyDto GetAddOnLicenseCurrency(int owner, int apiUserId, int providerUserId, int customerDetailId, int subscriptionType, int subscriptionObjectId, int addOnObjectId)
        {
            // Returns the add-on's unit price alone, without a quantity. An unknown add-on gives
            // 0.
            return Db.QueryFirstOrDefault<MoneyDto>("select coalesce((select unit_price from o365_addons where addon_id = @addOnObjectId), 0)" + Customer,
                new { owner, customerDetailId, addOnObjectId });
        }
    }
}
