/*
 * Turns XML text into schema-checked documents. CreateValidatingReader builds a reader that checks
 * the text against schema texts and throws on any validation event.
 * EapXmlDocument.LoadAndValidateStrings loads through that reader and collects the namespaces, and
 * the public methods here either merge such a document into another or convert it to an
 * EapXDocument. LoadXDocumentNoValidate parses with no schema at all.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;

using Common;

namespace EapXmlRepository
{
    /// <summary>
    /// Loading helpers for documents given as strings.
    /// </summary>
    public static class EapXml
    {
        /// <summary>
        /// Loads and validates the document text and appends the children of its root element to
        /// the root element of the given document, which is returned.
        /// </summary>
        public static EapXmlDocument MergeEapXmlDocument(EapXmlDocument document, string xml, string[] schemas)
        {
            // The addition is loaded and validated in full before the target is touched, so text
            // that fails validation throws and leaves the target unchanged.
            EapXmlDocument addition = new EapXmlDocument();
            addition.LoadAndValidateStrings(xml, schemas);
            foreach (XmlNode child in addition.DocumentElement.ChildNodes)
            {
                // ImportNode with deep set to true copies the child and its subtree into the
                // target's context; appending a node owned by another document directly would
                // throw.
                document.DocumentElement.AppendChild(document.ImportNode(child, true));
            }
            document.SetNamespaces();
            // Prefixes the target already maps keep their own URI; only prefixes unknown to the
            // target are taken from the addition.
            foreach (string prefix in addition.NsMgr)
            {
                if (document.NsMgr.LookupNamespace(prefix) == null)
                {
                    document.NsMgr.AddNamespace(prefix, addition.NsMgr.LookupNamespace(prefix));
                }
            }
            return document;
        }

        /// <summary>
        /// Loads and validates the document text; null when it does not load or validate.
        /// </summary>
        public static EapXDocument LoadEapXDocument(string xml, string[] schemas)
        {
            try
            {
                EapXmlDocument document = new EapXmlDocument();
                document.LoadAndValidateStrings(xml, schemas);
                XDocument loaded;
                using (XmlReader reader = new XmlNodeReader(document))
                {
                    loaded = XDocument.Load(reader);
                }
                // DefaultPrefix stays null when the root element has no namespace.
                return new EapXDocument(loaded, document.NsMgr, document.DefaultPrefix);
            }
            catch (Exception ex)
            {
                LocksmithLog.ServiceLogger.Error("EapXml.LoadEapXDocument - " + ex.Message);
                return null;
            }
        }

        public static XDocument LoadXDocumentNoValidate(string xml)
        {
            return XDocument.Parse(xml);
        }

        internal static XmlReader CreateValidatingReader(string xml, string[] schemas)
        {
            XmlReaderSettings settings = new XmlReaderSettings();
            foreach (string schema in schemas)
            {
                using (XmlReader schemaReader = XmlReader.Create(new StringReader(schema)))
                {
                    // A null target namespace takes the namespace from each schema's own
                    // targetNamespace.
                    settings.Schemas.Add(null, schemaReader);
                }
            }
            settings.ValidationType = ValidationType.Schema;
            settings.ValidationFlags |= XmlSchemaValidationFlags.ReportValidationWarnings;
            // Warnings are reported too, and the handler rethrows every event, so a warning also
            // aborts the load.
            settings.ValidationEventHandler += (sender, e) => { throw e.Exception; };
            return XmlReader.Create(new StringReader(xml), settings);
        }
    }
}
