namespace BRARENEX.Web.Utilities
{
    /// <summary>
    /// The texts the pages show.
    /// </summary>
    public static class Bag
    {
        /// <summary>
        /// The validation messages.
        /// </summary>
        public static class Messages
        {
            public const string QuantityIsRequired = "The quantity is required.";
        }
    }
}
