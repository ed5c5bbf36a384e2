/*
 * Manages Active Directory accounts over LDAP through System.DirectoryServices: it binds to a
 * domain controller, looks objects up with LDAP filters, creates and deletes users and security
 * groups, sets passwords, toggles the account-disabled bit and writes profile attributes. Server,
 * credentials and base DN live in protected fields that either the parameterless constructor
 * discovers from the current domain or the caller supplies. Every directory path is built by the
 * BuildDirectoryEntry overloads, which complete a relative DN with the domain DN read from
 * RootDSE. Most write operations follow the same order: Connect to prove a bind works,
 * CheckObjectExists on the container or target, then open the entry, change properties and
 * CommitChanges. Failures are not thrown to the caller; methods return false or an empty string
 * and leave a code or message in Error, read through ErrorAD.
 */
using System;
using System.Collections.Generic;
using System.DirectoryServices;
using System.DirectoryServices.ActiveDirectory;
using System.Text;


namespace BRARENEX.Authentication
{

    /// <summary>
    /// Holds one connection configuration per instance; the fields below are read by every
    /// directory call, and Error is overwritten by whichever method ran last, so ErrorAD must be
    /// read right after the call whose outcome it should describe.
    /// </summary>
    public class ADManager
    {
        #region Constants

        protected string ADServer = "";
        /// <summary>
        /// When either ADAdmin or ADPassword is empty, BuildDirectoryEntry opens entries without
        /// explicit credentials, so the process identity is used for the bind.
        /// </summary>
        protected string ADAdmin = "";
        protected string ADPassword = "";
        /// <summary>
        /// Base DN used by the parameterless BuildDirectoryEntry and as the fallback container for
        /// creates; a relative value such as OU=Staff is rewritten in place to a full DN the first
        /// time that overload runs.
        /// </summary>
        protected string RootOUDN = "";
        /// <summary>
        /// Holds either a numeric code string set by a method or a raw message text (from an
        /// exception or a failed lookup); methods replace it rather than append, except the default
        /// constructor which prefixes its own text.
        /// </summary>
        protected string Error = "";

        private const string LDAP = "LDAP://";
        private int PageSize = 1000;
        public bool isSecureAD;

        #endregion

        /// <summary>
        /// Read-only view of the last error state described on the Error field.
        /// </summary>
        public string ErrorAD
        {
            get { return Error; }
        }

        /// <summary>
        /// Setting this before the first bind lets the caller change the container later builds
        /// start from; a value without DC= is completed from RootDSE when BuildDirectoryEntry()
        /// next runs.
        /// </summary>
        public string RootDomainDN
        {
            get { return RootOUDN; }
            set { RootOUDN = value; }
        }

