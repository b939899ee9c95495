// Stand-in for the Windows certificate-enrolment COM library (its interop assembly): the
// enumerations the request code passes, with the members it uses and the library's values.
using System;

namespace NETcertenroll
{
    public enum X509KeySpec
    {
        XCN_AT_KEYEXCHANGE = 1
    }

    [Flags]
    public enum X509PrivateKeyExportFlags
    {
        XCN_NCRYPT_ALLOW_EXPORT_FLAG = 0x1
    }

    [Flags]
    public enum X509PrivateKeyUsageFlags
    {
        XCN_NCRYPT_ALLOW_ALL_USAGES = 0xffffff
    }

    public enum X509CertificateEnrollmentContext
    {
        ContextUser = 1
    }

    public enum X500NameFlags
    {
        XCN_CERT_NAME_STR_NONE = 0
    }

    /// <summary>
    /// Well-known object identifiers by name; see CObjectId.InitializeFromName for their OIDs.
    /// </summary>
    public enum CERTENROLL_OBJECTID
    {
        XCN_OID_KP_CODE_SIGNING,
        XCN_OID_KP_TIME_STAMP_SIGNING
    }

    /// <summary>
    /// Key usage bits, numbered as in the KeyUsage bit string.
    /// </summary>
    [Flags]
    public enum X509KeyUsageFlags
    {
        XCN_CERT_KEY_ENCIPHERMENT_KEY_USAGE = 0x20,
        XCN_CERT_DIGITAL_SIGNATURE_KEY_USAGE = 0x80
    }

    public enum ObjectIdGroupId
    {
        XCN_CRYPT_HASH_ALG_OID_GROUP_ID = 1
    }

    public enum ObjectIdPublicKeyFlags
    {
        XCN_CRYPT_OID_INFO_PUBKEY_ANY = 0
    }

    public enum AlgorithmFlags
    {
        AlgorithmFlagsNone = 0
    }

    public enum EncodingType
    {
        XCN_CRYPT_STRING_BASE64 = 1
    }

    public enum AlternativeNameType
    {
        XCN_CERT_ALT_NAME_DNS_NAME = 3,
        XCN_CERT_ALT_NAME_IP_ADDRESS = 8,
        XCN_CERT_ALT_NAME_USER_PRINCIPLE_NAME = 11
    }

    [Flags]
    public enum InstallResponseRestrictionFlags
    {
        AllowUntrustedRoot = 0x4
    }

    public enum PFXExportOptions
    {
        PFXExportChainWithRoot = 2
    }
}
