using System.Collections.Generic;
using System.Linq;
using System.Xml;

using Common;
using EapXmlRepository;
using LocksmithCore;

namespace PolicyFramework
{
    /// <summary>
    /// The display tree of a policy set (DisplayData: nested DisplayItems, each named by an
    /// lscommon identity). Items with a PolicyLabel identity show a policy label; the other
    /// items are containers. The labels below a label depend on it: its enabled choices make
    /// them valid.
    /// </summary>
    public class PolicyReferenceManager
    {
        private const string DisplayItemElement = "DisplayItem";
        private const string IdentityElement = "Identity";

        private readonly Dictionary<string, DisplayNode> nodes = new Dictionary<string, DisplayNode>();

        public PolicyReferenceManager(EapXmlDocument displayData, string policySetId)
        {
            XPathBuilder builder = new XPathBuilder(displayData.DefaultPrefix);
            Dictionary<XmlNode, DisplayNode> nodesByElement = new Dictionary<XmlNode, DisplayNode>();
            string xPath = builder.QualifiedXPathRecursiveDescendant(true, DisplayItemElement);
            // Document order puts every item after its parent.
            foreach (XmlElement item in displayData.SelectNodes(xPath, displayData.NsMgr))
            {
                XmlElement identity = (XmlElement)item.SelectSingleNode(builder.QualifiedXPath(false, IdentityElement), displayData.NsMgr);
                DisplayNode node = new DisplayNode(PolicyValueXml.ReadItemId(identity));
                nodes.Add(node.Identity.Name, node);
                nodesByElement.Add(item, node);
                DisplayNode parent;
                if (nodesByElement.TryGetValue(item.ParentNode, out parent))
                {
                    node.Parent = parent;
                    parent.Children.Add(node);
                }
            }
        }

        /// <summary>
        /// The labels below the item, at any depth.
        /// </summary>
        public List<ItemId> GetDisplayChildReferences(ItemId id)
        {
            List<ItemId> references = new List<ItemId>();
            DisplayNode node;
            if (nodes.TryGetValue(id.Name, out node))
            {
                AddLabels(node, references);
            }
            return references;
        }

        /// <summary>
        /// The identity of the item's parent; null for a top-level item.
        /// </summary>
        public ItemId GetParentId(ItemId id)
        {
            DisplayNode parent = GetNode(id).Parent;
            return parent == null ? null : parent.Identity;
        }

        /// <summary>
        /// Whether the item shows a policy label.
        /// </summary>
        public bool HasPolicyIdentity(ItemId id)
        {
            return id != null && nodes.ContainsKey(id.Name) && GetNode(id).IsLabel;
        }

        /// <summary>
        /// The identity of the label the item shows; null for a container.
        /// </summary>
        public ItemId GetPolicyIdentity(ItemId id)
        {
            DisplayNode node = GetNode(id);
            return node.IsLabel ? node.Identity : null;
        }

        /// <summary>
        /// For a label, its setting in the policy. For a container only the includes value is
        /// defined: true when every label below it is included; null for other kinds.
        /// </summary>
        public PolicyControlValue GetControlValue(ItemId id, PolicyControlValueType type, Policy policy)
        {
            DisplayNode node;
            if (!nodes.TryGetValue(id.Name, out node) || node.IsLabel)
            {
                return policy.GetControlValue(id, type);
            }
            if (type != PolicyControlValueType.IncludesValue)
            {
                return null;
            }
            bool included = GetDisplayChildReferences(id).All(label => policy.GetControlValue(label, type).Value.ValueAsBool());
            return new PolicyControlValue(id, type, Policy.CreateBoolValue(included), false);
        }

        private DisplayNode GetNode(ItemId id)
        {
            DisplayNode node;
            if (!nodes.TryGetValue(id.Name, out node))
            {
                throw LocksmithPolicyException.CreateAndProcessPolicyException("Unknown display item " + id.Name);
            }
            return node;
        }

        private static void AddLabels(DisplayNode node, List<ItemId> references)
        {
            foreach (DisplayNode child in node.Children)
            {
                if (child.IsLabel)
                {
                    references.Add(child.Identity);
                }
                AddLabels(child, references);
            }
        }

        private class DisplayNode
        {
            public DisplayNode(ItemId identity)
            {
                Identity = identity;
                Children = new List<DisplayNode>();
            }

            public ItemId Identity { get; private set; }

            public DisplayNode Parent { get; set; }

            public List<DisplayNode> Children { get; private set; }

            public bool IsLabel
            {
                get { return Identity.Resource == ResourceType.PolicyLabel; }
            }
        }
    }
}