        /// <summary>
        /// LDAP attribute names used as keys into Properties collections, e.g. GivenName and Sn in
        /// CreateUser and UserAccountControl in the enable and disable methods; LDAP attribute
        /// names match case-insensitively, so differing capitalization in a few of these does not
        /// change which attribute is addressed.
        /// </summary>
        public const string AlternateEmailAddress = "alternateEmailAddress";
        public const string Assistant = "assistant";
        public const string AuthOrig = "authOrig";
        public const string C = "c";
        public const string Cn = "cn";
        public const string Co = "co";
        public const string CodePage = "codePage";
        public const string Company = "company";
        public const string CountryCode = "countryCode";
        public const string Department = "department";
        public const string Description = "description";
        public const string DisplayName = "displayName";
        public const string DistinguishedName = "distinguishedName";
        public const string DesktopProfile = "desktopProfile";
        public const string EmployeeID = "employeeID";
        public const string EmployeeNumber = "employeeNumber";
        public const string EmployeeType = "employeeType";
        public const string ExtensionAttribute1 = "extensionAttribute1";
        public const string ExtensionAttribute2 = "extensionAttribute2";
        public const string ExtensionAttribute3 = "extensionAttribute3";
        public const string ExtensionAttribute4 = "extensionAttribute4";
        public const string ExtensionAttribute5 = "extensionAttribute5";
        public const string ExtensionAttribute6 = "extensionAttribute6";
        public const string ExtensionAttribute7 = "extensionAttribute7";
        public const string ExtensionAttribute8 = "extensionAttribute8";
        public const string ExtensionAttribute9 = "extensionAttribute9";
        public const string ExtensionAttribute10 = "extensionAttribute10";
        public const string ExtensionAttribute11 = "extensionAttribute11";
        public const string ExtensionAttribute12 = "extensionAttribute12";
        public const string ExtensionAttribute13 = "extensionAttribute13";
        public const string ExtensionAttribute14 = "extensionAttribute14";
        public const string ExtensionAttribute15 = "extensionAttribute15";
        public const string FacsimileTelephoneNumber = "facsimileTelephoneNumber";
        public const string GenerationQualifier = "generationQualifier";
        public const string GivenName = "givenName";
        public const string GroupType = "groupType";
        public const string HomePhone = "homePhone";
        public const string Info = "info";
        public const string Initials = "initials";
        public const string IpPhone = "ipPhone";
        public const string IsContact = "IsContact";
        public const string IsDisabled = "isDisabled";
        public const string JpegPhoto = "jpegPhoto";
        public const string L = "l";
        public const string Location = "location";
        public const string LegacyExchangeDN = "LegacyExchangeDN";
        public const string Mail = "mail";
        public const string MailNickname = "mailNickname";
        public const string Manager = "manager";
        public const string Members = "member";
        public const string MiddleName = "MiddleName";
        public const string Mobile = "mobile";
        public const string MsExchArchiveGUID = "msExchArchiveGUID";
        public const string MsExchArchiveName = "msExchArchiveName";
        public const string MsExchArchiveStatus = "msExchArchiveStatus";
        public const string MsExchAssistantName = "msExchAssistantName";
        public const string MsExchAuditAdmin = "msExchAuditAdmin";
        public const string MsExchAuditDelegate = "msExchAuditDelegate";
        public const string MsExchAuditDelegateAdmin = "msExchAuditDelegateAdmin";
        public const string MsExchAuditOwner = "msExchAuditOwner";
        public const string MsExchBlockedSendersHash = "msExchBlockedSendersHash";
        public const string MsExchBypassAudit = "msExchBypassAudit";
        public const string MsExchBypassModerationFromDLMembersLink = "msExchBypassModerationFromDLMembersLink";
        public const string MsExchBypassModerationLink = "msExchBypassModerationLink";
        public const string MsExchDelegateListLink = "msExchDelegateListLink";
        public const string MsExchELCExpirySuspensionEnd = "msExchELCExpirySuspensionEnd";
        public const string MsExchELCExpirySuspensionStart = "msExchELCExpirySuspensionStart";
        public const string MsExchELCMailboxFlags = "msExchELCMailboxFlags";
        public const string MsExchEnableModeration = "msExchEnableModeration";
        public const string MsExchExtensionCustomAttribute1 = "msExchExtensionCustomAttribute1";
        public const string MsExchExtensionCustomAttribute2 = "msExchExtensionCustomAttribute2";
        public const string MsExchExtensionCustomAttribute3 = "msExchExtensionCustomAttribute3";
        public const string MsExchExtensionCustomAttribute4 = "msExchExtensionCustomAttribute4";
        public const string MsExchExtensionCustomAttribute5 = "msExchExtensionCustomAttribute5";
        public const string MsExchGroupDepartRestriction = "MsExchGroupDepartRestriction";
        public const string MsExchGroupJoinRestriction = "MsExchGroupJoinRestriction";
        public const string MsExchHideFromAddressLists = "msExchHideFromAddressLists";
        public const string MsExchImmutableId = "msExchImmutableID";
        public const string MsExchLitigationHoldDate = "msExchLitigationHoldDate";
        public const string MsExchLitigationHoldOwner = "msExchLitigationHoldOwner";
        public const string MsExchMailboxAuditEnable = "msExchMailBoxAuditEnable";
        public const string MsExchMailboxAuditLogAgeLimit = "msExchMailBoxAuditLogAgeLimit";
        public const string MsExchMailboxGuid = "msExchMailboxGUID";
        public const string MsExchModeratedByLink = "msExchModeratedByLink";
        public const string MsExchModerationFlags = "msExchModerationFlags";
        public const string MsExchRecipientDisplayType = "msExchRecipientDisplayType";
        public const string MsExchRecipientTypeDetails = "msExchRecipientTypeDetails";
        public const string MsExchRemoteRecipientType = "msExchRemoteRecipientType";
        public const string MsExchRequireAuthToSendTo = "msExchRequireAuthToSendTo";
        public const string MsExchResourceCapacity = "msExchResourceCapacity";
        public const string MsExchResourceDisplay = "msExchResourceDisplay";
        public const string MsExchResourceMetaData = "msExchResourceMetadata";
        public const string MsExchResourceSearchProperties = "msExchResourceSearchProperties";
        public const string MsExchRetentionComment = "msExchRetentionComment";
        public const string MsExchRetentionURL = "msExchRetentionURL";
        public const string MsExchSafeRecipientsHash = "msExchSafeRecipientsHash";
        public const string MsExchSafeSendersHash = "msExchSafeSendersHash";
        public const string MsExchSenderHintTranslations = "msExchSenderHintTranslations";
        public const string MsExchTeamMailboxOwners = "msExchTeamMailboxOwners";
        public const string MsExchTeamMailboxSharepointLinkedby = "msExchTeamMailboxSharepointLinkedby";
        public const string MsExchTeamMailboxSharepointURL = "msExchTeamMailboxSharepointURL";
        public const string MsExchUCVoiceMailSettings = "msExchUCVoicemailSettings";
        public const string MsExchUsageLocation = "msExchUsageLocation";
        public const string MsOrg_IsOrganizational = "msOrg-IsOrganizational";
        public const string MsExchArchiveQuota = "msExchArchiveQuota";
        public const string MsExchDisabledArchiveDatabaseLink = "msExchDisabledArchiveDatabaseLink";
        public const string MsExchDisabledArchiveGUID = "msExchDisabledArchiveGUID";
        public const string MsExchOmaAdminWirelessEnable = "msExchOmaAdminWirelessEnable";
        public const string MsExchArchiveDatabaseLink = "msExchArchiveDatabaseLink";
        public const string MDBOverHardQuotaLimit = "mDBOverHardQuotaLimit";
        public const string HomeMDB = "homeMDB";
        public const string MsRTCSIP_DeploymentLocator = "msRTCSIP-DeploymentLocator";
        public const string MsRTCSIP_Line = "msRTCSIP-Line";
        public const string MsRTCSIP_OptionFlags = "msRTCSIP-OptionFlags";
        public const string MsRTCSIP_PrimaryUserAddress = "msRTCSIP-PrimaryUserAddress";
        public const string MsRTCSIP_UserEnabled = "msRTCSIP-UserEnabled";
        public const string NewUserEmailSent = "newUserEmailSent";
        public const string O = "o";
        public const string OoFReplyToOriginator = "oOFReplyToOriginator";
        public const string Ou = "ou";
        public const string ObjectGUID = "objectGUID";
        public const string ObjectClass = "objectClass";
        public const string ObjectCategory = "objectCategory";
        public const string OtherFacsimileTelephoneNumber = "otherFacsimileTelephoneNumber";
        public const string OtherHomePhone = "otherHomePhone";
        public const string OtherIpPhone = "otherIPPhone";
        public const string OtherMobile = "otherMobile";
        public const string OtherPager = "otherPager";
        public const string OtherTelephone = "otherTelephone";
        public const string Pager = "pager";
        public const string Photo = "photo";
        public const string PhysicalDeliveryOfficeName = "physicalDeliveryOfficeName";
        public const string PostalCode = "postalCode";
        public const string PostOfficeBox = "postOfficeBox";
        public const string PreferredLanguage = "preferredLanguage";
        public const string ProvisionOffice365 = "provisionOffice365";
        public const string ProxyAddresses = "proxyAddresses";
        public const string PublicDelegates = "publicDelegates";
        public const string ReportToOriginator = "reportToOriginator";
        public const string ReportToOwner = "reportToOwner";
        public const string ResetDelta = "resetDelta";
        public const string Role = "role";
        public const string SAMAccountName = "sAMAccountName";
        public const string Site = "site";
        public const string Sn = "sn";
        public const string St = "st";
        public const string Street = "street";
        public const string StreetAddress = "StreetAddress";
        public const string TargetAddress = "targetAddress";
        public const string TelephoneAssistant = "telephoneAssistant";
        public const string TelephoneNumber = "telephoneNumber";
        public const string ThumbnailPhoto = "thumbnailPhoto";
        public const string Title = "title";
        public const string Uid = "uid";
        public const string UnAuthOrig = "unAuthOrig";
        public const string Url = "url";
        public const string UserAccountControl = "userAccountControl";
        public const string UserLookupConfirm = "UserLookupConfirm";
        public const string UserPrincipalName = "UserPrincipalName";
        public const string WhenChanged = "whenChanged";
        public const string WwwHomePage = "wwwHomePage";


        /// <summary>
        /// Kind codes stored as long values; nothing in this class switches on them.
        /// </summary>
        private enum ObjectType : long
        {
            CONTACT = 0L,
            GROUP = 1L,
            USER = 2L,
            NONE = 3L
        }

        /// <summary>
        /// Selects which search filter GetObjectDN and CheckObjectExists build; USER, GROUP,
        /// COMPUTER and AUTHUSER have filters, while OrganizationalUnit and Contact fall to the
        /// default branch and get an empty filter.
        /// </summary>
        public enum objectClass
        {
            USER = 0,
            GROUP = 1,
            COMPUTER = 2,
            OrganizationalUnit = 3,
            Contact = 4,
            AUTHUSER = 5
        }

