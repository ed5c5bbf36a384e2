/*
 * Static wrappers that carry panel requests to a LyncServer session, each through Run. Most
 * methods are given the server address and credential directly. invokeCmdsLyncUser and
 * invokeCmdsDeleteLyncUser look these up in user_organization_server_roles, by connector token or
 * through the user's organisation, and changeLyncUserPassword looks up the user name by id.
 * Settings travel as a dictionary from setting name to text, with booleans as "True" or "False".
 */
namespace BRARENEX.Workflow.Apis
{
    using System;
    using System.Collections.Generic;
    using BRARENEX.DAL;
    using Lync;

    /// <summary>
    /// The panel's facade to the Skype for Business front-end servers: each call opens a session on a server
    /// (its address and credential, or the server that the connector token or the user's organisation names)
    /// and answers "Success" or the text of the failure.
    /// </summary>
    public static class LyncServiceProxy
    {
        /// <summary>
        /// Created once with the class and shared by every call.
        /// </summary>
        private static readonly DataContext Db = new DataContext();

        /// <summary>
        /// Creates a user on the server of the organisation's connector.
        /// </summary>
        public static string invokeCmdsLyncUser(string username, string connectorToken, string dialPlan, string voicePolicy, string pinPolicy, string clientPolicy,
            string conferencePolicy, string archivingPolicy, string externalAccessPolicy, string hostedVoiceMail, string lineUri, string locationPolicy, bool enableUM,
            string registrarPool, string homeServer, string poolFqdn, string aaaAccount, string lineServerUri)
        {
            // A token with no matching row leaves target null, so Run is called with a null
            // address and credential.
            var target = Db.QueryFirstOrDefault<Target>("select ip_address, credential from user_organization_server_roles where connector_token = @connectorToken limit 1", new { connectorToken });
            // enableUM goes as "True" or "False" through bool.ToString; null policy arguments are
            // stored in the dictionary as null values.
            return Run(target?.IpAddress, target?.Credential, s => s.CreateUser(username, registrarPool, new Dictionary<string, string>
            {
                ["DialPlan"] = dialPlan, ["VoicePolicy"] = voicePolicy, ["PinPolicy"] = pinPolicy, ["ClientPolicy"] = clientPolicy,
                ["ConferencingPolicy"] = conferencePolicy, ["ArchivingPolicy"] = archivingPolicy, ["ExternalAccessPolicy"] = externalAccessPolicy,
                ["HostedVoicemailPolicy"] = hostedVoiceMail, ["LineUri"] = lineUri, ["LocationPolicy"] = locationPolicy, ["UMEnabled"] = enableUM.ToString(),
                ["HomeServer"] = homeServer, ["PoolFqdn"] = poolFqdn, ["AaaAccount"] = aaaAccount, ["LineServerUri"] = lineServerUri
            }));
        }

        /// <summary>
        /// Removes a user from the server of its organisation.
        /// </summary>
        public static string invokeCmdsDeleteLyncUser(string username)
        {
            // The user name is matched ignoring case through lower() on both sides, and the server
            // row is joined through the user's organisation id.
            var target = Db.QueryFirstOrDefault<Target>(
                "select r.ip_address, r.credential from skype_users u join user_organization_server_roles r on r.skype_server_organisation_id = u.organization_id " +
                "where lower(u.username) = lower(@username) limit 1", new { username });
            return Run(target?.IpAddress, target?.Credential, s => s.RemoveUser(username));
        }

        /// <summary>
        /// Sets the password of the Skype user with the id.
        /// </summary>
        public static string changeLyncUserPassword(int userId, string password, int roleId, string ipAddress, string credential)
        {
            // An unknown id gives a null username, which is still passed to SetUser; a null
            // password is sent as an empty string.
            var username = Db.QueryFirstOrDefault<string>("select username from skype_users where id = @userId", new { userId });
            return Run(ipAddress, credential, s => s.SetUser(username, new Dictionary<string, string> { ["Password"] = password ?? string.Empty }));
        }

        public static string invokeCmdsLyncProperty(string username, string displayName, string poolFqdn, int roleId, string ipAddress, string credential)
        {
            return Run(ipAddress, credential, s => s.SetUser(username, new Dictionary<string, string> { ["DisplayName"] = displayName, ["PoolFqdn"] = poolFqdn }));
        }

        public static string invokeCmdsTelephonyLyncUser(string username, bool? enterpriseVoiceEnabled, string lineUri, string pstnTrunk, int roleId, string ipAddress, string credential)
        {
            // A null enterpriseVoiceEnabled is sent as "False", because only true compares equal
            // to true.
            return Run(ipAddress, credential, s => s.SetUser(username, new Dictionary<string, string>
            {
                ["EnterpriseVoiceEnabled"] = (enterpriseVoiceEnabled == true).ToString(), ["LineUri"] = lineUri, ["PSTNTrunk"] = pstnTrunk
            }));
        }

