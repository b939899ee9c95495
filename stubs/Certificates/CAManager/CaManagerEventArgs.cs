// Stand-in for the CA manager, the component that requests certificates from certificate
// authorities: the answer to one request.
using System;
using System.Security.Cryptography.X509Certificates;

namespace CAManager
{
    public class CaManagerEventArgs : EventArgs
    {
        public enum RequestStatus
        {
            SUCCESS,
            NOT_COMPLETED,
            CA_EXCEPTION
        }

        public CaManagerEventArgs(Guid caManagerRequestId)
        {
            this.CaManagerRequestId = caManagerRequestId;
        }

        public Guid CaManagerRequestId { get; private set; }

        public RequestStatus Status { get; internal set; }

        /// <summary>
        /// The issued certificate (SUCCESS); with its private key when the CA manager made the key.
        /// </summary>
        public X509Certificate2 Certificate { get; internal set; }

        /// <summary>
        /// The password to export Certificate with, when it carries a private key; else null.
        /// </summary>
        public string Password { get; internal set; }

        /// <summary>
        /// The certificate authority's number for the request.
        /// </summary>
        public int CaRequestId { get; internal set; }

        /// <summary>
        /// The fault (CA_EXCEPTION).
        /// </summary>
        public Exception Exception { get; internal set; }
    }
}
