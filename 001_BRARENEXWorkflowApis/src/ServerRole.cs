namespace BRARENEX.Workflow.Apis
{
    using System;

    /// <summary>
    /// The roles and versions of an Exchange server (ServerFlags).
    /// </summary>
    [Flags]
    public enum ServerRole
    {
        Mailbox = 1,
        ClientAccess = 2,
        UnifiedMessaging = 4,
        Bridgehead = 8,
        Ex2010 = 16,
        Ex2013 = 32
    }
}
