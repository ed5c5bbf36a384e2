namespace BRARENEX.Workflow.Apis.Models.User
{
    using System;

    /// <summary>
    /// A user's account: provider or end user, whether it is the root provider (an administrator), and its owner.
    /// </summary>
    public class DC_UserAccountInfo
    {
        public int Id { get; set; }

        public byte AccountTypeId { get; set; }

        public bool IsRoot { get; set; }

        public int OwnerId { get; set; }

        public string FirstName { get; set; }

        public string LastName { get; set; }

        public string ContactEmail { get; set; }
    }

    /// <summary>
    /// A user's account, as the certificate actions name it.
    /// </summary>
    public class DcAccount : DC_UserAccountInfo
    {
    }

    /// <summary>
    /// A user's account, as the website pages show it as the provider.
    /// </summary>
    public class DcCustomer : DcAccount
    {
    }

    /// <summary>
    /// A user's name, contact and owner.
    /// </summary>
    public class UserV
    {
        public int UserId { get; set; }

        public int OwnerId { get; set; }

        public string FirstName { get; set; }

        public string LastName { get; set; }

        public string ContactEmail { get; set; }
    }

    /// <summary>
    /// A domain handed to the customer database: its owner's company, contact and billing cycle.
    /// </summary>
    public class duUser
    {
        public string DomainName { get; set; }

        public int OwnerBillingCycle { get; set; }

        public string OwnerCompany { get; set; }

        public string OwnerEmail { get; set; }

        public string OwnerPhone { get; set; }

        public DateTime CrateOnUtc { get; set; }

        public int ByUserId { get; set; }
    }

    /// <summary>
    /// A user's settings for the provisioning application: its login there.
    /// </summary>
    public class ApplicationUserSettings
    {
        public string Login { get; set; }
    }

    /// <summary>
    /// Whether an organisation's resource is provisioned, deleted and updated by an administrator.
    /// </summary>
    public class OrganizationResource
    {
        public bool? ProvisionOnAdmin { get; set; }

        public bool? DeleteOnAdmin { get; set; }

        public bool? UpdateOnAdmin { get; set; }
    }

    /// <summary>
    /// A composite resource of the price lists.
    /// </summary>
    public class CResourceInfo
    {
        public int Id { get; set; }

        public int ResourceId { get; set; }

        public string ResourceName { get; set; }
    }
}
