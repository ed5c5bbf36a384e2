namespace BRARENEX.Workflow.Apis.Helpers
{
    using BRARENEX.DAL;

    /// <summary>
    /// Organisation lookups for code that is not given the transactions.
    /// </summary>
    public class OrganizationCommon
    {
        /// <summary>
        /// The user's organisation, or 0.
        /// </summary>
        public int GetOrganizationIdByUserId(int apiUserId)
        {
            return new DataContext().ExecuteScalar<int?>("select org_id from users where user_id = @apiUserId", new { apiUserId }) ?? 0;
        }
    }
}