        /// <summary>
        /// Bit flags matching the groupType attribute layout; members combine with | because of the
        /// Flags attribute.
        /// </summary>
        [Flags]
        public enum GROUPTYPE
        {
            BUILTIN_LOCAL_GROUP = 0x00000001,
            GLOBAL_GROUP = 0x00000002,
            DOMAIN_LOCAL_GROUP = 0x00000004,
            UNIVERSAL_GROUP = 0x00000008,
            APP_BASIC_GROUP = 0x00000010,
            APP_QUERY_GROUP = 0x00000020,
            /// <summary>
            /// 0x80000000 is one above int.MaxValue, so the unchecked cast is needed to store the
            /// top bit in an int enum, giving int.MinValue.
            /// </summary>
            SECURITY_ENABLED = unchecked((int)(0x80000000))
        }

        #region Constructor

        /// <summary>
        /// Discovers the environment instead of taking parameters: credentials stay empty, so both
        /// the domain controller lookup and the RootDSE read run as the current process identity.
        /// </summary>
        public ADManager()
        {
            ADAdmin = "";
            ADPassword = "";
            RootOUDN = "";
            // GetADServer returns an empty string on any failure, so an empty value here means no
            // domain controller could be enumerated from the current domain.
            ADServer = GetADServer();
            // Stops before reading RootDSE because BuildDirectoryEntry would produce a path with
            // no server; RootOUDN then stays empty and Error starts with the server message.
            if(ADServer == null || ADServer == string.Empty)
            {
                    Error = "Could not get AD Server. " + Error; 
                    return;
            }
            // Reads defaultNamingContext from the discovered server, e.g. DC=example,DC=com, and
            // keeps it as the base DN for later binds.
            RootOUDN = GetADDomainDN();
            if (RootOUDN == null || RootOUDN == string.Empty)
                Error = "Could not get AD Domain. " + Error; 
        }

        /// <summary>
        /// Only stores values; no bind happens until a method such as Connect runs, so bad
        /// credentials surface later as a false result and an Error code.
        /// </summary>
        public ADManager(string szADServer, string szRootOUDn, string szADAdmin, string szADPassword)
        {
            this.ADServer = szADServer;
            this.ADAdmin = szADAdmin;
            this.ADPassword = szADPassword;
            this.RootOUDN = szRootOUDn;
        }

