/*
 * Maps a control panel's user-management requests onto an Active Directory helper, ADManager,
 * using JSON packets as input. Each method reads connection settings (domain controller, root OU,
 * admin account and password) from the settings packet and, where needed, user fields from the
 * action packet. It then builds a new ADManager, stores it in the shared _adManager field, and
 * makes one directory call. Most methods return a bool plus an error code: a preset code if an
 * exception is caught, a success code on success, and otherwise ADManager.ErrorAD. No call order
 * is needed between methods, because each one builds its own manager from its own settings.
 */
using System;
using System.Collections.Generic;
using BRARENEX.Common.Hooks.Interfaces;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.DirectoryServices;

namespace BRARENEX.Authentication
{    
    /// <summary>
    /// Implements IPanelUser against Active Directory. It holds no state of its own beyond the
    /// manager built by the most recent call.
    /// </summary>
    public class ADUserAuthentication : IPanelUser
    {
        /// <summary>
        /// Replaced by every public method before use. After a call it holds the manager built from
        /// that call's settings, and the next call discards it.
        /// </summary>
        private ADManager _adManager;

        /// <summary>
        /// Does nothing, so _adManager stays null until one of the interface methods runs.
        /// </summary>
        public ADUserAuthentication()
        {
            
        }

        #region IPanelUser Members

        /// <summary>
        /// Checks that the settings can reach the directory. Unlike the other methods, it expects
        /// the settings packet as a single JSON object, read through dynamic member access, rather
        /// than a string-wrapped array.
        /// </summary>
        public bool VarifySettings(string settingsInputPacket, out string errorCode)
        {
            // Starts empty, so a successful run reports whatever ADManager left in ErrorAD rather
            // than a fixed success code.
            string errorCodeTemp = string.Empty;
            bool isSuccess = false;

            try
            {
                
                //varify the string
                dynamic settingsObject = JObject.Parse(settingsInputPacket);

                //Check ADManager is connectable with given settings or not
                _adManager = new ADManager(
                    Convert.ToString(settingsObject.DomainController), Convert.ToString(settingsObject.RootOU),
                    Convert.ToString(settingsObject.ADAdmin), Convert.ToString(settingsObject.Password));
                
                // The parameterless Connect uses the admin settings passed to the constructor just
                // above. Its result alone decides success.
                isSuccess = _adManager.Connect();
                // Copied on both success and failure, so callers should read the bool first and
                // treat this code as detail.
                errorCodeTemp = _adManager.ErrorAD;               
            }
            catch (Exception Ex)
            {
                // Set when the packet is not valid JSON or when building or connecting the manager
                // throws. It overrides any ErrorAD value, and the result is forced to false.
                errorCodeTemp = "92900210";
                isSuccess = false;
            }

            // The out parameter is assigned once here, after the try, so every path, including the
            // exception path, gives the caller a value.
            errorCode = errorCodeTemp;
            return isSuccess;
        }

        /// <summary>
        /// Tries a bind with the end user's own credentials. Callers learn the outcome only through
        /// isSuccess, because the returned list is null on every path.
        /// </summary>
        public List<string> AuthenticateUser(string settingsInputPacket, string userName, string userPassword, out bool isSuccess)
        {
            // Set before the try so that a parse failure or a thrown bind leaves the caller with
            // false; the empty catch does not touch it.
            isSuccess = false;       
            try
            {
                // Start as empty strings, so any key absent from every settings object reaches
                // ADManager as "" rather than null.
                string domainController = "";
                string adAdmin = "";
                string password = "";
                string rootOU = "";

                //varify the string
                dynamic settingsObject = JsonConvert.DeserializeObject(settingsInputPacket);
                
                // The settings packet must be a JSON string whose text is itself a JSON array.
                // DeserializeObject unwraps the outer string, and JArray.Parse reads the array.
                // Keys may be spread across objects, and a later object wins for a repeated key.
                // For example, [{"DomainController":"dc1"},{"RootOU":"OU=A"},{"RootOU":"OU=B"}]
                // yields dc1 and OU=B.
                foreach (JObject jo in ((JArray)JArray.Parse(settingsObject)).Children<JObject>())
                {
                    // Only keys present in an object overwrite the value. A key appearing in no
                    // object keeps its earlier value, "" at the start.
                    if (jo["DomainController"] != null)
                    {
                        domainController = jo["DomainController"].Value<string>();
                    }

                    if (jo["ADAdmin"] != null)
                    {
                        adAdmin = jo["ADAdmin"].Value<string>();
                    }

                    if (jo["Password"] != null)
                    {
                        password = jo["Password"].Value<string>();
                    }

                    if (jo["RootOU"] != null)
                    {
                        rootOU = jo["RootOU"].Value<string>();
                    }
                }
                // The manager is built with the admin settings, but the bind on the next line
                // passes the end user's name and password together with the domain controller and
                // root OU.
                _adManager = new ADManager(domainController, rootOU, adAdmin, password);              

                //Check ADManager is connectable with given settings or not
                isSuccess = _adManager.Connect(domainController, rootOU, userName, userPassword);
                }
            catch(Exception Ex) {                
            }

            // Reached whether the bind succeeded, failed, or threw.
            return null;
        }

