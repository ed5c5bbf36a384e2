/*
 * Checks the failure paths of the ADUser and ADGroup providers with helpers imported from
 * ADPluginTests through using static. Every job goes through Run, which compares the returned flag
 * and out code as one pair. Accounts are created in the one directory all tests share, and each
 * test picks account names that no other test uses.
 */
namespace BRARENEX.Tests.ADPlugin
{
    using System.DirectoryServices;
    using Xunit;
    using static ADPluginTests;

    /// <summary>
    /// The rules the AD plug-in's jobs rest on: refused binds, the create and delete refusals, the group list.
    /// </summary>
    public class ADPluginRulesTests
    {
        [Fact]
        public void AWrongAdministratorPasswordFailsTheJobAsARefusedBind()
        {
            var user = Provider("ADUser");
            user.AddUser(Settings(), Action("dora"), out _);
            // Built once in the nested form that every call except VarifySettings takes.
            var wrong = Settings(password: "Wrong@123");

            // VarifySettings reads the flat form, so its wrong-password settings are built
            // separately with flat: true.
            Run(user.VarifySettings(Settings(password: "Wrong@123", flat: true), out var code), code, false, "92900030");
            Run(user.UpdateUserPassword(wrong, Action("dora", "Next@456"), out code), code, false, "92900030");
            Run(user.DisableUser(wrong, Action("dora"), out code), code, false, "92900030");
            Run(user.EnableUser(wrong, Action("dora"), out code), code, false, "92900030");
            // None of the refused calls changed the account: dora still signs in with the password
            // AddUser gave her, so a disabled account or a changed password would fail here.
            Assert.True(SignIn("dora"));
        }

        [Fact]
        public void AddAndDeleteRefuseWithTheirCodes()
        {
            // Both providers must give the same codes. The provider name is appended to each
            // account ("eveADUser", "eveADGroup") so the two runs do not collide.
            foreach (var name in new[] { "ADUser", "ADGroup" })
            {
                var provider = Provider(name);
                Run(provider.AddUser(Settings(), Action("eve" + name), out var code), code, true, "92900241");
                // A second add of the same name is refused, not overwritten.
                Run(provider.AddUser(Settings(), Action("eve" + name), out code), code, false, "92900260");
                // The manager binds to the root OU before it looks the OU up, so a missing one is a refused bind.
                Run(provider.AddUser(Settings("OU=Missing,DC=example,DC=local"), Action("fay" + name), out code), code, false, "92900030");
                // 92900230 is also the code a second delete of the same group gets.
                Run(provider.DeleteUser(Settings(), Action("nobody"), out code), code, false, "92900230");
            }

            // Only the user provider is checked here: Action("gil", "") sends UserPassword as an
            // empty string.
            Run(Provider("ADUser").AddUser(Settings(), Action("gil", ""), out var passwordCode), passwordCode, false, "92900270");
        }

        [Fact]
        public void TheGroupProviderListsTheGroupsOfASignedInUser()
        {
            Provider("ADUser").AddUser(Settings(), Action("hal"), out _);
            foreach (var group in new[] { "Finance", "Support" })
            {
                Provider("ADGroup").AddUser(Settings(), Action(group), out _);
                using (var entry = new DirectoryEntry("LDAP://localhost/CN=" + group + "," + Users, "Administrator", AdminPassword))
                {
                    // Assigning Value replaces the member attribute with hal's DN alone.
                    entry.Properties["member"].Value = "CN=hal," + Users;
                    entry.CommitChanges();
                }
            }

            // The result is compared as a sequence, so the groups must come back in this order.
            Assert.Equal(new[] { "Finance", "Support" }, Provider("ADGroup").AuthenticateUser(Settings(), "hal", Password, out var isSuccess));
            Assert.True(isSuccess);
            // A wrong password gives an empty list rather than null, with isSuccess false.
            Assert.Empty(Provider("ADGroup").AuthenticateUser(Settings(), "hal", "Wrong@123", out isSuccess));
            Assert.False(isSuccess);
        }
    }
}
