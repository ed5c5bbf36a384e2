/*
 * Defines the result and error codes as strings. Most are static fields that the static
 * constructor sets to their own names, while three are constants written in upper snake case.
 */
namespace BRARENEX.Workflow.Apis.Helper.Enums
{
    public static class ErrorCodes
    {
        /// <summary>
        /// These fields are assigned at run time and stay writable, so reassigning one anywhere
        /// changes the code that every later caller sees.
        /// </summary>
        public static string AuthenticationFailed;
        public static string InvalidAccess;
        public static string InvalidData;
        public static string ServerError;
        public static string SuccessfullyAdded;
        public static string SuccessfullyUpdated;
        public static string UpdatedWithError;
        public static string AddedWithError;
        public static string SuccessfullyDeleted;
        public static string SuccessfullyRetrived;
        public static string NotFound;
        public static string Available;
        public static string NotAvailable;
        public static string QuotaViolation;
        public static string OperationFailed;
        public static string OperationSuccessful;
        public static string PaymentVerified;
        public static string PaymentDecline;
        public static string PaymentNotValidate;
        public static string HTMLGateway;
        public static string AlreadyExist;
        public static string NotAllowed;
        public static string BillingProfileNotFound;
        public static string TokenExpired;
        public static string PreconditionFailed;

        /// <summary>
        /// As const values these are copied into each calling assembly when it is compiled, so
        /// changing one needs its callers rebuilt. They can also serve as switch case labels, which
        /// the static fields cannot.
        /// </summary>
        public const string AdvDeleteRequired = "ADV_DELETE_REQUIRED";
        public const string LicenseViolation = "LICENSE_VIOLATION";
        public const string HttpError = "HTTP_ERROR";


        /// <summary>
        /// Runs once before the class is first used and gives each field its own name as text, so
        /// NotFound holds "NotFound". The order of the assignments does not matter because none
        /// depends on another.
        /// </summary>
        static ErrorCodes()
        {
            InvalidAccess = "InvalidAccess";
            InvalidData = "InvalidData";
            ServerError = "ServerError";
            SuccessfullyAdded = "SuccessfullyAdded";
            UpdatedWithError = "UpdatedWithError";
            AddedWithError = "AddedWithError";
            SuccessfullyUpdated = "SuccessfullyUpdated";
            SuccessfullyDeleted = "SuccessfullyDeleted";
            SuccessfullyRetrived = "SuccessfullyRetrived";
            NotFound = "NotFound";
            Available = "Available";
            NotAvailable = "NotAvailable";
            QuotaViolation = "QuotaViolation";
            OperationFailed = "OperationFailed";
            OperationSuccessful = "OperationSuccessful";
            PaymentVerified = "PaymentVerified";
            PaymentDecline = "PaymentDecline";
            PaymentNotValidate = "PaymentNotValidate";
            HTMLGateway = "HTMLGateway";
            AlreadyExist = "AlreadyExist";
            NotAllowed = "NotAllowed";
            BillingProfileNotFound = "BillingProfileNotFound";
            AuthenticationFailed = "AuthenticationFailed";
            TokenExpired = "TokenExpired";
            PreconditionFailed = "PreconditionFailed";
        }
    }
}