        /// <summary>
        /// Creates a user under the configured root OU from UserName, UserPassword, FirstName and
        /// LastName in the action packet.
        /// </summary>
        public bool AddUser(string settingsInputPacket, string actionInputPacket, out string errorCode)
        {
            // Stays as the reported code if anything throws before CreateUser returns. The empty
            // catch leaves isSuccess at the false it was given on the next line.
            string errorCodeTemp = "92900240";
            bool isSuccess = false;
            try
            {

                string domainController = "";
                string adAdmin = "";
                string password = "";
                string rootOU = "";

                //varify the string
                dynamic settingsObject = JsonConvert.DeserializeObject(settingsInputPacket);
                // Same settings-packet format as AuthenticateUser: a string-wrapped array whose
                // objects supply the four connection values.
                foreach (JObject jo in ((JArray)JArray.Parse(settingsObject)).Children<JObject>())
                {
                    if (jo["DomainController"] != null)
                    {
                        domainController = jo["DomainController"].Value<string>();
                    }

                    if (jo["ADAdmin"] != null)
                    {
                        adAdmin = jo["ADAdmin"].Value<string>();
                    }

                    if (jo["Password"] != null)
                    {
                        password = jo["Password"].Value<string>();
                    }

                    if (jo["RootOU"] != null)
                    {
                        rootOU = jo["RootOU"].Value<string>();
                    }
                }

                // Unlike the settings, the action packet is read as a single plain JSON object
                // with dynamically accessed members.
                dynamic actionObject = JObject.Parse(actionInputPacket);

                string userName = Convert.ToString(actionObject.UserName);
                string userPassword = Convert.ToString(actionObject.UserPassword);
                string firstName = Convert.ToString(actionObject.FirstName);
                string lastName = Convert.ToString(actionObject.LastName);


                // The root OU is passed both to the constructor and to CreateUser, so the new
                // account is placed in the same OU the manager was configured with.
                _adManager = new ADManager(domainController, rootOU, adAdmin, password);
                
                // The same manager instance is used for the lookup and the write.
                isSuccess = _adManager.CreateUser(rootOU, userName, firstName, lastName, userPassword);
                
                // On success the fixed success code replaces the preset. On failure ADManager's
                // own ErrorAD is passed through unchanged.
                errorCodeTemp = isSuccess ? "92900241" : _adManager.ErrorAD;
            }
            catch (Exception Ex)
            {
            }

            // Assigned after the try, so callers get the preset code if parsing or creation threw.
            errorCode = errorCodeTemp;
            return isSuccess;
        }

