/*
 * Exposes HTTP endpoints under skype/users that create, list, read, update and delete Skype users,
 * run a bulk import, and manage PIN policy, delegates and team members. Most write actions follow
 * one order. The stored user is loaded through the Skype user transaction. The organisation's
 * Skype details come from the user permissions transaction. A LyncServiceProxy command then runs
 * with that role id, IP address and credential. The change is persisted through the transaction
 * only when the proxy returns "Success", compared case-insensitively. Any other proxy answer
 * leaves the stored data untouched and produces a BAD_REQUEST error response. Read-only, delegate
 * and team-member actions call the transaction directly, and every action builds its response
 * inside a lambda handed to GenerateResponse.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Web.Http;

using AutoMapper;


using BRARENEX.Workflow.Apis.Attributes.Filters;
using BRARENEX.Workflow.Apis.Transactions.Interfaces;
using BRARENEX.Workflow.Apis.Models.Shared;
using BRARENEX.Workflow.Apis.Models.Skype;
using BRARENEX.Workflow.Apis.Models.ServerResourcesReport;
using BRARENEX.Workflow.Apis.Constants;


namespace BRARENEX.Workflow.Apis.Controllers
{
    /// <summary>
    /// These attributes apply to every action below: the ValidateRights filter is attached to each
    /// request, and each route is relative to skype/users.
    /// </summary>
    [ValidateRights]
    [RoutePrefix("skype/users")]
    public class SkypeUserController : BaseController
    {
        /// <summary>
        /// Supplies the organisation Skype details (LyncUserRoleId, IPAddress, Credential) that
        /// every proxy call except user creation and deletion receives.
        /// </summary>
        private readonly IUserPermissionsTransaction _userPermTransaction;

        /// <summary>
        /// Used only when adding a single user, to reject a SIP domain id that is not stored.
        /// </summary>
        private readonly ISkypeSipDomainTransaction _skypeSipDomainTransaction;

        /// <summary>
        /// Used only when adding a single user, to confirm the organisation id exists.
        /// </summary>
        private readonly IOrganizationTransaction _orgTransaction;

        /// <summary>
        /// The main store for Skype users: staging rows, profiles, settings, status, bulk inserts
        /// and server reassignment all go through it.
        /// </summary>
        private readonly ISkypeUserTransaction _skypeUserTransaction;

        private readonly ISkypeServerTransaction _skypeServerTransaction;

        /// <summary>
        /// Confirms an organisation has a server when a user is added, and lists an organisation's
        /// VMS resources during bulk import.
        /// </summary>
        private readonly IServersTransaction _serversTransaction;

        /// <summary>
        /// Returns an organisation's server resources, from which the first resource holding a
        /// FRONTEND role is chosen as the pool.
        /// </summary>
        private readonly IServerResourcesReportTransaction _serverResourceTransaction;

        /// <summary>
        /// Called once per staged user in the bulk import to reassign that user's line URI.
        /// </summary>
        private readonly ILineUriTransaction _lineUriTrransaction;

        private readonly ISkypePolicyProfileTransaction _skypePolicyProfileTransaction;

        private readonly ISkypePolicyProfiles2UserTransaction _policyProfiles2UserTransaction;

        /// <summary>
        /// The constructor only stores the injected instances. It checks none of them for null, so
        /// a missing registration surfaces only when an action uses it.
        /// </summary>
        public SkypeUserController(
            ISkypeSipDomainTransaction skypeSipDomainTransaction,
            IServersTransaction serversTransaction,
            IServerResourcesReportTransaction serverResourceTransaction,
            IUserPermissionsTransaction userPermTransaction,
            IOrganizationTransaction orgTransaction,
            ISkypeUserTransaction skypeUserTransaction,
            ISkypeServerTransaction skypeServerTransaction,
            ILineUriTransaction lineUriTransaction,
            ISkypePolicyProfileTransaction skypePolicyProfileTransaction,
            ISkypePolicyProfiles2UserTransaction policyProfiles2UserTransaction
            ) 
        {
            this._skypeSipDomainTransaction = skypeSipDomainTransaction;
            this._userPermTransaction = userPermTransaction;
            this._orgTransaction = orgTransaction;
            this._skypeUserTransaction = skypeUserTransaction;
            this._skypeServerTransaction = skypeServerTransaction;
            this._serversTransaction = serversTransaction;
            this._serverResourceTransaction = serverResourceTransaction;
            this._lineUriTrransaction = lineUriTransaction;
            this._skypePolicyProfileTransaction = skypePolicyProfileTransaction;
            this._policyProfiles2UserTransaction = policyProfiles2UserTransaction;
        }

        
        //
        // POST /api/v1/skype/users
        //
        /// <summary>
        /// Adds Skype user into SQL DB
        /// </summary>
        /// <param name="input">Skype user details</param> 
        [HttpPost]
        [Route("")]
        [Audit("SkypeUser", "AddSkypeUser")]
        [ValidateModel]
        public HttpResponseMessage AddSkypeUser(SkypeUserDto input)
        {
            // Takes the first pool flagged IsSelected before any validation runs. A null PoolsList
            // yields null rather than throwing, and a null pool later skips the provisioning
            // stage, so the user is only stored.
            var pool = input.PoolsList?.FirstOrDefault(sip => sip.IsSelected == true);

            // Validation runs in a fixed order: SIP domain, then organisation server, then
            // organisation. The first failing check returns BAD_REQUEST before anything is
            // written.
            return GenerateResponse(() =>
                        {
                            var sipDomainExists = _skypeSipDomainTransaction.ExistsSkypeSipDomain(i => i.Id == input.SipDomain);
                            if (!sipDomainExists)
                            {
                                return ResponseDtoGenerator.CreateErrorResponse(ApiOutcomeCodes.BAD_REQUEST, "SIP domain does not exist");
                            }

                            // This check and the next both filter on input.OrganizationId, so
                            // whichever fails first decides which message the caller sees.
                            var serverExists = _serversTransaction.ExistsServer(i => i.OrganizationId == input.OrganizationId);
                            if (!serverExists)
                            {
                                return ResponseDtoGenerator.CreateErrorResponse(ApiOutcomeCodes.BAD_REQUEST, "Organization server does not exist");
                            }

                            var orgExists = _orgTransaction.ExistsOrganization(i => i.Id == input.OrganizationId);
                            if (!orgExists)
                            {
                                return ResponseDtoGenerator.CreateErrorResponse(ApiOutcomeCodes.BAD_REQUEST, "Organization does not exist");
                            }

                            // Chooses the front-end resource in two steps. First, every role named
                            // FRONTEND is collected across all resources and their servers. Then
                            // the resources are walked again and the first one owning any of those
                            // roles is taken. For example, with resource A holding only SQL roles
                            // and resource B holding FRONTEND and EDGE, the first query yields B's
                            // FRONTEND role and the second returns B. When there are no resources,
                            // or no FRONTEND role, frontEnd stays null.
                            IList <ServerResourceDto> frontEndResources = _serverResourceTransaction.GetServerResources(input.OrganizationId);
                            ServerResourceDto frontEnd = null;
                            if (frontEndResources != null && frontEndResources.Count > 0)
                            {
                                // This query is deferred, so it is re-enumerated for every
                                // Contains call below. Contains matches RolesListDto objects using
                                // their Equals.
                                IEnumerable<RolesListDto> frontEndrolesDto = from FQDN in frontEndResources
                                                                             from frontEndServers in FQDN.ServersList
                                                                             from role in frontEndServers.RoleList
                                                                             where role.RoleName == ServerRoleTypes.FRONTEND.ToString()
                                                                             select role;

                                frontEnd = (from FQDN in frontEndResources
                                            from frontEndServers in FQDN.ServersList
                                            from role in frontEndServers.RoleList
                                            where frontEndrolesDto.Contains(role)
                                            select FQDN).FirstOrDefault();
                            }

                            // Stage one writes the user before any provisioning. The row therefore
                            // remains even when the proxy step is skipped or fails. The returned
                            // DTO's Username and Puid drive the staging lookup.
                            var skypeUserDto = _skypeUserTransaction.AddSkypeUser(input);

                            // Provisioning runs only when a pool is selected with a non-empty FQDN
                            // and a front end with a PrimaryFQDN exists. Otherwise the stage-one
                            // DTO is returned unchanged.
                            if (pool !=null && pool.FQDN != null && pool.FQDN.ToString().Length>0)
                            {
                                if (frontEnd != null && frontEnd.PrimaryFQDN != null)
                                {
                                    // Uses the same IsSelected filter as the pool read at the top
                                    // of the action, so it yields the same entry.
                                    var skypeUserPoolDto = input.PoolsList.FirstOrDefault(sip => sip.IsSelected == true);
                                    // create user - stage 2 - to create user and assign line uri
                                    IEnumerable<SkypeUserDto> users = _skypeUserTransaction.ListSkypeUsersOnStagingDB(input.OrganizationId, skypeUserDto.Username, skypeUserDto.Puid);
                                    // When the staging lookup returns no rows, provisioning is
                                    // silently skipped and the stage-one DTO is still returned as
                                    // a success.
                                    if (users.Count() > 0)
                                    {
                                        SkypeUserDto user = users.FirstOrDefault();
                                        // The request DTO is changed in place. Id becomes the
                                        // staging row id, RegistrarPool becomes the selected
                                        // pool's FQDN, and PoolFqdn becomes the front end's
                                        // primary FQDN, and the proxy call below reads these
                                        // values.
                                        input.Id = user.Id;
                                        input.RegistrarPool = skypeUserPoolDto.FQDN;
                                        input.PoolFqdn = frontEnd.PrimaryFQDN;

                                        // Voicemail is requested only when both EnableVoiceMail
                                        // and TSCollabPack compare equal to true. If either is
                                        // false, UM is not enabled.
                                        bool enableUM = ((input.EnableVoiceMail == true) && (input.TSCollabPack == true));
                                        String lyncResult = LyncServiceProxy.invokeCmdsLyncUser(input.Username, input.ConnectorToken, input.DialPlan, input.VoicePolicy, input.PinPolicy, input.ClientPolicy, input.ConferencePolicy, input.ArchivingPolicy,
                                                 input.ExternalAccessPolicy, input.HostedVoiceMail, input.LineUri, input.LocationPolicy, enableUM, input.RegistrarPool, input.HomeServer, input.PoolFqdn, input.AaaAccount, input.LineServerUri);
                                        // Only a case-insensitive "Success" updates the stored
                                        // status. Any other text, or null, leaves the stage-one
                                        // DTO as the response, and no error is returned.
                                        if (lyncResult != null && lyncResult.Equals("Success", StringComparison.OrdinalIgnoreCase))
                                        {
                                            // Both the stage-one id and the staging id are passed,
                                            // and the transaction's result replaces the DTO
                                            // returned to the caller.
                                            skypeUserDto = _skypeUserTransaction.UpdateSkypeUserStatus(skypeUserDto.Id, input.Id);
                                        }

                                    }
                                }
                                
                            }

                            return ResponseDtoGenerator.CreateResponse(skypeUserDto);
                            
                        });
        }

        //
        // GET /api/v1/skype/users
        // 
        /// <summary>
        /// Fetches The list of skype users from SQL DB
        /// </summary>
        [Route("")]
        [ValidateModel]
        [HttpGet]
        public HttpResponseMessage ListSkypeUsers([FromUri]SkypeUserSearchDto searchDetails)
        {
            // Filtering and paging are left entirely to the transaction. searchDetails is bound
            // from the query string through FromUri, and the action carries ValidateModel.
            return GenerateResponse(() =>
                        {
                            IEnumerable<SkypeUserDto> skypeUsers = _skypeUserTransaction.ListSkypeUsers(searchDetails);
                            return ResponseDtoGenerator.CreateResponse(skypeUsers);
                        });
        }

        //
        // GET /api/v1/skype/users
        // 
        /// <summary>
        /// Fetches the details of skype user from SQL DB
        /// </summary>
        [Route("{skypeUserId:int:min(1)}", Name = "GetSkypeUserDetails")]
        [HttpGet]
        public HttpResponseMessage GetSkypeUserDetails(int skypeUserId)
        {
            // The result is returned as the transaction yields it, with no existence check here.
            // The route constraint min(1) already rejects ids of zero or below before this runs.
            return GenerateResponse(() => {
                
                var skypeUser = _skypeUserTransaction.GetSkypeUserResource(skypeUserId);

                return ResponseDtoGenerator.CreateResponse(skypeUser);
                
            });
        }


        //
        // DELETE /api/v1/skype/users
        // 
        /// <summary>
        /// Deletes the skype user from database
        /// </summary>
        [HttpDelete]
        [Route("{skypeUserId:int:min(1)}")]
        [Audit("SkypeUser", "DeleteSkypeUser", "skypeUserId")]
        public HttpResponseMessage DeleteSkypeUser(int skypeUserId)
        {

            return GenerateResponse(() =>
                        {
                            // Only the first on-premises user of the resource is used. When it is
                            // absent the action stops before any proxy command runs.
                            var userDto = _skypeUserTransaction.GetSkypeUserResource(skypeUserId).OnPremSkypeUsers.FirstOrDefault();
                            if (userDto == null)
                            {
                                return ResponseDtoGenerator.CreateErrorResponse(ApiOutcomeCodes.BAD_REQUEST, "Skype User with the specified id does not exist");
                            }

                            // The proxy deletion runs before the database delete, and the row is
                            // removed only after "Success". A failed or null proxy answer leaves
                            // the stored user in place and returns an error.
                            String lyncResult = LyncServiceProxy.invokeCmdsDeleteLyncUser(userDto.Username);
                            if (lyncResult != null && lyncResult.Equals("Success", StringComparison.OrdinalIgnoreCase))
                            {
                                SkypeUserDto skypeUserDto = _skypeUserTransaction.DeleteSkypeUser(skypeUserId);

                                return ResponseDtoGenerator.CreateResponse(skypeUserDto);
                            }
                            else
                            {
                                return ResponseDtoGenerator.CreateErrorResponse(ApiOutcomeCodes.BAD_REQUEST, "Error in deleting the user");
                            }
                            
                        });
        }


        //
        // PUT /api/v1/skype/users
        //
        /// <summary>
        /// Change user password
        /// </summary>
        /// 
        /// <param name="passwordDto"> "passwordDto": { "Password":"passwordValue"} </param>
        [HttpPut]
        [Audit("SkypeUser", "ChangeSkypeUserPassword")]
        [Route("{userId:int:min(1)}/change-password", Name = "ChangeSkypeUserPassword")]
        public HttpResponseMessage ChangeSkypeUserPassword(int userId, SkypeUserChangePasswordDto passwordDto)
        {
            return GenerateResponse(() =>
                        {
                            
                            // This action does not look up the user. The organisation details are
                            // the first entry of the unfiltered GetUserSkypeOrganization() result,
                            // not one matched to the user's organisation.
                            IList<UserOrganizationServerRolesDto> skypeList = _userPermTransaction.GetUserSkypeOrganization();
                            UserOrganizationServerRolesDto skypeDetails = skypeList.FirstOrDefault();

                            if (skypeDetails == null)
                            {
                                return ResponseDtoGenerator.CreateErrorResponse(ApiOutcomeCodes.BAD_REQUEST, "Organisation skype details are not specified");
                            }

                            // A null or empty password is rejected. This check comes after the
                            // organisation lookup, so a missing organisation is reported first.
                            if (passwordDto.Password == null || passwordDto.Password.Length <= 0)
                            {
                                return ResponseDtoGenerator.CreateErrorResponse(ApiOutcomeCodes.BAD_REQUEST, "Password is not specified");
                            }
                            else
                            {
                                // The proxy receives the numeric route userId, not a username,
                                // together with the organisation's role id, address and
                                // credential.
                                String lyncResult = LyncServiceProxy.changeLyncUserPassword(userId, passwordDto.Password, skypeDetails.LyncUserRoleId,
                                    skypeDetails.IPAddress, skypeDetails.Credential);
                                if (lyncResult != null && lyncResult.Equals("Success", StringComparison.OrdinalIgnoreCase))
                                {
                                    // The password change reaches the database only after the
                                    // proxy reports success.
                                    var result = _skypeUserTransaction.ChangeSkypeUserPassword(userId, passwordDto);
                                    return ResponseDtoGenerator.CreateResponse(result);
                                }
                                else
                                {
                                    return ResponseDtoGenerator.CreateErrorResponse(ApiOutcomeCodes.BAD_REQUEST, "Error in changing the password");
                                }
                            }
                        });
        }


        //
        // PUT /api/v1/skype/users/{userId}/general-profile
        //
        /// <summary>
        /// Update user profile
        /// </summary>
        /// 
        /// <param name="userProfileDto">General profile of the user</param>
        [Audit("SkypeUser", "UpdateSkypeUserProperties")]
        [HttpPut]
        [Route("{userId:int:min(1)}/general-profile", Name = "UpdateSkypeUserProperties")]
        public HttpResponseMessage UpdateSkypeUserProperties(int userId, SkypeUserGeneralProfileDto userProfileDto)
        {
            return GenerateResponse(() => {
                            // Like the other per-user updates, the stored user is resolved from
                            // the route id first, and a missing on-premises user ends the request
                            // with BAD_REQUEST.
                            var userResult = _skypeUserTransaction.GetSkypeUserResource(userId);
                            SkypeUserDto userDetails = userResult.OnPremSkypeUsers.FirstOrDefault();
                            if (userDetails == null)
                            {
                                return ResponseDtoGenerator.CreateErrorResponse(ApiOutcomeCodes.BAD_REQUEST, "User does not exist");
                            }

                            // The organisation details are matched on SkypeServerOrganisationId
                            // equal to the user's OrganizationId. The first match supplies the
                            // role id, IP address and credential for the proxy call.
                            IList<UserOrganizationServerRolesDto> skypeList = 
                                _userPermTransaction.GetUserSkypeOrganization(i=>i.SkypeServerOrganisationId.Equals( userDetails.OrganizationId));
                            
                            UserOrganizationServerRolesDto skypeDetails = skypeList.FirstOrDefault();
                            if (skypeDetails == null)
                            {
                                return ResponseDtoGenerator.CreateErrorResponse(ApiOutcomeCodes.BAD_REQUEST, "Organisation skype details are not specified");
                            }

                            // UserId and PoolFqdn are overwritten from the route and the stored
                            // user, so any values the client sent for them are ignored, both by
                            // the proxy and by the stored update.
                            userProfileDto.UserId = userId;
                            userProfileDto.PoolFqdn = userDetails.PoolFqdn;
                            // Only the display name from the request reaches the proxy. The
                            // username and pool come from storage.
                            String lyncResult = LyncServiceProxy.invokeCmdsLyncProperty( userDetails.Username, userProfileDto.DisplayName, userProfileDto.PoolFqdn, skypeDetails.LyncUserRoleId,
                                skypeDetails.IPAddress, skypeDetails.Credential);
                            if (lyncResult != null && lyncResult.Equals("Success", StringComparison.OrdinalIgnoreCase))
                            {
                                var resultDto = _skypeUserTransaction.UpdateSkypeUserGeneralProfile(userId, userProfileDto);
                                // A null result from the transaction is reported as an error even
                                // though the proxy has already applied the change.
                                if (resultDto == null)
                                {
                                    return ResponseDtoGenerator.CreateErrorResponse(ApiOutcomeCodes.BAD_REQUEST, "Error in updating the skype user profile");
                                }
                                return ResponseDtoGenerator.CreateResponse(resultDto);
                            }
                            else
                            {
                                return ResponseDtoGenerator.CreateErrorResponse(ApiOutcomeCodes.BAD_REQUEST, "Error in configuring the user");
                            }
                        });
        }


        //
        // GET /api/v1/skype/users/{userId}/general-profile
        //
        [HttpGet]
        [Route("{userId:int:min(1)}/general-profile", Name = "GetSkypeUserProperties")]
        public HttpResponseMessage GetSkypeUserProperties(int userId)
        {
            return GenerateResponse(() =>
            {

                // This is a plain read. Whatever the transaction returns for the id, including
                // null, is wrapped as the response.
                var genericProfile = _skypeUserTransaction.GetSkypeUserGeneralProfile(userId);
                return ResponseDtoGenerator.CreateResponse(genericProfile);

            });
        }


        //
        // GET /api/v1/skype/users/{userId}/advanced-properties
        //
        [HttpGet]
        [Route("{userId:int:min(1)}/advanced-properties", Name = "GetSkypeUserAdvancedSettings")]
        public HttpResponseMessage GetSkypeUserAdvancedSettings(int userId)
        {
            return GenerateResponse(() =>
            {

                // This is a plain read of the advanced properties, with no proxy involvement and
                // no existence check here.
                var advancedProperties = _skypeUserTransaction.GetSkypeUserAdvancedProperties(userId);
                return ResponseDtoGenerator.CreateResponse(advancedProperties);

            });
        }


        //
        // PUT /api/v1/skype/users/{userId}/telephony-settings
        //
        /// <param name="userTelephonySettingsDto">Telephony settings of the user</param>
        [HttpPut]
        [Audit("SkypeUser", "UpdateSkypeUserTelephonySettings")]
        [Route("{userId:int:min(1)}/telephony-settings", Name="UpdateSkypeUserTelephonySettings")]
        public HttpResponseMessage UpdateSkypeUserTelephonySettings(int userId,
                    SkypeUserTelephonySettingsDto userTelephonySettingsDto)
        {
            return GenerateResponse(() =>
            {
                // The user is resolved first so that its username and organisation feed the
                // organisation lookup and the proxy command.
                var userResult = _skypeUserTransaction.GetSkypeUserResource(userId);
                SkypeUserDto userDetails = userResult.OnPremSkypeUsers.FirstOrDefault();
                if (userDetails == null)
                {
                    return ResponseDtoGenerator.CreateErrorResponse(ApiOutcomeCodes.BAD_REQUEST, "User does not exist");
                }

                IList<UserOrganizationServerRolesDto> skypeList =
                    _userPermTransaction.GetUserSkypeOrganization(i => i.SkypeServerOrganisationId.Equals(userDetails.OrganizationId));

                UserOrganizationServerRolesDto skypeDetails = skypeList.FirstOrDefault();
                if (skypeDetails == null)
                {
                    return ResponseDtoGenerator.CreateErrorResponse(ApiOutcomeCodes.BAD_REQUEST, "Organisation skype details are not specified");
                }

               
                // EnterpriseVoiceEnabled, LineUri and PSTNTrunk are passed exactly as received.
                // Only the username comes from storage.
                String lyncResult = LyncServiceProxy.invokeCmdsTelephonyLyncUser( userDetails.Username, userTelephonySettingsDto.EnterpriseVoiceEnabled, userTelephonySettingsDto.LineUri,
                    userTelephonySettingsDto.PSTNTrunk, skypeDetails.LyncUserRoleId, skypeDetails.IPAddress, skypeDetails.Credential);
                if (lyncResult != null && lyncResult.Equals("Success", StringComparison.OrdinalIgnoreCase))
                {
                    var resultDto = _skypeUserTransaction.UpdateSkypeUserTelephonySettings(userId, userTelephonySettingsDto);
                    // A null transaction result after a successful proxy call is reported as a
                    // BAD_REQUEST.
                    if (resultDto == null)
                    {
                        return ResponseDtoGenerator.CreateErrorResponse(ApiOutcomeCodes.BAD_REQUEST, "Error in updating the skype user telephony settings");
                    }
                    return ResponseDtoGenerator.CreateResponse(resultDto);

                }
                else
                {
                    return ResponseDtoGenerator.CreateErrorResponse(ApiOutcomeCodes.BAD_REQUEST, "Error in modifying the user");                    
                }
                
            });
        }

        //
        // PUT  /api/v1/skype/users/%1
        // 
        /// <param name="userPropDto">Advanced properties of the user</param>
        [HttpPut]
        [Audit("SkypeUser", "UpdateSkypeUserAdvancedProperties")]
        [Route("{userId:int:min(1)}/advanced-properties", Name = "UpdateSkypeUserAdvancedProperties")]
        public HttpResponseMessage UpdateSkypeUserAdvancedProperties(int userId, SkypeUserAdvancedPropertiesDto userPropDto)
        {
            return GenerateResponse(() =>
            {
                var userResult = _skypeUserTransaction.GetSkypeUserResource(userId);
                SkypeUserDto userDetails = userResult.OnPremSkypeUsers.FirstOrDefault();
                if (userDetails == null)
                {
                    return ResponseDtoGenerator.CreateErrorResponse(ApiOutcomeCodes.BAD_REQUEST, "User does not exist");
                }

                IList<UserOrganizationServerRolesDto> skypeList =
                    _userPermTransaction.GetUserSkypeOrganization(i => i.SkypeServerOrganisationId.Equals(userDetails.OrganizationId));

                UserOrganizationServerRolesDto skypeDetails = skypeList.FirstOrDefault();
                if (skypeDetails == null)
                {
                    return ResponseDtoGenerator.CreateErrorResponse(ApiOutcomeCodes.BAD_REQUEST, "Organisation skype details are not specified");
                }

                // A null RecordingBot passes null to the proxy. Otherwise the value must be an
                // absolute URI string, or the Uri constructor throws, and only its last path
                // segment is sent. For example, a path of /bots/rec1 gives segments "/", "bots/",
                // "rec1", so record is "rec1". A trailing slash would leave "rec1/".
                string record = null;
                if (userPropDto.RecordingBot != null)
                {
                    Uri uri = new Uri(userPropDto.RecordingBot);
                    record = uri.Segments[uri.Segments.Length-1];
                }
               
                // The UMDisabled flag and the extracted segment go to the proxy together with the
                // stored username and pool FQDN.
                String lyncResult = LyncServiceProxy.invokeCmdsAdvancedLyncUser( userDetails.Username, userDetails.PoolFqdn, userPropDto.UMDisabled, record,
                    skypeDetails.LyncUserRoleId, skypeDetails.IPAddress, skypeDetails.Credential);
                if (lyncResult != null && lyncResult.Equals("Success", StringComparison.OrdinalIgnoreCase))
                {
                    var resultDto = _skypeUserTransaction.UpdateSkypeUserAdvancedProperties(userId, userPropDto);
                    if (resultDto == null)
                    {
                        return ResponseDtoGenerator.CreateErrorResponse(ApiOutcomeCodes.BAD_REQUEST, "Error in updating the skype user advanced properties");
                    }
                    return ResponseDtoGenerator.CreateResponse(resultDto);                    
                }
                else
                {
                    return ResponseDtoGenerator.CreateErrorResponse(ApiOutcomeCodes.BAD_REQUEST, "Error in modifying the user");
                }

            });
        }


        //
        // PUT  /api/v1/skype/users/%1
        // 
        /// <param name="userStatusDto">"userStatusDto": { 
        /// "IsDeleted":false, "UpdateSkypeColleagues":false, "UserEnabled":true} </param>
        [HttpPut]
        [Audit("SkypeUser", "UpdateSkypeUserStatus")]
        [Route("{userId:int:min(1)}/status", Name="UpdateSkypeUserStatus")]
        public HttpResponseMessage UpdateSkypeUserStatus(int userId, SkypeUserStatusDto userStatusDto)
        {
            return GenerateResponse(() =>
                        {
                            var userResult = _skypeUserTransaction.GetSkypeUserResource(userId);
                            SkypeUserDto userDetails = userResult.OnPremSkypeUsers.FirstOrDefault();
                            if (userDetails == null)
                            {
                                return ResponseDtoGenerator.CreateErrorResponse(ApiOutcomeCodes.BAD_REQUEST, "User does not exist");
                            }

                            IList<UserOrganizationServerRolesDto> skypeList =
                                _userPermTransaction.GetUserSkypeOrganization(i => i.SkypeServerOrganisationId.Equals(userDetails.OrganizationId));

                            UserOrganizationServerRolesDto skypeDetails = skypeList.FirstOrDefault();
                            if (skypeDetails == null)
                            {
                                return ResponseDtoGenerator.CreateErrorResponse(ApiOutcomeCodes.BAD_REQUEST, "Organisation skype details are not specified");
                            }

                            // The colleagues update runs only when the caller asks for it and the
                            // stored user has a PoolFqdn. If it fails, the request returns before
                            // the enable or disable command, so nothing is changed.
                            if (userDetails.PoolFqdn != null && userStatusDto.UpdateSkypeColleagues)
                            {
                                String result1 = LyncServiceProxy.invokeCmdsUpdateSkypeColleaguesConfiguration(userDetails.PoolFqdn,
                                    skypeDetails.LyncUserRoleId, skypeDetails.IPAddress, skypeDetails.Credential);
                                if (result1 == null || !result1.Equals("Success", StringComparison.OrdinalIgnoreCase))
                                {
                                    return ResponseDtoGenerator.CreateErrorResponse(ApiOutcomeCodes.BAD_REQUEST, "Error in configuring the user colleagues");
                                }
                            }

                            // UserEnabled equal to true sends "Enable", and any other value sends
                            // "Disable".
                            String lyncResult = LyncServiceProxy.invokeCmdsUpdateUserEnabledConfiguration( userDetails.Username,
                                    userStatusDto.UserEnabled == true ? "Enable" : "Disable", skypeDetails.LyncUserRoleId, skypeDetails.IPAddress, skypeDetails.Credential);

                            if (lyncResult != null && lyncResult.Equals("Success", StringComparison.OrdinalIgnoreCase))
                            {
                                // The status is stored only after the enable or disable command
                                // reports success. The earlier colleagues command is not reverted
                                // if this one fails.
                                var resultDto = _skypeUserTransaction.UpdateSkypeUserStatus(userId, userStatusDto);
                                return ResponseDtoGenerator.CreateResponse(resultDto);
                            }
                            else
                            {
                                return ResponseDtoGenerator.CreateErrorResponse(ApiOutcomeCodes.BAD_REQUEST, "Error in configuring the user");
                            }
                            
                        });
        }


        //
        // PUT  /api/v1/skype/users/%1
        // 
        /// <param name="userForwardingDto">Call forwarding settings of the user</param>
        [HttpPut]
        [Audit("SkypeUser", "UpdateSkypeUserForwardingSettings")]
        [Route("{userId:int:min(1)}/forwarding", Name="UpdateSkypeUserForwardingSettings")]
        public HttpResponseMessage UpdateSkypeUserForwardingSettings(int userId, 
                                        SkypeUserForwardingSettingsDto userForwardingDto)
        {
            return GenerateResponse(() =>
                   {
                       var userResult = _skypeUserTransaction.GetSkypeUserResource(userId);
                       SkypeUserDto userDetails = userResult.OnPremSkypeUsers.FirstOrDefault();
                       if (userDetails == null)
                       {
                           return ResponseDtoGenerator.CreateErrorResponse(ApiOutcomeCodes.BAD_REQUEST, "User does not exist");
                       }


                       // UM is requested only when the user's EIPowerShellVersion equals the CU6
                       // constant exactly (string.Equals is ordinal and case-sensitive) and
                       // EnabledForE964 is true.
                       Boolean umEnabled = (string.Equals(userDetails.EIPowerShellVersion, CommonConstants.SKYPE_EI_POWER_VERSION_CU6) == true)
                             && (userForwardingDto.EnabledForE964 == true);
                       IList<UserOrganizationServerRolesDto> skypeList =
                           _userPermTransaction.GetUserSkypeOrganization(i => i.SkypeServerOrganisationId.Equals(userDetails.OrganizationId));

                       UserOrganizationServerRolesDto skypeDetails = skypeList.FirstOrDefault();
                       if (skypeDetails == null)
                       {
                           return ResponseDtoGenerator.CreateErrorResponse(ApiOutcomeCodes.BAD_REQUEST, "Organisation skype details are not specified");
                       }

                       // EnabledForE964 is sent as the text "true" or "false", while umEnabled is
                       // sent as a bool. The forwarding destination, number and type pass through
                       // unchanged.
                       String lyncResult = LyncServiceProxy.invokeCmdsUpdateForwardingSettingsLyncUser( userDetails.Username,
                           userForwardingDto.EnabledForE964 == true ? "true" : "false",
                           userForwardingDto.ForwardingDestination, userForwardingDto.ForwardingNumber, userForwardingDto.ForwardingType, umEnabled,
                           skypeDetails.LyncUserRoleId, skypeDetails.IPAddress, skypeDetails.Credential);
                   
                       if (lyncResult != null && lyncResult.Equals("Success", StringComparison.OrdinalIgnoreCase))
                       {
                           var resultDto = _skypeUserTransaction.UpdateSkypeUserForwardingSettings(userId, userForwardingDto);
                           // A null transaction result after proxy success is turned into a
                           // BAD_REQUEST.
                           if (resultDto == null)
                           {
                               return ResponseDtoGenerator.CreateErrorResponse(ApiOutcomeCodes.BAD_REQUEST, "Error in updating the skype user forwarding settings");
                           }
                           return ResponseDtoGenerator.CreateResponse(resultDto);
                           
                       }
                       else
                       {
                           return ResponseDtoGenerator.CreateErrorResponse(ApiOutcomeCodes.BAD_REQUEST, "Error in modifying the user");
                       }

                   }); 
        }


        //
        // GET /api/v1/skype/users/{userId}/forwarding
        // 
        [Route("{userId:int:min(1)}/forwarding", Name = "GetSkypeUserForwardingSettings")]
        [HttpGet]
        public HttpResponseMessage GetSkypeUserForwardingSettings(int userId)
        {
            return GenerateResponse(() =>
            {
                // This is a plain read of the stored forwarding settings for the id.
                var forwardingSetting = _skypeUserTransaction.GetSkypeUserForwardingSettings(userId);

                return ResponseDtoGenerator.CreateResponse(forwardingSetting);

            }); 
        }


        //
        // PUT /api/v1/skype/users/bulk/feasibility
        // 
        /// <param name="input">Bulk users source with its filter settings</param>
        [HttpPut]
        [ValidateModel]
        [Route("bulk/feasibility")]
        public HttpResponseMessage CheckBulkSkypeUsersFeasibility(SkypeBulkUsersFeasibilityDto input)
        {
            return GenerateResponse(() =>
            {
                // It only evaluates feasibility through the transaction. Nothing is created or
                // sent to the proxy.
                SkypeBulkUsersFeasibilityDto skypeFeasibilityDto = _skypeUserTransaction.CheckBulkSkypeUsersFeasibility(input);
                return ResponseDtoGenerator.CreateResponse(skypeFeasibilityDto);

            }); 
        }

        //
        // POST /api/v1/skype/users/bulk
        // 
        /// <param name="input">Bulk users source with its filter settings</param>
        [HttpPost]
        [Route("bulk")]
        [Audit("SkypeUser", "AddBulkSkypeUsers")]
        [ValidateModel]
        public HttpResponseMessage AddBulkSkypeUsers(SkypeBulkUsersListDto input)
        {
            return GenerateResponse(() =>
                    {
                        // Feasibility is recomputed on the server for the submitted list. Its
                        // UserErrorsOnly flag decides whether any user is created.
                        SkypeBulkUsersFeasibilityDto skypeFeasibilityDto = _skypeUserTransaction.CheckBulkSkypeUsersFeasibility(input);

                        // The organisation details are the first entry of the unfiltered list. Its
                        // SkypeServerOrganisationId drives the resource, VMS and staging lookups
                        // below.
                        IList<UserOrganizationServerRolesDto> skypeList = _userPermTransaction.GetUserSkypeOrganization();
                        UserOrganizationServerRolesDto skypeDetails = skypeList.FirstOrDefault();

                        if (skypeDetails == null)
                        {
                            return ResponseDtoGenerator.CreateErrorResponse(ApiOutcomeCodes.BAD_REQUEST, "Organisation skype details are not specified");
                        }

                        // The front end is chosen with the same two-step FRONTEND query used when
                        // adding a single user. It stays null when no resource has that role.
                        IList<ServerResourceDto> frontEndResources = _serverResourceTransaction.GetServerResources(skypeDetails.SkypeServerOrganisationId);
                        ServerResourceDto frontEnd =null;
                        if(frontEndResources !=null && frontEndResources.Count>0)
                        {
                                IEnumerable<RolesListDto> frontEndrolesDto = from FQDN in frontEndResources
                                from frontEndServers in FQDN.ServersList
                                from role in frontEndServers.RoleList
                                where role.RoleName == ServerRoleTypes.FRONTEND.ToString()
                                select role;

                                 frontEnd = (from FQDN in frontEndResources
                                            from frontEndServers in FQDN.ServersList
                                            from role in frontEndServers.RoleList
                                            where frontEndrolesDto.Contains(role)
                                            select FQDN).FirstOrDefault();
                        }



                        // The VMS resource is chosen the same way, with the role name VMS, from a
                        // list that is already requested for that role.
                        IList<ServerResourceDto> vms =_serversTransaction.ListAllServerResources(skypeDetails.SkypeServerOrganisationId, ServerRoleTypes.VMS.ToString());
                        ServerResourceDto vm = null;
                        if(vms != null && vms.Count>0)
                        {
                            IEnumerable<RolesListDto> vmsrole =  from vmarr in vms
                            from vmServers in vmarr.ServersList
                            from role in vmServers.RoleList
                            where role.RoleName == ServerRoleTypes.VMS.ToString()
                            select role;

                             vm = (from vmarr in vms
                                    from vmServers in vmarr.ServersList
                                    from role in vmServers.RoleList
                                    where vmsrole.Contains(role)
                                        select vmarr).FirstOrDefault();
                        }
                        
                        IList<LocationDto> locationsDto = _skypeUserTransaction.ListLocationPolicies(i => i.LocationPolicyName.Equals(CommonConstants.LOCATION_POLICY_NAME));
                            
                        // When UserErrorsOnly is false, creation proceeds. Otherwise the
                        // feasibility rows are returned unchanged and nothing is created.
                        if (skypeFeasibilityDto.UserErrorsOnly == false)
                        {
                            var parsedSource = input.Source;
                            // Source holds a JSON list of users. Only entries with Feasible true
                            // are reserialised and sent to staging, but the per-user loop below
                            // walks the full deserialised list.
                            IList<SkypeBulkUsersListDto> inputSourceList = JsonFormatter.JsonDeserialize(parsedSource);
                            var filteredUsers = from finput in inputSourceList
                                                    where finput.Feasible == true
                                                    select finput;                                                        
                            var finalSource =  SerializeSkypeBulkUsersListDto(filteredUsers);
                            IEnumerable<SkypeBulkUsersResultDto> skypeResultsList = null ;

                            // A serialised source, a parsed list and a front end are all required,
                            // or BAD_REQUEST is returned. An empty serialised source skips
                            // creation, and the response then carries a null result list.
                            if ((finalSource != null) && (inputSourceList != null) && frontEnd!=null)
                            {
                                if(finalSource.Length>0)
                                {
                                    // create user - stage 1 - create user in staging db
                                    skypeResultsList = _skypeUserTransaction.InsertSkypeBulkUsers(skypeDetails.SkypeServerOrganisationId, finalSource, frontEnd.PrimaryFQDN);
                                    // Each input user is looked up in staging by SAMAccount and
                                    // Puid, with a null Puid becoming 0. A user not found in
                                    // staging gets no proxy call and no table update.
                                    foreach (SkypeBulkUsersListDto inputUser in inputSourceList)
                                    {

                                        String lyncResult = null;
                                        SkypeUserDto user = null;
                                        IEnumerable<SkypeUserDto> users = _skypeUserTransaction.ListSkypeUsersOnStagingDB(skypeDetails.SkypeServerOrganisationId, inputUser.SAMAccount, ((inputUser.Puid == null) ? 0 : inputUser.Puid));

                                        if (users.Count() > 0)
                                        {
                                            user = users.FirstOrDefault();
                                            // Staging rows with no error code, or with the
                                            // duplicate-user code (compared case-insensitively),
                                            // are provisioned. Any other error code is recorded as
                                            // a failure without calling the proxy.
                                            if(user.ErrorCode ==null || user.ErrorCode.Equals(CommonConstants.BULK_USER_DUPLICATE_USER, StringComparison.OrdinalIgnoreCase))
                                            { 
                                                // frontEnd and vm are replaced for each user from
                                                // its HomeServer and RegistrarPool (or "vm"). The
                                                // organisation-level choice made above is therefore
                                                // overwritten for later iterations.
                                                frontEnd = _skypeUserTransaction.ReassignServer(user.HomeServer, user.RegistrarPool);
                                                vm = _skypeUserTransaction.ReassignServer(user.HomeServer, "vm");


                                                user.PoolFqdn = frontEnd.PrimaryFQDN;


                                                // An empty or null HomeServer falls back to the
                                                // reassigned front end's primary FQDN, which is also
                                                // the pool FQDN sent to the proxy.
                                                user.HomeServer = ((user.HomeServer == null || user.HomeServer.Length <= 0) ? frontEnd.PrimaryFQDN : user.HomeServer);

                                                // Voicemail is enabled for this user only when both
                                                // its EnableVoiceMail and TSCollabPack flags are
                                                // true.
                                                bool enableUM = ((user.EnableVoiceMail == true) && (user.TSCollabPack == true)); 
                                                // The connector token comes from the request, and
                                                // every other value comes from the staged user row.
                                                lyncResult = LyncServiceProxy.invokeCmdsLyncUser( user.Username, input.ConnectorToken, user.DialPlan, user.VoicePolicy, user.PinPolicy, user.ClientPolicy, user.ConferencePolicy, user.ArchivingPolicy,
                                                user.ExternalAccessPolicy, user.HostedVoiceMail, user.LineUri, user.LocationPolicy, enableUM, user.RegistrarPool, user.HomeServer, user.PoolFqdn, user.AaaAccount, user.LineServerUri);
                                            }
                                            else
                                            {
                                                lyncResult = "Failure";
                                            }
                                        }
                                        

                                        // A case-insensitive "Success" maps to the success status
                                        // constant. Null, "Failure" or any other text maps to the
                                        // failure status.
                                        String status = (lyncResult != null && lyncResult.Equals("Success", StringComparison.OrdinalIgnoreCase)) ?
                                             CommonConstants.BULK_USER_SUCCESS_STATUS : CommonConstants.BULK_USER_FAILURE_STATUS;

                                        // For every staged user, successful or not, the status is
                                        // written to the users table and the line URI is
                                        // reassigned.
                                        if (user != null)
                                        {
                                            String updateUserResult = _skypeUserTransaction.UpdateUsersTable( user.Id, status);

                                            // reassign line uri
                                            Boolean updateLineUriResult =  _lineUriTrransaction.UpdateLineUri(user.LineUri);
                                        }
                                                
                                    }

                                    
                                }
                                // The response carries the staging insert results, not the
                                // per-user proxy outcomes written to the users table.
                                return ResponseDtoGenerator.CreateResponse(skypeResultsList);
                            }
                            else
                            {
                                return ResponseDtoGenerator.CreateErrorResponse(ApiOutcomeCodes.BAD_REQUEST,"Request should include user properties");
                            }
                        }
                        else
                        {
                            return ResponseDtoGenerator.CreateResponse(skypeFeasibilityDto.SkypeUserBulks);
                        }

                    });
        }

        //
        // PUT  /api/v1/skype/users/%1/policy-settings     
        // 
        /// <param name="userPolicySettingsDto">"userPolicySettingsDto": { 
        /// "ArchivingPolicy":"Global","ClientPolicy":"Global","ClientVersionPolicy":"Global","ConferencingPolicy":"Global",
        /// "ExternalAccessPolicy":"Global","HostedVoicemailPolicy":null,"LocationPolicy":"Global",
        /// "LocationPolicyData":{"Description":"Default location policy",
        /// "EnablePhoneNumberMunging":true,"EnableSfBClientE911":true,"EnableSfBWebBasedE911":false,"GeoCoder":"Bing","NotificationUri":null},
        /// "MobilityPolicy":"Global","PresencePolicy":"Global", "UserInfo":"Skype for Business Survey Response",
        /// "VoicePolicy":"Global"} </param>
        [HttpPut]
        [Audit("SkypeUser", "UpdateSkypeUserPolicySettings")]
        [Route("{userId:int:min(1)}/policy-settings", Name = "UpdateSkypeUserPolicySettings")]
        public HttpResponseMessage UpdateSkypeUserPolicySettings(int userId, SkypeUserPolicySettingsDto userPolicySettingsDto)
        {
            return GenerateResponse(() =>
            {
                var userResult = _skypeUserTransaction.GetSkypeUserResource(userId);
                // The stored user supplies the username and pool FQDN, and its organisation
                // selects the Skype details used for the proxy call.
                SkypeUserDto userDetails = userResult.OnPremSkypeUsers.FirstOrDefault();
                if (userDetails == null)
                {
                    return ResponseDtoGenerator.CreateErrorResponse(ApiOutcomeCodes.BAD_REQUEST, "User does not exist");
                }

                IList<UserOrganizationServerRolesDto> skypeList =
                    _userPermTransaction.GetUserSkypeOrganization(i => i.SkypeServerOrganisationId.Equals(userDetails.OrganizationId));

                UserOrganizationServerRolesDto skypeDetails = skypeList.FirstOrDefault();
                if (skypeDetails == null)
                {
                    return ResponseDtoGenerator.CreateErrorResponse(ApiOutcomeCodes.BAD_REQUEST, "Organisation skype details are not specified");
                }
                
                // Every policy name is passed as received, and the pool FQDN comes from the stored
                // user. The LocationPolicyData and UserInfo fields are not part of this call.
                String result = LyncServiceProxy.invokeCmdsUpdatePolicySettings( userDetails.Username, userPolicySettingsDto.ArchivingPolicy, userDetails.PoolFqdn,
                    userPolicySettingsDto.ClientPolicy, userPolicySettingsDto.ClientVersionPolicy, userPolicySettingsDto.ConferencingPolicy, userPolicySettingsDto.ExternalAccessPolicy,
                    userPolicySettingsDto.HostedVoicemailPolicy, userPolicySettingsDto.LocationPolicy, userPolicySettingsDto.MobilityPolicy, userPolicySettingsDto.PresencePolicy,
                    userPolicySettingsDto.VoicePolicy, skypeDetails.LyncUserRoleId, skypeDetails.IPAddress, skypeDetails.Credential);
                
                if (result != null && result.Equals("Success", StringComparison.OrdinalIgnoreCase))
                {
                    var resultDto = _skypeUserTransaction.UpdateSkypeUserPolicySettings(userId, userPolicySettingsDto);
                    // A null transaction result after proxy success becomes a BAD_REQUEST.
                    if (resultDto == null)
                    {
                        return ResponseDtoGenerator.CreateErrorResponse(ApiOutcomeCodes.BAD_REQUEST, "Error in updating the skype user policy settings");
                    }

                    return ResponseDtoGenerator.CreateResponse(resultDto);                    
                }
                else
                {
                    return ResponseDtoGenerator.CreateErrorResponse(ApiOutcomeCodes.BAD_REQUEST, "Error in modifying the user");
                }
                
                
            });
        }

        [HttpGet]
        [Route("{skypeUserId:int:min(1)}/pin-policy", Name = "GetSkypeUserPinPolicySettings")]
        public HttpResponseMessage GetSkypeUserPinPolicySettings(int skypeUserId )
        {
            return GenerateResponse(() =>
            {
                // This is a plain read of the PIN policy settings for the given user id.
                SkypeUserPinPolicySettingsDto dto = _skypeUserTransaction.GetSkypeUserPinPolicySettings(skypeUserId);
                return ResponseDtoGenerator.CreateResponse(dto);
            });
        }

        [HttpPut]
        [Route("pin-policy", Name = "UpdateSkypeUserPinPolicySettings")]
        [Audit("SkypeUser", "UpdateSkypeUserPinPolicySettings")]
        public HttpResponseMessage UpdateSkypeUserPinPolicySettings(SkypeUserPinPolicySettingsDto dto)
        {
            return GenerateResponse(() =>
            {
                // No user is looked up. The first unfiltered organisation supplies the
                // credentials, and dto.DirectoryServer is the target of the commands.
                IList<UserOrganizationServerRolesDto> skypeList = _userPermTransaction.GetUserSkypeOrganization();
                UserOrganizationServerRolesDto skypeDetails = skypeList.FirstOrDefault();

                if (skypeDetails == null)
                {
                    return ResponseDtoGenerator.CreateErrorResponse(ApiOutcomeCodes.BAD_REQUEST, "Organisation skype details are not specified");
                }

                // A status equal to the disabled constant runs the two disable commands. Any other
                // value runs the enable command and the get command.
                if (dto.PinPolicyStatus == CommonConstants.SKYPE_DIRECTORY_PIN_POLICY_DISABLED)
                {
                    // Both commands always run, even when the first fails. The settings are stored
                    // only when both return "Success".
                    String result1 = LyncServiceProxy.invokeCmdsDisablePINAuthenticationforDHCP(dto.DirectoryServer,
                    skypeDetails.LyncUserRoleId, skypeDetails.IPAddress, skypeDetails.Credential);

                    String result2 = LyncServiceProxy.invokeCmdsDisablePINManagementService(dto.DirectoryServer,
                    skypeDetails.LyncUserRoleId, skypeDetails.IPAddress, skypeDetails.Credential);

                    if( (result1 != null && result1.Equals("Success", StringComparison.OrdinalIgnoreCase)) 
                        &&  (result2 != null && result2.Equals("Success", StringComparison.OrdinalIgnoreCase)))
                    {
                        SkypeUserPinPolicySettingsDto resultDto = _skypeUserTransaction.UpdateSkypeUserPinPolicySettings(dto);
                        return ResponseDtoGenerator.CreateResponse(resultDto);
                    }
                    else
                    {
                        return ResponseDtoGenerator.CreateErrorResponse(ApiOutcomeCodes.BAD_REQUEST, "Error in updating the skype user pin policy settings");
                    }
                }
                else
                {

                    // As in the disabled branch, both commands run unconditionally, and the
                    // settings are saved only when both report success.
                    String result3 = LyncServiceProxy.invokeCmdsEnablePINAuthenticationforDHCP( dto.DirectoryServer,
                    skypeDetails.LyncUserRoleId, skypeDetails.IPAddress, skypeDetails.Credential);

                    String result4 = LyncServiceProxy.invokeCmdsGetPINManagementService(dto.DirectoryServer,
                        skypeDetails.LyncUserRoleId, skypeDetails.IPAddress, skypeDetails.Credential);

                    if ((result3 != null && result3.Equals("Success", StringComparison.OrdinalIgnoreCase))
                        && (result4 != null && result4.Equals("Success", StringComparison.OrdinalIgnoreCase)))
                    {
                        SkypeUserPinPolicySettingsDto resultDto = _skypeUserTransaction.UpdateSkypeUserPinPolicySettings(dto);
                        return ResponseDtoGenerator.CreateResponse(resultDto);
                    }
                    else
                    {
                        return ResponseDtoGenerator.CreateErrorResponse(ApiOutcomeCodes.BAD_REQUEST, "Error in updating the skype user pin policy settings");
                    }
                }

            });
        }

        [HttpPost]
        [Route("delegate", Name = "AddSkypeUserDelegate")]
        [Audit("SkypeUser", "AddSkypeUserDelegate")]
        public HttpResponseMessage AddSkypeUserDelegate(SkypeUserDelegateDto dto)
        {
            return GenerateResponse(() =>
            {
                // Delegates and team members are handled by the transaction alone: there is no
                // proxy call and no user or organisation check in this controller.
                SkypeUserDelegateDto resultDto = _skypeUserTransaction.AddSkypeUserDelegate(dto);
                return ResponseDtoGenerator.CreateResponse(resultDto);                  
                
            });
        }

        [HttpDelete]
        [Route("delegate", Name = "RemoveSkypeUserDelegate")]
        [Audit("SkypeUser", "RemoveSkypeUserDelegate")]
        public HttpResponseMessage RemoveSkypeUserDelegate(SkypeUserDelegateDto dto)
        {
            return GenerateResponse(() =>
            {
                // The request body of this DELETE is bound to the delegate DTO and handed straight
                // to the transaction.
                SkypeUserDelegateDto resultDto = _skypeUserTransaction.RemoveSkypeUserDelegate(dto);
                return ResponseDtoGenerator.CreateResponse(resultDto);                  

            });
        }

        [HttpPost]
        [Route("teammember", Name="AddSkypeUserTeamMember")]
        [Audit("SkypeUser", "AddSkypeUserTeamMember")]
        public HttpResponseMessage AddSkypeUserTeamMember(SkypeUserTeamDto dto)
        {
            return GenerateResponse(() =>
            {
                // The team-member DTO goes straight to the transaction, and its result is returned
                // as is.
                SkypeUserTeamDto resultDto = _skypeUserTransaction.AddSkypeUserTeamMember(dto);
                return ResponseDtoGenerator.CreateResponse(resultDto);

            });
        }

        [HttpDelete]
        [Route("teammember", Name = "RemoveSkypeUserTeamMember")]
        [Audit("SkypeUser", "RemoveSkypeUserTeamMember")]
        public HttpResponseMessage RemoveSkypeUserTeamMember(SkypeUserTeamDto dto)
        {
            return GenerateResponse(() =>
            {
                // As with delegates, removal uses only the DTO from the request body, with no
                // lookup in this controller.
                SkypeUserTeamDto resultDto = _skypeUserTransaction.RemoveSkypeUserTeamMember(dto);
                return ResponseDtoGenerator.CreateResponse(resultDto);

            });
        }
    }
}
