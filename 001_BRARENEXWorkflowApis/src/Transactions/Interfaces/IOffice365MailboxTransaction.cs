namespace BRARENEX.Workflow.Apis.Transactions.Interfaces
{
    using System.Collections.Generic;
    using BRARENEX.Workflow.Apis.Models.Office365;
    using BRARENEX.Workflow.Apis.Repositories.Interfaces;

    /// <summary>
    /// The properties and addresses of Office 365 mailboxes in the organisation's Exchange Online; the addresses are
    /// recorded in the panel database under codes. A read of an unknown mailbox is null.
    /// </summary>
    public interface IOffice365MailboxTransaction
    {
        /// <summary>
        /// The general properties, permissions and client-access settings.
        /// </summary>
        ExchangeUserEntity GetOffice365MailboxUserGeneralPropertiesById(int mailboxId);

        /// <summary>
        /// The advanced properties.
        /// </summary>
        ExchangeUserMailboxAdvancedPropertiesDto GetExchangeUserMailboxAdvancedPropertiesById(int mailboxId);

        /// <summary>
        /// Writes the advanced properties of the mailbox MailboxId and moves it to the organisational unit (when
        /// ouPath is given); archiveDatabase is the ArchiveDatabase asked for when the mailbox has an archive (else
        /// null), which is also applied when updateArchiveDatabase.
        /// </summary>
        void UpdateUserMailboxAdvancedProperties(ExchangeUserMailboxAdvancedPropertiesDto properties, bool updateArchiveDatabase, string ouPath, out string archiveDatabase);

        /// <summary>
        /// The addresses, the primary first.
        /// </summary>
        IEnumerable<EmailAddressDto> GetUserEmailAddresses(int mailboxId);

        /// <summary>
        /// Adds the addresses; false at the first that Exchange Online refuses (used, or outside the accepted domains).
        /// </summary>
        bool AddUserMailboxEmailAddresses(int mailboxId, List<string> emailAddresses);

        /// <summary>
        /// The address of the code on the mailbox, or null.
        /// </summary>
        EmailAddressDto GetUserProxyAddressByEmailAddressCodeAndMailboxId(int mailboxId, int emailAddressCode);

        /// <summary>
        /// Removes the address of the code.
        /// </summary>
        bool DeleteUserMailboxEmailAddresses(int mailboxId, int emailAddressCode);

        /// <summary>
        /// Makes the address of the code the primary one.
        /// </summary>
        bool SetPrimaryEmailAddresses(int mailboxId, int emailAddressCode);
    }
}
