/*
 * Converts between XML elements of the policy-set documents and ItemId and LabelValue objects, in
 * both directions. ReadLabelValue and WriteLabelValue pick the value's shape by the same
 * precedence: dictionary entries, then RBAC roles, then assign roles, then an IPsec policy, and
 * otherwise a plain list. A value written here therefore reads back in the same shape. Lookups go
 * through Children, which matches direct children by local name in the common namespace.
 * CreateElement writes every element in that namespace, so reading and writing agree.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

using Common;
using EapXmlRepository;

namespace PolicyFramework
{
    /// <summary>
    /// Item ids and label values as the policy-set documents write them (common namespace, see
    /// LsCommon.xsd). An id is an element with the lscommon Name, Usage and Resource attributes.
    /// A value is lscommon:LabelValue with ValueContents and ValueType attributes holding Value
    /// elements (a list), Entry elements with a Key (a dictionary), RbacRole or AssignRole
    /// elements (role lists) or an IPSec element (an IPsec policy).
    /// </summary>
    internal static class PolicyValueXml
    {
        private const string LabelValueElement = "LabelValue";
        private const string ValueElement = "Value";
        private const string EntryElement = "Entry";
        private const string RbacRoleElement = "RbacRole";
        private const string PermissionElement = "Permission";
        private const string AssignRoleElement = "AssignRole";
        private const string IPSecElement = "IPSec";

        /// <summary>
        /// Rooted at IPSec in the common namespace, so it deserializes the IPSec child that Child
        /// finds and serializes to an element that Child finds again on a later read.
        /// </summary>
        private static readonly XmlSerializer IPSecSerializer = new XmlSerializer(typeof(IPSec), new XmlRootAttribute(IPSecElement) { Namespace = LocksmithXml.CommonUri });

        internal static ItemId ReadItemId(XmlElement identity)
        {
            // GetAttribute gives an empty string for an absent attribute, so an id without
            // Resource is taken as a policy label. Any other text is parsed ignoring case, so
            // "policylabel" gives PolicyLabel, and an unknown name makes Enum.Parse throw.
            string resource = identity.GetAttribute("Resource", LocksmithXml.CommonUri);
            return new ItemId(identity.GetAttribute("Name", LocksmithXml.CommonUri),
                identity.GetAttribute("Usage", LocksmithXml.CommonUri),
                resource.Length == 0 ? ResourceType.PolicyLabel : (ResourceType)Enum.Parse(typeof(ResourceType), resource, true));
        }

        /// <summary>
        /// The value of the lscommon:LabelValue element below the given element.
        /// </summary>
        internal static LabelValue ReadLabelValue(XmlElement parent)
        {
            // The parent must have an lscommon:LabelValue child. Its two attributes are read
            // without a namespace, as WriteLabelValue writes them, and each must name a member of
            // its enum (case ignored).
            XmlElement labelValue = Child(parent, LabelValueElement);
            LabelValue value = new LabelValue(
                (ValueContentsType)Enum.Parse(typeof(ValueContentsType), labelValue.GetAttribute("ValueContents"), true),
                (ValueTypeType)Enum.Parse(typeof(ValueTypeType), labelValue.GetAttribute("ValueType"), true));
            // Every shape is collected first and the first non-empty one wins, so an element
            // holding both Entry and Value children reads as a dictionary and its Value children
            // are ignored.
            List<XmlElement> entries = Children(labelValue, EntryElement);
            List<XmlElement> rbacRoles = Children(labelValue, RbacRoleElement);
            List<XmlElement> assignRoles = Children(labelValue, AssignRoleElement);
            XmlElement ipSec = Child(labelValue, IPSecElement);
            if (entries.Count > 0)
            {
                Dictionary<string, string> dictionary = new Dictionary<string, string>();
                foreach (XmlElement entry in entries)
                {
                    // Dictionary.Add throws on a repeated Key. Example: Entry Key="a" with text
                    // "1" and Entry Key="b" with text "2" give {a: 1, b: 2}.
                    dictionary.Add(entry.GetAttribute("Key"), entry.InnerText);
                }
                value.SetValue(dictionary);
            }
            else if (rbacRoles.Count > 0)
            {
                value.SetValue(rbacRoles.ConvertAll(ReadRbacRole));
            }
            else if (assignRoles.Count > 0)
            {
                value.SetValue(assignRoles.ConvertAll(ReadAssignRole));
            }
            else if (ipSec != null)
            {
                using (XmlReader reader = new XmlNodeReader(ipSec))
                {
                    value.SetValue((IPSec)IPSecSerializer.Deserialize(reader));
                }
            }
            else
            {
                // This fallback also takes a LabelValue with no children, which gives an empty
                // list. Example: Value children "x" and "y" give the list ["x", "y"].
                value.SetValue(Children(labelValue, ValueElement).ConvertAll(item => item.InnerText));
            }
            return value;
        }

        /// <summary>
        /// Replaces the content of the given element by the value's lscommon:LabelValue.
        /// </summary>
        internal static void WriteLabelValue(XmlElement parent, LabelValue value)
        {
            XmlDocument document = parent.OwnerDocument;
            // RemoveAll drops the parent's attributes as well as its children, so afterwards the
            // parent holds only the new LabelValue.
            parent.RemoveAll();
            XmlElement labelValue = CreateElement(document, LabelValueElement);
            labelValue.SetAttribute("ValueContents", value.ValueContents.ToString());
            labelValue.SetAttribute("ValueType", value.ValueType.ToString());
            parent.AppendChild(labelValue);
            // Same precedence as ReadLabelValue: the first non-null property decides the shape and
            // the other properties are not written.
            if (value.ValueDictionary != null)
            {
                foreach (KeyValuePair<string, string> pair in value.ValueDictionary)
                {
                    XmlElement entry = CreateElement(document, EntryElement);
                    entry.SetAttribute("Key", pair.Key);
                    // A null entry value is written as empty text, so it reads back as an empty
                    // string rather than null.
                    entry.InnerText = pair.Value ?? string.Empty;
                    labelValue.AppendChild(entry);
                }
            }
            else if (value.ValueListRbac != null)
            {
                value.ValueListRbac.ForEach(role => labelValue.AppendChild(WriteRbacRole(document, role)));
            }
            else if (value.ValueListAssignRole != null)
            {
                value.ValueListAssignRole.ForEach(role => labelValue.AppendChild(WriteAssignRole(document, role)));
            }
            else if (value.ValueIPSecItem != null)
            {
                // The serializer writes text that is parsed into a separate document. ImportNode
                // copies that document's root into this one, because a node from another document
                // cannot be appended directly.
                StringWriter text = new StringWriter();
                IPSecSerializer.Serialize(text, value.ValueIPSecItem);
                XmlDocument ipSec = new XmlDocument();
                ipSec.LoadXml(text.ToString());
                labelValue.AppendChild(document.ImportNode(ipSec.DocumentElement, true));
            }
            else
            {
                // Each list item becomes one Value element, in list order.
                foreach (string item in value.ValueAsList())
                {
                    XmlElement valueElement = CreateElement(document, ValueElement);
                    valueElement.InnerText = item ?? string.Empty;
                    labelValue.AppendChild(valueElement);
                }
            }
        }

        private static RbacRole ReadRbacRole(XmlElement element)
        {
            RbacRole role = new RbacRole();
            role.RoleType = element.GetAttribute("RoleType");
            role.DeviceRole = element.GetAttribute("DeviceRole");
            role.DeviceRoleName = element.GetAttribute("DeviceRoleName");
            // XmlConvert.ToBoolean accepts only true, false, 1 or 0, so a missing or different
            // DefaultAccessGranted or Selected attribute throws here.
            role.DefaultAccessGranted = XmlConvert.ToBoolean(element.GetAttribute("DefaultAccessGranted"));
            role.Permissions = Children(element, PermissionElement).ConvertAll(permission => new RolePermission
            {
                PermissionValue = permission.InnerText,
                Selected = XmlConvert.ToBoolean(permission.GetAttribute("Selected"))
            });
            return role;
        }

        private static XmlElement WriteRbacRole(XmlDocument document, RbacRole role)
        {
            XmlElement element = CreateElement(document, RbacRoleElement);
            element.SetAttribute("RoleType", role.RoleType ?? string.Empty);
            element.SetAttribute("DeviceRole", role.DeviceRole ?? string.Empty);
            element.SetAttribute("DeviceRoleName", role.DeviceRoleName ?? string.Empty);
            element.SetAttribute("DefaultAccessGranted", XmlConvert.ToString(role.DefaultAccessGranted));
            // Null role strings become empty attributes and a null Permissions list writes no
            // Permission elements, so every role gets the attributes ReadRbacRole reads.
            foreach (RolePermission permission in role.Permissions ?? new List<RolePermission>())
            {
                XmlElement permissionElement = CreateElement(document, PermissionElement);
                permissionElement.SetAttribute("Selected", XmlConvert.ToString(permission.Selected));
                permissionElement.InnerText = permission.PermissionValue ?? string.Empty;
                element.AppendChild(permissionElement);
            }
            return element;
        }

        private static AssignRole ReadAssignRole(XmlElement element)
        {
            return new AssignRole
            {
                Name = element.GetAttribute("Name"),
                Type = element.GetAttribute("Type"),
                RoleName = element.GetAttribute("RoleName"),
                SignInMethod = element.GetAttribute("SignInMethod")
            };
        }

        private static XmlElement WriteAssignRole(XmlDocument document, AssignRole role)
        {
            XmlElement element = CreateElement(document, AssignRoleElement);
            element.SetAttribute("Name", role.Name ?? string.Empty);
            element.SetAttribute("Type", role.Type ?? string.Empty);
            element.SetAttribute("RoleName", role.RoleName ?? string.Empty);
            element.SetAttribute("SignInMethod", role.SignInMethod ?? string.Empty);
            return element;
        }

        private static XmlElement CreateElement(XmlDocument document, string localName)
        {
            // Children matches on namespace and local name, not prefix, so these elements are
            // found again on read whatever prefix the document maps to the common namespace.
            return document.CreateElement(LocksmithXml.CommonPrefix, localName, LocksmithXml.CommonUri);
        }

        private static XmlElement Child(XmlElement parent, string localName)
        {
            List<XmlElement> children = Children(parent, localName);
            return children.Count == 0 ? null : children[0];
        }

        private static List<XmlElement> Children(XmlElement parent, string localName)
        {
            List<XmlElement> children = new List<XmlElement>();
            // Only direct children are scanned, in document order; text, comments and elements of
            // other namespaces are skipped.
            foreach (XmlNode child in parent.ChildNodes)
            {
                if (child.NodeType == XmlNodeType.Element && child.LocalName == localName && child.NamespaceURI == LocksmithXml.CommonUri)
                {
                    children.Add((XmlElement)child);
                }
            }
            return children;
        }
    }
}
