using System.Text;

namespace EapXmlRepository
{
    /// <summary>
    /// Builds XPath strings whose element names are qualified with the document's default prefix.
    /// </summary>
    public class XPathBuilder
    {
        public XPathBuilder(string defaultNsPrefix)
        {
            DefaultNsPrefix = defaultNsPrefix;
        }

        public string DefaultNsPrefix { get; private set; }

        /// <summary>
        /// The path through the given elements: "/p:A/p:B" from the document root, "p:A/p:B"
        /// relative to the current node.
        /// </summary>
        public string QualifiedXPath(bool fromRoot, params string[] elements)
        {
            StringBuilder path = new StringBuilder();
            for (int i = 0; i < elements.Length; i++)
            {
                if (fromRoot || i > 0)
                {
                    path.Append('/');
                }
                path.Append(Qualify(elements[i]));
            }
            return path.ToString();
        }

        /// <summary>
        /// Every descendant with the element name: "//p:A" from the document root, ".//p:A"
        /// below the current node.
        /// </summary>
        public string QualifiedXPathRecursiveDescendant(bool fromRoot, string element)
        {
            return (fromRoot ? "//" : ".//") + Qualify(element);
        }

        /// <summary>
        /// A predicate on a child element's text: "[p:Element='value']", or with != when
        /// equal is false.
        /// </summary>
        public string ElementSearchString(string prefix, bool equal, string value, string element)
        {
            return string.Format("[{0}:{1}{2}'{3}']", prefix, element, equal ? "=" : "!=", value);
        }

        /// <summary>
        /// A predicate on an attribute: "[@p:Attribute='value']", or with != when equal is false.
        /// </summary>
        public string AttributeSearchString(string prefix, string attribute, bool equal, string value)
        {
            return string.Format("[@{0}:{1}{2}'{3}']", prefix, attribute, equal ? "=" : "!=", value);
        }

        private string Qualify(string element)
        {
            return DefaultNsPrefix + ":" + element;
        }
    }
}
