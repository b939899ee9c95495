/*
 * Numbers SNMPv3 authentication protocols 0 to 2, giving each number two interchangeable names.
 */
namespace Common
{
    /// <summary>
    /// SNMPv3 authentication protocol.
    /// </summary>
    public enum LSSnmpV3AuthenticationProtocolType
    {
        None = 0,
        NotDefined = None,
        Md5 = 1,
        MD5 = Md5,
        Sha = 2,
        SHA1 = Sha
    }
}
