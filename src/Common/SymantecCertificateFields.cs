namespace Common
{
    /// <summary>
    /// Certificate field named in a certificate authority's error.
    /// </summary>
    public enum SymantecCertificateFields
    {
        Organization = 0,
        OrganizationUnit = 1,
        State = 2,
        City = 3,
        Country = 4,
        SubjectAlternativeName = 5
    }
}