        /// <summary>
        /// Writes profile attributes for one existing user, identified by UserName. All other
        /// fields come from the action packet and are gathered into an
        /// ActiveDirectoryUserProperties object.
        /// </summary>
        public bool UpdateUserProfile(string settingsInputPacket, string actionInputPacket, out string errorCode)
        {
            // Kept as the reported code when any step throws, including the parsing and conversion
            // of the action fields below.
            string errorCodeTemp = "92900280";
            bool isSuccess;
            try
            {
                
                string domainController = "";
                string adAdmin = "";
                string password = "";
                string rootOU = "";

                //varify the string
                dynamic settingsObject = JsonConvert.DeserializeObject(settingsInputPacket);
                foreach (JObject jo in ((JArray)JArray.Parse(settingsObject)).Children<JObject>())
                {
                    if (jo["DomainController"] != null)
                    {
                        domainController = jo["DomainController"].Value<string>();
                    }

                    if (jo["ADAdmin"] != null)
                    {
                        adAdmin = jo["ADAdmin"].Value<string>();
                    }

                    if (jo["Password"] != null)
                    {
                        password = jo["Password"].Value<string>();
                    }

                    if (jo["RootOU"] != null)
                    {
                        rootOU = jo["RootOU"].Value<string>();
                    }
                }

                // Each field below is a separate dynamic member lookup on this object. Member
                // names must match the packet's keys exactly, for example EmailId, not EmailID.
                dynamic actionObject = JObject.Parse(actionInputPacket);

                string userName = Convert.ToString(actionObject.UserName);
                string firstName = Convert.ToString(actionObject.FirstName);
                string lastName = Convert.ToString(actionObject.LastName);
                string displayName = Convert.ToString(actionObject.DisplayName);
                string initials = Convert.ToString(actionObject.Initials);
                string notes = Convert.ToString(actionObject.Notes);
                string emailID = Convert.ToString(actionObject.EmailId);
                string officeLocation = Convert.ToString(actionObject.OfficeLocation);
                string streetAddress = Convert.ToString(actionObject.StreetAddress);
                string city = Convert.ToString(actionObject.City);
                string country = Convert.ToString(actionObject.Country);
                string countryAbbreviation = Convert.ToString(actionObject.CountryAbbreviation);
                // The only numeric field. A value Convert.ToInt32 cannot parse, such as "US",
                // throws here, so nothing is written to the directory and the preset code is
                // returned. A numeric string such as "55" becomes 55.
                int countryCode = Convert.ToInt32(actionObject.CountryCode);
                string state = Convert.ToString(actionObject.State);
                string zipCode = Convert.ToString(actionObject.ZipCode);
                string jobTitle = Convert.ToString(actionObject.JobTitle);
                string company = Convert.ToString(actionObject.Company);
                string department = Convert.ToString(actionObject.Department);
                string mobilePhone = Convert.ToString(actionObject.MobilePhone);
                string fax = Convert.ToString(actionObject.Fax);
                string homePhone = Convert.ToString(actionObject.HomePhone);
                string businessPhone = Convert.ToString(actionObject.BusinessPhone);
                string webPage = Convert.ToString(actionObject.WebPage);


                // Every property is assigned, including those missing from the packet, which
                // arrive as empty strings; SetActiveDirectoryUserProperties skips the blank ones.
                ActiveDirectoryUserProperties activeDirectoryUserProperties = new ActiveDirectoryUserProperties();
                activeDirectoryUserProperties.FirstName = firstName;
                activeDirectoryUserProperties.LastName = lastName;
                activeDirectoryUserProperties.DisplayName = displayName;
                activeDirectoryUserProperties.Initials = initials;
                activeDirectoryUserProperties.Notes = notes;
                activeDirectoryUserProperties.EmailID = emailID;
                activeDirectoryUserProperties.OfficeLocation = officeLocation;
                activeDirectoryUserProperties.StreetAddress = streetAddress;
                activeDirectoryUserProperties.City = city;
                activeDirectoryUserProperties.Country = country;
                activeDirectoryUserProperties.CountryAbbreviation = countryAbbreviation;
                activeDirectoryUserProperties.CountryCode = countryCode;
                activeDirectoryUserProperties.State = state;
                activeDirectoryUserProperties.ZipCode = zipCode;
                activeDirectoryUserProperties.JobTitle = jobTitle;
                activeDirectoryUserProperties.Company = company;
                activeDirectoryUserProperties.Department = department;
                activeDirectoryUserProperties.MobilePhone = mobilePhone;
                activeDirectoryUserProperties.Fax = fax;
                activeDirectoryUserProperties.HomePhone = homePhone;
                activeDirectoryUserProperties.BusinessPhone = businessPhone;
                activeDirectoryUserProperties.WebPage = webPage;

                // Built only after every field has been read, so a bad field fails the call before
                // any directory connection is attempted.
                _adManager = new ADManager(domainController, rootOU, adAdmin, password);
                               
                // The AUTHUSER object class and the root OU together tell ADManager which kind of
                // object to look for and where.
                isSuccess = _adManager.SetActiveDirectoryUserProperties(userName, rootOU, activeDirectoryUserProperties, ADManager.objectClass.AUTHUSER);
                
                // Follows the same pattern as AddUser: the success code when the write reports
                // true, otherwise ADManager's ErrorAD.
                errorCodeTemp = isSuccess ? "92900281" : _adManager.ErrorAD;
            }
            catch (Exception Ex)
            {
                // Needed because isSuccess has no initial value, and the out result must be
                // definitely assigned on the exception path.
                isSuccess = false;
            }

            errorCode = errorCodeTemp;
            return isSuccess;
        }

