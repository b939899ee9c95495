/*
 * Carries license file content as text; AddLicense ASCII-encodes it.
 */
using System.Runtime.Serialization;

namespace LocksmithBusinessLogic.LicenseMgmt
{
    [DataContract]
    public class LicenseFileData
    {
        [DataMember]
        public string LicenseData { get; set; }
    }
}
