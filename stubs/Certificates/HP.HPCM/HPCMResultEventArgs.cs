// Stand-in for the certificate-management service client: the result of one enrolment.
using System;
using System.Collections.Generic;

namespace HP.HPCM
{
    public enum RequestStatus
    {
        Success,
        Pending,
        Error
    }

    public class HPCMResultEventArgs : EventArgs
    {
        public HPCMResultEventArgs(Guid clientRequestId, string pkiProviderName)
        {
            this.ClientRequestId = clientRequestId;
            this.PkiProviderName = pkiProviderName;
            this.PkiResponseData = new Dictionary<string, string>();
        }

        public Guid ClientRequestId { get; private set; }

        public string PkiProviderName { get; private set; }

        public RequestStatus Status { get; internal set; }

        /// <summary>
        /// The issued certificate, base64 DER (Success only).
        /// </summary>
        public string SignedCertString { get; internal set; }

        /// <summary>
        /// What the provider answered besides the certificate, e.g. "CertificateRequestId".
        /// </summary>
        public Dictionary<string, string> PkiResponseData { get; private set; }

        /// <summary>
        /// The fault (Error only).
        /// </summary>
        public Exception Exception { get; internal set; }
    }
}
