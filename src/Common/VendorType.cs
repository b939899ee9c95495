namespace Common
{
    /// <summary>
    /// Maker of a device.
    /// </summary>
    public enum VendorType
    {
        Unknown = 0,
        HP = 1,
        KYOCERA = 2,
        Zebra = 3
    }
}
