using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace PolicyManager
{
    /// <summary>
    /// The documents of the policy sets: schemas, the assessment-item set, display data, policy
    /// types and templates. They are embedded in this assembly from src/PolicyData as resources
    /// named "PolicyData.&lt;file name&gt;". The sets of TemplateManager share one set of schemas,
    /// display data and policy types; each set has its own template.
    /// </summary>
    public static class PolicyMgr
    {
        private const string ResourcePrefix = "PolicyData.";

        /// <summary>
        /// The assessment documents, merged in this order by the assessment parser.
        /// </summary>
        private static readonly string[] AssessmentItemFiles =
        {
            "AssessmentDeviceItems.xml",
            "AssessmentItems.xml"
        };

        /// <summary>
        /// The text of each assessment document.
        /// </summary>
        public static IEnumerable<string> AssessmentItemSet
        {
            get { return AssessmentItemFiles.Select(ReadData).ToList(); }
        }

        public static string GetCommonSchema()
        {
            return ReadData("LsCommon.xsd");
        }

        /// <summary>
        /// The schema of the assessment documents.
        /// </summary>
        public static string GetDeviceSchema(string policySetId)
        {
            return ReadData("Device.xsd");
        }

        public static string GetPolicySchema(string policySetId)
        {
            return ReadData("Policy.xsd");
        }

        /// <summary>
        /// The schema of an exported policy: the policy element replaced by its encrypted data.
        /// </summary>
        public static string GetEncryptedPolicySchema()
        {
            return ReadData("EncryptedPolicy.xsd");
        }

        public static string GetDisplaySchema(string policySetId)
        {
            return ReadData("Display.xsd");
        }

        public static string GetDisplayData(string policySetId)
        {
            return ReadData("DisplayData.xml");
        }

        /// <summary>
        /// The label types of the set (Policy/PolicyLabelTypes), validated with the policy schema.
        /// </summary>
        public static string GetPolicyTypesData(string policySetId)
        {
            return ReadData("PolicyTypes.xml");
        }

        /// <summary>
        /// The policy a new policy of the set starts from; the set id names the file.
        /// </summary>
        public static string GetPolicyTemplate(string policySetId)
        {
            return ReadData("Template" + policySetId + ".xml");
        }

        internal static string ReadData(string fileName)
        {
            Assembly assembly = typeof(PolicyMgr).Assembly;
            using (Stream stream = assembly.GetManifestResourceStream(ResourcePrefix + fileName))
            {
                if (stream == null)
                {
                    throw new FileNotFoundException("Policy data not found: " + fileName);
                }
                using (StreamReader reader = new StreamReader(stream))
                {
                    return reader.ReadToEnd();
                }
            }
        }
    }
}
