namespace BRARENEX.Workflow.Apis.Models.Organization
{
    using System;

    /// <summary>
    /// A page of the Office 365 organisations: the first row (from 0) and how many.
    /// </summary>
    public class O365OrganizationSearchDto
    {
        public int StartNumber { get; set; }

        public int Limit { get; set; } = 20;
    }

    /// <summary>
    /// An Office 365 organisation (customer) with its administrator.
    /// </summary>
    public class O365OrganizationDto
    {
        public int CustomerDetailId { get; set; }

        public string SystemName { get; set; }

        public string CompanyName { get; set; }

        public string AdminUsername { get; set; }

        public string AdminPassword { get; set; }

        public string DefaultTargetAddress { get; set; }

        public int TransferType { get; set; }

        public string CurrencyCode { get; set; }

        public DateTime CreatedDate { get; set; }

        public CustomerDetailDto CustomerDetail { get; set; }

        public O365OrgDto O365Org { get; set; }

        // Columns of the organisation's row that fill its customer and Office 365 parts (set by the data layer).
        private string CustomerDomainName { set => (CustomerDetail = CustomerDetail ?? new CustomerDetailDto { CustomerDetailId = CustomerDetailId }).CustomerDomainName = value; }

        private string TenantId { set => (O365Org = O365Org ?? new O365OrgDto()).TenantId = value; }

        private int O365OrganizationId { set => (O365Org = O365Org ?? new O365OrgDto()).O365OrganizationId = value; }
    }

    /// <summary>
    /// The customer side of an organisation: its domain, provisioning server and administrator's address.
    /// </summary>
    public class CustomerDetailDto
    {
        public int CustomerDetailId { get; set; }

        public string CustomerDomainName { get; set; }

        public string ProvisioningServerFqdn { get; set; }

        public string AdminPrimaryEmailAddress { get; set; }
    }

    /// <summary>
    /// The Office 365 side of an organisation: its id and partner tenant.
    /// </summary>
    public class O365OrgDto
    {
        public int O365OrganizationId { get; set; }

        public string TenantId { get; set; }
    }

    /// <summary>
    /// The id of a saved organisation (0 when it was not saved).
    /// </summary>
    public class OrganizationIdDto
    {
        public int OrganizationId { get; set; }
    }

    /// <summary>
    /// The servers a new Office 365 deployment is provisioned on.
    /// </summary>
    public class O365DeploymentServersDto
    {
        public bool IsBlackListServer { get; set; }

        public int ExchangeServerId { get; set; }

        public int SharePointServerId { get; set; }
    }

    /// <summary>
    /// A transfer of an organisation to a subscription type; OperationType 2 moves its subscriptions too.
    /// </summary>
    public class TransferO365Organization
    {
        public int TransferType { get; set; }

        public int OperationType { get; set; }
    }

    /// <summary>
    /// A search of the partner's customers (any part of the name, domain or user).
    /// </summary>
    public class GetO365CustomerDto
    {
        public string CompanyName { get; set; }

        public string DomainName { get; set; }

        public string Username { get; set; }
    }

    /// <summary>
    /// A partner customer found, and whether it is an organisation of the panel already.
    /// </summary>
    public class O365CustomerResultDto
    {
        public string TenantId { get; set; }

        public string CompanyName { get; set; }

        public string DomainName { get; set; }

        public string Username { get; set; }

        public bool IsImported { get; set; }
    }

    /// <summary>
    /// A partner customer to import, by its tenant id or domain.
    /// </summary>
    public class O365CustomerDto
    {
        public string TenantId { get; set; }

        public string CompanyName { get; set; }

        public string DomainName { get; set; }
    }

    /// <summary>
    /// The customer's acceptance of the cloud agreement.
    /// </summary>
    public class CustomerCloudAgreementDto
    {
        public int OrganizationId { get; set; }

        public string FirstName { get; set; }

        public string LastName { get; set; }

        public string Email { get; set; }

        public string PhoneNumber { get; set; }

        public DateTime DateAgreed { get; set; }

        public string TemplateId { get; set; }
    }

    /// <summary>
    /// The link a customer follows to accept the partner as its reseller.
    /// </summary>
    public class ResellerRelationshipDto
    {
        public string Url { get; set; }
    }

    /// <summary>
    /// An ActiveSync mailbox policy of an organisation.
    /// </summary>
    public class O365ActiveSyncPolicyDto
    {
        public int PolicyId { get; set; }

        public string PolicyName { get; set; }

        public bool IsDefault { get; set; }
    }

    /// <summary>
    /// The organisation whose SharePoint web templates are read.
    /// </summary>
    public class O365SharePointGetWebTemplateDto
    {
        public int OrganizationId { get; set; }
    }

    /// <summary>
    /// A SharePoint web template.
    /// </summary>
    public class O365SharePointWebTemplateDto
    {
        public string Name { get; set; }

        public string Title { get; set; }

        public int Lcid { get; set; }
    }
}
