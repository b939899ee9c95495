// Stand-in for the CA manager, the component that requests certificates from certificate
// authorities: the faults a request ends with. The stand-in raises CertificateAuthorityNameException
// (a CA other than the local test CA), UnsupportedCertTemplateException (an enterprise request
// without a template), CsrException, KeyLengthException, HashAlgorithmNameException,
// BadRequestSubjectException and WebServiceConnectionException (the web-service PKIs, which are
// not there); the others exist for callers that tell the faults apart.
using System;

namespace CAManager
{
    /// <summary>
    /// The certificate fields a profile can require (NotFoundException.CertificateField).
    /// </summary>
    public enum SymantecCertificateFields
    {
        Organization,
        OrganizationUnit,
        State,
        City,
        Country,
        SubjectAlternativeName
    }

    public class UnsupportedCertTemplateException : Exception
    {
        public UnsupportedCertTemplateException(string message) : base(message) { }
    }

    public class EnrollDeniedException : Exception
    {
        public EnrollDeniedException(string message) : base(message) { }
    }

    public class TemplateDeniedException : Exception
    {
        public TemplateDeniedException(string message) : base(message) { }
    }

    public class BadRequestSubjectException : Exception
    {
        public BadRequestSubjectException(string message, Exception innerException) : base(message, innerException) { }
    }

    public class KeyLengthException : Exception
    {
        public KeyLengthException(string message, Exception innerException) : base(message, innerException) { }
    }

    public class SubmissionFailureException : Exception
    {
        public SubmissionFailureException(string message) : base(message) { }
    }

    public class SubmissionFailureIncompleteException : SubmissionFailureException
    {
        public SubmissionFailureIncompleteException(string message) : base(message) { }
    }

    public class SubmissionFailureDeniedException : SubmissionFailureException
    {
        public SubmissionFailureDeniedException(string message) : base(message) { }
    }

    public class CertificateAuthorityNameException : Exception
    {
        public CertificateAuthorityNameException(string message) : base(message) { }
    }

    public class ServerUnavailableException : Exception
    {
        public ServerUnavailableException(string message) : base(message) { }
    }

    public class CertificateEnrollFaultException : Exception
    {
        public CertificateEnrollFaultException(string message) : base(message) { }
    }

    public class NotFoundException : Exception
    {
        public NotFoundException(string message, SymantecCertificateFields certificateField) : base(message)
        {
            this.CertificateField = certificateField;
        }

        public SymantecCertificateFields CertificateField { get; private set; }
    }

    public class PolicyFetchException : Exception
    {
        public PolicyFetchException(string message) : base(message) { }
    }

    public class WebServiceConnectionException : Exception
    {
        public WebServiceConnectionException(string message) : base(message) { }
    }

    public class WebServiceConnectionInitException : Exception
    {
        public WebServiceConnectionInitException(string message) : base(message) { }
    }

    public class ParametersNotAvalibleException : Exception
    {
        public ParametersNotAvalibleException(string message) : base(message) { }
    }

    /// <summary>
    /// IsCertificateRequest: the enrolment timed out (true) or fetching the profile did (false).
    /// </summary>
    public class RequestTimedOutException : Exception
    {
        public RequestTimedOutException(string message, bool isCertificateRequest) : base(message)
        {
            this.IsCertificateRequest = isCertificateRequest;
        }

        public bool IsCertificateRequest { get; private set; }
    }

    public class InstallDeniedException : Exception
    {
        public InstallDeniedException(string message) : base(message) { }
    }

    public class PendingRequestIdException : Exception
    {
        public PendingRequestIdException(string message) : base(message) { }
    }

    public class HashAlgorithmNameException : Exception
    {
        public HashAlgorithmNameException(string message) : base(message) { }
    }

    public class CsrException : Exception
    {
        public CsrException(string message, Exception innerException) : base(message, innerException) { }
    }

    public class CaManagerRequestIdException : Exception
    {
        public CaManagerRequestIdException(string message) : base(message) { }
    }
}
