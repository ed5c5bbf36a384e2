/*
 * Registers two IPanelUser implementations with Autofac under the keys "ADUser" and "ADGroup";
 * callers choose one by resolving that name.
 */
namespace BRARENEX.Authentication
{
    using BRARENEX.Common.Hooks.Interfaces;
    using Autofac;
    using System.Reflection;

    [Obfuscation(Exclude = true)]
    public class AmazonModule : Autofac.Module
    {
        protected override void Load(ContainerBuilder builder)
        {
            // Registered by name only, so resolving IPanelUser without a name does not return this
            // type.
            builder.RegisterType<ADUserAuthentication>().Named<IPanelUser>("ADUser");

            builder.RegisterType<ADGroupAuthentication>().Named<IPanelUser>("ADGroup");
        }
    }
}
