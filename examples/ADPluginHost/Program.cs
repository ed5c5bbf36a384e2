/*
 * Merges the App.config settings with key=value arguments, builds the container and runs a fixed
 * script against the two named providers. Each call's result and out code are printed, and nothing
 * is checked against an expected value. The order of calls matters: the user is created before
 * signing in, and the password change is followed by tries with the old and then the new password.
 * Disable and enable are each followed by a sign-in, the group is added and removed, and the user
 * is deleted last and tried once more.
 */
namespace BRARENEX.Examples.ADPluginHost
{
    using System;
    using System.Collections.Generic;
    using System.Configuration;
    using System.Linq;
    using Autofac;
    using BRARENEX.Authentication;
    using BRARENEX.Common.Hooks.Interfaces;
    using Newtonsoft.Json;

    /// <summary>
    /// The host's part for the AD plug-in, and no more: an Autofac container with AmazonModule, the
    /// providers resolved by the names "ADUser" and "ADGroup", and their jobs run on the settings and
    /// user of App.config (any key may be given again as key=value on the command line).
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            // Starts from every AppSettings key; the arguments below may override these values or
            // add to them.
            var values = ConfigurationManager.AppSettings.AllKeys.ToDictionary(k => k, k => ConfigurationManager.AppSettings[k]);
            // Splitting into at most two parts keeps any later '=' in the value: "Password=a=b"
            // gives key Password and value "a=b". An argument without '=' yields one part, and
            // arg[1] then throws.
            foreach (var arg in args.Select(a => a.Split(new[] { '=' }, 2)))
            {
                values[arg[0]] = arg[1];
            }

            var builder = new ContainerBuilder();
            // ResolveNamed below throws unless this module registers IPanelUser under both names.
            builder.RegisterModule<AmazonModule>();
            using (var container = builder.Build())
            {
                var user = container.ResolveNamed<IPanelUser>("ADUser");
                var group = container.ResolveNamed<IPanelUser>("ADGroup");
                // All four keys must be present after the merge, or the dictionary lookup throws
                // KeyNotFoundException.
                var packet = new[] { "DomainController", "RootOU", "ADAdmin", "Password" }.ToDictionary(k => k, k => values[k]);
                // flatSettings is a plain JSON object, passed only to VarifySettings.
                var flatSettings = JsonConvert.SerializeObject(packet);
                // Serializing twice yields a JSON string literal that contains the array text:
                // [{"RootOU":"x"}] becomes "[{\"RootOU\":\"x\"}]", quotes included.
                var settings = JsonConvert.SerializeObject(JsonConvert.SerializeObject(new[] { packet }));
                // The action payload is every merged setting, passwords included, as one JSON
                // object.
                var action = JsonConvert.SerializeObject(values);
                var newPassword = JsonConvert.SerializeObject(new { UserName = values["UserName"], UserPassword = values["NewPassword"] });
                // The group name is sent in a member named UserName.
                var groupAction = JsonConvert.SerializeObject(new { UserName = values["GroupName"] });
                // code is overwritten by each call's out parameter and printed right after that
                // call.
                string code;

                Print("ADUser.VarifySettings", user.VarifySettings(flatSettings, out code), code);
                Print("ADUser.AddUser", user.AddUser(settings, action, out code), code);
                SignIn("ADUser", user, settings, values["UserName"], values["UserPassword"]);
                Print("ADUser.UpdateUserProfile", user.UpdateUserProfile(settings, action, out code), code);
                Print("ADUser.UpdateUserPassword", user.UpdateUserPassword(settings, newPassword, out code), code);
                // After the password change, the old password is tried first and then the new one.
                SignIn("ADUser", user, settings, values["UserName"], values["UserPassword"]);
                SignIn("ADUser", user, settings, values["UserName"], values["NewPassword"]);
                Print("ADUser.DisableUser", user.DisableUser(settings, action, out code), code);
                // Signs in again after DisableUser and again after EnableUser, so the output shows
                // the effect of each.
                SignIn("ADUser", user, settings, values["UserName"], values["NewPassword"]);
                Print("ADUser.EnableUser", user.EnableUser(settings, action, out code), code);
                SignIn("ADUser", user, settings, values["UserName"], values["NewPassword"]);

                Print("ADGroup.VarifySettings", group.VarifySettings(flatSettings, out code), code);
                Print("ADGroup.AddUser " + values["GroupName"], group.AddUser(settings, groupAction, out code), code);
                // Uses the user's credentials against the group provider.
                SignIn("ADGroup", group, settings, values["UserName"], values["NewPassword"]);
                Print("ADGroup.DeleteUser " + values["GroupName"], group.DeleteUser(settings, groupAction, out code), code);
                // The user is deleted only after the group, and the sign-in that follows tests the
                // deleted account.
                Print("ADUser.DeleteUser", user.DeleteUser(settings, action, out code), code);
                SignIn("ADUser", user, settings, values["UserName"], values["NewPassword"]);
            }
        }

        private static void SignIn(string name, IPanelUser provider, string settings, string userName, string password)
        {
            // groups may be null; it is then printed as an empty code.
            List<string> groups = provider.AuthenticateUser(settings, userName, password, out var isSuccess);
            Print(name + ".AuthenticateUser " + userName + " " + password, isSuccess,
                groups == null ? "" : "groups [" + string.Join(", ", groups) + "]");
        }

        private static void Print(string call, bool result, string code)
        {
            // The call is left-aligned in 58 characters and the result in 5.
            Console.WriteLine("{0,-58} {1,-5} {2}", call, result, code);
        }
    }
}
