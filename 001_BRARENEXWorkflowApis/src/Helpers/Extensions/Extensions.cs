namespace BRARENEX.Workflow.Apis.Helpers.Extensions
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Security.Claims;
    using System.Security.Principal;
    using BRARENEX.Workflow.Apis.Models.User;

    /// <summary>
    /// Extensions of collections, strings and the caller's identity.
    /// </summary>
    public static class Extensions
    {
        /// <summary>
        /// Any on a collection that may be null (false then).
        /// </summary>
        public static bool SafeAny<T>(this IEnumerable<T> source, Func<T, bool> predicate)
        {
            return source != null && source.Any(predicate);
        }

        /// <summary>
        /// A user id given as text; 0 when it is not one.
        /// </summary>
        public static int ToUserId(this string userId)
        {
            return int.TryParse(userId, out var id) ? id : 0;
        }

        /// <summary>
        /// The caller's user id (the identity's name-identifier claim); 0 when anonymous.
        /// </summary>
        public static int GetUserId(this IIdentity identity)
        {
            return Claim(identity, ClaimTypes.NameIdentifier);
        }

        /// <summary>
        /// The caller's organisation in the panel; 0 when it has none.
        /// </summary>
        public static int GetHCOrganizationId(this IIdentity identity)
        {
            return Claim(identity, ApiUserPrincipal.OrganizationIdClaim);
        }

        private static int Claim(IIdentity identity, string type)
        {
            return ((identity as ClaimsIdentity)?.FindFirst(type)?.Value).ToUserId();
        }
    }
}
