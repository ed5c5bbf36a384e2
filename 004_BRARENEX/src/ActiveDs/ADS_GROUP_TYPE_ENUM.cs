/*
 * Group type values tied to a COM type identifier; the scope values are distinct powers of two.
 */
using System.Runtime.InteropServices;

namespace ActiveDs
{
    [TypeIdentifier("97d25db0-0363-11cf-abc4-02608c9e7553", "ActiveDs.ADS_GROUP_TYPE_ENUM")]
    public enum ADS_GROUP_TYPE_ENUM
    {
        ADS_GROUP_TYPE_GLOBAL_GROUP = 2,
        ADS_GROUP_TYPE_DOMAIN_LOCAL_GROUP = 4,
        /// <summary>
        /// Same value as domain-local, so 4 can convert back to either name.
        /// </summary>
        ADS_GROUP_TYPE_LOCAL_GROUP = 4,
        ADS_GROUP_TYPE_SECURITY_ENABLED = -2147483648,
        ADS_GROUP_TYPE_UNIVERSAL_GROUP = 8
    }
}
