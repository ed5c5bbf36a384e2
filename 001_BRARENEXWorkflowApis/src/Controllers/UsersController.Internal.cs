/*
 * Private steps behind the users actions, each turning a transaction call into an
 * HttpResponseMessage. A step on one user or billing profile first gets CheckUser's result, which
 * is 404, 401 or null. Null lets the step go on, and the step returns either the refusal or an OK
 * answer. Most steps check against ConditionalApiUserId, while InternalAddUser and
 * InternalDeleteUser take the caller's id as an argument.
 */
namespace BRARENEX.Workflow.Apis.Controllers
{
    using System;
    using System.Collections.Generic;
    using System.Net;
    using System.Net.Http;
    using BRARENEX.Common.Constants;
    using BRARENEX.Workflow.Apis.Http;
    using BRARENEX.Workflow.Apis.Models;
    using BRARENEX.Workflow.Apis.Models.BillingConfig;
    using BRARENEX.Workflow.Apis.Models.BillingService;
    using BRARENEX.Workflow.Apis.Models.User;

    /// <summary>
    /// The steps behind the users actions. Each step on one user answers 404 for an unknown user and 401 when
    /// the caller may not manage it (the caller must be the user, its owner or an administrator).
    /// </summary>
    public partial class UsersController
    {
        /// <summary>
        /// Passed to DeleteUser as its third argument on every delete.
        /// </summary>
        private const int DeletedSubscriber = 3;
        private const string VirtualMachineProfile = "VirtualMachine";
        private const string FileStorageProfile = "FileStorage";
        private const string UsersCustomersStats = "Users-Customers";
        private const string LoginNameTaken = "The login name is already taken.";
        private const string NotManagedUser = "The user is not one you may manage.";
        private const string BillingProfileNotFound = "The billing profile was not found.";

        #region Users

        private HttpResponseMessage InternalAddUser(AddUserDto input, int apiUserId)
        {
            // A taken login name answers 409, and AddUser is not called.
            if (!_userTransaction.IsLoginNameAvailable(input.UserName))
            {
                return Error(HttpStatusCode.Conflict, LoginNameTaken);
            }

            var user = _userTransaction.AddUser(input, apiUserId);
            // Writes the new id back into the input object, which the caller still holds after
            // this returns.
            input.UserId = user.UserId;
            return Request.CreateResponse(HttpStatusCode.OK, user);
        }

        /// <summary>
        /// The refused step's errors: the one it answered.
        /// </summary>
        private IEnumerable<ErrorDetail> Increment(ErrorDetail errorDetail)
        {
            yield return errorDetail;
        }

        private HttpResponseMessage AddBillingConfig(BillingConfigDto billingConfig, int userId)
        {
            _billingConfigTransaction.AddBillingConfig(billingConfig, userId);
            return Request.CreateResponse(HttpStatusCode.OK);
        }

        private HttpResponseMessage InternalGetUserProfileDetails(int userId)
        {
            // CheckUser runs first; because of ??, the profile is read only when the check returns
            // null.
            return CheckUser(userId, ConditionalApiUserId) ?? Request.CreateResponse(HttpStatusCode.OK, _userTransaction.GetUserProfile(userId));
        }

        private HttpResponseMessage UpdateSubscriber(int userId, UserUpdateDto input)
        {
            var refusal = CheckUser(userId, ConditionalApiUserId);
            if (refusal != null)
            {
                return refusal;
            }

            // Uniqueness is checked only when a name is given and it differs from the current one
            // ignoring case, so renaming "Bob" to "bob" skips the check; the current name comes
            // from a second profile read.
            if (input.UserName != null && !string.Equals(input.UserName, _userTransaction.GetUserProfile(userId).UserName, StringComparison.OrdinalIgnoreCase)
                && !_userTransaction.IsLoginNameAvailable(input.UserName))
            {
                return Error(HttpStatusCode.Conflict, LoginNameTaken);
            }

            _userTransaction.UpdateUser(userId, input, ConditionalApiUserId);
            // Answers with the profile read again after the update, which runs CheckUser a second
            // time, rather than echoing the input.
            return InternalGetUserProfileDetails(userId);
        }

