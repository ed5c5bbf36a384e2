namespace BRARENEX.Common.Hooks.Interfaces
{
    using System.Collections.Generic;

    /// <summary>
    /// A panel-user provider that the host resolves by name ("ADUser", "ADGroup"). VarifySettings takes the
    /// settings as one JSON object, the others as a JSON string holding an array of objects; the action
    /// packet names the user (UserName, UserPassword, profile fields). Result codes come back through errorCode.
    /// </summary>
    public interface IPanelUser
    {
        /// <summary>Binds with the settings' administrator.</summary>
        bool VarifySettings(string settingsInputPacket, out string errorCode);

        /// <summary>Binds with the user's own name and password; the group provider returns the user's groups.</summary>
        List<string> AuthenticateUser(string settingsInputPacket, string userName, string userPassword, out bool isSuccess);

        /// <summary>Creates the panel user's directory object.</summary>
        bool AddUser(string settingsInputPacket, string actionInputPacket, out string errorCode);

        /// <summary>Writes the profile fields to the user's directory object.</summary>
        bool UpdateUserProfile(string settingsInputPacket, string actionInputPacket, out string errorCode);

        /// <summary>Deletes the panel user's directory object.</summary>
        bool DeleteUser(string settingsInputPacket, string actionInputPacket, out string errorCode);

        /// <summary>Sets the user's password to UserPassword.</summary>
        bool UpdateUserPassword(string settingsInputPacket, string actionInputPacket, out string errorCode);

        /// <summary>Disables the user's account, so that it cannot sign in.</summary>
        bool DisableUser(string settingsInputPacket, string actionInputPacket, out string errorCode);

        /// <summary>Enables the user's account again.</summary>
        bool EnableUser(string settingsInputPacket, string actionInputPacket, out string errorCode);
    }
}
