namespace BRARENEX.Workflow.Apis.Transactions.Interfaces
{
    using System;
    using BRARENEX.Workflow.Apis.Models.Organization;
    using BRARENEX.Workflow.Apis.Models.OrganizationUsers;
    using BRARENEX.Workflow.Apis.Models.User;

    /// <summary>
    /// The organization transaction.
    /// </summary>
    public partial interface IOrganizationTransaction
    {
        /// <summary>
        /// Adds the user to the organisation, or to a new organisation of its own when none is given;
        /// the membership with its organisation id, or null when the organisation is unknown.
        /// </summary>
        OrganizationUserDto AddClientOrganization(OrganizationUserDto organizationUser, int apiUserId, int userId);

        /// <summary>
        /// True when an organisation matches.
        /// </summary>
        bool ExistsOrganization(Func<OrganizationDto, bool> predicate);
        #region Exchange

        /// <summary>
        /// The organisation with its state, or null.
        /// </summary>
        OrganizationDto GetOrganization(int organizationId);

        /// <summary>
        /// The organisation with its users (AppApiUserId), or null.
        /// </summary>
        OrganizationDto GetOrganizationById(int organizationId);

        /// <summary>
        /// The organisation, or null.
        /// </summary>
        OrganizationDto GetOrganizationByOrganizationId(int organizationId);

        /// <summary>
        /// The organisation's lead user (UserId 0 when it has none); OwnerId is the lead's owner, else the organisation's creator. Null when the organisation is unknown.
        /// </summary>
        UserDetailDto GetUserByOrganizationId(int organizationId);

        /// <summary>
        /// Whether the user may act on the organisation: its creator, a member, one who may manage its lead user, or an administrator.
        /// </summary>
        bool IsUserAuthorized(int userId, int organizationId);

        #endregion

        #region Office 365 resource mailboxes

        /// <summary>
        /// Whether the organisation exists and is active.
        /// </summary>
        bool ValidateOrganization(int organizationId);

        #endregion
    }
}
