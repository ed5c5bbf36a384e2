namespace BRARENEX.Workflow.Apis.Models.UserResources
{
    using System;
    using System.Collections.Generic;
    using BRARENEX.DAL;
    using Dapper;

    /// <summary>
    /// An Office 365 user of an organisation (CustomerDetailId) with its licences.
    /// </summary>
    public class O365UserDto
    {
        public int UserId { get; set; }

        public int CustomerDetailId { get; set; }

        public string DisplayName { get; set; }

        public string FirstName { get; set; }

        public string LastName { get; set; }

        public string PrimaryEmailAddress { get; set; }

        public string Password { get; set; }

        public string Status { get; set; }

        public string[] AssignedLicense { get; set; }

        public string[] DeactivateLicense { get; set; }

        public string[] LicensingPlans { get; set; }

        public string Picture { get; set; }

        public DateTime CreatedDate { get; set; }
    }

    /// <summary>
    /// A page of an organisation's users, filtered by parts of their address and names and by status.
    /// </summary>
    public class O365UserSearchDto
    {
        public string PrimaryEmailAddress { get; set; }

        public string DisplayName { get; set; }

        public string FirstName { get; set; }

        public string LastName { get; set; }

        public string UsersStatus { get; set; }

        public int StartNumber { get; set; }

        public int Limit { get; set; } = 20;
    }

    /// <summary>
    /// The Office 365 users of the owner's organisation that are not deleted; filters: partial match, address, display name,
    /// first name, last name, status, organisation id.
    /// </summary>
    public class O365UserGetRecordDto : RecordsView
    {
        /// <inheritdoc />
        public override string Columns => "u.o365_user_id as user_id, u.organization_id as customer_detail_id, u.display_name, u.first_name, u.last_name, " +
            "u.primary_email_address, u.status, u.assigned_license, u.licensing_plans, u.created_date";

        /// <inheritdoc />
        protected override string[] SortColumns => new[] { "display_name", "primary_email_address", "first_name", "last_name", "created_date" };

        /// <inheritdoc />
        public override string Source(DynamicParameters parameters, object[] filters)
        {
            var partial = Filter<bool>(filters, 0);
            var names = new[] { "primary_email_address", "display_name", "first_name", "last_name", "status" };
            var where = "from o365_users u join organizations o on o.organization_id = u.organization_id where o.owner_id = @Owner " +
                "and u.organization_id = @OrganizationId and u.status <> 'Deleted'";
            for (var i = 0; i < names.Length; i++)
            {
                var value = Filter<string>(filters, i + 1);
                parameters.Add("F" + i, partial && i < 4 && value != null ? "%" + value + "%" : value);
                where += " and (@F" + i + "::text is null or u." + names[i] + (partial && i < 4 ? " ilike " : " = ") + "@F" + i + ")";
            }

            parameters.Add("OrganizationId", Filter<int>(filters, 6));
            return where;
        }
    }

    /// <summary>
    /// A page of users with the organisation's public-folder mailboxes.
    /// </summary>
    public class O365UsersResultsDto
    {
        public List<O365UserDto> UsersList { get; set; }

        public IEnumerable<string> ExgPublicFolderMailBoxes { get; set; }
    }

    /// <summary>
    /// The id of a saved user (0 when it was not saved).
    /// </summary>
    public class O365AssignLicenseUserResultsDto
    {
        public int ObjectId { get; set; }
    }

    /// <summary>
    /// The licences given to or taken from a user, as the licence job records them.
    /// </summary>
    public class O365AssignedLicenseUserDto
    {
        public int UserId { get; set; }

        public DateTime CreatedDate { get; set; }

        public string[] AssignedLicense { get; set; }

        public string[] LicensingPlans { get; set; }
    }

    /// <summary>
    /// Licences to assign or remove, with their plans.
    /// </summary>
    public class O365UpdateLicenseDto
    {
        public string[] AssignedLicense { get; set; }

        public string[] DeActivatedLicense { get; set; }

        public string[] LicensingPlans { get; set; }
    }

    /// <summary>
    /// A new password for a user.
    /// </summary>
    public class Office365UserPasswordDto
    {
        public string Password { get; set; }

        public bool ForceChange { get; set; }
    }

    /// <summary>
    /// What the add-user job provisions: the organisation's users not yet provisioned, their plans, the provisioning server,
    /// the domain and the latest one's picture.
    /// </summary>
    public class O365UsersToAddDto
    {
        public IEnumerable<string> LicenseMailboxPlans { get; set; }

        public IEnumerable<string> Users { get; set; }

        public string ProvisioningServerFqdn { get; set; }

        public string DefaultDomainName { get; set; }

        public string Picture { get; set; }
    }
}
