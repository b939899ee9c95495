namespace EapXmlRepository
{
    /// <summary>
    /// The namespace shared by every document of a policy set (item identities, label values and
    /// the Name, ValueContents and ValueType attributes). Documents declare it with this prefix.
    /// </summary>
    public static class LocksmithXml
    {
        public const string CommonPrefix = "lscommon";
        public const string CommonUri = "http://www.vendor.example/schemas/imaging/con/lscommon/1.0/";
    }
}
