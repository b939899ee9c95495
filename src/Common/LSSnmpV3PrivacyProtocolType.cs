namespace Common
{
    /// <summary>
    /// SNMPv3 privacy protocol.
    /// </summary>
    public enum LSSnmpV3PrivacyProtocolType
    {
        Des = 0,
        DES = Des,
        des56 = Des,
        Aes128 = 1,
        aes128 = Aes128
    }
}
