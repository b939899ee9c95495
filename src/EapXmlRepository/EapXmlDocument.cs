using System.Xml;

namespace EapXmlRepository
{
    /// <summary>
    /// An XmlDocument loaded from a string and validated against schemas given as strings. NsMgr
    /// holds the namespaces declared on the root element and the common namespace; DefaultPrefix
    /// is the prefix of the root element's namespace, for building XPath queries.
    /// </summary>
    public class EapXmlDocument : XmlDocument
    {
        /// <summary>
        /// Used for the root element's namespace when the document declares it without a prefix.
        /// </summary>
        internal const string UnprefixedNamespacePrefix = "default";

        public XmlNamespaceManager NsMgr { get; private set; }

        public string DefaultPrefix { get; private set; }

        /// <summary>
        /// Loads the document text, validating it against the schema texts; a schema error in the
        /// document throws XmlSchemaValidationException.
        /// </summary>
        public void LoadAndValidateStrings(string xml, string[] schemas)
        {
            using (XmlReader reader = EapXml.CreateValidatingReader(xml, schemas))
            {
                Load(reader);
            }
            SetNamespaces();
        }

        /// <summary>
        /// Adds the namespaces declared on the root element to NsMgr.
        /// </summary>
        internal void SetNamespaces()
        {
            if (NsMgr == null)
            {
                NsMgr = new XmlNamespaceManager(NameTable);
                NsMgr.AddNamespace(LocksmithXml.CommonPrefix, LocksmithXml.CommonUri);
            }
            XmlElement root = DocumentElement;
            if (root == null)
            {
                return;
            }
            foreach (XmlAttribute attribute in root.Attributes)
            {
                if (attribute.Prefix == "xmlns")
                {
                    NsMgr.AddNamespace(attribute.LocalName, attribute.Value);
                }
            }
            if (DefaultPrefix == null && root.NamespaceURI.Length > 0)
            {
                if (root.Prefix.Length > 0)
                {
                    DefaultPrefix = root.Prefix;
                }
                else
                {
                    DefaultPrefix = UnprefixedNamespacePrefix;
                    NsMgr.AddNamespace(DefaultPrefix, root.NamespaceURI);
                }
            }
        }
    }
}
