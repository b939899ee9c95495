/*
 * Builds one process-wide table of policy choice values on the first access to Instance. It parses
 * and validates two metadata XML strings and keys each Choice element by its Id.
 * Policy.PossibleChoices resolves ChoiceRef ids through ChoiceById.
 */
using System;
using System.Collections.Generic;
using System.Xml;

using EapXmlRepository;
using PolicyManager;

namespace PolicyFramework
{
    /// <summary>
    /// The choice values of the policy metadata (ChoiceValues and ChoiceValuesCountry), by id.
    /// </summary>
    public sealed class ChoiceManager
    {
        /// <summary>
        /// Lazy&lt;T&gt; is thread-safe by default, so concurrent first calls build the table once;
        /// an exception thrown while building is cached and rethrown on later accesses.
        /// </summary>
        private static readonly Lazy<ChoiceManager> instance = new Lazy<ChoiceManager>(() => new ChoiceManager());

        private readonly Dictionary<string, ChoiceValue> choices = new Dictionary<string, ChoiceValue>();

        private ChoiceManager()
        {
            Load(PolicyMetadata.ChoiceValues);
            Load(PolicyMetadata.ChoiceValuesCountry);
        }

        public static ChoiceManager Instance
        {
            get { return instance.Value; }
        }

        /// <summary>
        /// The choice with the id; an unknown id throws KeyNotFoundException.
        /// </summary>
        public ChoiceValue ChoiceById(string id)
        {
            return choices[id];
        }

        private void Load(string choiceValuesXml)
        {
            EapXmlDocument document = new EapXmlDocument();
            document.LoadAndValidateStrings(choiceValuesXml, new string[] { PolicyMgr.GetPolicySchema(null), PolicyMgr.GetCommonSchema() });
            XPathBuilder builder = new XPathBuilder(document.DefaultPrefix);
            string ns = document.NsMgr.LookupNamespace(document.DefaultPrefix);
            foreach (XmlElement choice in document.SelectNodes(builder.QualifiedXPath(true, "ChoiceValues", "Choice"), document.NsMgr))
            {
                string id = choice.GetAttribute("Id", ns);
                // XmlConvert.ToBoolean accepts true, false, 1 and 0; any other text throws
                // FormatException.
                bool enabled = XmlConvert.ToBoolean(choice.GetAttribute("Enabled", ns));
                // Dictionary.Add throws on a repeated id, including one that appears in both
                // documents, so ids must be unique across both.
                choices.Add(id, new ChoiceValue(id, PolicyValueXml.ReadLabelValue(choice), enabled));
            }
        }
    }
}
