using System.Xml;
using System.Xml.Linq;

namespace EapXmlRepository
{
    /// <summary>
    /// The XDocument counterpart of EapXmlDocument: the validated document with the namespace
    /// manager and the prefix of its root element's namespace.
    /// </summary>
    public class EapXDocument : XDocument
    {
        internal EapXDocument(XDocument other, XmlNamespaceManager nsMgr, string defaultNsPrefix)
            : base(other)
        {
            NsMgr = nsMgr;
            DefaultNsPrefix = defaultNsPrefix;
        }

        public XmlNamespaceManager NsMgr { get; private set; }

        public string DefaultNsPrefix { get; private set; }
    }
}
