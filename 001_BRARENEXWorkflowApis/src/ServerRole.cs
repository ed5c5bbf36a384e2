namespace BRARENEX.Workflow.Apis
{
    using System;

    /// <summary>
    /// The roles and versions of an Exchange server, as the flags of its ServerFlags.
    /// </summary>
    [Flags]
    public enum ServerRole
    {
        Bridgehead = 1,
        ClientAccess = 2,
        UnifiedMessaging = 4,
        Mailbox = 8,
        Ex2010 = 16,
        Ex2013 = 32
    }
}
