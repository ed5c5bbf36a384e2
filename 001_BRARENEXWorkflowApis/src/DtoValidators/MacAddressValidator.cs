namespace BRARENEX.Workflow.Apis.DtoValidators
{
    using System;
    using System.Text.RegularExpressions;
    using BRARENEX.Workflow.Apis.Models.Virtualization;

    /// <summary>
    /// Checks the input of the MAC-address pool: each check answers "" when the input is valid, otherwise the reason.
    /// </summary>
    public static class MacAddressValidator
    {
        private static readonly Regex MacAddressPattern = new Regex("^[0-9A-Fa-f]{2}([-:]?)[0-9A-Fa-f]{2}(\\1[0-9A-Fa-f]{2}){4}$");
        private static readonly Regex FilterPattern = new Regex("^[0-9A-Fa-f:-]*$");

        /// <summary>
        /// A new address must be six hexadecimal octets (separated by '-', ':' or nothing) and not a multicast address.
        /// </summary>
        public static string AddValidation(MacAddressDto input)
        {
            if (string.IsNullOrWhiteSpace(input.MacAddress))
            {
                return "The MAC address is required.";
            }

            if (!MacAddressPattern.IsMatch(input.MacAddress))
            {
                return "The MAC address must be six hexadecimal octets, such as 00-15-5D-0A-0B-0C.";
            }

            return (Convert.ToByte(input.MacAddress.Substring(0, 2), 16) & 1) == 1
                ? "A multicast MAC address cannot be given to a virtual machine."
                : "";
        }

        /// <summary>
        /// The id of the address to delete must be at least 1.
        /// </summary>
        public static string DeleteValidation(int macAddressId)
        {
            return IdValidation(macAddressId);
        }

        /// <summary>
        /// The id of the address to read must be at least 1.
        /// </summary>
        public static string GetMacAddressDetailValidation(int macAddressId)
        {
            return IdValidation(macAddressId);
        }

        /// <summary>
        /// The page and page size must be at least 1, and the address filter only hexadecimal digits and separators.
        /// </summary>
        public static string GetAllMacAddressesValidation(MacAddressSearchDto search)
        {
            if (search.CurrentPage < 1 || search.PageSize < 1)
            {
                return "The page and the page size must be at least 1.";
            }

            return FilterPattern.IsMatch(search.MacAddress ?? "")
                ? ""
                : "The MAC address filter may hold only hexadecimal digits, '-' and ':'.";
        }

        private static string IdValidation(int macAddressId)
        {
            return macAddressId < 1 ? "The MAC address id must be at least 1." : "";
        }
    }
}
