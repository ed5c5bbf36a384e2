/*
 * Builds an Office 365 organisation model from the API's organisation record and its subscription
 * list.
 */
namespace BRARENEX.Web.Common.ServiceClients
{
    using System.Linq;
    using System.Net.Http;
    using BRARENEX.Web.Models.Office365;

    /// <summary>
    /// The API's Office 365 organisations.
    /// </summary>
    public class Office365OrganizationsServiceClient : ServiceClientBase
    {
        /// <summary>
        /// The organisation (GET office365/organizations/{id}) with its subscription that ends last.
        /// </summary>
        public Office365OrganizationModel GetOrganizationData(int organizationId)
        {
            // The organisation record is read from the "Data" member of the response. A missing
            // CustomerDetail gives a null DefaultDomain through the ?. operator.
            var organization = Read(Send(HttpMethod.Get, "office365/organizations/" + organizationId))["Data"];
            // The subscriptions are requested in EndDate order and the first item is taken. When
            // there are none, an empty SubscriptionModel is used instead of null.
            var lastEnding = new Office365SubscriptionsServiceClient().GetOffice365Subscriptions(new Office365SubscriptionSearchModel { OrganizationId = organizationId }, "EndDate");
            return new Office365OrganizationModel
            {
                Id = organizationId,
                Name = (string)organization["CompanyName"],
                DefaultDomain = (string)organization["CustomerDetail"]?["CustomerDomainName"],
                Office365Subscriptions = lastEnding.Items.FirstOrDefault() ?? new SubscriptionModel()
            };
        }
    }
}
