namespace BRARENEX.Workflow.Apis.Transactions.Interfaces
{
    using BRARENEX.Workflow.Apis.Models.OrganizationUsers;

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
    }
}
