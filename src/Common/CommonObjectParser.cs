using System;
using System.Xml.XPath;
using DataObjects;
using EapXmlRepository;

namespace Common
{
    /// <summary>
    /// Reads item ids and label values in the common (lscommon) form of the policy-set documents.
    /// </summary>
    public static class CommonObjectParser
    {
        /// <summary>
        /// The id of the identity element the navigator is on (lscommon Name, Usage and Resource).
        /// </summary>
        public static ItemId ParseItemId(XPathNavigator identityNav)
        {
            string resource = identityNav.GetAttribute("Resource", LocksmithXml.CommonUri);
            return new ItemId(identityNav.GetAttribute("Name", LocksmithXml.CommonUri),
                identityNav.GetAttribute("Usage", LocksmithXml.CommonUri),
                resource.Length == 0 ? ResourceType.PolicyLabel : (ResourceType)Enum.Parse(typeof(ResourceType), resource, true));
        }

        /// <summary>
        /// The value of the lscommon:LabelValue element the navigator is on.
        /// </summary>
        public static LabelValue ParseLabelValue(XPathNavigator labelValueNav)
        {
            return ParseLabelValue(labelValueNav.OuterXml);
        }

        /// <summary>
        /// The value of an lscommon:LabelValue element given as text.
        /// </summary>
        public static LabelValue ParseLabelValue(string labelValueXml)
        {
            return LabelValueXml.FromXml(labelValueXml);
        }
    }
}
