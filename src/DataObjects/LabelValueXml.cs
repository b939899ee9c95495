/*
 * Turns a LabelValue into the markup of the one element PolicyValueXml writes for it, and back.
 * Both ways go through a Holder element, because the PolicyValueXml calls take a parent element.
 */
using System.Xml;
using Common;
using PolicyFramework;

namespace DataObjects
{
    /// <summary>
    /// The stored form of a LabelValue: its lscommon:LabelValue element, as the policy documents
    /// write it.
    /// </summary>
    internal static class LabelValueXml
    {
        private const string HOLDER = "Holder";

        internal static string ToXml(LabelValue value)
        {
            if (value == null)
            {
                return null;
            }
            XmlDocument document = new XmlDocument();
            XmlElement holder = document.CreateElement(HOLDER);
            document.AppendChild(holder);
            PolicyValueXml.WriteLabelValue(holder, value);
            // Only the holder's first child is kept, so the Holder wrapper is not part of the
            // stored text.
            return holder.FirstChild.OuterXml;
        }

        internal static LabelValue FromXml(string xml)
        {
            // Null and empty text both read back as null, matching what ToXml returns for a null
            // value.
            if (string.IsNullOrEmpty(xml))
            {
                return null;
            }
            XmlDocument document = new XmlDocument();
            // The stored fragment is wrapped in Holder again, so ReadLabelValue gets the same
            // parent shape that ToXml wrote into. Text that is not well-formed XML makes LoadXml
            // throw.
            document.LoadXml("<" + HOLDER + ">" + xml + "</" + HOLDER + ">");
            return PolicyValueXml.ReadLabelValue(document.DocumentElement);
        }
    }
}
