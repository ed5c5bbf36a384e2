namespace BRARENEX.Workflow.Apis.Models.DomainRegistration
{
    /// <summary>
    /// The filter and page of a registered domain list.
    /// </summary>
    public class RegisteredDomainSearchDto
    {
    }

    /// <summary>
    /// A domain to register.
    /// </summary>
    public class RegisteredDomainDto
    {
    }

    /// <summary>
    /// A domain registered elsewhere to add.
    /// </summary>
    public class AddRegisteredDomainDto
    {
    }

    /// <summary>
    /// A new password for a registered domain.
    /// </summary>
    public class DomainChangePasswordDto
    {
    }

    /// <summary>
    /// The name servers to set on a registered domain.
    /// </summary>
    public class DomainNameServersDto
    {
    }

    /// <summary>
    /// The lock status to set on a registered domain.
    /// </summary>
    public class DomainLockStatusDto
    {
    }

    /// <summary>
    /// A renewal of a registered domain.
    /// </summary>
    public class DomainRenewDto
    {
    }

    /// <summary>
    /// A registrar contact.
    /// </summary>
    public class DomainContactDto
    {
    }

    /// <summary>
    /// A registrar contact as the registrar reports it.
    /// </summary>
    public class DomainContactDtoOutPut
    {
    }

    /// <summary>
    /// The filter of a registrar contact list.
    /// </summary>
    public class DomainContactSearchDto
    {
    }

    /// <summary>
    /// A registrar contact to copy.
    /// </summary>
    public class CopyContactDto
    {
    }

    /// <summary>
    /// An authorisation code to verify.
    /// </summary>
    public class DomainAuthInfoDto
    {
    }

    /// <summary>
    /// A registrar connection to check.
    /// </summary>
    public class ConnectivityDto
    {
    }

    /// <summary>
    /// Registrar contacts to move to another account.
    /// </summary>
    public class MigrateDomainRegistrationContactsDto
    {
    }
}
