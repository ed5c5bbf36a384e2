namespace BRARENEX.Common.Helpers
{
    using System;
    using System.Collections.Generic;
    using System.Configuration;
    using System.Globalization;
    using System.Linq;
    using BRARENEX.Common.Constants;
    using BRARENEX.DAL;
    using BRARENEX.Workflow.Apis.Models.Office365;
    using BRARENEX.Workflow.Apis.Models.Organization;
    using BRARENEX.Workflow.Apis.Models.Shared;
    using BRARENEX.Workflow.Apis.Models.User;
    using Stubs.MicrosoftOnline;

    /// <summary>
    /// The region the panel runs in and the way it shows money.
    /// </summary>
    public static class LanguageHelper
    {
        /// <summary>
        /// The region of appSettings "Region" (Global when unset).
        /// </summary>
        public static Region GetRegion()
        {
            return Enum.TryParse(ConfigurationManager.AppSettings["Region"], true, out Region region) ? region : Region.Global;
        }

        /// <summary>
        /// The currency of the region.
        /// </summary>
        public static string GetRegionCurrency()
        {
            return GetRegion() == Region.Australia ? "AUD" : "USD";
        }

        /// <summary>
        /// Fills what a new organisation leaves out: its customer detail and Office 365 parts, and its domain
        /// (the system name's initial domain).
        /// </summary>
        public static void FixDefaultOffice365Object(O365OrganizationDto organization)
        {
            organization.CustomerDetail = organization.CustomerDetail ?? new CustomerDetailDto();
            organization.O365Org = organization.O365Org ?? new O365OrgDto();
            if (string.IsNullOrWhiteSpace(organization.CustomerDetail.CustomerDomainName))
            {
                organization.CustomerDetail.CustomerDomainName = organization.SystemName + ".onmicrosoft.com";
            }

            organization.AdminUsername = organization.AdminUsername ?? "admin";
            organization.DefaultTargetAddress = organization.DefaultTargetAddress ?? organization.AdminUsername;
        }

        /// <summary>
        /// Shows every money value of the object in its currency.
        /// </summary>
        public static void LocalizeOffice365Objects(object item)
        {
            foreach (var property in item?.GetType().GetProperties().Where(p => p.PropertyType == typeof(MoneyDto) && p.CanWrite) ?? Enumerable.Empty<System.Reflection.PropertyInfo>())
            {
                property.SetValue(item, LocalizeMoneyDtoItem((MoneyDto)property.GetValue(item)));
            }
        }

        /// <summary>
        /// The money with its display text ("USD 12.50").
        /// </summary>
        public static MoneyDto LocalizeMoneyDtoItem(MoneyDto money)
        {
            if (money != null)
            {
                money.DisplayDescription = money.CurrencyCode + " " + money.Amount.ToString("N2", CultureInfo.InvariantCulture);
            }

            return money;
        }

        /// <summary>
        /// The amount (invariant text) as money of the region's currency.
        /// </summary>
        public static MoneyDto GetPricingMoney(string amount)
        {
            return LocalizeMoneyDtoItem(new MoneyDto { Amount = decimal.Parse(amount, CultureInfo.InvariantCulture), CurrencyCode = GetRegionCurrency() });
        }
    }

    /// <summary>
    /// The panel's clock.
    /// </summary>
    public static class DateTimeHelper
    {
        /// <summary>
        /// Now, in UTC as the database keeps it.
        /// </summary>
        public static DateTime GetCustomDateTimeNow()
        {
            return DateTime.UtcNow;
        }
    }

    /// <summary>
    /// Mail address helpers.
    /// </summary>
    public static class EmailHelper
    {
        /// <summary>
        /// The name with the domain: name@domain.
        /// </summary>
        public static string AppendDns(string name, string domain)
        {
            return name + "@" + domain;
        }
    }

    /// <summary>
    /// Hides what a caller may not read.
    /// </summary>
    public static class SecurityHelper
    {
        private const int AdministratorRoleId = 1;

        /// <summary>
        /// Masks the object's password properties unless the profile is an administrator's.
        /// </summary>
        public static void MaskProperties(object item, UserProfileDto profile)
        {
            if (item == null || profile?.RoleId == AdministratorRoleId)
            {
                return;
            }

            foreach (var property in item.GetType().GetProperties().Where(p => p.PropertyType == typeof(string) && p.CanWrite && p.Name.Contains("Password")))
            {
                property.SetValue(item, property.GetValue(item) == null ? null : "********");
            }
        }
    }

    /// <summary>
    /// The renewal plans (versioned prices per offer, payment frequency and quantity band) of the owners.
    /// </summary>
    public static class RenewPlanVersionsHelper
    {
        /// <summary>
        /// Gives every order of the partner's offers a default plan (owner 0) at the partner's list price when none covers it.
        /// </summary>
        public static void EnsureRenewalPlansFilledForCrp()
        {
            var db = new DataContext();
            foreach (var offer in PartnerCenter.Instance.Offers)
            {
                foreach (var order in offer.Orders)
                {
                    db.Execute(
                        "insert into renewal_plans (license_type, owner_id, offer_id, payment_frequency_type_id, quantity_lower_bound, quantity_upper_bound, renew_price) " +
                        "select @licenseType, 0, @OfferId, @PaymentFrequencyTypeId, @Quantity, @Quantity, @ListPrice where not exists (select 1 from renewal_plans " +
                        "where license_type = @licenseType and owner_id = 0 and offer_id = @OfferId and payment_frequency_type_id = @PaymentFrequencyTypeId " +
                        "and (quantity_lower_bound is null or @Quantity >= quantity_lower_bound) and (quantity_upper_bound is null or @Quantity <= quantity_upper_bound))",
                        new { licenseType = ProtocolConstants.LicenseType.Office365, offer.OfferId, order.PaymentFrequencyTypeId, order.Quantity, order.ListPrice });
                }
            }
        }

        /// <summary>
        /// The owner's plans of the licence type, latest version first, then the default plans.
        /// </summary>
        public static IEnumerable<RenewalPlanDto> GetRenewalPlans(string licenseType, int owner)
        {
            return new DataContext().Query<RenewalPlanDto>(
                "select offer_id, payment_frequency_type_id, quantity_lower_bound, quantity_upper_bound, renew_price from renewal_plans " +
                "where license_type = @licenseType and owner_id in (@owner, 0) order by owner_id = @owner desc, version desc",
                new { licenseType, owner });
        }
    }

    /// <summary>
    /// String helpers.
    /// </summary>
    public static class StringFormatExtensions
    {
        /// <summary>
        /// string.Format on the text.
        /// </summary>
        public static string FormatString(this string format, params object[] args)
        {
            return string.Format(format, args);
        }
    }
}
