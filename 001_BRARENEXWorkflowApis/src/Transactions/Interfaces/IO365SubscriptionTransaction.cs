namespace BRARENEX.Workflow.Apis.Transactions.Interfaces
{
    using System;
    using System.Collections.Generic;
    using BRARENEX.Common.Constants;
    using BRARENEX.Workflow.Apis.Models.Office365;

    /// <summary>
    /// The Office 365 subscriptions and add-ons of the owner's organisations, and the offers (KeyNotFoundException for a
    /// subscription or organisation not of the owner).
    /// </summary>
    public interface IO365SubscriptionTransaction
    {
        /// <summary>
        /// Saves the subscriptions (included or not, waiting for activation or active); the id of the first.
        /// </summary>
        int SaveO365Subscription(int owner, int apiUserId, SubscriptionListDto subscriptions, bool isIncluded, bool isPendingActivation);

        /// <summary>
        /// Sets the addresses the subscription's licence mails go to.
        /// </summary>
        void UpdateSubscriptionLicenseMails(int owner, int apiUserId, SubscriptionDto subscription);

        /// <summary>
        /// The subscription with its add-ons and their licences.
        /// </summary>
        SubscriptionDto GetO365Subscription(int owner, int apiUserId, O365SubscriptionSearchType searchType, int id);

        /// <summary>
        /// Sets the subscription's activation status with the reason; the subscription.
        /// </summary>
        SubscriptionDto UpdateSubscriptionActivationStatus(int owner, int apiUserId, ActivationStatus status, int statusReasonId, int subscriptionId, bool isManual);

        /// <summary>
        /// The add-on catalogue.
        /// </summary>
        SubscriptionDto GetAllAddOns(int owner, int apiUserId);

        /// <summary>
        /// The catalogue's add-on (by ObjectId) ordered as the add-on asks (its subscription and quantity).
        /// </summary>
        SubscriptionDto GetAllAddOns(int owner, int apiUserId, AddOnDto addOn);

        /// <summary>
        /// Records the add-ons bought for their subscriptions of the organisation (the quantity of one bought already is replaced);
        /// the subscription, catalogue add-on and bought add-on ids of the last, and when.
        /// </summary>
        Tuple<int, int, int, DateTime> SaveAddOnP(int owner, int apiUserId, List<AddOnDto> addOns, int organizationId, string domain);

        /// <summary>
        /// Records the licences of a bought add-on.
        /// </summary>
        void SaveAddOnLicenseConfiguration(int owner, int apiUserId, AddOnLicenseDto license, int subscriptionAddOnId);

        /// <summary>
        /// The upgrades the partner allows for the subscription's offer.
        /// </summary>
        IEnumerable<UpgradeSubscriptionListDto> GetSubscriptionAvailableUpgrades(int owner, int apiUserId, int subscriptionId);

        /// <summary>
        /// Moves the subscription to the offers of the upgrade plans chosen (ArgumentException for a plan its offer does not allow).
        /// </summary>
        IEnumerable<Office365SubscriptionUpgradeDto> UpdateSubscriptionUpgrade(int owner, int apiUserId, int subscriptionId, int[] upgradePlans);

        /// <summary>
        /// The partner's offers as of its latest snapshot, at list prices.
        /// </summary>
        Office365OffersDto GetOffice365Offers();

        /// <summary>
        /// The offers the owner carries, with its prices.
        /// </summary>
        Office365OffersDto GetOwnerOffice365Offers(int owner);

        /// <summary>
        /// Saves the offers the owner carries with their orders.
        /// </summary>
        void AddUpdateOffice365Offers(int owner, int apiUserId, Office365OffersDto offers);

        /// <summary>
        /// The owner no longer carries the offer.
        /// </summary>
        void DeleteOffice365Offer(int owner, int apiUserId, string offerId);
    }
}
