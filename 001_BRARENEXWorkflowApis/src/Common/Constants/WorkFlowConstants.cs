namespace BRARENEX.Common.Constants
{
    using System.Net.Http.Formatting;

    /// <summary>
    /// Settings of the responses the workflow service builds by hand.
    /// </summary>
    public static class WorkFlowConstants
    {
        /// <summary>
        /// The JSON formatter of hand-built responses.
        /// </summary>
        public static readonly MediaTypeFormatter DefaultJsonMediaTypeFormatter = new JsonMediaTypeFormatter();
    }
}
