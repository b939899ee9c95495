using System.Linq;
using System.Net.Mail;
using System.Collections.Generic;
using System.Security.Authentication;
using Microsoft.Practices.Unity.Utility;

using Common;
using static Common.LocksmithLog;
using BusinessObjects;
using LocksmithCore;

using System;
using Common.AuditLogging;

namespace LocksmithBusinessLogic.SystemMgmt
{
    ///<summary>
    /// SmtpSettings
    /// </summary>
    public class SmtpSettings
    {
        /// <summary>
        /// Gets or sets the ID of the SMTP settings.
        /// </summary>
        /// <value>
        /// The ID of the SMTP settings.
        /// </value>
        [System.Runtime.Serialization.DataMember]
        public Guid Id { get; internal set; }


        /// <summary>
        /// Gets or sets the SMTP server to connect.
        /// </summary>
        /// <value>
        /// The SMTP server to connect.
        /// </value>
        [System.Runtime.Serialization.DataMember]
        public string Server { get; set; }

        /// <summary>
        /// Gets or sets the port to connect.
        /// </summary>
        /// <value>
        /// The port to connect.
        /// </value>
        [System.Runtime.Serialization.DataMember]
        public int Port { get; set; }

        /// <summary>
        /// Gets or sets the service email recipients.
        /// </summary>
        /// <value>
        /// The email recipients.
        /// </value>
        [System.Runtime.Serialization.DataMember]
        public List<string> Recipients { get; set; }

        #region Optional server configurations

        /// <summary>
        /// Gets or sets the username for SMTP auth.
        /// </summary>
        /// <value>
        /// The username for SMTP auth.
        /// </value>
        [System.Runtime.Serialization.DataMember]
        public string Username { get; set; }

        /// <summary>
        /// Gets or sets the password for SMTP auth.
        /// </summary>
        /// <value>
        /// The password for SMTP auth.
        /// </value>
        [System.Runtime.Serialization.DataMember]
        public string Password { get; set; }

