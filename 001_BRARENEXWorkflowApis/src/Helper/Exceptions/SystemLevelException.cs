/*
 * An exception that carries an error code string alongside its message, both given to the
 * constructor.
 */
using System;

namespace BRARENEX.Workflow.Apis.Helper.Exceptions
{
    public class SystemLevelException : Exception
    {
        public string ErrorCode { get; set; }

        public SystemLevelException(string msg, string errorCode) : base(msg)
        {
            ErrorCode = errorCode;
        }
    }
}
