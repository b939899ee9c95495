// Stand-in for the certificate-management service's contract: the faults an enrolment ends with.
// The stand-in raises CertificateAuthorityNameException (unknown provider),
// ParametersNotAvalibleException (a required provider parameter missing) and CsrException (a CSR
// that is not a well-formed, correctly signed RSA request); the others exist for callers that
// tell the service's faults apart.
namespace HP.HPCM.Contract.Exception
{
    public class UnsupportedCertTemplateException : System.Exception
    {
        public UnsupportedCertTemplateException(string message) : base(message) { }
    }

    public class EnrollDeniedException : System.Exception
    {
        public EnrollDeniedException(string message) : base(message) { }
    }

    public class TemplateDeniedException : System.Exception
    {
        public TemplateDeniedException(string message) : base(message) { }
    }

    public class BadRequestSubjectException : System.Exception
    {
        public BadRequestSubjectException(string message) : base(message) { }
    }

    public class KeyLengthException : System.Exception
    {
        public KeyLengthException(string message) : base(message) { }
    }

    public class SubmissionFailureException : System.Exception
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

    public class CertificateAuthorityNameException : System.Exception
    {
        public CertificateAuthorityNameException(string message) : base(message) { }
    }

    public class ServerUnavailableException : System.Exception
    {
        public ServerUnavailableException(string message) : base(message) { }
    }

    public class CertificateEnrollFaultException : System.Exception
    {
        public CertificateEnrollFaultException(string message) : base(message) { }
    }

    /// <summary>
    /// A field the certificate profile needs is missing from the request; CertificateField
    /// names it (OrganisationName, OrganisationUnit, State, Locality, Country,
    /// SubjectAlternativeName).
    /// </summary>
    public class NotFoundException : System.Exception
    {
        public NotFoundException(string message, string certificateField) : base(message)
        {
            this.CertificateField = certificateField;
        }

        public string CertificateField { get; private set; }
    }

    public class PolicyFetchException : System.Exception
    {
        public PolicyFetchException(string message) : base(message) { }
    }

    public class WebServiceConnectionException : System.Exception
    {
        public WebServiceConnectionException(string message) : base(message) { }
    }

    public class WebServiceConnectionInitException : System.Exception
    {
        public WebServiceConnectionInitException(string message) : base(message) { }
    }

    public class ParametersNotAvalibleException : System.Exception
    {
        public ParametersNotAvalibleException(string message) : base(message) { }
    }

    public class RequestTimedOutException : System.Exception
    {
        public RequestTimedOutException(string message) : base(message) { }
    }

    public class InstallDeniedException : System.Exception
    {
        public InstallDeniedException(string message) : base(message) { }
    }

    public class PendingRequestIdException : System.Exception
    {
        public PendingRequestIdException(string message) : base(message) { }
    }

    public class HashAlgorithmNameException : System.Exception
    {
        public HashAlgorithmNameException(string message) : base(message) { }
    }

    public class CsrException : System.Exception
    {
        public CsrException(string message, System.Exception innerException) : base(message, innerException) { }
    }

    public class PkiRequestIdException : System.Exception
    {
        public PkiRequestIdException(string message) : base(message) { }
    }
}