        private HttpResponseMessage UpdateUserStatus(int userId, int statusId, string notes, int planPriceLevelNo, bool sudoerWhitelist)
        {
            var refusal = CheckUser(userId, ConditionalApiUserId);
            if (refusal == null)
            {
                _userTransaction.UpdateUserStatus(userId, statusId, notes, planPriceLevelNo, sudoerWhitelist, ConditionalApiUserId);
            }

            // The status update ran only when there was no refusal; the refusal, if any, is what
            // is returned.
            return refusal ?? Request.CreateResponse(HttpStatusCode.OK);
        }

        private HttpResponseMessage InternalChangePassword(int userId, UserChangePasswordDto userPasswordDto)
        {
            // A blank password is refused with 400 before the user is checked, so even an unknown
            // user id gets 400 here rather than 404.
            if (string.IsNullOrWhiteSpace(userPasswordDto.NewPassword))
            {
                return Error(HttpStatusCode.BadRequest, "A new password is required.");
            }

            var refusal = CheckUser(userId, ConditionalApiUserId);
            if (refusal == null)
            {
                _userTransaction.ChangePassword(userId, userPasswordDto.NewPassword);
            }

            return refusal ?? Request.CreateResponse(HttpStatusCode.OK);
        }

        private HttpResponseMessage InternalDeleteUser(int userId, int apiUserId, bool advanceDelete)
        {
            var refusal = CheckUser(userId, apiUserId);
            if (refusal == null)
            {
                // advanceDelete is passed through unchanged, with DeletedSubscriber as the third
                // argument.
                _userTransaction.DeleteUser(userId, advanceDelete, DeletedSubscriber);
            }

            return refusal ?? Request.CreateResponse(HttpStatusCode.OK);
        }

        private HttpResponseMessage InternalGetAll(UsersSearchDto searchDto)
        {
            // No CheckUser here: the requested ids and ConditionalApiUserId both go to
            // GetAllUsers.
            return Request.CreateResponse(HttpStatusCode.OK, _userTransaction.GetAllUsers(searchDto.UserIds, ConditionalApiUserId));
        }

        private HttpResponseMessage InternalGetAllStats(string statstype)
        {
            // Only "Users-Customers" in any letter case is accepted, and the constant, not the
            // caller's spelling, is passed on; anything else, including null, answers 400.
            return string.Equals(statstype, UsersCustomersStats, StringComparison.OrdinalIgnoreCase)
                ? Request.CreateResponse(HttpStatusCode.OK, _userTransaction.GetClientStats(UsersCustomersStats, ConditionalApiUserId))
                : Error(HttpStatusCode.BadRequest, CommonConstants.InvalidRequestMessage);
        }

        private HttpResponseMessage InternalSendPasswordToUser(string userName)
        {
            var user = _userTransaction.SearchUserDetail(userName);
            // An unknown user name answers 404 without asking CanManageUser; a found user goes
            // through CheckUser, and the reset mail is sent only when both pass.
            var refusal = user == null ? Error(HttpStatusCode.NotFound, Constants.UserIdNotExist) : CheckUser(user.UserId, ConditionalApiUserId);
            if (refusal == null)
            {
                _emailHelperTransaction.SendResetPasswordEmail(new ConfirmationHashDto { UserId = user.UserId });
            }

            return refusal ?? Request.CreateResponse(HttpStatusCode.OK);
        }

        #endregion

        #region Billing profiles

        private HttpResponseMessage AddBillingProfile(BillingProfileDto billingProfileDto, int? tierKey, int tierId)
        {
            // A given tierKey wins over tierId: tierKey 5 with tierId 2 stores 5, while a null
            // tierKey with tierId 2 stores 2.
            billingProfileDto.TierId = tierKey ?? tierId;
            return AddBillingProfile(billingProfileDto);
        }

        private HttpResponseMessage InternalAddBillingProfile(BillingProfileDto input)
        {
            var refusal = CheckUser(input.UserId, ConditionalApiUserId);
            if (refusal != null)
            {
                return refusal;
            }

            // Creator and modifier are both set to the caller, overwriting whatever the input
            // carried.
            input.CreatedBy = ConditionalApiUserId;
            input.ModifiedBy = ConditionalApiUserId;
            return Request.CreateResponse(HttpStatusCode.OK, _billingServicesTransaction.AddBillingProfile(input));
        }

