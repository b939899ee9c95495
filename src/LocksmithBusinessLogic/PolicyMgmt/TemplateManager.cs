/*
 * Maps policy set ids to template names and limits which templates a license may use. A Demo
 * license sees only LimitedPolicy, and other licenses see every template. ValidatePolicyTemplate
 * returns true with the set id for an allowed name, throws UnauthorizedAccessException for a known
 * but disallowed name, and returns false for an unknown one.
 */
using Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security;

namespace LocksmithBusinessLogic.PolicyMgmt
{
    public class TemplateManager : ITemplateManager
    {
        /// <summary>
        /// Keys are policy set ids and values are template names. GetPolicyTemplateFromSetId looks
        /// entries up by key, while ValidatePolicyTemplate looks them up by value.
        /// </summary>
        internal static readonly Dictionary<string, string> PolicyTemplates = new Dictionary<string, string>
        {
            { "PolicySetBlank", "BlankPolicy" },
            { "PolicySetHPBest", "BasePolicy" },
            { "PolicySetHPDemo", "LimitedPolicy" }
        };

        public List<string> GetPolicyTemplates( LicenseType licenseType )
        {
            List<string> templates = PolicyTemplates.Values.ToList<string>();

            FilterTemplate(licenseType, ref templates);

            return templates;
        }

        public bool ValidatePolicyTemplate( string name, LicenseType licenseType, out string policySetId )
        {
            bool found = false;
            policySetId = string.Empty;
            var templates = GetPolicyTemplates(licenseType).Where(tmp => tmp == name).ToList();
            if (templates.Count == 1)
            {
                policySetId = PolicyTemplates.FirstOrDefault(x => x.Value.Contains(name)).Key;
                found = true;
            }
            else if (PolicyTemplates.Where(x => x.Value == name).ToList().Count > 0)
            {
                throw new UnauthorizedAccessException("Policy template is not allowed for Demo license.");
            }
            return found;
        }

        public string GetPolicyTemplateFromSetId ( string name )
        {
            string template = string.Empty;

            var templateName = PolicyTemplates.Where(x => x.Key == name);
            // An unknown set id returns an empty string rather than throwing.
            if(templateName.Count() > 0)
            {
                template = templateName.ToList()[0].Value;
            }
            return template;
        }

        private void FilterTemplate( LicenseType licenseType, ref List<string> templates )
        {
            if(licenseType == LicenseType.Demo)
            {
                // Removes names in place from the list that GetPolicyTemplates just built, so the
                // static dictionary is left unchanged.
                templates.RemoveAll(templat => templat != "LimitedPolicy");
            }
        }

    }
}
