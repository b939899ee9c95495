using System;
using System.Collections.Generic;
using System.Xml;

using Common;
using EapXmlRepository;

namespace PolicyFramework
{
    /// <summary>
    /// What changes when a policy of an older version is brought to the policy set's version
    /// (3.1). The shipped set has that one version: no label of an earlier version was renamed,
    /// merged or dropped, so the id, container and uninclude lists are empty for every version,
    /// and an older policy only gains the labels of the set it lacks. PcvTypes are the settings
    /// carried over for a migrated label.
    /// </summary>
    public class PolicyMigrator
    {
        private const string SymantecCreator = "symantec";
        private const string CertificateCreatorLabel = "PLCertificateCreator";
        private const string SymantecSubjectNameLabel = "PLSymantecRACertificateSubjectName";

        public static readonly PolicyControlValueType[] PcvTypes =
        {
            PolicyControlValueType.IncludesValue,
            PolicyControlValueType.BooleanValue,
            PolicyControlValueType.ItemValue
        };

        /// <summary>
        /// Labels whose settings are set again from the set's label types.
        /// </summary>
        public static List<ItemId> GetPcvMigrations(string version)
        {
            return new List<ItemId>();
        }

        /// <summary>
        /// Pairs (new id, old id): the old label's value becomes the new label's valid flag.
        /// </summary>
        public static List<KeyValuePair<ItemId, ItemId>> GetValidToValidMigrations(string version)
        {
            return new List<KeyValuePair<ItemId, ItemId>>();
        }

        /// <summary>
        /// Pairs (new container, old container): the old container's includes value moves to the
        /// new one.
        /// </summary>
        public static List<KeyValuePair<ItemId, ItemId>> GetContainerIncludes(string version)
        {
            return new List<KeyValuePair<ItemId, ItemId>>();
        }

        /// <summary>
        /// Pairs (new id, old id) whose settings all move to the new id.
        /// </summary>
        public static List<KeyValuePair<ItemId, ItemId>> GetContainerMigrations(string version)
        {
            return new List<KeyValuePair<ItemId, ItemId>>();
        }

        /// <summary>
        /// Labels taken out of the policy.
        /// </summary>
        public static List<ItemId> GetUnincludes(string version)
        {
            return new List<ItemId>();
        }

        /// <summary>
        /// True when the policy has identity certificates made by the Symantec certificate
        /// authority (PLCertificateCreator) without the RA certificate subject name that
        /// authority needs (PLSymantecRACertificateSubjectName not included).
        /// </summary>
        public static bool IsSymantecUpgradeRequired(Policy policy)
        {
            PolicyLabel creator = policy.GetPolicyLabelInstance(new ItemId(CertificateCreatorLabel));
            PolicyLabel subjectName = policy.GetPolicyLabelInstance(new ItemId(SymantecSubjectNameLabel));
            return creator != null && creator.IsIncluded
                && string.Equals(creator.Value.ValueAsString(), SymantecCreator, StringComparison.OrdinalIgnoreCase)
                && (subjectName == null || !subjectName.IsIncluded);
        }

        /// <summary>
        /// Writes the text as the single value of the label's value in the policy document.
        /// </summary>
        public void ApplyElementValue(EapXmlDocument policyDoc, XPathBuilder xPath, string labelName, string value)
        {
            string labelPath = xPath.QualifiedXPath(true, "Policy", "PolicyLabels", "PolicyLabel")
                + xPath.ElementSearchString(xPath.DefaultNsPrefix, true, labelName, "Name");
            XmlElement valueElement = (XmlElement)policyDoc.SelectSingleNode(labelPath + "/" + xPath.QualifiedXPath(false, "Value"), policyDoc.NsMgr);
            LabelValue labelValue = PolicyValueXml.ReadLabelValue(valueElement);
            labelValue.SetValue(value);
            PolicyValueXml.WriteLabelValue(valueElement, labelValue);
        }
    }
}