        private void AddVirtualMachineProfileCount(int userId, int apiUserId, int modifiedBy, int oldBillingType, WorkFlow workFlow, int priceLevelIn, out int priceLevel)
        {
            // The out value is always priceLevelIn, the level recorded by AddProfileCount.
            priceLevel = priceLevelIn;
            _billingServicesTransaction.AddProfileCount(userId, VirtualMachineProfile, priceLevel, modifiedBy);
        }

        private void AddFileStorageProfileCount(int userId, int apiUserId, int modifiedBy, int oldBillingType, WorkFlow workFlow, int priceLevel)
        {
            _billingServicesTransaction.AddProfileCount(userId, FileStorageProfile, priceLevel, modifiedBy);
        }

        private HttpResponseMessage InternalUpdateBillingProfileDetail(BillingProfileDto input, int billingProfileId)
        {
            var profile = _billingServicesTransaction.GetBillingProfile(billingProfileId);
            // Access is judged by the stored profile's UserId, not by the input; a missing profile
            // answers 404 before any user check.
            var refusal = profile == null ? Error(HttpStatusCode.NotFound, BillingProfileNotFound) : CheckUser(profile.UserId, ConditionalApiUserId);
            if (refusal != null)
            {
                return refusal;
            }

            input.ModifiedBy = ConditionalApiUserId;
            _billingServicesTransaction.UpdateBillingProfile(input, billingProfileId);
            // The answer reads the profile again after the update, so it shows what was stored.
            return InternalGetBillingProfileDetail(billingProfileId);
        }

        private HttpResponseMessage InternalGetBillingProfileDetail(int billingProfileId)
        {
            var profile = _billingServicesTransaction.GetBillingProfile(billingProfileId);
            return (profile == null ? Error(HttpStatusCode.NotFound, BillingProfileNotFound) : CheckUser(profile.UserId, ConditionalApiUserId))
                ?? Request.CreateResponse(HttpStatusCode.OK, profile);
        }

        private HttpResponseMessage InternalGetAllBillingProfile(BillingProfileSearchDto searchDto)
        {
            return Request.CreateResponse(HttpStatusCode.OK, _billingServicesTransaction.GetBillingProfiles(searchDto, ConditionalApiUserId));
        }

        private HttpResponseMessage InternalDeleteBillingProfileDetail(int billingProfileId)
        {
            // The detail lookup doubles as the check: the delete runs only on an OK answer, and
            // that same answer, holding the profile as it was before the delete, is returned.
            var response = InternalGetBillingProfileDetail(billingProfileId);
            if (response.StatusCode == HttpStatusCode.OK)
            {
                _billingServicesTransaction.DeleteBillingProfile(billingProfileId);
            }

            return response;
        }

        private HttpResponseMessage InternalGetBillingProfileDetailByOption(int userId)
        {
            // The default profile is read before the check, but the check's 404 or 401 still takes
            // precedence over a missing profile.
            var profile = _billingServicesTransaction.GetDefaultBillingProfile(userId);
            return CheckUser(userId, ConditionalApiUserId)
                ?? (profile == null ? Error(HttpStatusCode.NotFound, BillingProfileNotFound) : Request.CreateResponse(HttpStatusCode.OK, profile));
        }

        #endregion

        /// <summary>
        /// Null when the API user may manage the user; otherwise the 404 (unknown user) or 401 response.
        /// </summary>
        private HttpResponseMessage CheckUser(int userId, int apiUserId)
        {
            var canManage = _userTransaction.CanManageUser(userId, apiUserId);
            // CanManageUser gives three outcomes: null means no such user (404), false means the
            // caller may not manage the user (401), and true yields null so the step goes on.
            return canManage == null ? Error(HttpStatusCode.NotFound, Constants.UserIdNotExist)
                : canManage == false ? Error(HttpStatusCode.Unauthorized, NotManagedUser)
                : null;
        }

        private HttpResponseMessage Error(HttpStatusCode statusCode, string message)
        {
            // ErrorCode repeats the HTTP status as a number, for example 409 for Conflict.
            return Request.CreateErrorResponse(statusCode, new ErrorDetail { Message = message, ErrorCode = (int)statusCode });
        }
    }
}
