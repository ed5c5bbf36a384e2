/*
 * Reads and changes mailbox properties through the Read and OnMailbox callbacks of _exchange,
 * which supply the organisation's tenant and the mailbox alias. Address changes go to Exchange
 * first. Only when Exchange returns 0 are they copied into o365_mailbox_email_addresses, so the
 * table follows Exchange. Address reads use the table alone. Each address operation returns false
 * on the first Exchange failure, and no exception is raised for it.
 */
namespace BRARENEX.Workflow.Apis.Transactions
{
    using System.Collections.Generic;
    using BRARENEX.Workflow.Apis.Models.Exchange;
    using BRARENEX.Workflow.Apis.Models.Office365;
    using BRARENEX.Workflow.Apis.Repositories.Interfaces;
    using BRARENEX.Workflow.Apis.Transactions.Interfaces;

    /// <summary>
    /// The properties and addresses of Office 365 mailboxes: the mailbox records of exchange_recipients, their state in
    /// the organisation's Exchange Online (through the Exchange transaction's calls) and their addresses recorded in
    /// o365_mailbox_email_addresses under codes.
    /// </summary>
    public class Office365MailboxTransaction : ServicesBaseTransaction, IOffice365MailboxTransaction
    {
        /// <summary>
        /// The where clause is left open so that callers can append an and-condition or an order
        /// by.
        /// </summary>
        private const string Addresses = "select email_address_code, email_address, is_primary from o365_mailbox_email_addresses where recipient_id = @mailboxId";
        /// <summary>
        /// Each instance creates its own ExchangeResourceMailboxTransaction, and every Exchange
        /// call in this class goes through it.
        /// </summary>
        private readonly ExchangeResourceMailboxTransaction _exchange = new ExchangeResourceMailboxTransaction();

        #region Properties

        /// <inheritdoc />
        public ExchangeUserEntity GetOffice365MailboxUserGeneralPropertiesById(int mailboxId)
        {
            // The user and its global settings come from the same tenant and alias. mailboxId is
            // then set on both, so callers get back the id they asked with.
            return _exchange.Read(mailboxId, (tenant, alias) =>
            {
                var user = tenant.Read<ExchangeUserEntity>(alias);
                user.MailboxId = mailboxId;
                user.GlobalSettings = tenant.Read<ExchangeGlobalSettingsDto>(alias);
                user.GlobalSettings.ExchangeMailboxId = mailboxId;
                return user;
            });
        }

        /// <inheritdoc />
        public ExchangeUserMailboxAdvancedPropertiesDto GetExchangeUserMailboxAdvancedPropertiesById(int mailboxId)
        {
            return _exchange.Read(mailboxId, (tenant, alias) =>
            {
                var properties = tenant.Read<ExchangeUserMailboxAdvancedPropertiesDto>(alias);
                properties.MailboxId = mailboxId;
                return properties;
            });
        }

        /// <inheritdoc />
        public void UpdateUserMailboxAdvancedProperties(ExchangeUserMailboxAdvancedPropertiesDto properties, bool updateArchiveDatabase, string ouPath, out string archiveDatabase)
        {
            string archive = null;
            // archive is assigned inside the callback and read after OnMailbox returns, so the out
            // parameter can be set outside the lambda.
            _exchange.OnMailbox(properties.MailboxId, (tenant, alias) =>
            {
                var p = properties;
                // The organisational unit id and path go out as a pair. When ouPath is null, both
                // are passed as null and the id in properties is ignored.
                tenant.Set(alias, new { p.HiddenFromAddressListsEnabled, p.MaxSendSize, p.MaxReceiveSize, p.ProhibitSendQuota, OrganizationalUnitId = ouPath == null ? (int?)null : p.OrganizationalUnitId, OrganizationalUnit = ouPath });
                // ArchiveEnabled is read after the first Set. When the mailbox has no archive,
                // archive stays null, so the database is neither written nor reported.
                archive = tenant.Get(alias).ArchiveEnabled ? p.ArchiveDatabase : null;
                if (updateArchiveDatabase && archive != null)
                {
                    tenant.Set(alias, new { ArchiveDatabase = archive });
                }
            });
            // This is null unless the archive is enabled. It is still reported when
            // updateArchiveDatabase is false, even though it was not written.
            archiveDatabase = archive;
        }

        #endregion

        #region Addresses

        /// <inheritdoc />
        public IEnumerable<EmailAddressDto> GetUserEmailAddresses(int mailboxId)
        {
            // The primary address comes first, because true sorts before false in descending
            // order; the rest follow in code order.
            return Db.Query<EmailAddressDto>(Addresses + " order by is_primary desc, email_address_code", new { mailboxId });
        }

        /// <inheritdoc />
        public bool AddUserMailboxEmailAddresses(int mailboxId, List<string> emailAddresses)
        {
            // A null list counts as empty and returns true. On a non-zero Exchange result the
            // method returns false, and the addresses added before it stay in both Exchange and
            // the table.
            foreach (var address in emailAddresses ?? new List<string>())
            {
                if (_exchange.AddResourceMailboxEmailAddresses(new AddUserMailboxEmailAddressDto { EmailAddress = address }, mailboxId) != 0)
                {
                    return false;
                }

                // A row is inserted only after Exchange accepts the address; is_primary and
                // email_address_code are not set here.
                Db.Execute("insert into o365_mailbox_email_addresses (recipient_id, email_address) values (@mailboxId, @address)", new { mailboxId, address });
            }

            return true;
        }

        /// <inheritdoc />
        public EmailAddressDto GetUserProxyAddressByEmailAddressCodeAndMailboxId(int mailboxId, int emailAddressCode)
        {
            // The code is checked against mailboxId, so a code that belongs to another mailbox
            // gives null.
            return Db.QueryFirstOrDefault<EmailAddressDto>(Addresses + " and email_address_code = @emailAddressCode", new { mailboxId, emailAddressCode });
        }

        /// <inheritdoc />
        public bool DeleteUserMailboxEmailAddresses(int mailboxId, int emailAddressCode)
        {
            var address = GetUserProxyAddressByEmailAddressCodeAndMailboxId(mailboxId, emailAddressCode);
            // An unknown code or an Exchange failure returns false before the table is touched.
            if (address == null || _exchange.DeleteResourceMailboxEMailAddresses(new DeleteUserMailboxEmailAddressDto { EmailAddress = address.EmailAddress }, mailboxId) != 0)
            {
                return false;
            }

            // The row is deleted by code alone; the lookup above has already tied that code to
            // mailboxId.
            Db.Execute("delete from o365_mailbox_email_addresses where email_address_code = @emailAddressCode", new { emailAddressCode });
            return true;
        }

        /// <inheritdoc />
        public bool SetPrimaryEmailAddresses(int mailboxId, int emailAddressCode)
        {
            var address = GetUserProxyAddressByEmailAddressCodeAndMailboxId(mailboxId, emailAddressCode);
            if (address == null || _exchange.SetPrimaryResourceMailboxEmailAddress(new SetPrimaryEmailAddressDto { EmailAddress = address.EmailAddress }, mailboxId) != 0)
            {
                return false;
            }

            // One statement marks the chosen row primary and every other row of the mailbox not
            // primary. For example, codes 3, 5 and 7 with 5 chosen become false, true, false.
            Db.Execute("update o365_mailbox_email_addresses set is_primary = (email_address_code = @emailAddressCode) where recipient_id = @mailboxId", new { mailboxId, emailAddressCode });
            return true;
        }

        #endregion
    }
}
