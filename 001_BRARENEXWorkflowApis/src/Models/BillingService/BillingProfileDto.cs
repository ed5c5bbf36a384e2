/*
 * A plain data holder for one billing profile, with no behaviour of its own. Its address and plan
 * fields carry the same names as the flat billing fields of AddUserDto.
 */
namespace BRARENEX.Workflow.Apis.Models.BillingService
{
    using System;

    /// <summary>
    /// A user's billing profile: address, plan and counts.
    /// </summary>
    public class BillingProfileDto
    {
        public int BillingProfileId { get; set; }

        public int UserId { get; set; }

        public string Name { get; set; }

        public string AddressLine1 { get; set; }

        public string AddressLine2 { get; set; }

        public string Zip { get; set; }

        public string City { get; set; }

        public string Country { get; set; }

        public int BillingTypeId { get; set; }

        public decimal PlanPrice { get; set; }

        public int NoOfServers { get; set; }

        public int NoOfDatabases { get; set; }

        public string IPAddress { get; set; }

        public string Domain { get; set; }

        public bool IsAddon { get; set; }

        public int PriceLevel { get; set; }

        /// <summary>
        /// Nullable, unlike the other ids here, so a profile may carry no tier.
        /// </summary>
        public int? TierId { get; set; }

        public bool IsActive { get; set; }

        public bool IsDefault { get; set; }

        public int CreatedBy { get; set; }

        /// <summary>
        /// DateTimeOffset keeps the offset together with the instant, and ModifiedDate does the
        /// same.
        /// </summary>
        public DateTimeOffset CreatedDate { get; set; }

        public int ModifiedBy { get; set; }

        public DateTimeOffset ModifiedDate { get; set; }
    }
}
