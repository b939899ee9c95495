using System.Xml;
using System.Xml.Linq;

namespace LocksmithBusinessLogic.PolicyMgmt
{
    /// <summary>
    /// Provides extension methods for document types, allowing conversion
    /// between XmlDocument and XDocument.
    /// </summary>
    /// <remarks>
    /// These methods are helpful when integrating code that uses different 
    /// XML representation models (<c>XmlDocument</c> vs <c>XDocument</c>), 
    /// removing the need to manually load streams or readers in most cases.
    /// </remarks>
    public static class DocumentExtensions
    {
        /// <summary>
        /// Converts an <see cref="XDocument"/> to an <see cref="XmlDocument"/>.
        /// </summary>
        /// <param name="xDocument">
        /// The source LINQ to XML document to convert. 
        /// Cannot be <c>null</c>.
        /// </param>
        /// <returns>
        /// A new <see cref="XmlDocument"/> containing the same XML content.
        /// </returns>
        public static XmlDocument ToXmlDocument(this XDocument xDocument)
        {
            var xmlDocument = new XmlDocument();

            // CreateReader streams the XDocument's nodes without serializing them to text first;
            // disposing the reader as soon as Load returns releases it.
            using (var xmlReader = xDocument.CreateReader())
            {
                xmlDocument.Load(xmlReader);
            }

            return xmlDocument;
        }

        /// <summary>
        /// Converts an <see cref="XmlDocument"/> to an <see cref="XDocument"/>.
        /// </summary>
        /// <param name="xmlDocument">
        /// The source <see cref="XmlDocument"/> to convert. 
        /// Cannot be <c>null</c>.
        /// </param>
        /// <returns>
        /// A new <see cref="XDocument"/> containing the same XML content.
        /// </returns>
        public static XDocument ToXDocument(this XmlDocument xmlDocument)
        {
            // The reader is disposed on return, which is safe because XDocument.Load has fully
            // consumed it by then.
            using (var nodeReader = new XmlNodeReader(xmlDocument))
            {
                // MoveToContent skips any XML declaration, whitespace and comments before the root
                // element, so XDocument.Load starts at the root and those leading nodes are not
                // carried into the result.
                nodeReader.MoveToContent();

                return XDocument.Load(nodeReader);
            }
        }
    }
}
