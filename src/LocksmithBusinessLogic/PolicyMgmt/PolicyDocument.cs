/*
 * Wraps a policy built from a PolicyVO and exposes its PolicyXml text within this assembly through
 * GetXML.
 */
using BusinessObjects;
using PolicyFramework;

namespace LocksmithBusinessLogic.PolicyMgmt
{
    public class PolicyDocument : Policy
    {
        public PolicyDocument(PolicyVO policyData) : base(policyData) { }

        internal string GetXML()
        {
            return this.PolicyXml;            
        }
    }
}
