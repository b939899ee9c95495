/*
 * Contract for reading and updating SMTP settings and verifying them. One verify overload takes a
 * stored entry's id, the other a settings object passed directly.
 */
using System.Collections.Generic;
using System.ServiceModel;
using BusinessObjects;
using System;

namespace LocksmithBusinessLogic.SystemMgmt
{
    public interface ISmtpSettingsManager
    {
        IList<SmtpSettings> GetSmtpSettings();
        void UpdateSmtpSettings(Guid id, SmtpSettings smtpSettings);
        SmtpSettingsVerificationResult VerifySmtpSettings(Guid id);
        SmtpSettingsVerificationResult VerifySmtpSettings(SmtpSettings smtpSettings);
    }
}