        /// <summary>
        /// Deletes one user in two steps: first it resolves the user's distinguished name under the
        /// root OU, then it deletes that DN.
        /// </summary>
        public bool DeleteUser(string settingsInputPacket, string actionInputPacket, out string errorCode)
        {
            // Reported if parsing, the lookup or the delete throws.
            string errorCodeTemp = "92900220";
            bool isSuccess;
            try
            {
                
                string domainController = "";
                string adAdmin = "";
                string password = "";
                string rootOU = "";

                //varify the string
                dynamic settingsObject = JsonConvert.DeserializeObject(settingsInputPacket);
                foreach (JObject jo in ((JArray)JArray.Parse(settingsObject)).Children<JObject>())
                {
                    if (jo["DomainController"] != null)
                    {
                        domainController = jo["DomainController"].Value<string>();
                    }

                    if (jo["ADAdmin"] != null)
                    {
                        adAdmin = jo["ADAdmin"].Value<string>();
                    }

                    if (jo["Password"] != null)
                    {
                        password = jo["Password"].Value<string>();
                    }

                    if (jo["RootOU"] != null)
                    {
                        rootOU = jo["RootOU"].Value<string>();
                    }
                }

                dynamic actionObject = JObject.Parse(actionInputPacket);

                // Unlike the other user methods, the name is trimmed before use. Only the part
                // before the first '@' is used, so "jdoe@CORP" becomes "jdoe", and a name without
                // '@' passes through unchanged.
                string userName = Convert.ToString(actionObject.UserName);                
                
                _adManager = new ADManager(domainController, rootOU, adAdmin, password);
                
                // The lookup must run before DeleteObject, because the delete takes a DN, not a
                // user name.
                string objectDN = _adManager.GetObjectDN(ADManager.objectClass.AUTHUSER, userName.Split('@')[0], rootOU);

                // Passes the DN returned by the lookup straight into the delete.
                isSuccess = _adManager.DeleteObject(objectDN);
               
                // The success code on a true result, otherwise whatever the lookup or delete left
                // in ErrorAD.
                errorCodeTemp = isSuccess ? "92900221" : _adManager.ErrorAD;
            }
            catch (Exception Ex)
            {
                isSuccess = false;
            }

            errorCode = errorCodeTemp;
            return isSuccess;
        }

        /// <summary>
        /// Sets a new password for the user named in the action packet. The admin credentials come
        /// from the settings packet.
        /// </summary>
        public bool UpdateUserPassword(string settingsInputPacket, string actionInputPacket, out string errorCode)
        {
            // Returned when an exception is thrown. Note that the success code set below is a
            // separate fixed value, not derived from this one.
            string errorCodeTemp = "92900630";
            bool isSuccess;
            try
            {               
                string domainController = "";
                string adAdmin = "";
                string password = "";
                string rootOU = "";

                //varify the string
                dynamic settingsObject = JsonConvert.DeserializeObject(settingsInputPacket);
                foreach (JObject jo in ((JArray)JArray.Parse(settingsObject)).Children<JObject>())
                {
                    if (jo["DomainController"] != null)
                    {
                        domainController = jo["DomainController"].Value<string>();
                    }

                    if (jo["ADAdmin"] != null)
                    {
                        adAdmin = jo["ADAdmin"].Value<string>();
                    }

                    if (jo["Password"] != null)
                    {
                        password = jo["Password"].Value<string>();
                    }

                    if (jo["RootOU"] != null)
                    {
                        rootOU = jo["RootOU"].Value<string>();
                    }
                }

                dynamic actionObject = JObject.Parse(actionInputPacket);

                string userName = Convert.ToString(actionObject.UserName);
                // The new password is read as plain text from the action packet and handed to
                // ADManager unchanged.
                string userPassword = Convert.ToString(actionObject.UserPassword);                

                _adManager = new ADManager(domainController, rootOU, adAdmin, password);
               
                // The full UserName, including any '@' part, is passed here, unlike in DeleteUser.
                isSuccess = _adManager.SetUserPassword(userName, rootOU, userPassword, ADManager.objectClass.AUTHUSER);
                
                // The success code on true, otherwise ADManager's ErrorAD.
                errorCodeTemp = isSuccess ? "92900561" : _adManager.ErrorAD;
            }
            catch (Exception Ex)
            {
                isSuccess = false;
            }

            errorCode = errorCodeTemp;
            return isSuccess;
        }