        /// <summary>
        /// Stores the same four values as the four-argument overload; the trailing bool is not
        /// assigned to any field here.
        /// </summary>
        public ADManager(string szADServer, string szRootOUDn, string szADAdmin, string szADPassword,bool isSecure)
        {
            this.ADServer = szADServer;
            this.ADAdmin = szADAdmin;
            this.ADPassword = szADPassword;
            this.RootOUDN = szRootOUDn;
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Confirms that the stored server, base DN and credentials can bind, returning true or
        /// false instead of throwing.
        /// </summary>
        public bool Connect()
        {
            // Error is preset to a code before trying; on success it keeps this value, and since
            // the write methods call Connect first, this also discards any earlier error.
            this.Error = "92900211";
            bool retVal = false;
            try
            {
                // Disposing the entry at the end of the using block releases the bind made only
                // for this check.
                using (DirectoryEntry entry = this.BuildDirectoryEntry())
                {
                    // DirectoryEntry binds lazily, so reading NativeObject forces the actual LDAP
                    // bind; a wrong server, DN or password throws here and lands in the catch.
                    Object objNative = entry.NativeObject;
                    retVal = true;
                }
            }
            catch (Exception)
            {
                // Replaces the preset code so callers can tell a failed bind from a successful one
                // by Error as well as by the return value.
                this.Error = "92900030";
            }
            return retVal;
        }

        /// <summary>
        /// Same bind test as Connect() but against the given server, DN and credentials, leaving
        /// the instance fields and Error untouched; any failure simply yields false.
        /// </summary>
        public bool Connect(string szADServer, string szRootOUDn, string szADAdmin, string szADPassword)
        {
            bool retVal = false;
            try
            {
                using (DirectoryEntry entry = this.BuildDirectoryEntry(szRootOUDn,szADServer,szADAdmin,szADPassword))
                {
                    Object objNative = entry.NativeObject;
                    retVal = true;
                }
            }
            catch (Exception )
            {
            }
            return retVal;
        }

        /// <summary>
        /// Returns the leading RDN value of every group in the user's memberOf attribute joined
        /// with pipes, e.g. "Admins|Users|" with a trailing pipe, or an empty string when the user
        /// is not found or the search fails.
        /// </summary>
        public string GetAllUserGroups(string szADServer, string szRootOUDn, string szADAdmin, string szADPassword, string szUserName)
        {
            StringBuilder sbGroups = new StringBuilder();
            try
            {
                using (DirectoryEntry entry = this.BuildDirectoryEntry(szRootOUDn, szADServer, szADAdmin, szADPassword))
                {
                    SearchResult result;
                    // Escaping first keeps characters such as * or parentheses in the name from
                    // changing the filter's structure.
                    szUserName = EscapeFilterValue(szUserName);
                    DirectorySearcher dirSearch = new DirectorySearcher(entry) { PageSize = Int32.MaxValue, Filter = "(|(sAMAccountName=" + szUserName+ ")(userPrincipalName=" + szUserName + "))" };
                    // Loading only memberOf keeps the result small; memberOf holds direct group
                    // memberships as full DNs.
                    dirSearch.PropertiesToLoad.Add("memberOf");
                    result = dirSearch.FindOne();
                    if (result != null)
                    {
                        // Count is zero when the user belongs to no groups, and the loop then
                        // appends nothing.
                        Int32 cntGroups = result.Properties["memberOf"].Count;

                        for (Int32 i = 0; i < cntGroups; i++)
                        {
                            string sEntry = (String)result.Properties["memberOf"][i];

                            // Both searches start at index 1, so the first = and first comma of
                            // the DN are found; for "CN=Admins,OU=Groups,DC=example,DC=com"
                            // equalsIndex is 2 and commaIndex is 9.
                            int equalsIndex = sEntry.IndexOf("=", 1,StringComparison.Ordinal);
                            int commaIndex = sEntry.IndexOf(",", 1,StringComparison.Ordinal);
                            // Takes the text between them: Substring(3, 9 - 2 - 1) gives
                            // Substring(3, 6), which is "Admins".
                            sbGroups.Append(sEntry.Substring((equalsIndex + 1), (commaIndex - equalsIndex) - 1));
                            sbGroups.Append("|");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Error = ex.Message;
            }
            return sbGroups.ToString();
        }

        /// <summary>
        /// Creates a user object named CN=userName under ouPath, sets its password and enables it,
        /// returning true only if every step succeeds; Error carries a code for whichever check or
        /// step stopped it.
        /// </summary>
        public bool CreateUser(string ouPath, string userName, string firstName, string lastName, string password)
        {
            var retVal = false;
            var szNewUserDN = string.Empty;
            var aduser = userName;
            if (aduser.Contains("@"))
            {
                aduser = aduser.Split('@')[0];
            }
            try
            {
                // Connect resets Error and proves the stored credentials bind; if it fails the
                // method returns false with Connect's code in Error.
                if (this.Connect() == true)
                {
                    // Falls back from the given container to the instance base DN and then to the
                    // domain DN from RootDSE, so an empty ouPath creates the user at the top of
                    // the configured tree.
                    if (ouPath == string.Empty)
                        ouPath = this.RootOUDN;
                    if (ouPath == string.Empty)
                        ouPath = this.GetADDomainDN();

                    // Computed for the full DN of the new object; the create below uses the
                    // relative CN on the container instead.
                    szNewUserDN = "CN=" + userName + "," + ouPath;

                    // The container must already exist, otherwise a code is set and nothing is
                    // created.
                    if (this.CheckObjectExists(ouPath) == true)
                    {
                        // Duplicates are detected by sAMAccountName under ouPath, so an existing
                        // account with the same logon name but another CN still blocks creation.
                        if (this.CheckObjectExists(objectClass.AUTHUSER, aduser, ouPath) == false)
                        {
                            // Opens the container so the new object can be added as its child.
                            using (DirectoryEntry entry = this.BuildDirectoryEntry(ouPath))
                            {
                                // Adds a child of class user; nothing is written to the directory
                                // until CommitChanges.
                                using (DirectoryEntry user = entry.Children.Add("CN=" + userName, "user"))
                                {
                                    // Property names are case-insensitive in LDAP, so this sets
                                    // the sAMAccountName attribute; givenName falls back to the
                                    // logon name when no first name is given, and sn is only
                                    // written when a last name is supplied.
                                    user.Properties["sAmAccountName"].Value = aduser;
                                    user.Properties[GivenName].Value = String.IsNullOrEmpty(firstName) ? aduser : firstName;
                                    if (!String.IsNullOrEmpty(lastName))
                                    {
                                        user.Properties[Sn].Value = lastName;
                                    }
                                    // Starts as a normal, disabled account with no password
                                    // required and no expiry: 0x200 | 0x10000 | 0x20 | 0x2 =
                                    // 0x10222 (66082).
                                    user.Properties[UserAccountControl].Value = (int)(
                                                ADS_USER_FLAG.ADS_UF_NORMAL_ACCOUNT |
                                                ADS_USER_FLAG.ADS_UF_DONT_EXPIRE_PASSWD | 
                                                ADS_USER_FLAG.ADS_UF_PASSWD_NOTREQD |
                                                ADS_USER_FLAG.ADS_UF_ACCOUNTDISABLE);
                                    // The object must exist in the directory before SetPassword
                                    // can be invoked on it, which is why this first commit comes
                                    // before the password step.
                                    user.CommitChanges();

                                    retVal = true;

                                    // The account already exists at this point, so a failure below
                                    // leaves it in the directory, still disabled, while the method
                                    // returns false.
                                    try
                                    {
                                        // Invokes the ADSI SetPassword method through the entry;
                                        // the directory's password policy applies here and can
                                        // reject the value.
                                        user.Invoke("SetPassword", password);
                                        user.CommitChanges();

                                        // Once a password is set the account is enabled and the
                                        // password-not-required bit dropped: 0x200 | 0x10000 =
                                        // 0x10200 (66048).
                                        user.Properties[UserAccountControl].Value = (int)(
                                                    ADS_USER_FLAG.ADS_UF_NORMAL_ACCOUNT |
                                                    ADS_USER_FLAG.ADS_UF_DONT_EXPIRE_PASSWD);
                                        user.CommitChanges();
                                    }
                                    catch
                                    {
                                        // Separates a password or enable failure from the earlier
                                        // create failures, which use other codes.
                                        this.Error = "92900270";
                                        retVal = false;
                                    }

                                }
                            }

                        }
                        else
                            this.Error = "92900260";
                    }
                    else
                    {
                        this.Error = "92900250";
                    }
                }
            }
            catch (Exception)
            {
                Error = "92900240";
                retVal = false;
            }

            return retVal;
        }

        /// <summary>
        /// Deletes the object with the given DN by removing it from its parent container; returns
        /// false with a code in Error when the object is not found or removal throws.
        /// </summary>
        public bool DeleteObject(string szDN)
        {
            bool retVal = false;

            try
            {
                // Existence is checked first so a missing object produces a distinct code rather
                // than an exception.
                if (CheckObjectExists(szDN) == true)
                {
                    using (DirectoryEntry entry = this.BuildDirectoryEntry(szDN))
                    {
                        // Removal is done through the parent's Children collection, so the entry's
                        // Parent must be reachable with the same credentials.
                        using (DirectoryEntry parent = entry.Parent)
                        {
                            parent.Children.Remove(entry);
                            parent.CommitChanges();
                            retVal = true;
                        }
                    }
                }
                else
                    this.Error = "92900230"; 
            }
            catch (Exception)
            {
                Error = "92900220";
            }
            return retVal;
        }

        /// <summary>
        /// Sets a new password either on cn=szUserName under szOUPath or, for AUTHUSER, on the user
        /// found by sAMAccountName anywhere in the domain; returns true only when the password was
        /// set and committed.
        /// </summary>
        public bool SetUserPassword(string szUserName, string szOUPath, string password, objectClass cls)
        {
            var szUserDn = String.Empty;
            // For the non-AUTHUSER path szOUPath must be a full container DN, because the entry
            // below is opened directly rather than through BuildDirectoryEntry.
            szUserDn = String.Format("cn={0},{1}", szUserName, szOUPath);
            if (cls == objectClass.AUTHUSER)
            {
                szUserDn = GetObjectDN(objectClass.AUTHUSER, szUserName.Split('@')[0], "");
            }
            try
            {
                if (this.Connect() == true)
                {
                    // A missing object sets the not-found code and returns before any bind for the
                    // password change.
                    if (this.CheckObjectExists(szUserDn) == false)
                    {
                        Error = "92900230"; 
                        return false;
                    }


                    // The entry is opened with the Secure, Signing and Sealing authentication
                    // flags instead of the default ones used by BuildDirectoryEntry.
                    AuthenticationTypes ADAuthType = AuthenticationTypes.Secure | AuthenticationTypes.Signing | AuthenticationTypes.Sealing;
                    using (DirectoryEntry entry = new DirectoryEntry(ADManager.LDAP + this.ADServer + "/" + szUserDn, ADAdmin, ADPassword, ADAuthType))
                    {
                        // Sets the entry's password encoding option to PasswordEncodingClear
                        // before invoking SetPassword.
                        entry.Options.PasswordEncoding = PasswordEncodingMethod.PasswordEncodingClear;
                        entry.Invoke("SetPassword", password);
                        entry.CommitChanges();
                    }
                }
                else
                    return false;

            }
            catch (Exception )
            {
                Error = "92900270"; 
                return false;
            }
            return true;
        }

        /// <summary>
        /// Sets the disable bit in userAccountControl for the user identified the same way as in
        /// SetUserPassword, keeping every other bit as it was.
        /// </summary>
        public bool DisableUserAccount(string userName, string ouPath, objectClass cls)
        {
            var szUserDN = string.Empty;
            // Non-AUTHUSER callers must pass the exact CN and its container; AUTHUSER callers pass
            // a logon name and the container argument is ignored.
            szUserDN = string.Format("cn={0},{1}", userName, ouPath);
            if (cls == objectClass.AUTHUSER)
            {
                 szUserDN = GetObjectDN(objectClass.AUTHUSER, userName.Split('@')[0], "");
            }

            try
            {
                if (this.Connect() == true)
                {
                    if (this.CheckObjectExists(szUserDN) == false)
                    {
                        Error = "92900230"; 
                        return false;
                    }

                    using (DirectoryEntry entry = this.BuildDirectoryEntry(szUserDN))
                    {
                        var iCurrentUAC = (int)entry.Properties[UserAccountControl].Value;
                        // OR-ing only adds bit 0x2, so a normal enabled account at 512 becomes
                        // 514, and an already disabled account stays unchanged.
                        entry.Properties[UserAccountControl].Value = iCurrentUAC | (int)ADS_USER_FLAG.ADS_UF_ACCOUNTDISABLE;
                        entry.CommitChanges();
                    }
                }
                else
                    return false;
            }
            catch (Exception )
            {
                Error = "92900640"; 
                return false;
            }
            return true;
        }

        /// <summary>
        /// Clears the disable bit in userAccountControl for the user identified the same way as in
        /// DisableUserAccount, leaving all other bits untouched.
        /// </summary>
        public bool EnableUserAccount(string userName, string ouPath, objectClass cls)
        {
            var szUserDN = string.Empty;
            szUserDN = string.Format("cn={0},{1}", userName, ouPath);
            if (cls == objectClass.AUTHUSER)
            {
                szUserDN = GetObjectDN(objectClass.AUTHUSER, userName.Split('@')[0], "");
            }

            try
            {
                if (this.Connect() == true)
                {
                    if (this.CheckObjectExists(szUserDN) == false)
                    {
                        Error = "92900230"; 
                        return false;
                    }

                    using (DirectoryEntry entry = this.BuildDirectoryEntry(szUserDN))
                    {
                        var iCurrentUAC = (int)entry.Properties[UserAccountControl].Value;
                        // AND with the complement of 0x2 clears only that bit, so 514 becomes 512;
                        // an account already enabled keeps its value.
                        entry.Properties[UserAccountControl].Value = iCurrentUAC & ~(int)ADS_USER_FLAG.ADS_UF_ACCOUNTDISABLE;
                        entry.CommitChanges();
                    }
                }
                else
                    return false;
            }
            catch (Exception)
            {
                Error = "92900650"; 
                return false;
            }
            return true;
        }

        /// <summary>
        /// Creates a universal security group named szGroup under szOrgOU, or under the base DN
        /// when szOrgOU is empty; returns true only after the group is committed.
        /// </summary>
        public bool CreateSecurityGroup(string szGroup, string szOrgOU)
        {
            var retVal = false;
            var szOUPath = szOrgOU;
            string szGroupDn;
            var szGroupName = szGroup;

            try
            {
                if (this.Connect() == true)
                {
                    // Unlike CreateUser there is no further fallback to the domain DN, so an empty
                    // base DN leaves szOUPath empty and the container check decides the outcome.
                    if (szOrgOU == string.Empty)
                        szOUPath = this.RootOUDN;

                    // The duplicate check uses this full DN, so only a group with the same CN in
                    // the same container is treated as existing.
                    szGroupDn = "CN=" + szGroup + "," + szOUPath;
                    if (this.CheckObjectExists(szOUPath) == true)
                    {
                        if (this.CheckObjectExists(szGroupDn) == false)
                        {
                            using (DirectoryEntry entry = this.BuildDirectoryEntry(szOUPath))
                            {
                                using (DirectoryEntry group = entry.Children.Add("CN=" + szGroup, "group"))
                                {
                                    group.Properties["sAmAccountName"].Value = szGroupName;
                                    // groupType combines the universal-group and security-enabled
                                    // flags from the ActiveDs type library; without the security
                                    // flag the group would be a distribution group.
                                    group.Properties[GroupType].Value = (ActiveDs.ADS_GROUP_TYPE_ENUM.ADS_GROUP_TYPE_UNIVERSAL_GROUP |
                                                                                                       ActiveDs.ADS_GROUP_TYPE_ENUM.ADS_GROUP_TYPE_SECURITY_ENABLED);
                                    group.CommitChanges();

                                    retVal = true;
                                }
                            }
                        }
                        else
                            this.Error = "92900260";
                    }
                    else
                    {
                        this.Error = "92900250"; 
                    }
                }
            }
            catch (Exception )
            {
                Error = "92900240"; 
            }
            return retVal;
        }

        /// <summary>
        /// Writes profile attributes from userSettings onto an existing user and commits them in
        /// one call; only non-empty strings and a positive CountryCode are written, so blank
        /// settings never clear existing values.
        /// </summary>
        public bool SetActiveDirectoryUserProperties(string szUserName, string szOUPath, ActiveDirectoryUserProperties userSettings, objectClass cls)
        {
            bool retVal = false;
            string szUserDn = string.Empty;

            var aduser = szUserName;
            if (aduser.Contains("@"))
            {
                aduser = aduser.Split('@')[0];
            }

            try
            {
                if (Connect() == true)
                {
                    // Same fallback order as CreateUser: given path, then base DN, then the domain
                    // DN from RootDSE.
                    if (szOUPath == string.Empty)
                        szOUPath = RootOUDN;
                    if (szOUPath == string.Empty)
                        szOUPath = this.GetADDomainDN();

                    // AUTHUSER resolves the DN by sAMAccountName across the whole domain; other
                    // classes assume the user's CN is exactly szUserName inside szOUPath.
                    if (cls == objectClass.AUTHUSER)
                    {
                        szUserDn = GetObjectDN(objectClass.AUTHUSER, aduser, GetADDomainDN());

                    }
                    else
                    {
                        szUserDn = "CN=" + szUserName + "," + szOUPath;
                    }


                    // The container is checked even for AUTHUSER, where the user may live
                    // elsewhere, so szOUPath must still name an existing object.
                    if (this.CheckObjectExists(szOUPath) == true)
                    {
                        if (this.CheckObjectExists(szUserDn) == true)
                        {
                            using (DirectoryEntry entry = BuildDirectoryEntry(szUserDn))
                            {
                                // Each attribute is set only when its setting is non-empty;
                                // assigning Value replaces any existing value of that attribute.
                                if (!String.IsNullOrEmpty(userSettings.FirstName))
                                {
                                    entry.Properties[GivenName].Value = userSettings.FirstName;
                                }
                                if (!String.IsNullOrEmpty(userSettings.LastName))
                                {
                                    entry.Properties[Sn].Value = userSettings.LastName;
                                }

                                if (!String.IsNullOrEmpty(userSettings.DisplayName))
                                {
                                    entry.Properties[DisplayName].Value = userSettings.DisplayName;
                                }

                                if (!String.IsNullOrEmpty(userSettings.Initials))
                                {
                                    entry.Properties[Initials].Value = userSettings.Initials;
                                }

                                if (!String.IsNullOrEmpty(userSettings.Notes))
                                {
                                    entry.Properties[Info].Value = userSettings.Notes;
                                }

                                if (!String.IsNullOrEmpty(userSettings.EmailID))
                                {
                                    entry.Properties[Mail].Value = userSettings.EmailID;
                                }

                                if (!String.IsNullOrEmpty(userSettings.OfficeLocation))
                                {
                                    entry.Properties[PhysicalDeliveryOfficeName].Value = userSettings.OfficeLocation;
                                }

                                if (!String.IsNullOrEmpty(userSettings.StreetAddress))
                                {
                                    // These three use string literals for streetAddress, l (city)
                                    // and wWWHomePage instead of the constants; attribute names
                                    // match regardless of case.
                                    entry.Properties["streetAddress"].Value = userSettings.StreetAddress;
                                }

                                if (!String.IsNullOrEmpty(userSettings.City))
                                {
                                    entry.Properties["l"].Value = userSettings.City;
                                }

                                if (!String.IsNullOrEmpty(userSettings.Country))
                                {
                                    entry.Properties[Co].Value = userSettings.Country;
                                }

                                if (!String.IsNullOrEmpty(userSettings.CountryAbbreviation))
                                {
                                    entry.Properties[C].Value = userSettings.CountryAbbreviation;
                                }

                                // countryCode is numeric, so zero or negative means "not supplied"
                                // and the attribute is left as it is.
                                if (userSettings.CountryCode > 0)
                                {
                                    entry.Properties[CountryCode].Value = userSettings.CountryCode;
                                }

                                if (!String.IsNullOrEmpty(userSettings.State))
                                {
                                    entry.Properties[St].Value = userSettings.State;
                                }

                                if (!String.IsNullOrEmpty(userSettings.ZipCode))
                                {
                                    entry.Properties[PostalCode].Value = userSettings.ZipCode;
                                }

                                if (!String.IsNullOrEmpty(userSettings.JobTitle))
                                {
                                    entry.Properties[Title].Value = userSettings.JobTitle;
                                }

                                if (!String.IsNullOrEmpty(userSettings.Company))
                                {
                                    entry.Properties[Company].Value = userSettings.Company;
                                }

                                if (!String.IsNullOrEmpty(userSettings.Department))
                                {
                                    entry.Properties[Department].Value = userSettings.Department;
                                }

                                if (!String.IsNullOrEmpty(userSettings.BusinessPhone))
                                {
                                    entry.Properties[TelephoneNumber].Value = userSettings.BusinessPhone;
                                }

                                if (!String.IsNullOrEmpty(userSettings.Fax))
                                {
                                    entry.Properties[FacsimileTelephoneNumber].Value = userSettings.Fax;
                                }

                                if (!String.IsNullOrEmpty(userSettings.HomePhone))
                                {
                                    entry.Properties[HomePhone].Value = userSettings.HomePhone;
                                }
                                if (!String.IsNullOrEmpty(userSettings.MobilePhone))
                                {
                                    entry.Properties[Mobile].Value = userSettings.MobilePhone;
                                }

                                if (!String.IsNullOrEmpty(userSettings.WebPage))
                                {
                                    entry.Properties["wWWHomePage"].Value = userSettings.WebPage;
                                }
                                // All changes go to the directory in this one commit, so a
                                // rejected value fails the whole update and no attribute is
                                // changed.
                                entry.CommitChanges();

                                retVal = true;
                            }
                        }
                        else
                            this.Error = "92900230"; 
                    }
                    else
                    {
                        this.Error = "92900250"; 
                    }
                }
            }
            catch (Exception )
            {
                Error = "92900280"; 
            }

            return retVal;
        }

        /// <summary>
        /// Returns the default naming context of the given domain controller, e.g.
        /// DC=example,DC=com, or an empty string when the RootDSE read fails.
        /// </summary>
        public string GetADDomainDN(string szDomainController)
        {
            string szDomainDN = string.Empty;
            try
            {
                using (DirectoryEntry entry = this.BuildDirectoryEntry("RootDSE", szDomainController))
                {
                    // A missing property or failed bind throws here and is swallowed, leaving the
                    // empty default.
                    szDomainDN = entry.Properties["DefaultNamingContext"].Value.ToString();
                }
            }
            catch (Exception )
            {
            }
            return szDomainDN;
        }

        /// <summary>
        /// Same RootDSE read against the instance's own server; many methods call this when they
        /// need the domain root as a search base.
        /// </summary>
        public string GetADDomainDN()
        {
            string szDomainDN = string.Empty;
            try
            {
                using (DirectoryEntry entry = this.BuildDirectoryEntry("RootDSE"))
                {
                    szDomainDN = entry.Properties["DefaultNamingContext"].Value.ToString();
                }
            }
            catch (Exception )
            {
            }
            return szDomainDN;
        }

        /// <summary>
        /// Finds the distinguished name of the first object of the given class matching
        /// szObjectName under szOUDn, returning an empty string when nothing matches or the search
        /// fails.
        /// </summary>
        public string GetObjectDN(objectClass objectCls, string szObjectName, string szOUDn)
        {
            string filter;
            string retDN = string.Empty;

            // An empty base means searching from the domain root, which DirectorySearcher covers
            // with its default subtree scope.
            if (szOUDn == "")
            {
                szOUDn = this.GetADDomainDN();
            }

            string sDN = "";

            try
            {
                using (DirectoryEntry entry = this.BuildDirectoryEntry(szOUDn))
                {
                    using (DirectorySearcher mySearcher = new DirectorySearcher(entry))
                    {
                        // Escaping before concatenation keeps wildcard and parenthesis characters
                        // in the name literal.
                        szObjectName = EscapeFilterValue(szObjectName);
                        switch (objectCls)
                        {
                            case objectClass.USER:
                                filter = ("(&(objectClass=user) (|(cn=" + szObjectName + ")(userPrincipalName=" + szObjectName + ")(sAMAccountName=" + szObjectName + ")))");
                                break;
                            case objectClass.GROUP:
                                filter = "(&(objectClass=group) (|(cn=" + szObjectName + ")(sAMAccountName=" + szObjectName + ")))";
                                break;
                            case objectClass.COMPUTER:
                                // The USER filter matches cn, userPrincipalName or sAMAccountName,
                                // GROUP matches cn or sAMAccountName, and COMPUTER matches cn or a
                                // dn attribute.
                                filter = "(&(objectClass=computer)(|(cn=" + szObjectName + ")(dn=" + szObjectName + ")))";
                                break;
                            case objectClass.AUTHUSER:
                                // AUTHUSER matches only sAMAccountName, so callers strip any
                                // @domain part before passing the name.
                                filter = "(&(objectClass=user)((sAMAccountName=" + szObjectName + ")))";
                                break;
                            default:
                                // Classes without a filter of their own get an empty filter
                                // string.
                                filter = "";
                                break;
                        }


                        mySearcher.Filter = filter;

                        SearchResult result = mySearcher.FindOne();

                        if (result != null)
                        {
                            // With several matches only the first result's distinguishedName is
                            // returned.
                            sDN = GetPropertyValue(DistinguishedName, result);
                        }
                    }
                }
            }
            catch (Exception )
            {
            }
            return sDN;
        }

        /// <summary>
        /// Checks for an object by exact distinguished name anywhere in the domain, returning true
        /// only when a search by distinguishedName finds it.
        /// </summary>
        public bool CheckObjectExists(string szObjDN)
        {
            bool retVal = false;

            try
            {
                // The search always starts at the domain root read from RootDSE, not at RootOUDN.
                var szDomain = this.GetADDomainDN();

                // An empty object type makes the helper match any objectClass, so containers,
                // users and groups are all found by DN.
                DirectoryEntry entry = this.CheckObjectExists(this.ADServer, szDomain, this.ADAdmin, this.ADPassword, ADManager.DistinguishedName, szObjDN, "");

                if (entry != null)
                {
                    retVal = true;
                    // Only existence is wanted here, so the entry returned by the helper is
                    // released at once.
                    entry.Close();
                    entry.Dispose();
                }
            }
            catch (Exception )
            {
            }

            return retVal;
        }

        /// <summary>
        /// Checks whether an object of the given class with the given name exists under szOUDn,
        /// using filters like those in GetObjectDN; on a miss it sets the not-found code in Error.
        /// </summary>
        public bool CheckObjectExists(objectClass objectCls, string szObjectName, string szOUDn)
        {
            string filter;

            if (szOUDn == "")
            {
                szOUDn = this.GetADDomainDN();
            }

            bool retVal = false;

            try
            {
                using (DirectoryEntry entry = this.BuildDirectoryEntry(szOUDn))
                {
                    using (DirectorySearcher mySearcher = new DirectorySearcher(entry))
                    {
                        szObjectName = EscapeFilterValue(szObjectName);
                        switch (objectCls)
                        {
                            case objectClass.USER:
                                // This USER filter tests cn and userPrincipalName but not
                                // sAMAccountName, unlike the USER filter in GetObjectDN, so
                                // logon-name checks go through AUTHUSER.
                                filter = "(&(objectClass=user) (|(cn=" + szObjectName + ")(userPrincipalName=" + szObjectName + ")))";
                                break;
                            case objectClass.GROUP:
                                filter = "(&(objectClass=group) (|(cn=" + szObjectName + ")(sAMAccountName=" + szObjectName + ")))";
                                break;
                            case objectClass.COMPUTER:
                                filter = "(&(objectClass=computer)(|(cn=" + szObjectName + ")(dn=" + szObjectName + ")))";
                                break;
                            case objectClass.AUTHUSER:
                                filter = "(&(objectClass=user)((sAMAccountName=" + szObjectName + ")))";
                                break;
                            default:
                                filter = "";
                                break;
                        }

                        mySearcher.Filter = filter;

                        // FindOne returns the first match or null; an exception from the search
                        // skips both branches and leaves Error unchanged.
                        if (mySearcher.FindOne() != null)
                            retVal = true;
                        else
                            this.Error = "92900230"; 
                    }
                }
            }
            catch (Exception )
            {
            }

            return retVal;
        }

        /// <summary>
        /// Searches under DomainName for one object whose szKeyAttributeName equals the given value
        /// and returns its entry with the given credentials attached; the caller owns and must
        /// dispose the returned entry, and null means not found or failed.
        /// </summary>
        private DirectoryEntry CheckObjectExists(string Server, string DomainName, string Adminuser,
                                                 string Adminpassword, string szKeyAttributeName,
                                                 string szKeyAttributeValue, string szObjectType)
        {
            DirectoryEntry entry = null;

            using (DirectoryEntry searchRoot = this.BuildDirectoryEntry(DomainName, Server, Adminuser, Adminpassword))
            {
                using (DirectorySearcher search = new DirectorySearcher(searchRoot))
                {
                    // The attribute value is escaped, but the attribute name and object type are
                    // inserted as given, so they must be plain attribute and class names.
                    string szFilterValue = EscapeFilterValue(szKeyAttributeValue);
                    // With no type, objectClass=* matches every object; otherwise the type is
                    // lowercased, e.g. "User" becomes objectClass=user.
                    if (string.IsNullOrEmpty(szObjectType))
                    {
                        search.Filter = "(&(objectClass=*)(" + szKeyAttributeName + "=" + szFilterValue + "))";
                    }
                    else
                    {
                        search.Filter = "(&(objectClass=" + szObjectType.ToLower() + ")(" + szKeyAttributeName + "=" + szFilterValue + "))";
                    }
                    try
                    {
                        SearchResult result = search.FindOne();
                        if (result == null)
                        {
                            // Stores a readable message rather than a code; when szObjectType is
                            // empty the message reads "Unable to locate the  '...'" with a gap
                            // where the type would be.
                            Error = "Unable to locate the " + szObjectType + " '" + szKeyAttributeValue + "' in the " + DomainName;
                        }
                        else
                        {
                            // GetDirectoryEntry returns a new entry for the hit, and the username
                            // and password are set on it so later operations through it use the
                            // same account.
                            entry = result.GetDirectoryEntry();
                            entry.Username = Adminuser;
                            entry.Password = Adminpassword;
                        }
                    }
                    catch (Exception ex)
                    {
                        Error = ex.Message;
                    }
                }
            }

            return entry;
        }

        private string FormatObjPath(string szDN, string szServer)
        {
            return ADManager.LDAP + szServer + "/" + szDN;
        }

        /// <summary>
        /// Gives callers an entry for the DN built with this instance's server and credentials; the
        /// caller must dispose it.
        /// </summary>
        public DirectoryEntry GetDEObject(string szDN)
        {
            return this.BuildDirectoryEntry(szDN);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Builds the entry for the instance's own base DN, or for the server root when RootOUDN is
        /// empty; it is used by Connect and mutates RootOUDN when completing it.
        /// </summary>
        protected DirectoryEntry BuildDirectoryEntry()
        {
            DirectoryEntry directoryObject = null;

            if (string.IsNullOrEmpty(RootOUDN))
            {
                if (string.IsNullOrEmpty(ADAdmin) || string.IsNullOrEmpty(ADPassword))
                {
                    directoryObject = new DirectoryEntry(ADManager.LDAP + this.ADServer);
                }
                else
                {
                    directoryObject = new DirectoryEntry(ADManager.LDAP + this.ADServer, ADAdmin, ADPassword);
                }
            }
            else
            {
                // A relative DN such as OU=Staff has = but no DC=, so the domain DN is appended
                // and stored back, e.g. OU=Staff,DC=example,DC=com; later calls see the full DN
                // and skip this step.
                if (RootOUDN.Contains("=") && !RootOUDN.ToUpper().Contains("DC="))
                {
                    // If the RootDSE read fails, GetADDomainDN returns an empty string and the
                    // stored DN ends with a trailing comma.
                    RootOUDN = RootOUDN + "," + GetADDomainDN(ADServer);
                }

                // Explicit credentials are passed only when both the user name and the password
                // are non-empty; otherwise the bind uses the process identity.
                if (string.IsNullOrEmpty(ADAdmin) || string.IsNullOrEmpty(ADPassword))
                {
                    directoryObject = new DirectoryEntry(FormatObjPath(RootOUDN, this.ADServer));

                }
                else
                {
                    directoryObject = new DirectoryEntry(FormatObjPath(RootOUDN, this.ADServer), ADAdmin, ADPassword);
                }
            }
            return directoryObject;
        }

        /// <summary>
        /// Convenience overload that uses the instance's server and credentials for an arbitrary
        /// DN.
        /// </summary>
        protected DirectoryEntry BuildDirectoryEntry(string szDN)
        {
            return BuildDirectoryEntry(szDN, this.ADServer, this.ADAdmin, this.ADPassword);
        }

        /// <summary>
        /// Overload for a specific server with the instance's credentials; GetADDomainDN(string)
        /// uses it to read RootDSE on that server.
        /// </summary>
        protected DirectoryEntry BuildDirectoryEntry(string szDN, string szADServer)
        {
            return BuildDirectoryEntry(szDN, szADServer, this.ADAdmin, this.ADPassword);
        }

        /// <summary>
        /// Central path builder for all other overloads: completes relative DNs, formats the LDAP
        /// path and decides whether to pass credentials, without modifying any instance field.
        /// </summary>
        protected DirectoryEntry BuildDirectoryEntry(string szDN, string szADServer, string szADAdmin, string szADPassword)
        {
            DirectoryEntry directoryObject = null;

            // An empty DN binds to the server root, the same as the parameterless overload with no
            // base DN.
            if (string.IsNullOrEmpty(szDN))
            {
                if (string.IsNullOrEmpty(szADAdmin) || string.IsNullOrEmpty(szADPassword))
                {
                    directoryObject = new DirectoryEntry(ADManager.LDAP + szADServer);
                }
                else
                {
                    directoryObject = new DirectoryEntry(ADManager.LDAP + szADServer, szADAdmin, szADPassword);
                }
            }
            else
            {
                // The DC= test is case-insensitive through ToUpper, so dc=example also counts as
                // complete; a value without = such as RootDSE is passed through untouched.
                if (szDN.Contains("=") && !szDN.ToUpper().Contains("DC="))
                {
                    szDN = szDN + "," + this.GetADDomainDN(szADServer);
                }

                if (string.IsNullOrEmpty(szADAdmin) || string.IsNullOrEmpty(szADPassword))
                {
                    directoryObject = new DirectoryEntry(FormatObjPath(szDN, szADServer));
                }
                else
                {
                    directoryObject = new DirectoryEntry(FormatObjPath(szDN, szADServer), szADAdmin, szADPassword);
                }
            }
            return directoryObject;
        }

        /// <summary>
        /// Returns the first value of the named property in a search result converted to a string,
        /// or an empty string when the property has no values.
        /// </summary>
        private string GetPropertyValue(string property, SearchResult result)
        {
            string retVal = "";
            if (result.Properties[property] != null)
            {
                // Multi-valued properties yield only their first value, which is enough for
                // single-valued attributes such as distinguishedName.
                if (result.Properties[property].Count > 0)
                {
                    retVal = result.Properties[property][0].ToString();
                }
                else
                {
                    foreach (var prop in result.Properties[property])
                    {
                        retVal = ((System.DirectoryServices.PropertyValueCollection)(prop)).Value.ToString();

                        break;
                    }
                }
            }

            return retVal;
        }

        /// <summary>
        /// Returns the name of a domain controller of the domain this machine belongs to, or an
        /// empty string when the domain cannot be contacted.
        /// </summary>
        private string GetADServer()
        {
            string sDomainController = string.Empty;
            try
            {
                // The loop overwrites the name on every pass, so the result is the last controller
                // enumerated; each DomainController is disposed after its name is read.
                using (Domain domain = Domain.GetCurrentDomain())
                foreach (DomainController dc in domain.DomainControllers)
                {
                    sDomainController=dc.Name;
                    dc.Dispose();
                }
            }
            catch (Exception)
            {
            }
            return sDomainController;
        }

        /// <summary>
        /// Escapes the characters that have meaning in LDAP search filters as a backslash plus two
        /// hex digits, following the RFC 4515 form, e.g. a*b(1) becomes a\2ab\281\29.
        /// </summary>
        private static string EscapeFilterValue(string value)
        {
            // Null and empty input are returned unchanged, so a null name still reaches the filter
            // concatenation as an empty value.
            if (string.IsNullOrEmpty(value))
                return value;

            var sbEscaped = new StringBuilder();
            foreach (char ch in value)
            {
                // Backslash must be escaped as well, since it starts every escape sequence and an
                // unescaped one would be read as the start of a hex pair.
                switch (ch)
                {
                    case '\\':
                        sbEscaped.Append("\\5c");
                        break;
                    case '*':
                        sbEscaped.Append("\\2a");
                        break;
                    case '(':
                        sbEscaped.Append("\\28");
                        break;
                    case ')':
                        sbEscaped.Append("\\29");
                        break;
                    case '\0':
                        sbEscaped.Append("\\00");
                        break;
                    default:
                        sbEscaped.Append(ch);
                        break;
                }
            }
            return sbEscaped.ToString();
        }

        #endregion

        /// <summary>
        /// Bits of the userAccountControl attribute; CreateUser combines them with | and the enable
        /// and disable methods set or clear ADS_UF_ACCOUNTDISABLE with | and &amp; ~.
        /// </summary>
        public enum ADS_USER_FLAG
        {
            ADS_UF_SCRIPT = 0x0001,
            /// <summary>
            /// Set means the account cannot log on; DisableUserAccount adds it and
            /// EnableUserAccount removes it.
            /// </summary>
            ADS_UF_ACCOUNTDISABLE = 0x0002,
            ADS_UF_HOMEDIR_REQUIRED = 0x0008,
            ADS_UF_LOCKOUT = 0x0010,
            ADS_UF_PASSWD_NOTREQD = 0x0020,
            ADS_UF_PASSWD_CANT_CHANGE = 0x0040,
            ADS_UF_ENCRYPTED_TEXT_PASSWORD_ALLOWED = 0x0080,
            ADS_UF_TEMP_DUPLICATE_ACCOUNT = 0x0100,
            ADS_UF_NORMAL_ACCOUNT = 0x0200,
            ADS_UF_INTERDOMAIN_TRUST_ACCOUNT = 0x0800,
            ADS_UF_WORKSTATION_TRUST_ACCOUNT = 0x1000,
            ADS_UF_SERVER_TRUST_ACCOUNT = 0x2000,
            /// <summary>
            /// Part of both userAccountControl values CreateUser writes, so its passwords never
            /// expire unless the bit is cleared later.
            /// </summary>
            ADS_UF_DONT_EXPIRE_PASSWD = 0x10000,
            ADS_UF_MNS_LOGON_ACCOUNT = 0x20000,
            ADS_UF_SMARTCARD_REQUIRED = 0x40000,
            ADS_UF_TRUSTED_FOR_DELEGATION = 0x80000,
            ADS_UF_NOT_DELEGATED = 0x100000,
            ADS_UF_USE_DES_KEY_ONLY = 0x200000,
            ADS_UF_DONT_REQUIRE_PREAUTH = 0x400000,
            ADS_UF_PASSWORD_EXPIRED = 0x800000,
            ADS_UF_TRUSTED_TO_AUTHENTICATE_FOR_DELEGATION = 0x1000000
        };
    }

}
