namespace BRARENEX.Workflow.Apis.Transactions.Interfaces
{
    using System;
    using System.Collections.Generic;
    using BRARENEX.Common.Constants;
    using BRARENEX.Workflow.Apis.Models.Organization;
    using BRARENEX.Workflow.Apis.Models.Shared;
    using BRARENEX.Workflow.Apis.Models.UserResources;

    /// <summary>
    /// The Office 365 organisations of an owner, their users, provisioning jobs and partner customers.
    /// </summary>
    public partial interface IOrganizationTransaction
    {
        /// <summary>
        /// Saves a new Office 365 organisation of the owner with its default ActiveSync policy; OrganizationId 0 when the
        /// system name or domain is taken.
        /// </summary>
        OrganizationIdDto SaveOrganization(int owner, int apiUserId, O365OrganizationDto organization);

        /// <summary>
        /// Saves the administrator of the organisation (O365Org.O365OrganizationId) as its admin user, and its default target address.
        /// </summary>
        void SaveAdminUser(int owner, int apiUserId, O365OrganizationDto organization);

        /// <summary>
        /// Deletes the owner's Office 365 organisation with its users and subscriptions, or KeyNotFoundException.
        /// </summary>
        void DeleteOrganization(int owner, int apiUserId, int organizationId);

        /// <summary>
        /// The owner's Office 365 organisation with its administrator, or KeyNotFoundException.
        /// </summary>
        O365OrganizationDto GetOffice365OrganizationDetails(int owner, int apiUserId, int organizationId);

        /// <summary>
        /// Gives the organisation the subscription type; operation type 2 gives it to its subscriptions too.
        /// </summary>
        void TransferOrganization(int owner, int apiUserId, int organizationId, TransferSubscriptionType transferType, int operationType);

        /// <summary>
        /// Saves a new user of the organisation (CustomerDetailId) waiting for provisioning; ObjectId 0 when the organisation
        /// is not the owner's or the address is taken in it.
        /// </summary>
        O365AssignLicenseUserResultsDto SaveO365User(int owner, int apiUserId, O365UserDto user, DateTime createdDate);

        /// <summary>
        /// The organisation's users waiting for provisioning, with what the add-user job needs.
        /// </summary>
        O365UsersToAddDto UsersToBeAddedOnUpdate(int owner, int apiUserId, int organizationId);

        /// <summary>
        /// Queues a provisioning job with its payload (as JSON) for the workers of the kind; the queued job.
        /// </summary>
        BackgroundJobDto SaveBackGroundJobs(int owner, int apiUserId, object config, int createdBy, string jobType, ProvisioningServers provisioningServer,
            ProvisioningServerTypes provisioningServerType, JobExecutionOrder executionOrder, int customerDetailId, string description,
            int dependsOnJobId, bool isEnabled, int componentId);

        /// <summary>
        /// The domain, provisioning server and administrator's address of the owner's organisation, or KeyNotFoundException.
        /// </summary>
        CustomerDetailDto PopulateProvisioningModuleEnableInformation(int owner, int apiUserId, int organizationId);

        /// <summary>
        /// Marks the organisation's user deleted, or KeyNotFoundException.
        /// </summary>
        void UpdateO365UserStatus(int owner, int apiUserId, int organizationId, int userId);

        /// <summary>
        /// The names of the organisation's public-folder mailboxes.
        /// </summary>
        IEnumerable<string> GetAllExgPfMailBoxes(int owner, int apiUserId, int organizationId);

        /// <summary>
        /// What the PowerShell jobs of the owner's organisation need (as PopulateProvisioningModuleEnableInformation).
        /// </summary>
        CustomerDetailDto GetOrganizationPowershellDetail(int owner, int organizationId);

        /// <summary>
        /// The organisation's ActiveSync mailbox policies.
        /// </summary>
        IEnumerable<O365ActiveSyncPolicyDto> GetActiveSyncPolicies(int owner, int apiUserId, int organizationId);

        /// <summary>
        /// Records the acceptance of the cloud agreement for the owner's organisation, or KeyNotFoundException.
        /// </summary>
        void SetCustomerCloudAgreement(int owner, int apiUserId, CustomerCloudAgreementDto agreement);

        /// <summary>
        /// The organisation's acceptance of the cloud agreement, or null.
        /// </summary>
        CustomerCloudAgreementDto GetCustomerCloudAgreement(int owner, int apiUserId, int organizationId);

        /// <summary>
        /// The partner's customers matching the parts given, marked when they are organisations of the owner.
        /// </summary>
        IEnumerable<O365CustomerResultDto> GetOffice365Customer(int owner, int apiUserId, string companyName, string domainName, string userName);

        /// <summary>
        /// Makes the partner's customer (by tenant id, else domain) an Office 365 organisation of the owner; KeyNotFoundException
        /// for an unknown customer, ArgumentException when it is imported already.
        /// </summary>
        void ImportOffice365Customer(int owner, int apiUserId, O365CustomerDto customer);

        /// <summary>
        /// The SharePoint web templates the organisation may use (its own and the common ones).
        /// </summary>
        IEnumerable<O365SharePointWebTemplateDto> GetAllWebTemplates(int owner, int apiUserId, int organizationId);

        /// <summary>
        /// The reseller relationship link of the partner account whose credential the server role's settings hold
        /// (AppId, AppSecret); KeyNotFoundException when the role has none.
        /// </summary>
        IEnumerable<ResellerRelationshipDto> GetRelationshipUrl(int owner, int apiUserId, int serverRoleId);
    }
}
