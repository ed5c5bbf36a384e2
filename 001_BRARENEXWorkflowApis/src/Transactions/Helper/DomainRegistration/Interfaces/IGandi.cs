/*
 * Declares an XML-RPC client for domain and contact operations: XmlRpcMethod binds each method to
 * a dotted remote name, and every method passes an API key first. Results come back as
 * XmlRpcStruct, as bool for contact deletion, or as object where callers must cast the response
 * themselves. Extending IXmlRpcProxy gives a proxy for this interface the library's connection
 * settings, such as its Url.
 */
using CookComputing.XmlRpc;

namespace BRARENEX.Workflow.Apis.Transactions.Helper.DomainRegistration.Interfaces
{
    public interface IGandi : IXmlRpcProxy
    {
        /// <summary>
        /// Takes an array so several domain names are checked in one call.
        /// </summary>
        [XmlRpcMethod("domain.available")]
        object DomainAvailable(string apikey, string[] domains);

        [XmlRpcMethod("domain.create")]
        XmlRpcStruct CreateDomain(string apikey, string domainName, XmlRpcStruct inputParams);

        [XmlRpcMethod("domain.status.lock")]
        XmlRpcStruct LockDomain(string apikey, string domainName);

        [XmlRpcMethod("domain.status.unlock")]
        XmlRpcStruct UnlockDomain(string apikey, string domainName);

        /// <summary>
        /// input defaults to null, so callers can call this with just the key.
        /// </summary>
        [XmlRpcMethod("domain.list")]
        object DomainList(string apikey, XmlRpcStruct input = null);

        [XmlRpcMethod("domain.info")]
        object DomainInfo(string apikey, string domainName);


        [XmlRpcMethod("domain.renew")]
        object DomainRenew(string apikey, string domainName, XmlRpcStruct input);

        [XmlRpcMethod("domain.transferin.available")]
        object DomainTransferAvailability(string apikey, string fqdn, string authInfo);

        [XmlRpcMethod("domain.transferin.proceed")]
        object DomainTransferProceed(string apikey, string domainName, XmlRpcStruct input);

        [XmlRpcMethod("domain.nameservers.set")]
        object SetDomainNameServers(string apikey, string domainName, string[] nameServers);

        [XmlRpcMethod("domain.contacts.set")]
        object SetDomainContacts(string apikey, string domainName, XmlRpcStruct input);

        [XmlRpcMethod("domain.authinfo.reset")]
        object ResetAuthInfo(string apikey, string domainName);

        [XmlRpcMethod("operation.info")]
        XmlRpcStruct OperationInfo(string apikey, int operationId);

        [XmlRpcMethod("contact.list")]
        object ContactList(string apikey);

        /// <summary>
        /// handle defaults to null, so the call can be made with the key alone.
        /// </summary>
        [XmlRpcMethod("contact.info")]
        object ContactInfo(string apikey, string handle = null);

        [XmlRpcMethod("contact.create")]
        object CreateContact(string apikey, XmlRpcStruct input);


        [XmlRpcMethod("contact.update")]
        XmlRpcStruct UpdateContact(string apikey, string handle, XmlRpcStruct input);

        /// <summary>
        /// Unlike the other contact calls here, this one returns a plain bool rather than a struct
        /// or object.
        /// </summary>
        [XmlRpcMethod("contact.delete")]
        bool DeleteContact(string apikey, string handle);

        [XmlRpcMethod("contact.can_associate_domain")]
        object Contact_can_associate(string apikey, string handle, XmlRpcStruct input);
    }
}
