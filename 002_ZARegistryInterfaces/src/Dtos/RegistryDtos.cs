namespace ZARegistry.Dtos
{
    /// <summary>
    /// A domain to register or transfer at the registry.
    /// </summary>
    public class RegisterDomainDto
    {
    }

    /// <summary>
    /// A domain as the registry reports it.
    /// </summary>
    public class DomainInfoDto
    {
    }

    /// <summary>
    /// The contacts to set on a domain.
    /// </summary>
    public class DomainContactsDto
    {
    }

    /// <summary>
    /// A domain's lock status.
    /// </summary>
    public class DomainLockDto
    {
    }

    /// <summary>
    /// A domain renewal.
    /// </summary>
    public class DomainRenewDto
    {
    }

    /// <summary>
    /// The name servers to set on a domain.
    /// </summary>
    public class DomainNameServersDto
    {
    }

    /// <summary>
    /// The registry's answer to a transfer request.
    /// </summary>
    public class DomainTransferResultDto
    {
    }

    /// <summary>
    /// A domain's authorisation code.
    /// </summary>
    public class AuthInfoDto
    {
    }

    /// <summary>
    /// A registry contact.
    /// </summary>
    public class DomainContactDto
    {
    }
}
