namespace LocksmithBusinessLogic.Mco
{
    /// <summary>
    /// The credential checks a device response reports on, one per kind of credential the
    /// service stores for a device.
    /// </summary>
    public enum CredentialsMCO
    {
        SnmpV1Read,
        SnmpV1ReadWriteWrite,
        SnmpV3,
        Ews
    }
}
