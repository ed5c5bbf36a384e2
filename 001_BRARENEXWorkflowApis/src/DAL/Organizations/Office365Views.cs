/*
 * Two RecordsView subclasses supply the column list, the allowed sort columns and the from/where
 * clause of Office 365 listings. Each aliases its columns to the names the result rows use, for
 * example organization_id as customer_detail_id. Both restrict rows to @Owner, which Source never
 * adds to the parameters, so it must already be there.
 */
namespace BRARENEX.DAL.Organizations
{
    using BRARENEX.Common.Constants;
    using Dapper;

    /// <summary>
    /// The owner's Office 365 organisations.
    /// </summary>
    public class ForGetO365Organizations : RecordsView
    {
        /// <inheritdoc />
        public override string Columns => "o.organization_id as customer_detail_id, o.system_name, o.organization_name as company_name, " +
            "o.default_target_address, o.subscription_type as transfer_type, o.currency_code, o.created_date, o.domain_name as customer_domain_name, " +
            "o.tenant_id, o.organization_id as o365_organization_id";

        /// <inheritdoc />
        protected override string[] SortColumns => new[] { "customer_detail_id", "system_name", "company_name", "created_date" };

        /// <inheritdoc />
        public override string Source(DynamicParameters parameters, object[] filters)
        {
            // Ignores its parameters and filters; only the owner's Office 365 organisations are
            // listed.
            return "from organizations o where o.is_office365 and o.owner_id = @Owner";
        }
    }

    /// <summary>
    /// The owner's subscriptions of one type, of an organisation (all when 0), kept by their end date; filters: partial match,
    /// search text (offer name or commercial id), subscription type, expire type, organisation id.
    /// </summary>
    public class SubscriptionsView : RecordsView
    {
        /// <inheritdoc />
        public override string Columns => "s.o365_subscription_id, s.o365_subscription_id as object_id, s.organization_id as customer_detail_id, s.subscription_type, " +
            "o.domain_name as domain, s.subscription_id, s.offer_id, s.offer_name, s.quantity, s.unit_price, s.activation_status, s.start_date, s.end_date, " +
            "s.license_mails, s.subscription_offer_build_no";

        /// <inheritdoc />
        protected override string[] SortColumns => new[] { "o365_subscription_id", "offer_name", "quantity", "start_date", "end_date" };

        /// <inheritdoc />
        public override string Source(DynamicParameters parameters, object[] filters)
        {
            var search = Filter<string>(filters, 1);
            // With the flag set, the text is wrapped for ilike, so "abc" becomes "%abc%"; without
            // the flag, ilike gets no added wildcards and matches the whole value ignoring case. A
            // null search stays null, which the where clause treats as no search.
            parameters.Add("Search", Filter<bool>(filters, 0) && search != null ? "%" + search + "%" : search);
            parameters.Add("SubscriptionType", (int)Filter<TransferSubscriptionType>(filters, 2));
            // The enums are passed as their numbers. ExpireType 0 keeps every row, 1 keeps rows
            // with no end date or a future one, and any other value keeps only the ended rows.
            parameters.Add("ExpireType", (int)Filter<ExpireType>(filters, 3));
            parameters.Add("OrganizationId", Filter<int>(filters, 4));
            // @Search::text gives the parameter a type, so the null test works even when no search
            // text is sent.
            return "from o365_subscriptions s join organizations o on o.organization_id = s.organization_id where o.owner_id = @Owner " +
                "and s.subscription_type = @SubscriptionType and (@OrganizationId = 0 or s.organization_id = @OrganizationId) " +
                "and (@Search::text is null or s.offer_name ilike @Search or s.subscription_id ilike @Search) " +
                "and (@ExpireType = 0 or (@ExpireType = 1) = (s.end_date is null or s.end_date > now()))";
        }
    }
}
