/*
 * Stores and reads billing profiles, and counts billed resources per user, resource type and price
 * level. The two status updates each run one statement whose where clause applies can_manage_user.
 * They pass the affected row count to Outcome, which rereads the profile to tell a missing profile
 * from one the caller may not manage. AddBillingProfile reads the new row back through
 * GetBillingProfile, so the caller receives stored values such as the generated id and database
 * defaults.
 */
namespace BRARENEX.Workflow.Apis.Transactions
{
    using System.Collections.Generic;
    using System.Net;
    using BRARENEX.Provisioning.BIL.Transactions.Interfaces;
    using BRARENEX.Workflow.Apis.Models;
    using BRARENEX.Workflow.Apis.Models.BillingService;

    /// <summary>
    /// The billing profiles over the billing_profiles and billing_profile_counts tables.
    /// </summary>
    public class BillingServicesTransaction : ServicesBaseTransaction, IBillingServicesTransaction
    {
        /// <summary>
        /// Holds the column list and from clause for every profile read. It ends in a space so a
        /// where clause can be appended directly.
        /// </summary>
        private const string ProfileColumns = "select billing_profile_id, user_id, name, address_line1, address_line2, zip, city, country, billing_type_id, " +
            "plan_price, no_of_servers, no_of_databases, ip_address, domain, is_addon, price_level, tier_id, is_active, is_default, " +
            "created_by, created_date, modified_by, modified_date from billing_profiles ";

        /// <inheritdoc />
        public ErrorDetail UpdateBillingProfilebyId(int billingProfileId, bool isActive, int apiUserId)
        {
            // Only is_active and the audit columns change, and the affected row count decides the
            // returned ErrorDetail.
            return Outcome(billingProfileId, apiUserId, Db.Execute(
                "update billing_profiles set is_active = @isActive, modified_by = @apiUserId, modified_date = now() " +
                "where billing_profile_id = @billingProfileId and can_manage_user(user_id, @apiUserId)",
                new { billingProfileId, isActive, apiUserId }));
        }

        /// <inheritdoc />
        public ErrorDetail UpdateDefaultBillingProfile(int billingProfileId, int apiUserId)
        {
            // Rewrites is_default on every profile of the chosen profile's user, so only the
            // chosen one ends up true. For example, profiles 4, 7 and 9 with 7 chosen become
            // false, true and false, and the update count of 3 means success.
            return Outcome(billingProfileId, apiUserId, Db.Execute(
                "update billing_profiles set is_default = (billing_profile_id = @billingProfileId), modified_by = @apiUserId, modified_date = now() " +
                "where user_id = (select user_id from billing_profiles where billing_profile_id = @billingProfileId) and can_manage_user(user_id, @apiUserId)",
                new { billingProfileId, apiUserId }));
        }

        /// <inheritdoc />
        public BillingProfileDto AddBillingProfile(BillingProfileDto billingProfile)
        {
            // is_default is forced to true when the user has no profile yet, so a user's first
            // profile becomes the default whatever the input says.
            var billingProfileId = Db.ExecuteScalar<int>(
                "insert into billing_profiles (user_id, name, address_line1, address_line2, zip, city, country, billing_type_id, plan_price, no_of_servers, " +
                "no_of_databases, ip_address, domain, is_addon, price_level, tier_id, is_active, is_default, created_by, modified_by) values (@UserId, @Name, " +
                "@AddressLine1, @AddressLine2, @Zip, @City, @Country, @BillingTypeId, @PlanPrice, @NoOfServers, @NoOfDatabases, @IPAddress, @Domain, @IsAddon, " +
                "@PriceLevel, @TierId, @IsActive, @IsDefault or not exists (select 1 from billing_profiles where user_id = @UserId), @CreatedBy, @ModifiedBy) " +
                "returning billing_profile_id",
                billingProfile);
            return GetBillingProfile(billingProfileId);
        }

        /// <inheritdoc />
        public void UpdateBillingProfile(BillingProfileDto billingProfile, int billingProfileId)
        {
            // The id argument overwrites the DTO's own id because the where clause binds
            // @BillingProfileId from the DTO. The caller's object is changed in place.
            billingProfile.BillingProfileId = billingProfileId;
            Db.Execute(
                "update billing_profiles set name = @Name, address_line1 = @AddressLine1, address_line2 = @AddressLine2, zip = @Zip, city = @City, " +
                "country = @Country, billing_type_id = @BillingTypeId, plan_price = @PlanPrice, no_of_servers = @NoOfServers, no_of_databases = @NoOfDatabases, " +
                "ip_address = @IPAddress, domain = @Domain, price_level = @PriceLevel, modified_by = @ModifiedBy, modified_date = now() " +
                "where billing_profile_id = @BillingProfileId",
                billingProfile);
        }

        /// <inheritdoc />
        public BillingProfileDto GetBillingProfile(int billingProfileId)
        {
            return Db.QueryFirstOrDefault<BillingProfileDto>(ProfileColumns + "where billing_profile_id = @billingProfileId", new { billingProfileId });
        }

        /// <inheritdoc />
        public BillingProfileDto GetDefaultBillingProfile(int userId)
        {
            // Null when the user has no profile flagged as default.
            return Db.QueryFirstOrDefault<BillingProfileDto>(ProfileColumns + "where user_id = @userId and is_default", new { userId });
        }

        /// <inheritdoc />
        public List<BillingProfileDto> GetBillingProfiles(BillingProfileSearchDto search, int apiUserId)
        {
            // A null UserId lists every profile the caller may manage. The integer cast gives the
            // parameter a type even when it is null.
            return Db.Query<BillingProfileDto>(
                ProfileColumns + "where can_manage_user(user_id, @apiUserId) and (@UserId::integer is null or user_id = @UserId) order by billing_profile_id",
                new { apiUserId, search.UserId });
        }

        /// <inheritdoc />
        public void DeleteBillingProfile(int billingProfileId)
        {
            Db.Execute("delete from billing_profiles where billing_profile_id = @billingProfileId", new { billingProfileId });
        }

        /// <inheritdoc />
        public void AddProfileCount(int userId, string resourceType, int priceLevel, int modifiedBy)
        {
            // Upserts on the key (user_id, resource_type, price_level). The first call stores a
            // count of 1 and each later call adds 1, so three calls with the same key leave 3.
            Db.Execute(
                "insert into billing_profile_counts (user_id, resource_type, price_level, profile_count, modified_by) values (@userId, @resourceType, @priceLevel, 1, @modifiedBy) " +
                "on conflict (user_id, resource_type, price_level) do update set profile_count = billing_profile_counts.profile_count + 1, " +
                "modified_by = excluded.modified_by, modified_date = now()",
                new { userId, resourceType, priceLevel, modifiedBy });
        }

        /// <summary>
        /// Any changed row means success with code 0. When no row changed, a missing profile gives
        /// 404 NotFound and an existing one gives 401 Unauthorized, because can_manage_user was the
        /// only other filter.
        /// </summary>
        private ErrorDetail Outcome(int billingProfileId, int apiUserId, int updated)
        {
            if (updated > 0)
            {
                return new ErrorDetail { ErrorCode = 0 };
            }

            var profile = GetBillingProfile(billingProfileId);
            return profile == null
                ? new ErrorDetail { Message = "The billing profile was not found.", ErrorCode = (int)HttpStatusCode.NotFound }
                : new ErrorDetail { Message = "The billing profile belongs to a user you may not manage.", ErrorCode = (int)HttpStatusCode.Unauthorized };
        }
    }
}
