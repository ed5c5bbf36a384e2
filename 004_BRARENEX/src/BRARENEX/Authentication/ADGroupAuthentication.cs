/*
 * Implements the panel-user hook interface against Active Directory through an ADManager built
 * from settings packets. Authentication binds with the user's own credentials and then reads that
 * user's group names using the admin account from settings. Adding or deleting a panel user
 * creates or removes a security group named after the action packet's UserName, under the root OU.
 * Each working method builds a fresh ADManager in the shared field from its own settings packet,
 * so no call depends on an earlier one. Results come back as a boolean plus an error code string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRARENEX.Common.Hooks.Interfaces;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace BRARENEX.Authentication
{
    public class ADGroupAuthentication : IPanelUser
    {
        /// <summary>
        /// Replaced on every call that builds a manager, so it only holds the connection settings
        /// of the most recent call.
        /// </summary>
        ADManager _adManager;
        public ADGroupAuthentication()
        {
        }

        #region Implementation of Interface
        public bool VarifySettings(string settingsInputPacket, out string errorCode)
        {
            string eCode = string.Empty;
            bool success = false;
            try
            {
                // Unlike the other methods, this one reads the settings packet as a single JSON
                // object with DomainController, RootOU, ADAdmin and Password properties.
                dynamic var = JObject.Parse(settingsInputPacket);

                _adManager = new ADManager(Convert.ToString(var.DomainController), Convert.ToString(var.RootOU), Convert.ToString(var.ADAdmin), Convert.ToString(var.Password));

                // The manager's error text is copied whether or not the connection succeeded, so
                // callers get ADManager's own code on failure.
                success = _adManager.Connect();

                eCode = _adManager.ErrorAD;
            }
            catch (Exception ex)
            {
                // Any parse or connection exception is reported with this fixed code instead of
                // the manager's error.
                eCode = "92900210";
                success = false;
            }

            errorCode = eCode;
            return success;
        }

        public List<string> AuthenticateUser(string settingsInputPacket, string userName, string userPassword, out bool isSuccess)
        {
            List<string> lstGroup = new List<string>();
            try
            {
                string domainController = "";
                string proxyAdmin = "";
                string proxyAdminPassword = "";
                string rootOU = "";

                // The packet must be a JSON string whose content is itself a JSON array of
                // objects. The first call unwraps the string and JArray.Parse reads the array; a
                // packet that is a bare array fails here and ends in the catch.
                dynamic array = JsonConvert.DeserializeObject(settingsInputPacket);
                JArray settings = JArray.Parse(array);
                // Keys may be spread over several objects. A later object overrides an earlier one
                // for the same key, and missing keys stay empty strings.
                foreach (JObject root in settings.Children<JObject>())
                {
                    if (root["DomainController"] != null)
                    {
                        domainController = root["DomainController"].Value<string>();
                    }
                    if (root["ADAdmin"] != null)
                    {
                        proxyAdmin = root["ADAdmin"].Value<string>();
                    }
                    if (root["Password"] != null)
                    {
                        proxyAdminPassword = root["Password"].Value<string>();
                    }
                    if (root["RootOU"] != null)
                    {
                        rootOU = root["RootOU"].Value<string>();
                    }                
                }


                // Start with the root node and set the LDAP settings
                _adManager = new ADManager(domainController, rootOU, proxyAdmin, proxyAdminPassword);

                // Verify is user exist in active directory
                if (_adManager.Connect(domainController, rootOU, userName, userPassword))
                {
                    // Group lookup runs with the admin credentials from settings, not the user's.
                    // It happens only after the user's own bind succeeded.
                    string lstGroupNames = _adManager.GetAllUserGroups(domainController, rootOU, proxyAdmin, proxyAdminPassword, userName);

                    // Trimming the trailing separator keeps Split from adding an empty last entry,
                    // so "Admins|Users|" becomes ["Admins", "Users"].
                    lstGroupNames = lstGroupNames.TrimEnd('|');

                    if (lstGroupNames.Contains("|"))
                    {
                        foreach (string item in lstGroupNames.Split('|'))
                        {
                            lstGroup.Add(item);
                        }
                    }
                    else
                    {
                        // A single name with no separator is added as one entry.
                        lstGroup.Add(lstGroupNames);
                    }
                }
            }
            catch (Exception ex) { }

            // Success is derived only from the list having entries, so any exception or failed
            // bind returns an empty list with isSuccess false.
            isSuccess = lstGroup.Count > 0 ? true : false;
            return lstGroup;
        }

        public bool AddUser(string settingsInputPacket, string actionInputPacket, out string errorCode)
        {
            // This code remains the result if anything throws before the group is created or the
            // manager reports an error.
            string eCode = "92900240";
            bool success = false;
            try
            {
                string domainController = "";
                string adAdmin = "";
                string adPassword = "";
                string adRoot = "";

                dynamic array = JsonConvert.DeserializeObject(settingsInputPacket);
                JArray settings = JArray.Parse(array);
                foreach (JObject root in settings.Children<JObject>())
                {
                    if (root["DomainController"] != null)
                    {
                        domainController = root["DomainController"].Value<string>();
                    }
                    if (root["ADAdmin"] != null)
                    {
                        adAdmin = root["ADAdmin"].Value<string>();
                    }
                    if (root["Password"] != null)
                    {
                        adPassword = root["Password"].Value<string>();
                    }
                    if (root["RootOU"] != null)
                    {
                        adRoot = root["RootOU"].Value<string>();
                    }
                }


                dynamic var = JObject.Parse(actionInputPacket);
                // The user name from the action packet is used as the name of the security group
                // to create.
                string groupName = Convert.ToString(var.UserName);

                _adManager = new ADManager(domainController, adRoot, adAdmin, adPassword);

                // Create the security group in active directory
                if (_adManager.CreateSecurityGroup(groupName, adRoot))
                {
                    success = true;
                    eCode = "92900241";
                }
                else
                {
                    success = false;
                    eCode = _adManager.ErrorAD;
                }

            }
            catch
            {
                success = false;
            }
            errorCode = eCode;
            return success;
        }

        public bool UpdateUserProfile(string settingsInputPacket, string actionInputPacket, out string errorCode)
        {
            errorCode = "";
            return true;
        }

        public bool DeleteUser(string settingsInputPacket, string actionInputPacket, out string errorCode)
        {
            // This code is returned when parsing or lookup throws; a plain delete failure returns
            // the manager's error instead.
            string eCode = "92900220";
            bool success = false;
            try
            {
                string domainController = "";
                string adAdmin = "";
                string adPassword = "";
                string adRoot = "";

                dynamic array = JsonConvert.DeserializeObject(settingsInputPacket);
                JArray settings = JArray.Parse(array);
                foreach (JObject root in settings.Children<JObject>())
                {
                    if (root["DomainController"] != null)
                    {
                        domainController = root["DomainController"].Value<string>();
                    }
                    if (root["ADAdmin"] != null)
                    {
                        adAdmin = root["ADAdmin"].Value<string>();
                    }
                    if (root["Password"] != null)
                    {
                        adPassword = root["Password"].Value<string>();
                    }
                    if (root["RootOU"] != null)
                    {
                        adRoot = root["RootOU"].Value<string>();
                    }
                }

                dynamic var = JObject.Parse(actionInputPacket);
                string groupName = Convert.ToString(var.UserName);

                _adManager = new ADManager(domainController, adRoot, adAdmin, adPassword);

                // Verify group to existing and then delete the group
                string userRootDn = _adManager.GetObjectDN(ADManager.objectClass.GROUP, groupName, adRoot);

                success = _adManager.DeleteObject(userRootDn);

                if (success)
                {
                    eCode = "92900221";
                }
                else
                {
                    success = false;
                    eCode = _adManager.ErrorAD;
                }
            }
            catch
            {
                success = false;
            }

            errorCode = eCode;
            return success;
        }


        public bool UpdateUserPassword(string settingsInputPacket, string actionInputPacket, out string errorCode)
        {
            errorCode = "";
            return true;
        }

        public bool DisableUser(string settingsInputPacket, string actionInputPacket, out string errorCode)
        {
            errorCode = "";
            return true;
        }

        public bool EnableUser(string settingsInputPacket, string actionInputPacket, out string errorCode)
        {
            errorCode = "";
            return true;
        }
        #endregion
    }
}
