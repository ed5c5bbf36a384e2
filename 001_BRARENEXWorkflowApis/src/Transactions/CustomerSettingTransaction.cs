/*
 * Reads and writes per-customer settings. These cover the dedicated server reserved for a
 * customer, load-balancer enrolment, the package and billing data used for websites, generic
 * key-value settings, and the marketplace application flag, which is looked up by a customer's
 * domain. Each method runs its own SQL through the base class's Db. The dedicated-server write
 * chains three statements whose order releases the old server before the new one is claimed.
 */
namespace BRARENEX.Workflow.Apis.Transactions
{
    using System;
    using System.Collections.Generic;
    using BRARENEX.Common.Constants;
    using BRARENEX.Web.Models.CustomerSettings;
    using BRARENEX.Workflow.Apis.Models.Packages;
    using BRARENEX.Workflow.Apis.Models.User;
    using BRARENEX.Workflow.Apis.Transactions.Interfaces;
    using BRARENEX.Workflow.Apis.Models.Shared;

    /// <summary>
    /// The customer setting transaction over the panel database.
    /// </summary>
    public partial class CustomerSettingTransaction : ServicesBaseTransaction, ICustomerSettingTransaction
    {
        /// <summary>
        /// Shared select prefix that ends in "where", so each caller appends its own condition. The
        /// reference column holds the reserved server's id and is compared with servers.server_id
        /// below.
        /// </summary>
        private const string DedicatedServerSetting = "select user_id, reference, server_id from customer_dedicated_server_settings where ";

        /// <inheritdoc />
        public DedicatedServerSettingsDto AddDedicatedServerSetting(DedicatedServerSettingsDto setting)
        {
            // The three statements run in this order. First, the server referenced by the user's
            // current setting is released, but only if that user still holds it. Next, the single
            // row per user_id is inserted or overwritten. Last, the new server is claimed only if
            // no user holds it. For example, user 7 moving from server 3 to server 5 frees server
            // 3, rewrites the row to reference 5, and sets servers.user_id to 7 on server 5 when
            // it was free.
            Db.Execute(
                "update servers set user_id = null where user_id = @UserId and server_id in (select reference from customer_dedicated_server_settings where user_id = @UserId);" +
                "insert into customer_dedicated_server_settings (user_id, reference, server_id) values (@UserId, @Reference, @ServerId) " +
                "on conflict (user_id) do update set reference = excluded.reference, server_id = excluded.server_id;" +
                "update servers set user_id = @UserId where server_id = @Reference and user_id is null",
                setting);
            // The row is read back so the caller gets the stored values. A server already held by
            // another user is still recorded in the setting, but its servers.user_id stays as it
            // was.
            return GetDedicatedServerSetting(setting.UserId);
        }

        /// <inheritdoc />
        public DedicatedServerSettingsDto GetDedicatedServerSetting(int userId)
        {
            return Db.QueryFirstOrDefault<DedicatedServerSettingsDto>(DedicatedServerSetting + "user_id = @userId", new { userId });
        }

        /// <inheritdoc />
        public DedicatedServerSettingsDto GetDedicatedServerSettingByServer(int serverId)
        {
            // Finds the setting by the server it reserves. If several users reference the same
            // server, only the first row returned is used.
            return Db.QueryFirstOrDefault<DedicatedServerSettingsDto>(DedicatedServerSetting + "reference = @serverId", new { serverId });
        }

        /// <inheritdoc />
        public void AddLoadBalancerSetting(LoadBalancerSettingDto setting)
        {
            // Enrolment is idempotent: adding a user who is already enrolled does nothing and
            // raises no error.
            Db.Execute("insert into customer_load_balancer_settings (user_id) values (@UserId) on conflict (user_id) do nothing", setting);
        }

        /// <inheritdoc />
        public LoadBalancerSettingDto GetLoadBalancerSettings(int userId)
        {
            // Returns null when the user is not enrolled.
            return Db.QueryFirstOrDefault<LoadBalancerSettingDto>("select user_id from customer_load_balancer_settings where user_id = @userId", new { userId });
        }

        #region Websites

        /// <inheritdoc />
        public DcCustomer GetCustomer(int userId)
        {
            // A new UserTransaction answers the lookup. GetCustomerDCAccountInfo below returns the
            // same result.
            return new UserTransaction().GetUserDCAccountInfo(userId);
        }

        /// <inheritdoc />
        public DcCustomer GetCustomerDCAccountInfo(int userId)
        {
            return GetCustomer(userId);
        }

