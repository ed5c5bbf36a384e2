/*
 * Carries one create-user request as a single flat object. It holds the sign-in and identity
 * fields and the nested tier, organisation and billing-config objects. From Name down, it repeats
 * the address and plan fields that BillingProfileDto holds.
 */
namespace BRARENEX.Workflow.Apis.Models.User
{
    using System.Collections.Generic;
    using BRARENEX.Workflow.Apis.Models.BillingConfig;
    using BRARENEX.Workflow.Apis.Models.OrganizationUsers;
    using BRARENEX.Workflow.Apis.Models.TierConfig;

    /// <summary>
    /// A new panel user: sign-in, role, organisation, tier, first billing profile and billing configs.
    /// UserId is filled by the create step.
    /// </summary>
    public class AddUserDto
    {
        public int UserId { get; set; }

        public string UserName { get; set; }

        public string Password { get; set; }

        public string Email { get; set; }

        public string FirstName { get; set; }

        public string LastName { get; set; }

        public int RoleId { get; set; }

        /// <summary>
        /// Nullable, so a user may be created with no partner.
        /// </summary>
        public int? PartnerId { get; set; }

        public TierConfigDto Config { get; set; }

        /// <summary>
        /// Nothing here initialises the list, so it stays null unless the request fills it.
        /// </summary>
        public List<BillingConfigDto> BillingConfigs { get; set; }

        public User_OrganizationDto User_OrganizationDto { get; set; }

        /// <summary>
        /// Name through Domain share their names and types with the fields of BillingProfileDto.
        /// </summary>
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
    }
}
