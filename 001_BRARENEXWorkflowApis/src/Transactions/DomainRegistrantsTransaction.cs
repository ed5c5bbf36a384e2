/*
 * Manages domain registrants, their configuration variables and their privacy options across three
 * tables. Listing methods pass a column list, a from clause, a key column and the search to the
 * base class's QueryPage, while single-row methods query Db directly. Only CheckAuthorizedUser and
 * UpdateDomainRegistrant filter on the user. Delete, detail, configuration and privacy calls take
 * only the registrant id.
 */
namespace BRARENEX.Workflow.Apis.Transactions
{
    using BRARENEX.Workflow.Apis.Models.DomainRegistrants;
    using BRARENEX.Workflow.Apis.Models.Shared;
    using BRARENEX.Workflow.Apis.Transactions.Interfaces;

    /// <summary>
    /// The domain registrants transaction over the panel database.
    /// </summary>
    public class DomainRegistrantsTransaction : ServicesBaseTransaction, IDomainRegistrantsTransaction
    {
        /// <summary>
        /// Shared by the all-registrants page and the detail read so both map the same columns.
        /// </summary>
        private const string Columns = "domain_registrant_id, registrant_name, user_id, is_enabled";

        /// <inheritdoc />
        public PagedListDto<DomainRegistrantDetailDto> GetAllDomainRegistrantsServRoot(DomainRegistrantSearchDto search)
        {
            // Pages through every registrant, with no owner filter and no search condition in the
            // from clause.
            return QueryPage<DomainRegistrantDetailDto>(Columns, "from domain_registrants", "domain_registrant_id", search);
        }

        /// <inheritdoc />
        public bool CheckAuthorizedUser(int registrantId, int apiUserId)
        {
            // True only when the registrant exists and belongs to apiUserId. An unknown registrant
            // gives false.
            return Db.ExecuteScalar<bool>(
                "select exists (select 1 from domain_registrants where domain_registrant_id = @registrantId and user_id = @apiUserId)",
                new { registrantId, apiUserId });
        }

        /// <inheritdoc />
        public void DeleteRegistrant(int registrantId)
        {
            // Deleting an unknown id affects no row and raises no error.
            Db.Execute("delete from domain_registrants where domain_registrant_id = @registrantId", new { registrantId });
        }

        /// <inheritdoc />
        public DomainRegistrantDetailDto GetDomainRegistrantDetails(int registrantId)
        {
            // Returns null when no registrant has the id.
            return Db.QueryFirstOrDefault<DomainRegistrantDetailDto>(
                "select " + Columns + " from domain_registrants where domain_registrant_id = @registrantId", new { registrantId });
        }

        /// <inheritdoc />
        public void UpdateDomainRegistrant(int registrantId, DomainRegistrantEnableDisableDto input, int apiUserId)
        {
            // A registrant owned by another user is left unchanged without any error, because the
            // user_id filter matches no row.
            Db.Execute(
                "update domain_registrants set is_enabled = @IsEnabled where domain_registrant_id = @registrantId and user_id = @apiUserId",
                new { input.IsEnabled, registrantId, apiUserId });
        }

        /// <inheritdoc />
        public PagedListDto<DomainRegistrantConfigurationDto> GetDomainRegistrantConfiguration(int registrantId, DomainRegistrantSearchDto search)
        {
            // Pages through one registrant's variables, passing variable_name as the key column.
            return QueryPage<DomainRegistrantConfigurationDto>(
                "domain_registrant_id, variable_name, variable_value", "from domain_registrant_configurations where domain_registrant_id = @registrantId",
                "variable_name", search, new { registrantId });
        }

        /// <inheritdoc />
        public void AddDomainRegistrantConfiguration(DomainRegistrantConfigurationDto input)
        {
            // Upsert keyed on registrant and variable name: saving an existing name overwrites its
            // value instead of adding a second row.
            Db.Execute(
                "insert into domain_registrant_configurations (domain_registrant_id, variable_name, variable_value) values (@DomainRegistrantId, @VariableName, @VariableValue) " +
                "on conflict (domain_registrant_id, variable_name) do update set variable_value = excluded.variable_value",
                input);
        }

        /// <inheritdoc />
        public void SetDomainRegistrantPrivacy(DomainRegistrantPrivacyDto input)
        {
            // Marks exactly one privacy option as selected: each of the registrant's rows gets
            // is_selected true only if it is the chosen id. The exists guard leaves every row
            // untouched when the chosen id does not belong to that registrant, so the current
            // choice is kept. For example, options 1, 2 and 3 with 2 chosen become false, true,
            // false.
            Db.Execute(
                "update domain_registrant_privacies set is_selected = (registrant_privacy_id = @RegistrantPrivacyId) where domain_registrant_id = @DomainRegistrantId " +
                "and exists (select 1 from domain_registrant_privacies where registrant_privacy_id = @RegistrantPrivacyId and domain_registrant_id = @DomainRegistrantId)",
                input);
        }

        /// <inheritdoc />
        public PagedListDto<DomainRegistrantPrivacyDto> GetDomainRegistrantPrivacy(int registrantId, DomainRegistrantPrivacySearchDto search)
        {
            // Lists the registrant's privacy options together with their is_selected flags.
            return QueryPage<DomainRegistrantPrivacyDto>(
                "domain_registrant_id, registrant_privacy_id, privacy_name, is_selected", "from domain_registrant_privacies where domain_registrant_id = @registrantId",
                "registrant_privacy_id", search, new { registrantId });
        }
    }
}
