namespace BRARENEX.Authentication
{
    /// <summary>
    /// The profile fields of a directory user that ADManager.SetActiveDirectoryUserProperties writes;
    /// empty strings (and a CountryCode of 0) are left as they are in the directory.
    /// </summary>
    public class ActiveDirectoryUserProperties
    {
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string DisplayName { get; set; }
        public string Initials { get; set; }
        public string Notes { get; set; }
        public string EmailID { get; set; }
        public string OfficeLocation { get; set; }
        public string StreetAddress { get; set; }
        public string City { get; set; }
        public string Country { get; set; }
        public string CountryAbbreviation { get; set; }
        public int CountryCode { get; set; }
        public string State { get; set; }
        public string ZipCode { get; set; }
        public string JobTitle { get; set; }
        public string Company { get; set; }
        public string Department { get; set; }
        public string MobilePhone { get; set; }
        public string Fax { get; set; }
        public string HomePhone { get; set; }
        public string BusinessPhone { get; set; }
        public string WebPage { get; set; }
    }
}
