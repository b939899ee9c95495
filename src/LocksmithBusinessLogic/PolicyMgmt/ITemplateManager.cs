/*
 * Contract listing policy template names for a license type and validating a template by name.
 */
using System.Collections.Generic;
using System.ServiceModel;
using Common;

namespace LocksmithBusinessLogic.PolicyMgmt
{
    public interface ITemplateManager
    {
        List<string> GetPolicyTemplates(LicenseType licenseType);
        /// <summary>
        /// Besides the bool result, reports the template's policy set id through an out parameter.
        /// </summary>
        bool ValidatePolicyTemplate(string name, LicenseType licenseType, out string policySetId);
    }
}
