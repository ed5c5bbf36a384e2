namespace BRARENEX.Common.Logging
{
    using System;
    using System.Diagnostics;

    /// <summary>
    /// Writes the service's errors to the trace listeners.
    /// </summary>
    public static class Logger
    {
        /// <summary>
        /// Logs the exception with the place it was caught.
        /// </summary>
        public static void Error(string source, Exception ex)
        {
            Trace.TraceError("{0}: {1}", source, ex);
        }
    }
}
