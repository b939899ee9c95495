using System;
using System.Net;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Threading;
using System.Web;

namespace Common.AuditLogging
{
    /// <summary>
    /// Who called and from where, for the audit log.
    /// </summary>
    public static class LogUtils
    {
        /// <summary>
        /// The caller's name: the WCF caller, else the thread's principal, else the account the
        /// service runs under.
        /// </summary>
        public static string GetUserName()
        {
            ServiceSecurityContext securityContext = ServiceSecurityContext.Current;
            if (securityContext != null && securityContext.PrimaryIdentity != null
                && !string.IsNullOrEmpty(securityContext.PrimaryIdentity.Name))
            {
                return securityContext.PrimaryIdentity.Name;
            }

            if (Thread.CurrentPrincipal != null && Thread.CurrentPrincipal.Identity != null
                && !string.IsNullOrEmpty(Thread.CurrentPrincipal.Identity.Name))
            {
                return Thread.CurrentPrincipal.Identity.Name;
            }

            return Environment.UserName;
        }

        /// <summary>
        /// The caller's address: the web request's (when fromHttpContext and there is one), else
        /// the WCF client's, else this machine's loopback address.
        /// </summary>
        public static string GetIPAddress(bool fromHttpContext = true)
        {
            if (fromHttpContext && HttpContext.Current != null && HttpContext.Current.Request != null)
            {
                return HttpContext.Current.Request.UserHostAddress;
            }

            OperationContext operationContext = OperationContext.Current;
            if (operationContext != null && operationContext.IncomingMessageProperties != null)
            {
                object property;
                if (operationContext.IncomingMessageProperties.TryGetValue(RemoteEndpointMessageProperty.Name, out property))
                {
                    RemoteEndpointMessageProperty endpoint = property as RemoteEndpointMessageProperty;
                    if (endpoint != null)
                    {
                        return endpoint.Address;
                    }
                }
            }

            return IPAddress.Loopback.ToString();
        }
    }
}
