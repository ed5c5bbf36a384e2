namespace BRARENEX.Workflow.Apis.Helpers
{
    using System;
    using BRARENEX.DWAPI;
    using BRARENEX.Provisioning.Contracts;

    /// <summary>
    /// The clients of the outside services the marketplace calls.
    /// </summary>
    public static class ServiceFactory
    {
        /// <summary>
        /// The client of the service contract T.
        /// </summary>
        public static T GetServiceInstance<T>()
        {
            if (typeof(T) == typeof(ICloudManagerServices))
            {
                return (T)(object)new CloudManagerServices();
            }

            throw new NotSupportedException("No client for " + typeof(T).Name + ".");
        }
    }

    /// <summary>
    /// The web-server management API.
    /// </summary>
    public static class SDKObjects
    {
        /// <summary>
        /// A manager over the panel's websites.
        /// </summary>
        public static DWManager CreateObject()
        {
            return new DWManager();
        }
    }
}