        /// <summary>
        /// Disables the named account. It follows the same settings and action parsing as the other
        /// user methods.
        /// </summary>
        public bool DisableUser(string settingsInputPacket, string actionInputPacket, out string errorCode)
        {
            // The code reported when an exception is thrown before DisableUserAccount returns.
            string errorCodeTemp = "92900640";
            bool isSuccess;
            try
            {               
                string domainController = "";
                string adAdmin = "";
                string password = "";
                string rootOU = "";

                //varify the string
                dynamic settingsObject = JsonConvert.DeserializeObject(settingsInputPacket);
                foreach (JObject jo in ((JArray)JArray.Parse(settingsObject)).Children<JObject>())
                {
                    if (jo["DomainController"] != null)
                    {
                        domainController = jo["DomainController"].Value<string>();
                    }

                    if (jo["ADAdmin"] != null)
                    {
                        adAdmin = jo["ADAdmin"].Value<string>();
                    }

                    if (jo["Password"] != null)
                    {
                        password = jo["Password"].Value<string>();
                    }

                    if (jo["RootOU"] != null)
                    {
                        rootOU = jo["RootOU"].Value<string>();
                    }
                }

                dynamic actionObject = JObject.Parse(actionInputPacket);

                string userName = Convert.ToString(actionObject.UserName);                

                _adManager = new ADManager(domainController, rootOU, adAdmin, password);
               
                // Only UserName is read from the action packet. The account is located by AUTHUSER
                // class under the root OU.
                isSuccess = _adManager.DisableUserAccount(userName, rootOU, ADManager.objectClass.AUTHUSER);
                
                errorCodeTemp = isSuccess ? "92900571" : _adManager.ErrorAD;
            }
            catch (Exception Ex)
            {
                isSuccess = false;
            }

            errorCode = errorCodeTemp;
            return isSuccess;
        }

        /// <summary>
        /// The counterpart of DisableUser. It re-enables the named account using the same lookup
        /// arguments.
        /// </summary>
        public bool EnableUser(string settingsInputPacket, string actionInputPacket, out string errorCode)
        {
            // The fallback code, replaced only after EnableUserAccount returns.
            string errorCodeTemp = "92900650";
            bool isSuccess;
            try
            {                
                string domainController = "";
                string adAdmin = "";
                string password = "";
                string rootOU = "";

                //varify the string
                dynamic settingsObject = JsonConvert.DeserializeObject(settingsInputPacket);
                foreach (JObject jo in ((JArray)JArray.Parse(settingsObject)).Children<JObject>())
                {
                    if (jo["DomainController"] != null)
                    {
                        domainController = jo["DomainController"].Value<string>();
                    }

                    if (jo["ADAdmin"] != null)
                    {
                        adAdmin = jo["ADAdmin"].Value<string>();
                    }

                    if (jo["Password"] != null)
                    {
                        password = jo["Password"].Value<string>();
                    }

                    if (jo["RootOU"] != null)
                    {
                        rootOU = jo["RootOU"].Value<string>();
                    }
                }

                // The only field read from the action packet is UserName.
                dynamic actionObject = JObject.Parse(actionInputPacket);
                string userName = Convert.ToString(actionObject.UserName);

                _adManager = new ADManager(domainController, rootOU, adAdmin, password);
                
                // Uses the same arguments as the DisableUserAccount call in DisableUser, so the
                // two methods act on the same account for the same packets.
                isSuccess = _adManager.EnableUserAccount(userName, rootOU, ADManager.objectClass.AUTHUSER);
                
                // The success code on true, otherwise ADManager's ErrorAD.
                errorCodeTemp = isSuccess ? "92900581" : _adManager.ErrorAD;
            }
            catch (Exception Ex)
            {
                isSuccess = false;
            }

            errorCode = errorCodeTemp;
            // isSuccess is false here on the exception path, and the preset code above is what the
            // caller receives.
            return isSuccess;
        }
        #endregion
    }
}
