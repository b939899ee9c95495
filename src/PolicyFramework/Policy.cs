/*
 * Wraps one policy XML document and keeps three in-memory views of its PolicyLabel elements in
 * step with it: an ordered list, a lookup by name, and the source element by name. The constructor
 * parses and validates the document, falling back to the set's template when the XML is empty, and
 * indexes every label. Reads go through GetControlValue. Writes go through ApplyValue, which
 * updates the element text and the PolicyLabel together and, on the first write to a label the
 * document lacks, appends an element built from the set's label type. Label types are loaded once
 * per instance, on first use.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml;

using BusinessObjects;
using Common;
using EapXmlRepository;
using LocksmithCore;
using PolicyManager;

namespace PolicyFramework
{
    /// <summary>
    /// A policy document (policy:Policy with its policy:PolicyLabels) and the labels it holds.
    /// A policy without XML starts from its set's template. Label settings are read as
    /// PolicyControlValues and changed through SetPolicyValue and FinalizePolicyValue, which
    /// write the document; labels the document lacks are added from the set's label types.
    /// </summary>
    public class Policy
    {
        private const string PolicyElement = "Policy";
        private const string PolicyLabelsElement = "PolicyLabels";
        private const string PolicyLabelElement = "PolicyLabel";
        private const string PolicyLabelTypesElement = "PolicyLabelTypes";
        private const string PolicyLabelTypeElement = "PolicyLabelType";
        private const string NameElement = "Name";
        private const string IncludedElement = "Included";
        private const string ValidElement = "Valid";
        private const string SeverityElement = "Severity";
        private const string RemediationElement = "Remediation";
        private const string UnsupportedBehaviorElement = "UnsupportedBehavior";
        private const string ValueElement = "Value";
        private const string ChoiceRefElement = "ChoiceRef";
        private const string PolicyVersionAttribute = "PolicyVersion";

        /// <summary>
        /// Builds XPath expressions qualified with the document's default prefix, so queries match
        /// elements in the policy namespace.
        /// </summary>
        private readonly XPathBuilder builder;
        /// <summary>
        /// Namespace of the default prefix; every child lookup and every created element uses it,
        /// so elements in any other namespace are ignored.
        /// </summary>
        private readonly string policyUri;
        /// <summary>
        /// Document order of the labels; AddLabel appends, so labels added later come last.
        /// </summary>
        private readonly List<PolicyLabel> labels = new List<PolicyLabel>();
        /// <summary>
        /// Keyed by label name; Add throws on a repeated name, so a document holding two labels
        /// with the same name fails in the constructor.
        /// </summary>
        private readonly Dictionary<string, PolicyLabel> labelsByName = new Dictionary<string, PolicyLabel>();
        /// <summary>
        /// The element each indexed label was read from; ApplyValue writes through it, so it must
        /// hold the same names as labelsByName.
        /// </summary>
        private readonly Dictionary<string, XmlElement> labelElements = new Dictionary<string, XmlElement>();
        /// <summary>
        /// Filled by LabelTypes on first use and reused for the life of this object.
        /// </summary>
        private Dictionary<string, XmlElement> labelTypes;

        public Policy(PolicyVO policyData)
        {
            // Assigned first because PolicySetId, used below for the template and the schema,
            // reads through PolicyVO.
            PolicyVO = policyData;
            string policyXml = policyData.PolicyXML;
            // A null or empty PolicyXML falls back to the template of the policy's set.
            if (string.IsNullOrEmpty(policyXml))
            {
                policyXml = PolicyMgr.GetPolicyTemplate(PolicySetId);
            }
            PolicyDoc = new EapXmlDocument();
            PolicyDoc.LoadAndValidateStrings(policyXml, new string[] { PolicyMgr.GetPolicySchema(PolicySetId), PolicyMgr.GetCommonSchema() });
            builder = new XPathBuilder(PolicyDoc.DefaultPrefix);
            policyUri = PolicyDoc.NsMgr.LookupNamespace(PolicyDoc.DefaultPrefix);
            // Selects PolicyLabel elements under Policy/PolicyLabels; labels anywhere else are not
            // indexed and cannot be read or set by name.
            string xPath = builder.QualifiedXPath(true, PolicyElement, PolicyLabelsElement, PolicyLabelElement);
            foreach (XmlElement labelElement in PolicyDoc.SelectNodes(xPath, PolicyDoc.NsMgr))
            {
                // Each label is parsed here, so a label with unreadable flag or enum text makes
                // construction fail.
                AddLabel(labelElement);
            }
        }

        public PolicyVO PolicyVO { get; private set; }

        /// <summary>
        /// These metadata properties read through PolicyVO on every call, so they follow later
        /// changes to that object.
        /// </summary>
        public PolicyMetaDataVO PolicyMetaDataVO
        {
            get { return PolicyVO.PolicyMetaDataVO; }
        }

        public Guid PolicyID
        {
            get { return PolicyMetaDataVO.ID; }
        }

        public string PolicyName
        {
            get { return PolicyMetaDataVO.Name; }
        }

        public string PolicySetId
        {
            get { return PolicyMetaDataVO.PolicySetId; }
        }

        public EapXmlDocument PolicyDoc { get; private set; }

        /// <summary>
        /// The policy document as it stands, with every change made through this object.
        /// </summary>
        public string PolicyXml
        {
            get { return PolicyDoc.OuterXml; }
        }

        /// <summary>
        /// The document's PolicyVersion.
        /// </summary>
        public string Version
        {
            // GetAttribute returns an empty string, not null, when the attribute is absent.
            get { return PolicyDoc.DocumentElement.GetAttribute(PolicyVersionAttribute, policyUri); }
        }

        /// <summary>
        /// Every label of the document, in document order.
        /// </summary>
        public IEnumerable<PolicyLabel> PolicyLabels
        {
            // AsReadOnly wraps the live list, so callers see labels that ApplyValue adds later but
            // cannot modify the list.
            get { return labels.AsReadOnly(); }
        }

        /// <summary>
        /// The labels in force: included and valid.
        /// </summary>
        public IEnumerable<PolicyLabel> ActivePolicyLabels
        {
            // ToList fixes which labels are in the returned list at the time of the call; later
            // inclusion or validity changes do not add or remove entries.
            get { return labels.Where(label => label.IsIncluded && label.IsValid).ToList(); }
        }

        /// <summary>
        /// The label with the id's name; null when the document has no such label. The same
        /// instance is returned on every call.
        /// </summary>
        public PolicyLabel GetPolicyLabelInstance(ItemId id)
        {
            PolicyLabel label;
            // On a miss, TryGetValue leaves label null, and that null is returned.
            labelsByName.TryGetValue(id.Name, out label);
            return label;
        }

        /// <summary>
        /// The label's setting of the given kind. A label the document lacks gives its label
        /// type's default (or an empty value when the set has no such label), never active.
        /// </summary>
        public PolicyControlValue GetControlValue(ItemId id, PolicyControlValueType type)
        {
            XmlElement labelElement;
            PolicyLabel label = GetPolicyLabelInstance(id);
            if (label != null)
            {
                // An indexed label always has an element, because AddLabel fills both dictionaries
                // together.
                labelElement = labelElements[label.Name];
            }
            else
            {
                // The element built for a missing label is neither appended nor indexed, so a read
                // never changes the policy; each later call builds it again.
                labelElement = CreateLabelElement(id.Name);
                if (labelElement == null)
                {
                    // The set has no label type with that name: the result is an empty value,
                    // marked inactive.
                    return new PolicyControlValue(id, type, new LabelValue(), false);
                }
                // Read from the fresh element, which is not included, so the result is never
                // active.
                label = ReadLabel(labelElement);
            }

            LabelValue value;
            switch (type)
            {
                case PolicyControlValueType.IncludesValue:
                    // IncludesValue and BooleanValue map to the Included and Valid flags, returned
                    // as boolean text; for example, true gives "true".
                    value = CreateBoolValue(label.IsIncluded);
                    break;
                case PolicyControlValueType.BooleanValue:
                    value = CreateBoolValue(label.IsValid);
                    break;
                case PolicyControlValueType.DisplayControllingProperty:
                case PolicyControlValueType.ValueControllingProperty:
                case PolicyControlValueType.ValidationControllingProperty:
                    // The three controlling properties are stored as child elements named after
                    // the enum member, such as DisplayControllingProperty; a missing element reads
                    // as empty text.
                    value = new LabelValue(ChildText(labelElement, type.ToString()) ?? string.Empty);
                    break;
                default:
                    value = new LabelValue(label.Value);
                    break;
            }
            // Active means included and valid, the same test that ActivePolicyLabels uses.
            return new PolicyControlValue(id, type, value, label.IsIncluded && label.IsValid);
        }

        /// <summary>
        /// Writes the setting to its label (adding the label from its type when the document
        /// lacks it) and returns the settings that changed: the given one, or none when the label
        /// already had that setting.
        /// </summary>
        public List<PolicyControlValue> SetPolicyValue(PolicyControlValue value)
        {
            List<PolicyControlValue> changed = new List<PolicyControlValue>();
            // Only the setting that was written is reported; no other label is read or changed
            // here.
            if (ApplyValue(value))
            {
                changed.Add(value);
            }
            return changed;
        }

        /// <summary>
        /// Writes the setting to its label, as SetPolicyValue, whether or not it changes it.
        /// </summary>
        public void FinalizePolicyValue(PolicyControlValue value)
        {
            // The change flag is discarded; an unknown label still throws.
            ApplyValue(value);
        }

        /// <summary>
        /// The choices the label's type lists (ChoiceRef), in order; none for a label without
        /// choices.
        /// </summary>
        public ReadOnlyCollection<ChoiceValue> PossibleChoices(ItemId id, PolicyControlValueType choiceType)
        {
            List<ChoiceValue> choices = new List<ChoiceValue>();
            XmlElement labelType;
            // A name without a label type, or a type without ChoiceRef children, yields an empty
            // collection.
            if (LabelTypes.TryGetValue(id.Name, out labelType))
            {
                // GetElementsByTagName searches every descendant in the policy namespace, in
                // document order.
                foreach (XmlElement choiceRef in labelType.GetElementsByTagName(ChoiceRefElement, policyUri))
                {
                    // Each ChoiceRef's text is an id looked up in ChoiceManager; an id it does not
                    // hold throws KeyNotFoundException.
                    choices.Add(ChoiceManager.Instance.ChoiceById(choiceRef.InnerText));
                }
            }
            return choices.AsReadOnly();
        }

        internal static LabelValue CreateBoolValue(bool value)
        {
            // A simple bool value whose text is "true" or "false".
            return new LabelValue(XmlConvert.ToString(value), ValueContentsType.Simple, ValueTypeType.Bool);
        }

        /// <summary>
        /// The label types of the policy's set, by name.
        /// </summary>
        private Dictionary<string, XmlElement> LabelTypes
        {
            get
            {
                // Built once per Policy object from the set's types document, which is validated
                // against the same schemas as the policy.
                if (labelTypes == null)
                {
                    EapXmlDocument typesDoc = new EapXmlDocument();
                    typesDoc.LoadAndValidateStrings(PolicyMgr.GetPolicyTypesData(PolicySetId), new string[] { PolicyMgr.GetPolicySchema(PolicySetId), PolicyMgr.GetCommonSchema() });
                    XPathBuilder typesBuilder = new XPathBuilder(typesDoc.DefaultPrefix);
                    string xPath = typesBuilder.QualifiedXPath(true, PolicyElement, PolicyLabelTypesElement, PolicyLabelTypeElement);
                    labelTypes = new Dictionary<string, XmlElement>();
                    foreach (XmlElement labelType in typesDoc.SelectNodes(xPath, typesDoc.NsMgr))
                    {
                        // ChildText matches on the policy document's namespace, so a type whose
                        // Name is not found gives a null key, which Add rejects; a repeated name
                        // also throws.
                        labelTypes.Add(ChildText(labelType, NameElement), labelType);
                    }
                }
                return labelTypes;
            }
        }

        /// <summary>
        /// Writes one setting to the label's element and to its PolicyLabel together, returning
        /// true only when the stored setting changed.
        /// </summary>
        private bool ApplyValue(PolicyControlValue value)
        {
            string name = value.ControlValueIdentity.Name;
            PolicyLabel label;
            // A label not yet in the document is built from its type, appended under PolicyLabels
            // and indexed before the write, so the write then follows the same path as for
            // existing labels.
            if (!labelsByName.TryGetValue(name, out label))
            {
                XmlElement newElement = CreateLabelElement(name);
                if (newElement == null)
                {
                    // The factory logs the message before returning the exception, so this failure
                    // is always logged.
                    throw LocksmithPolicyException.CreateAndProcessPolicyException("Unknown policy label " + name);
                }
                GetLabelsElement().AppendChild(newElement);
                label = AddLabel(newElement);
            }
            XmlElement labelElement = labelElements[name];

            switch (value.ControlValueType)
            {
                case PolicyControlValueType.IncludesValue:
                    bool included = value.Value.ValueAsBool();
                    // Equal flags return false without touching the XML; a label appended just
                    // above still stays in the document in that case.
                    if (label.IsIncluded == included)
                    {
                        return false;
                    }
                    label.IsIncluded = included;
                    SetChildText(labelElement, IncludedElement, XmlConvert.ToString(included));
                    return true;
                case PolicyControlValueType.BooleanValue:
                    bool valid = value.Value.ValueAsBool();
                    if (label.IsValid == valid)
                    {
                        return false;
                    }
                    label.IsValid = valid;
                    SetChildText(labelElement, ValidElement, XmlConvert.ToString(valid));
                    return true;
                case PolicyControlValueType.DisplayControllingProperty:
                case PolicyControlValueType.ValueControllingProperty:
                case PolicyControlValueType.ValidationControllingProperty:
                    // Compared as text against the current child; a missing child reads as null,
                    // so writing any non-null text creates the child and reports a change.
                    string text = value.Value.ValueAsString();
                    if (text == ChildText(labelElement, value.ControlValueType.ToString()))
                    {
                        return false;
                    }
                    SetChildText(labelElement, value.ControlValueType.ToString(), text);
                    return true;
                case PolicyControlValueType.ControlValueIdentity:
                    // The identity is not a stored setting, so nothing is written.
                    return false;
                default:
                    // The Value element is rewritten first, then its old and new inner XML are
                    // compared; identical XML means no change is reported.
                    XmlElement valueElement = ChildElement(labelElement, ValueElement);
                    string oldXml = valueElement.InnerXml;
                    PolicyValueXml.WriteLabelValue(valueElement, value.Value);
                    if (valueElement.InnerXml == oldXml)
                    {
                        return false;
                    }
                    // The PolicyLabel gets a new LabelValue built from the written value, so later
                    // reads agree with the document.
                    label.Value = new LabelValue(value.Value);
                    return true;
            }
        }

        private PolicyLabel AddLabel(XmlElement labelElement)
        {
            // The three indexes are filled together here; a duplicate name throws
            // ArgumentException at the dictionary Add.
            PolicyLabel label = ReadLabel(labelElement);
            labels.Add(label);
            labelsByName.Add(label.Name, label);
            labelElements.Add(label.Name, labelElement);
            return label;
        }

        private PolicyLabel ReadLabel(XmlElement labelElement)
        {
            PolicyLabel label = new PolicyLabel(ChildText(labelElement, NameElement));
            // XmlConvert.ToBoolean accepts true, false, 1 and 0; any other text throws
            // FormatException.
            label.IsIncluded = XmlConvert.ToBoolean(ChildText(labelElement, IncludedElement));
            label.IsValid = XmlConvert.ToBoolean(ChildText(labelElement, ValidElement));
            // Parsed ignoring case; text that names no member of the enum throws
            // ArgumentException.
            label.Severity = (SeverityType)Enum.Parse(typeof(SeverityType), ChildText(labelElement, SeverityElement), true);
            label.Remediation = (RemediationType)Enum.Parse(typeof(RemediationType), ChildText(labelElement, RemediationElement), true);
            label.UnsupportedBehavior = (UnsupportedBehaviorType)Enum.Parse(typeof(UnsupportedBehaviorType), ChildText(labelElement, UnsupportedBehaviorElement), true);
            label.Value = PolicyValueXml.ReadLabelValue(ChildElement(labelElement, ValueElement));
            return label;
        }

        /// <summary>
        /// A new PolicyLabel element for the label from its type: not included, valid, with the
        /// type's severity, remediation, unsupported behavior and value. Null when the set has no
        /// such label.
        /// </summary>
        private XmlElement CreateLabelElement(string name)
        {
            XmlElement labelType;
            if (!LabelTypes.TryGetValue(name, out labelType))
            {
                return null;
            }
            // SetChildText appends Name, Included and Valid first, then the four copied children
            // follow, which gives the new element that child order.
            XmlElement labelElement = CreatePolicyElement(PolicyLabelElement);
            SetChildText(labelElement, NameElement, name);
            SetChildText(labelElement, IncludedElement, XmlConvert.ToString(false));
            SetChildText(labelElement, ValidElement, XmlConvert.ToString(true));
            foreach (string element in new string[] { SeverityElement, RemediationElement, UnsupportedBehaviorElement, ValueElement })
            {
                // ImportNode deep-copies the type's child into the policy document, because nodes
                // from another document cannot be appended directly; if the type lacks one of
                // these children, this call fails.
                labelElement.AppendChild(PolicyDoc.ImportNode(ChildElement(labelType, element), true));
            }
            return labelElement;
        }

        private XmlElement GetLabelsElement()
        {
            // PolicyLabels is created under the root when absent, so the first new label can be
            // added even to a document that has no labels.
            XmlElement labelsElement = ChildElement(PolicyDoc.DocumentElement, PolicyLabelsElement);
            if (labelsElement == null)
            {
                labelsElement = CreatePolicyElement(PolicyLabelsElement);
                PolicyDoc.DocumentElement.AppendChild(labelsElement);
            }
            return labelsElement;
        }

        private XmlElement CreatePolicyElement(string localName)
        {
            // Uses the default prefix and the policy namespace so that new elements match what
            // ChildElement and the XPath queries look for.
            return PolicyDoc.CreateElement(PolicyDoc.DefaultPrefix, localName, policyUri);
        }

        private XmlElement ChildElement(XmlElement parent, string localName)
        {
            foreach (XmlNode child in parent.ChildNodes)
            {
                // Only direct element children in the policy namespace match, and the first match
                // wins; text, comments and deeper descendants are skipped.
                if (child.NodeType == XmlNodeType.Element && child.LocalName == localName && child.NamespaceURI == policyUri)
                {
                    return (XmlElement)child;
                }
            }
            return null;
        }

        private string ChildText(XmlElement parent, string localName)
        {
            XmlElement child = ChildElement(parent, localName);
            // Null, not empty, for a missing child; ApplyValue compares against it and
            // GetControlValue substitutes an empty string.
            return child == null ? null : child.InnerText;
        }

        private void SetChildText(XmlElement parent, string localName, string text)
        {
            XmlElement child = ChildElement(parent, localName);
            if (child == null)
            {
                // A missing child is appended after the parent's existing children.
                child = CreatePolicyElement(localName);
                parent.AppendChild(child);
            }
            // Setting InnerText replaces all of the child's content, including any nested
            // elements.
            child.InnerText = text;
        }
    }
}