        /// <inheritdoc />
        public ApplicationUserSettings GetApplicationUserSettings(int userId, string applicationName)
        {
            // Built without a database read. Login is the user id as decimal text, so 42 gives
            // "42".
            return new ApplicationUserSettings { Login = userId.ToString() };
        }

        /// <inheritdoc />
        public OrganizationResource GetOrganizationResource(short resourceId)
        {
            // A resource with no row yields a new OrganizationResource with default flags, so the
            // result is never null.
            return Db.QueryFirstOrDefault<OrganizationResource>(
                "select provision_on_admin, delete_on_admin, update_on_admin from organization_resources where resource_id = @resourceId", new { resourceId }) ?? new OrganizationResource();
        }

        /// <inheritdoc />
        public ServicePackageInfo GetServicePackage(int packageId)
        {
            // Returns null when no package has the id.
            return Db.QueryFirstOrDefault<ServicePackageInfo>("select package_id, package_name, provisioning_platform_type_id from service_packages where package_id = @packageId", new { packageId });
        }

        /// <inheritdoc />
        public List<ServicePackageBillingType> GetServicePackageBillingTypes(int packageId, int resourceId)
        {
            // Rows come back ordered by bill_type_id, which is aliased to id for mapping.
            return Db.Query<ServicePackageBillingType>(
                "select bill_type_id as id, name, metrics_options, mutable from service_package_bill_types where package_id = @packageId order by bill_type_id", new { packageId });
        }

        /// <inheritdoc />
        public bool IsBillingIncludedByProduct(int platformTypeId, int billTypeId)
        {
            // exists always produces one boolean row, so the scalar is false rather than null when
            // the platform type and bill type are not paired.
            return Db.ExecuteScalar<bool>(
                "select exists (select 1 from product_bill_types where provisioning_platform_type_id = @platformTypeId and bill_type_id = @billTypeId)", new { platformTypeId, billTypeId });
        }

        /// <inheritdoc />
        public PackageAllocationSetting GetPackageAllocationSetting(int serverId, int platformTypeId)
        {
            // Returns null when the server has no allocation setting for that platform type.
            return Db.QueryFirstOrDefault<PackageAllocationSetting>(
                "select mail_server_type_id, plesk_pack, lx_package_id from package_allocation_settings where server_id = @serverId and provisioning_platform_type_id = @platformTypeId",
                new { serverId, platformTypeId });
        }

        #endregion

        /// <inheritdoc />
        public CustomerSettingDto GetCustomerSettingByOwnerIdAndKey(int ownerId, string key)
        {
            // Returns null when the owner has no setting under that key. The marketplace check
            // below relies on ?. for that case.
            return Db.QueryFirstOrDefault<CustomerSettingDto>("select owner_id, setting_key, value from customer_settings where owner_id = @ownerId and setting_key = @key", new { ownerId, key });
        }
    

        #region Marketplace

        /// <inheritdoc />
        public TransactionResult<bool> CheckIfApplicationEnabled(string customerDomain)
        {
            // Resolves the domain to the owner's user id. An unknown domain gives a null scalar
            // and therefore a failed result.
            var ownerId = Db.ExecuteScalar<int?>("select user_id from users where domain_name = @customerDomain", new { customerDomain });
            // A missing setting or a null value reaches Convert.ToBoolean as null, which yields
            // false, so an unset flag reads as disabled.
            return ownerId.HasValue
                ? TransactionResult<bool>.Ok(Convert.ToBoolean(GetCustomerSettingByOwnerIdAndKey(ownerId.Value, CustomerSettingKeyConstants.ApplicationEnabled)?.Value))
                : TransactionResult<bool>.Fail("No customer has the domain " + customerDomain + ".");
        }

        /// <inheritdoc />
        public TransactionResult<bool> EnabledApplicationByCustomer(string customerDomain)
        {
            // The insert-select writes one row per user with that domain, or sets an existing
            // setting to 'true'. Zero affected rows means no user has the domain, which becomes a
            // failed result. Re-enabling a customer that is already enabled still affects one row
            // and succeeds.
            return Db.Execute(
                "insert into customer_settings (owner_id, setting_key, value) select user_id, @key, 'true' from users where domain_name = @customerDomain " +
                "on conflict (owner_id, setting_key) do update set value = 'true'", new { customerDomain, key = CustomerSettingKeyConstants.ApplicationEnabled }) > 0
                ? TransactionResult<bool>.Ok(true) : TransactionResult<bool>.Fail("No customer has the domain " + customerDomain + ".");
        }

        #endregion
    }
}
