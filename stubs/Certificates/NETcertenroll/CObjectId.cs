// Stand-in for the Windows certificate-enrolment COM library: object identifiers.
// The library's "...Class" coclasses are plain subclasses here.
using System.Collections.Generic;
using System.Runtime.InteropServices;
using LocalPki;

namespace NETcertenroll
{
    public class CObjectId
    {
        internal string Value { get; private set; }

        /// <summary>
        /// The hash algorithm this identifier names, when it was made from an algorithm name.
        /// </summary>
        internal SignatureAlgorithm Algorithm { get; private set; }

        public void InitializeFromName(CERTENROLL_OBJECTID Name)
        {
            switch (Name)
            {
                case CERTENROLL_OBJECTID.XCN_OID_KP_CODE_SIGNING:
                    this.Value = "1.3.6.1.5.5.7.3.3";
                    break;
                case CERTENROLL_OBJECTID.XCN_OID_KP_TIME_STAMP_SIGNING:
                    this.Value = "1.3.6.1.5.5.7.3.8";
                    break;
            }
        }

        /// <summary>
        /// Looks a hash algorithm up by name (SHA1, SHA256, SHA384, SHA512, MD5, any case); an
        /// unknown name fails with CRYPT_E_NOT_FOUND.
        /// </summary>
        public void InitializeFromAlgorithmName(ObjectIdGroupId GroupId, ObjectIdPublicKeyFlags KeyFlags, AlgorithmFlags AlgFlags, string strAlgorithmName)
        {
            SignatureAlgorithm algorithm = SignatureAlgorithm.FromName(strAlgorithmName);
            if (algorithm == null)
            {
                throw new COMException("Cannot find object or property: hash algorithm '" + strAlgorithmName + "'", ComErrors.NotFound);
            }
            this.Algorithm = algorithm;
            this.Value = algorithm.HashOid;
        }
    }

    public class CObjectIdClass : CObjectId
    {
    }

    public class CObjectIds
    {
        internal readonly List<CObjectId> Items = new List<CObjectId>();

        public void Add(CObjectId pVal)
        {
            this.Items.Add(pVal);
        }
    }

    public class CObjectIdsClass : CObjectIds
    {
    }
}