        public static string invokeCmdsAdvancedLyncUser(string username, string poolFqdn, bool? umDisabled, string recordingBot, int roleId, string ipAddress, string credential)
        {
            // As with EnterpriseVoiceEnabled, a null umDisabled is sent as "False".
            return Run(ipAddress, credential, s => s.SetUser(username, new Dictionary<string, string>
            {
                ["PoolFqdn"] = poolFqdn, ["UMDisabled"] = (umDisabled == true).ToString(), ["RecordingBot"] = recordingBot
            }));
        }

        public static string invokeCmdsUpdateSkypeColleaguesConfiguration(string poolFqdn, int roleId, string ipAddress, string credential)
        {
            // Only the pool is given; no user is named in this command.
            return Run(ipAddress, credential, s => s.UpdateColleagues(poolFqdn));
        }

        /// <summary>
        /// Enables ("Enable") or disables the user.
        /// </summary>
        public static string invokeCmdsUpdateUserEnabledConfiguration(string username, string state, int roleId, string ipAddress, string credential)
        {
            // Only the exact, case-sensitive "Enable" sends True; "enable", "Disable" and null all
            // send False.
            return Run(ipAddress, credential, s => s.SetUser(username, new Dictionary<string, string> { ["Enabled"] = (state == "Enable").ToString() }));
        }

        public static string invokeCmdsUpdateForwardingSettingsLyncUser(string username, string enabled, string destination, string number, string type, bool umEnabled,
            int roleId, string ipAddress, string credential)
        {
            // enabled, destination, number and type are passed through as given text, unlike
            // umEnabled, which is converted from a bool.
            return Run(ipAddress, credential, s => s.SetUser(username, new Dictionary<string, string>
            {
                ["ForwardingEnabled"] = enabled, ["ForwardingDestination"] = destination, ["ForwardingNumber"] = number, ["ForwardingType"] = type, ["UMEnabled"] = umEnabled.ToString()
            }));
        }

        public static string invokeCmdsUpdatePolicySettings(string username, string archivingPolicy, string poolFqdn, string clientPolicy, string clientVersionPolicy,
            string conferencingPolicy, string externalAccessPolicy, string hostedVoicemailPolicy, string locationPolicy, string mobilityPolicy, string presencePolicy,
            string voicePolicy, int roleId, string ipAddress, string credential)
        {
            // All ten policies go in one SetUser call, null ones included.
            return Run(ipAddress, credential, s => s.SetUser(username, new Dictionary<string, string>
            {
                ["ArchivingPolicy"] = archivingPolicy, ["ClientPolicy"] = clientPolicy, ["ClientVersionPolicy"] = clientVersionPolicy, ["ConferencingPolicy"] = conferencingPolicy,
                ["ExternalAccessPolicy"] = externalAccessPolicy, ["HostedVoicemailPolicy"] = hostedVoicemailPolicy, ["LocationPolicy"] = locationPolicy,
                ["MobilityPolicy"] = mobilityPolicy, ["PresencePolicy"] = presencePolicy, ["VoicePolicy"] = voicePolicy
            }));
        }

        public static string invokeCmdsDisablePINAuthenticationforDHCP(string directoryServer, int roleId, string ipAddress, string credential)
        {
            // Authentication and ManagementService are the two PIN flags; the disable and enable
            // calls differ only in the last argument.
            return Run(ipAddress, credential, s => s.SetPinFlag(directoryServer, "Authentication", false));
        }

        public static string invokeCmdsDisablePINManagementService(string directoryServer, int roleId, string ipAddress, string credential)
        {
            return Run(ipAddress, credential, s => s.SetPinFlag(directoryServer, "ManagementService", false));
        }

        public static string invokeCmdsEnablePINAuthenticationforDHCP(string directoryServer, int roleId, string ipAddress, string credential)
        {
            return Run(ipAddress, credential, s => s.SetPinFlag(directoryServer, "Authentication", true));
        }

        /// <summary>
        /// Reads the PIN management service of the directory server: "Success" when the server answers.
        /// </summary>
        public static string invokeCmdsGetPINManagementService(string directoryServer, int roleId, string ipAddress, string credential)
        {
            return Run(ipAddress, credential, s =>
            {
                var flag = s.GetPinFlag(directoryServer, "ManagementService");
                // Any reply that parses as a boolean, "True" or "false" alike, counts as success
                // whatever its value; any other text is returned as the failure text.
                return bool.TryParse(flag, out _) ? LyncServer.Success : flag;
            });
        }

        /// <summary>
        /// Runs a command in a session on the server; the refusal text when the server is unknown or refuses the credential.
        /// </summary>
        internal static string Run(string ipAddress, string credential, Func<LyncServer, string> command)
        {
            var server = LyncServer.Connect(ipAddress, credential);
            // The refusal text includes the address passed in; the command runs only on a
            // connected session, and its text is returned unchanged.
            return server == null ? "Access denied to the Lync server " + ipAddress + "." : command(server);
        }

        /// <summary>
        /// Holds the address and credential of the server row found by a lookup.
        /// </summary>
        private class Target
        {
            public string IpAddress { get; set; }

            public string Credential { get; set; }
        }
    }
}
