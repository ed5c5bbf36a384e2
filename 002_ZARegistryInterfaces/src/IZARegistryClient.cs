/*
 * Declares the contract for a domain registry client, with members for domain lookup,
 * registration, transfer, renewal, locking, name servers and contact management. Eleven of the
 * sixteen methods return bool, and the rest return DTOs. ErrorMsg is the one settable property.
 */
using EppLib;
using ZARegistry.Dtos;

namespace ZARegistry.Interfaces
{
    public interface IZARegistryClient
    {
        string ErrorMsg { get; set; }

        /// <summary>
        /// Besides its bool result, this method hands the caller an EppLib.Service through the out
        /// parameter.
        /// </summary>
        bool Login(out EppLib.Service service);

        bool CheckConnectivity();

        bool CheckDomainAvailability(string domainName);

        bool RegisterDomain(RegisterDomainDto input);

        /// <summary>
        /// Only the domain name is required; callers that omit the other two arguments get the
        /// declared defaults.
        /// </summary>
        DomainInfoDto GetDomainInfo(string domainName, bool getContactInfo = false, string password = "");

        bool UpdateDomainContacts(DomainContactsDto input);

        DomainLockDto GetDomainLockStatus(string domainName);

        bool SetDomainLockStatus(DomainLockDto input);

        bool RenewDomain(DomainRenewDto input);

        bool UpdateDomainNameServers(DomainNameServersDto input);

        /// <summary>
        /// The auth info is passed separately from the registration DTO that this method shares
        /// with RegisterDomain.
        /// </summary>
        DomainTransferResultDto TransferDomain(RegisterDomainDto input, string authInfo);

        AuthInfoDto GetAuthInfo(string domainName);

        bool CreateContact(DomainContactDto input);

        bool UpdateContact(DomainContactDto input);

        DomainContactDto GetContactInfo(string contactId);

        bool DeleteContact(string contactId);
    }
}
