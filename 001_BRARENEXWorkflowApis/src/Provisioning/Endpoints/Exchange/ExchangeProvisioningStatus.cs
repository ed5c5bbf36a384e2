namespace BRARENEX.Provisioning.Endpoints.Exchange
{
    /// <summary>
    /// The outcomes of the Exchange mailbox calls; a transaction returns the negated value on failure.
    /// </summary>
    public enum ExchangeUserMailboxProvisioningStatus
    {
        AlreadyExist = 1,
        FailToEnableUser = 3,
        FailToDisableUser = 8,
        NoExgMailboxRecordFound = 9,
        InsufficientPermission = 10,
        ExchangeOnlineSubscriptionRemoved = 11,
        FailToCreate = 12,
        UserNotFound = 13,
        LicenseNotFound = 14,
        FailToUpdateArchivePlan = 15,
        FailToDisableArchivePlan = 16,
        FailToEnableArchivePlan = 17,
        FailToUpdateArchiveMailboxEnableStatus = 18,
        FailToUpdateAssociatedEmailAddress = 19,
        NotUpdateEmailAddresses = 20,
        DoesNotExist = 21,
        RecipientNotFound = 22,
        NoExgMailboxRecord = 34
    }

    /// <summary>
    /// The outcomes of the resource mailbox calls.
    /// </summary>
    public enum ExchangeResourceMailboxProvisioningStatus
    {
        AlreadyExist = 1
    }

    /// <summary>
    /// The failures of a mailbox user's creation or change.
    /// </summary>
    public enum CreateUserFailures
    {
        LicenseNotFound = 3
    }
}