        /// <summary>
        /// Gets or sets the domain with which to connect to the SMTP server.
        /// </summary>
        /// <value>
        /// The domain with which to connect to the SMTP server.
        /// </value>
        [System.Runtime.Serialization.DataMember]
        public string Domain { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to Enable SSL/TLS for SMTP client.
        /// </summary>
        /// <value>
        ///   <c>true</c> if SMTP enable SSL; otherwise, <c>false</c>.
        /// </value>
        [System.Runtime.Serialization.DataMember]
        public bool EnableSsl { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to send the credentials of the current
        /// user instead of the credentials specified Username and Password.
        /// </summary>
        /// <value>
        /// <c>true</c> if send the current credentials; <c>false</c> if specifying credentials.
        /// </value>
        [System.Runtime.Serialization.DataMember]
        public bool UseDefaultCredentials { get; set; }

        /// <summary>
        /// Gets or sets from address.
        /// </summary>
        /// <value>
        /// The email from address.
        /// </value>
        [System.Runtime.Serialization.DataMember]
        public string FromAddress { get; set; }

        /// <summary>
        /// Gets or sets the subject line.
        /// </summary>
        /// <value>
        /// The subject line.
        /// </value>
        [System.Runtime.Serialization.DataMember]
        public string Subject { get; set; }
        #endregion Optional server configurations

        /// <summary>
        /// Initializes a new instance of the <see cref="SmtpSettings"/> class.
        /// </summary>
        public SmtpSettings()
        {
        }
    }

    /// <summary>
    /// Result of sending a test message; on success ErrorCode and ErrorMessage are empty strings.
    /// </summary>
    public class SmtpSettingsVerificationResult
    {
        /// <summary>
        /// The status of verification.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public SettingStatus Status { get; set; }

        /// <summary>
        /// The error code of verification.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public string ErrorCode { get; set; }

        /// <summary>
        /// The error message of exception.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public string ErrorMessage { get; set; }
        public SmtpSettingsVerificationResult()
        {

        }
    }

    /// <summary>
    /// SMTP settings manager class.
    /// </summary>
    /// <seealso cref="LocksmithBusinessLogic.SystemMgmt.ISmtpSettingsManager" />
    public class SmtpSettingsManager : ISmtpSettingsManager
    {
        private string subject= "IXVEVO JetAdvantage Security Manager test email";
        private string body= "IXVEVO JetAdvantage Security Manager policy recommendations will be provided here.";
        /// <summary>
        /// The test message text depends on which report header resource key is configured; the
        /// comparison ignores case.
        /// </summary>
        public SmtpSettingsManager()
        {
            if(DataConstants.HPSMReportHeaderResourceKey.ToLower() == "stringhpsireport")
            {
                subject = "IXVEVO Printer Security Plug-in Report test email";
                body = "IXVEVO Printer Security Plug-in Report policy recommendations will be provided here.";
            }
        }

        /// <summary>
        /// Gets the SMTP settings.
        /// </summary>
        /// <returns></returns>
        public IList<SmtpSettings> GetSmtpSettings()
        {
            ServiceLogger.Debug("GetSmtpSettings");
            var smtpSettings = new List<SmtpSettings>();

            // Settings are global, so the list holds at most one entry; on any failure it is
            // returned empty.
            try
            {
                // Retrieve ServerConfig VO
                ServerConfigVO serverConfigVO = BizLogicMgr.Instance.GetServerConfigVO();

                // Create and populate SmtpSetttings object. Currently only has one SmtpSettings object, since the settings are global settings.
                SmtpSettings theSmtpSettings = new SmtpSettings
                {
                    Id = serverConfigVO.ID,
                    Server = serverConfigVO.SmtpServer,
                    Port = serverConfigVO.SmtpPort,
                    Domain = serverConfigVO.SmtpDomain,
                    EnableSsl = serverConfigVO.SmtpEnableSSL,
                    FromAddress = serverConfigVO.SmtpFromAddress,
                    Password = serverConfigVO.SmtpPassword,
                    Recipients = new List<string>(serverConfigVO.SmtpRecipients.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries)),
                    UseDefaultCredentials = serverConfigVO.SmtpUseDefaultCredentials,
                    Username = serverConfigVO.SmtpUsername,
                    Subject = serverConfigVO.SmtpSubjectLine
                };

                smtpSettings.Add(theSmtpSettings);
            }
            catch (Exception ex)
            {
                ServiceLogger.Error("Failed to retrieve ServerConfigVO.", ex);
            }

            return smtpSettings;
        }

        /// <summary>
        /// Updates the SMTP settings.
        /// </summary>
        public void UpdateSmtpSettings(Guid id, SmtpSettings smtpSettings)
        {
            Guard.ArgumentNotNull(smtpSettings, "smtpSettings");
            // An empty id is refused before loading config, since only the single stored id is
            // valid.
            if (id.Equals(Guid.Empty))
            {
                throw new ArgumentException("Empty Smtp settings id.");
            }

            try
            {
                ServerConfigVO serverConfigVO = BizLogicMgr.Instance.GetServerConfigVO();
                // The id must match the stored config's id; anything else is reported as not
                // found.
                if (!id.Equals(serverConfigVO.ID))
                {
                    throw new ExceptionNotFound();
                }

                // Overwrites the SMTP fields of the loaded config, so fields outside SMTP are
                // saved back unchanged.
                this.CopyInVOToUpdate(smtpSettings, ref serverConfigVO);

                BizLogicMgr.Instance.SaveServerConfig(serverConfigVO, false);

                BizLogicMgr.AuditLog.Info("Smtp settings updated", Common.AuditLogging.LogUtils.GetUserName(), Common.AuditLogging.LogUtils.GetIPAddress(false), AuditLoggingOutcome.Success);
            }
            catch (ExceptionNotFound)
            {
                ServiceLogger.ErrorFormat("UpdteSmtpSettings - Smtp settings id {0} not found.", id);
                // Both failures are logged and rethrown, so callers see the original exception.
                throw;
            }
            catch (Exception ex)
            {
                ServiceLogger.ErrorFormat("UpdteSmtpSettings - Failed to save Smtp settings unexpected Error: " + ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Verify the SMTP settings.
        /// </summary>
        /// <param name="id">Id of the service email settings</param>
        /// <returns>Verification result</returns>
        /// <exception cref="System.ArgumentException">Empty Smtp settings id.</exception>
        public SmtpSettingsVerificationResult VerifySmtpSettings(Guid id)
        {
            if (id.Equals(Guid.Empty))
            {
                throw new ArgumentException("Empty Smtp settings id.");
            }
            SmtpSettingsVerificationResult settingsVerificationResult = null;
            try
            {
                ServerConfigVO serverConfigVO = BizLogicMgr.Instance.GetServerConfigVO();
                if (!id.Equals(serverConfigVO.ID))
                {
                    throw new ExceptionNotFound();
                }

                // Sends a test message using the stored settings; send failures come back as a
                // Failed result, not as an exception.
                return this.SendEmail(serverConfigVO);
            }
            catch (ExceptionNotFound)
            {
                ServiceLogger.ErrorFormat("VerifySmtpSettings - Smtp settings id {0} not found.", id);
                // A not-found id is rethrown, unlike other errors, which become a Failed result
                // with code GeneralError.
                throw;
            }
            catch (Exception ex)
            {
                ServiceLogger.ErrorFormat("VerifySmtpSettings - Failed to send test email unexpected Error: " + ex.ToString());
                settingsVerificationResult = this.CreateSmtpSettingsVerificationResult(SettingStatus.Failed, "GeneralError", ex.Message);
            }

            return settingsVerificationResult;
        }

        /// <summary>
        /// Verify the SMTP settings.
        /// </summary>
        /// <param name="smtpSettings">Smtp settings</param>
        /// <returns>Verification result</returns>
        public SmtpSettingsVerificationResult VerifySmtpSettings(SmtpSettings smtpSettings)
        {
            // Tests unsaved settings by copying them into a fresh config object that is never
            // persisted.
            Guard.ArgumentNotNull(smtpSettings, "smtpSettings");
            SmtpSettingsVerificationResult settingsVerificationResult = null;
            try
            {
                ServerConfigVO serverConfigVO = new ServerConfigVO();
                // This also removes blank entries from the caller's Recipients list, since the
                // list is changed in place; a null Recipients list throws here and ends as
                // GeneralError.
                this.CopyInVOToUpdate(smtpSettings, ref serverConfigVO);
                return this.SendEmail(serverConfigVO);
            }
            catch (Exception ex)
            {
                ServiceLogger.ErrorFormat("VerifySmtpSettings - Failed to send test email unexpected Error: " + ex.ToString());
                settingsVerificationResult = this.CreateSmtpSettingsVerificationResult(SettingStatus.Failed, "GeneralError", ex.Message);
            }

            return settingsVerificationResult;
        }


        /// <summary>
        /// Sends the email.
        /// </summary>
        /// <param name="serverConfigVO">The server configuration vo.</param>
        /// <returns>Result</returns>
        private SmtpSettingsVerificationResult SendEmail(ServerConfigVO serverConfigVO)
        {
            SmtpSettingsVerificationResult settingsVerificationResult = null;
            try
            {
                var client = new EmailClient()
                {
                    Server = serverConfigVO.SmtpServer,
                    Port = serverConfigVO.SmtpPort,
                    Domain = serverConfigVO.SmtpDomain,
                    EnableSsl = serverConfigVO.SmtpEnableSSL,
                    FromAddress = serverConfigVO.SmtpFromAddress,
                    Password = serverConfigVO.SmtpPassword,
                    Recipients = serverConfigVO.SmtpRecipients,
                    UseDefaultCredentials = serverConfigVO.SmtpUseDefaultCredentials,
                    Username = serverConfigVO.SmtpUsername,
                    SubjectLine = serverConfigVO.SmtpSubjectLine
                };

                // A non-empty returned string is treated as failure with code GeneralFailure.
                string returnError = client.SendEmail(subject, body, true, null);
                if (string.IsNullOrEmpty(returnError))
                {
                    settingsVerificationResult = this.CreateSmtpSettingsVerificationResult(SettingStatus.Successful);
                }
                else
                {
                    settingsVerificationResult = this.CreateSmtpSettingsVerificationResult(SettingStatus.Failed, "GeneralFailure", returnError);
                }
            }
            catch(SmtpException ex)
            {
                // SMTP errors report the status code as ErrorCode and only the inner exception
                // message; with no inner exception the message is empty. Other exceptions reach
                // the caller's catch.
                ServiceLogger.ErrorFormat("SmtpSettingsManager.SendEmail - Failed to send test email unexpected Error: " + ex.ToString());
                string innerErrorMessage = string.Empty;
                if (ex.InnerException != null)
                {
                    innerErrorMessage = ex.InnerException.Message;
                }
                settingsVerificationResult = this.CreateSmtpSettingsVerificationResult(SettingStatus.Failed, Convert.ToString(ex.StatusCode), innerErrorMessage);
            }     

            return settingsVerificationResult;
        }

        private SmtpSettingsVerificationResult CreateSmtpSettingsVerificationResult(SettingStatus settingStatus, string errorCode = "", string errorMessage = "")
        {
            SmtpSettingsVerificationResult settingsVerificationResult = new SmtpSettingsVerificationResult()
            {
                Status = settingStatus,
                ErrorCode = errorCode,
                ErrorMessage = errorMessage
            };

            return settingsVerificationResult;
        }

        /// <summary>
        /// Copies every SMTP field, including the password, so null values in the input overwrite
        /// stored ones.
        /// </summary>
        private void CopyInVOToUpdate(SmtpSettings smtpSettings, ref ServerConfigVO serverConfigVO)
        {
            serverConfigVO.SmtpServer = smtpSettings.Server;
            serverConfigVO.SmtpPort = smtpSettings.Port;
            serverConfigVO.SmtpDomain = smtpSettings.Domain;
            serverConfigVO.SmtpEnableSSL = smtpSettings.EnableSsl;
            serverConfigVO.SmtpFromAddress = smtpSettings.FromAddress;
            serverConfigVO.SmtpPassword = smtpSettings.Password;
            // Blank or whitespace recipients are removed before joining so the stored string has
            // no empty slots. For example ["a@x", " ", "b@x"] becomes "a@x,b@x".
            smtpSettings.Recipients.RemoveAll(EmptyRecipient);
            serverConfigVO.SmtpRecipients = string.Join(",", smtpSettings.Recipients);
            serverConfigVO.SmtpUseDefaultCredentials = smtpSettings.UseDefaultCredentials;
            serverConfigVO.SmtpUsername = smtpSettings.Username;
            serverConfigVO.SmtpSubjectLine = smtpSettings.Subject;
        }

        private static bool EmptyRecipient(string recipient)
        {
            return string.IsNullOrWhiteSpace(recipient);
        }
    }
}
