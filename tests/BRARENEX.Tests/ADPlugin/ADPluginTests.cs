/*
 * Resolves IPanelUser providers by name ("ADUser" or "ADGroup") from one Autofac container built
 * from AmazonModule, then drives their jobs with JSON strings made by Settings and Action. Each
 * job returns a flag and an out code, and Run asserts both together. SignIn checks the directory's
 * real state through AuthenticateUser on the ADUser provider. The helpers are internal and static
 * so that ADPluginRulesTests can reuse them through using static.
 */
namespace BRARENEX.Tests.ADPlugin
{
    using System.DirectoryServices;
    using Autofac;
    using BRARENEX.Authentication;
    using BRARENEX.Common.Hooks.Interfaces;
    using Newtonsoft.Json;
    using Xunit;

    /// <summary>
    /// The AD plug-in's jobs through AmazonModule and the IPanelUser resolved by name, over the
    /// directory stand-in that App.config sets up.
    /// </summary>
    public class ADPluginTests
    {
        /// <summary>
        /// Container where accounts and groups are created; tests also bind DirectoryEntry objects
        /// straight to it.
        /// </summary>
        internal const string Users = "CN=Users,DC=example,DC=local";
        /// <summary>
        /// Administrator password used both in the settings and in direct DirectoryEntry binds.
        /// </summary>
        internal const string AdminPassword = "Directory@123";
        /// <summary>
        /// Default password that Action gives each new account and that SignIn tries.
        /// </summary>
        internal const string Password = "Pass@123";

        /// <summary>
        /// Built once, when the class is first used, and shared by every test in both classes.
        /// </summary>
        private static readonly IContainer Container = Build();

        /// <summary>
        /// Resolves the registration AmazonModule keyed under that name; Autofac throws for a name
        /// it does not know.
        /// </summary>
        internal static IPanelUser Provider(string name) => Container.ResolveNamed<IPanelUser>(name);

        /// <summary>
        /// The settings as VarifySettings takes them (flat) or as the other calls do (a JSON string holding an array).
        /// </summary>
        internal static string Settings(string rootOU = Users, string password = AdminPassword, bool flat = false)
        {
            var settings = new { DomainController = "localhost", RootOU = rootOU, ADAdmin = "EXAMPLE\\Administrator", Password = password };
            // The nested form serializes the one-element array to JSON text and then serializes
            // that text again, so the result is a quoted JSON string holding the array. The flat
            // form is the bare object {"DomainController":"localhost",...}.
            return flat ? JsonConvert.SerializeObject(settings) : JsonConvert.SerializeObject(JsonConvert.SerializeObject(new[] { settings }));
        }

        /// <summary>
        /// Every action carries JobTitle "Accountant", which UpdateUserProfile writes to the title
        /// attribute.
        /// </summary>
        internal static string Action(string userName, string password = Password) =>
            JsonConvert.SerializeObject(new { UserName = userName, UserPassword = password, JobTitle = "Accountant" });

        internal static bool SignIn(string userName, string password = Password)
        {
            // The returned group list is ignored; only isSuccess is used.
            Provider("ADUser").AuthenticateUser(Settings(), userName, password, out var isSuccess);
            return isSuccess;
        }

        /// <summary>
        /// Comparing one tuple puts both the flag and the code in a single failure message.
        /// </summary>
        internal static void Run(bool result, string code, bool expected, string expectedCode) => Assert.Equal((expected, expectedCode), (result, code));

        [Fact]
        public void VarifySettingsBindsAsTheAdministrator()
        {
            // The same flat settings pass for both providers with the same success code.
            Run(Provider("ADUser").VarifySettings(Settings(flat: true), out var code), code, true, "92900211");
            Run(Provider("ADGroup").VarifySettings(Settings(flat: true), out code), code, true, "92900211");
        }

        [Fact]
        public void AuthenticateUserSignsAUserInWithItsOwnPassword()
        {
            Provider("ADUser").AddUser(Settings(), Action("amy"), out _);

            Assert.True(SignIn("amy"));
            Assert.False(SignIn("amy", "Other@123"));
        }

        [Fact]
        public void AddUserAndDeleteUserCreateAndRemoveTheUserOrTheGroup()
        {
            var user = Provider("ADUser");
            Run(user.AddUser(Settings(), Action("ben@example.local"), out var code), code, true, "92900241");
            Assert.True(SignIn("ben"));
            Run(user.DeleteUser(Settings(), Action("ben@example.local"), out code), code, true, "92900221");
            Assert.False(SignIn("ben"));

            var group = Provider("ADGroup");
            Run(group.AddUser(Settings(), Action("Sales"), out code), code, true, "92900241");
            Run(group.DeleteUser(Settings(), Action("Sales"), out code), code, true, "92900221");
            // A second delete of the same group gets the same code as deleting a name that was
            // never added.
            Run(group.DeleteUser(Settings(), Action("Sales"), out code), code, false, "92900230");
        }

        [Fact]
        public void AUserIsMaintainedThroughProfilePasswordDisableAndEnable()
        {
            var user = Provider("ADUser");
            user.AddUser(Settings(), Action("cara@example.local"), out _);

            Run(user.UpdateUserProfile(Settings(), Action("cara@example.local"), out var code), code, true, "92900281");
            // Read back straight from the directory, without going through the providers.
            using (var entry = new DirectoryEntry("LDAP://localhost/CN=cara@example.local," + Users, "Administrator", AdminPassword))
            {
                Assert.Equal("Accountant", entry.Properties["title"].Value);
                // Enabled, password required (no ADS_UF_PASSWD_NOTREQD), password never expires.
                Assert.Equal(0x10200, entry.Properties["userAccountControl"].Value);
            }

            Run(user.UpdateUserPassword(Settings(), Action("cara@example.local", "Next@456"), out code), code, true, "92900561");
            Assert.True(SignIn("cara", "Next@456"));
            // After the update the old password no longer signs in.
            Assert.False(SignIn("cara"));
            Run(user.DisableUser(Settings(), Action("cara@example.local"), out code), code, true, "92900571");
            // Disabling blocks even the current password. Enabling restores sign-in without any
            // password change.
            Assert.False(SignIn("cara", "Next@456"));
            Run(user.EnableUser(Settings(), Action("cara@example.local"), out code), code, true, "92900581");
            Assert.True(SignIn("cara", "Next@456"));
        }

        /// <summary>
        /// Only AmazonModule is registered, so every provider resolved comes from its
        /// registrations.
        /// </summary>
        private static IContainer Build()
        {
            var builder = new ContainerBuilder();
            builder.RegisterModule<AmazonModule>();
            return builder.Build();
        }
    }
}
