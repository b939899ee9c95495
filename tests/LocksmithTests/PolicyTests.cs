/*
 * Checks policies built from the policy-set templates: which labels each template holds and
 * activates, how settings change and survive a rebuild from the policy XML, how the assessment
 * set's XML cross-references resolve, and how the migrator and export encryption treat the
 * document. Each test builds new Policy objects from a PolicyVO that carries only metadata, so the
 * template for the set id supplies the content. Reload rebuilds a policy from its serialized XML,
 * which shows that a change reached the document and not only the in-memory objects.
 * LoadAssessmentSet merges the assessment item files into one validated document, and the
 * cross-reference test queries it with XPath built from that document's default prefix.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using AssessmentRemediation;
using BusinessObjects;
using Common;
using EapXmlRepository;
using PolicyFramework;
using PolicyManager;
using Xunit;

namespace LocksmithTests
{
    /// <summary>
    /// Checks the template and assessment data that ship with the policy sets, not how a policy is
    /// edited.
    /// </summary>
    public class PolicySetDataTests
    {
        /// <summary>
        /// The PolicyVO has no PolicyXML, only a set id, so what the policy contains comes from
        /// that set's template; the name just repeats the id.
        /// </summary>
        private static Policy FromTemplate(string policySetId)
        {
            return new Policy(new PolicyVO { PolicyMetaDataVO = new PolicyMetaDataVO { PolicySetId = policySetId, Name = policySetId } });
        }

        /// <summary>
        /// The first file is loaded and validated on its own, and each later file is merged into
        /// the result with the same two schemas, so the result holds every file's items. If
        /// AssessmentItemSet is empty, the method returns null.
        /// </summary>
        private static EapXmlDocument LoadAssessmentSet()
        {
            string[] schemas = { PolicyMgr.GetDeviceSchema("PolicySetHPBest"), PolicyMgr.GetCommonSchema() };
            EapXmlDocument document = null;
            foreach (string file in PolicyMgr.AssessmentItemSet)
            {
                // A new document is needed only for the first file, because each later merge takes
                // the document built so far.
                if (document == null)
                {
                    document = new EapXmlDocument();
                    document.LoadAndValidateStrings(file, schemas);
                }
                else
                {
                    document = EapXml.MergeEapXmlDocument(document, file, schemas);
                }
            }
            return document;
        }

        private static List<string> Texts(XmlNode node, string xPath, EapXmlDocument document)
        {
            return node.SelectNodes(xPath, document.NsMgr).Cast<XmlNode>().Select(n => n.Value ?? n.InnerText).ToList();
        }

        /// <summary>
        /// The base template is at version 3.1 with every label active. The blank template has the
        /// same number of labels but none of them active. The limited template activates a strict
        /// subset of the labels, and its root element carries its set id.
        /// </summary>
        [Fact]
        public void TemplatesGiveTheSetsPoliciesAtTheLatestVersion()
        {
            Policy basePolicy = FromTemplate("PolicySetHPBest");
            Policy limited = FromTemplate("PolicySetHPDemo");
            Policy blank = FromTemplate("PolicySetBlank");

            Assert.Equal("3.1", basePolicy.Version);
            Assert.Equal(basePolicy.PolicyLabels.Count(), basePolicy.ActivePolicyLabels.Count());
            Assert.Equal(basePolicy.PolicyLabels.Count(), blank.PolicyLabels.Count());
            Assert.Empty(blank.ActivePolicyLabels);
            // The range is 1 to one less than the base label count. For example, with 40 labels
            // the limited template must activate between 1 and 39 of them.
            Assert.InRange(limited.ActivePolicyLabels.Count(), 1, basePolicy.PolicyLabels.Count() - 1);
            // The namespace URI comes from the "policy" prefix, so PolicyType must be a namespaced
            // attribute; a plain unqualified attribute would read as empty.
            Assert.Equal("PolicySetHPDemo", limited.PolicyDoc.DocumentElement.GetAttribute("PolicyType", limited.PolicyDoc.NsMgr.LookupNamespace("policy")));
        }

        /// <summary>
        /// Every reference in the merged set must name an item defined in it, the identity label of
        /// every policy item must be active in the base policy, and each item kind and behavior
        /// that the parser knows must appear at least once.
        /// </summary>
        [Fact]
        public void EveryAssessmentItemOfTheSetIsActiveInTheBasePolicyAndItsReferencesResolve()
        {
            EapXmlDocument set = LoadAssessmentSet();
            XPathBuilder build = new XPathBuilder(set.DefaultPrefix);
            Policy policy = FromTemplate("PolicySetHPBest");
            // This attribute step reads the Name of an identity in the common namespace and is
            // appended to element paths below.
            string name = "@" + LocksmithXml.CommonPrefix + ":Name";

            // The recursive-descendant form finds AssessmentItem elements at any depth; the
            // non-recursive QualifiedXPath used below is evaluated relative to one item.
            List<XmlNode> assessmentItems = set.SelectNodes(build.QualifiedXPathRecursiveDescendant(true, "AssessmentItem"), set.NsMgr).Cast<XmlNode>().ToList();
            List<string> policyItems = Texts(set, build.QualifiedXPathRecursiveDescendant(true, "PolicyItem") + "/" + name, set);
            List<string> deviceItems = Texts(set, build.QualifiedXPathRecursiveDescendant(true, "DeviceItem") + "/" + name, set);
            // Each PolicyItemReference text of each assessment item must be the Name of some
            // PolicyItem in the set.
            foreach (XmlNode item in assessmentItems)
            {
                foreach (string reference in Texts(item, build.QualifiedXPath(false, "PolicyItemReference"), set))
                {
                    Assert.Contains(reference, policyItems);
                }
            }
            foreach (XmlNode policyItem in set.SelectNodes(build.QualifiedXPathRecursiveDescendant(true, "PolicyItem"), set.NsMgr))
            {
                // Single() requires exactly one identity name per policy item; none, or more than
                // one, throws and fails the test.
                string label = Texts(policyItem, build.QualifiedXPath(false, "PolicyItemIdentity") + "/" + name, set).Single();
                // The label is passed as the assertion message, so a failure names the inactive
                // label.
                Assert.True(policy.GetControlValue(new ItemId(label), PolicyControlValueType.ControlValueIdentity).GetActive(), label);
                foreach (string reference in Texts(policyItem, build.QualifiedXPath(false, "DeviceItemReference"), set))
                {
                    Assert.Contains(reference, deviceItems);
                }
            }

            // One item for each kind the assessment parser makes (AssessItemUseType, AssessmentBehaviorType).
            string[] itemTypes = { "CaCert", "IdentityCert", "SnmpV3", "DiskPassword", "BootPassword", "ServiceAccessCode", "Authenticate8021x", "Firmware", "IPSec" };
            string[] behaviors =
            {
                "BestPossibleAvailable", "CaCertificate", "CaCertificateDeletion", "Credential", "ExactMatch", "ExactMatchIgnoreCase",
                "DeviceContains", "IdentityCertificate", "MatchDevice", "Expiration", "ExpirationCa", "Valid", "ValidCa", "SnmpV3",
                "ExactMatchFlexible", "Acl", "ValidateServerCertificateBestOption", "FirmwareMatchFromWeb", "SmtpMaxAttachMatch",
                "Check8021xUsername", "RbacMatch", "AssignRolesMatch", "IPSecMatch"
            };
            // Except leaves the listed kinds that never appear, so an empty result means each kind
            // is used at least once. Extra kinds in the set do not fail the test.
            List<string> presentTypes = Texts(set, build.QualifiedXPathRecursiveDescendant(true, "AssessmentItem") + "/@" + set.DefaultPrefix + ":AssessItemType", set);
            Assert.Empty(itemTypes.Except(presentTypes));
            // At least one item has no AssessItemType attribute, so the set also holds plain
            // items; the next test expects the plain AssessmentItem class among the parsed kinds.
            Assert.Contains(assessmentItems, item => item.Attributes.GetNamedItem("AssessItemType", set.NsMgr.LookupNamespace(set.DefaultPrefix)) == null);
            // Behaviors are element texts, not attributes, so Texts falls back to InnerText for
            // them.
            Assert.Empty(behaviors.Except(Texts(set, build.QualifiedXPathRecursiveDescendant(true, "AssessmentBehavior"), set)));

            string uses = build.QualifiedXPathRecursiveDescendant(true, "DeviceItem");
            // ElementSearchString narrows the DeviceItems by their ItemUse child, and exactly one
            // DeviceItem must match CSR.
            Assert.Single(set.SelectNodes(uses + build.ElementSearchString(set.DefaultPrefix, true, "CSR", "ItemUse"), set.NsMgr).Cast<XmlNode>());
            List<string> identities = Texts(set, uses + build.ElementSearchString(set.DefaultPrefix, true, "Identification", "ItemUse")
                + "/" + build.QualifiedXPath(false, "DeviceItemIdentity") + "/" + name, set);
            // The Identification items must include all five device identities; further identities
            // are allowed.
            Assert.Empty(new[] { "DVMacAddress", "DVIpAddress", "DVSerialNumber", "DVDeviceModel", "DVDeviceName" }.Except(identities));
        }

        /// <summary>
        /// The base template activates every label, so its assessment yields one item object per
        /// AssessmentItem element, covering each concrete item class, and every item has device
        /// items. The blank template yields none, and the limited template yields a strict subset.
        /// </summary>
        [Fact]
        public void AnAssessmentOfATemplatePolicyHasAnItemOfEachKindForItsActiveLabelsOnly()
        {
            List<AssessmentItem> items = new Assessment(FromTemplate("PolicySetHPBest")).AssessmentItems;
            EapXmlDocument set = LoadAssessmentSet();
            int elements = set.SelectNodes(new XPathBuilder(set.DefaultPrefix).QualifiedXPathRecursiveDescendant(true, "AssessmentItem"), set.NsMgr).Count;
            string[] kinds =
            {
                "AssessmentItem", "AssessmentItemCACert", "AssessmentItemIdentityCert", "AssessmentItemSnmpV3", "AssessmentItemSecureDiskPassword",
                "AssessmentItemBootLoaderPassword", "AssessmentItemServiceAccessCode", "AssessmentItem8021xAuthentication", "AssessmentItemFirmwareCheck", "AssessmentItemIPSec"
            };

            // This equality holds only because the first test shows every base label active, so no
            // element is dropped.
            Assert.Equal(elements, items.Count);
            // Distinct collapses the many items that share a class, and both lists are sorted
            // before the comparison, so a missing or extra class fails the test.
            Assert.Equal(kinds.OrderBy(k => k), items.Select(item => item.GetType().Name).Distinct().OrderBy(k => k));
            Assert.All(items, item => Assert.NotEmpty(item.DeviceItems));
            Assert.Empty(new Assessment(FromTemplate("PolicySetBlank")).AssessmentItems);
            Assert.InRange(new Assessment(FromTemplate("PolicySetHPDemo")).AssessmentItems.Count, 1, items.Count - 1);
        }
    }

    /// <summary>
    /// Checks how label lookups, settings, reloads, display dependencies, the migrator and export
    /// encryption behave on template policies.
    /// </summary>
    public class PolicyLabelRuleTests
    {
        /// <summary>
        /// The policy name plays no part in these tests, so any name works.
        /// </summary>
        private static Policy FromTemplate(string policySetId)
        {
            return new Policy(new PolicyVO { PolicyMetaDataVO = new PolicyMetaDataVO { PolicySetId = policySetId, Name = "p" } });
        }

        /// <summary>
        /// Gets the control value of the given kind for the label and sets it; callers then pass it
        /// to SetPolicyValue to apply it to the policy.
        /// </summary>
        private static PolicyControlValue Setting(Policy policy, string label, PolicyControlValueType type, bool value)
        {
            PolicyControlValue setting = policy.GetControlValue(new ItemId(label), type);
            setting.SetValue(value);
            return setting;
        }

        /// <summary>
        /// Only the serialized XML and the set id are carried over, so whatever did not reach
        /// PolicyXml is lost, which lets the tests check persistence.
        /// </summary>
        private static Policy Reload(Policy policy)
        {
            return new Policy(new PolicyVO { PolicyXML = policy.PolicyXml, PolicyMetaDataVO = new PolicyMetaDataVO { PolicySetId = policy.PolicySetId } });
        }

        /// <summary>
        /// A label is found by name whatever its resource type. An unknown name gives no label
        /// instance, but it still gives a control value that is inactive and empty. Turning a
        /// label's boolean off takes it out of the active labels.
        /// </summary>
        [Fact]
        public void LabelsAreFoundByNameAndAreActiveOnlyWhenIncludedAndValid()
        {
            Policy policy = FromTemplate("PolicySetHPDemo");

            // Both ItemIds resolve to the same instance, so adding ResourceType.PolicyControl does
            // not change the lookup.
            Assert.Same(policy.GetPolicyLabelInstance(new ItemId("PLFips140")), policy.GetPolicyLabelInstance(new ItemId("PLFips140", ResourceType.PolicyControl)));
            Assert.Null(policy.GetPolicyLabelInstance(new ItemId("PLNoSuchLabel")));
            Assert.True(policy.GetControlValue(new ItemId("PLFips140"), PolicyControlValueType.ControlValueIdentity).GetActive());
            Assert.False(policy.GetControlValue(new ItemId("PLSnmpV3Credentials"), PolicyControlValueType.ControlValueIdentity).GetActive());
            // An unknown label gives an object rather than null, so callers can test it without a
            // null check.
            PolicyControlValue unknown = policy.GetControlValue(new ItemId("PLNoSuchLabel"), PolicyControlValueType.ControlValue);
            Assert.False(unknown.GetActive());
            Assert.True(unknown.Value.IsEmpty);
            // The control value holds the allowed strengths as a list, in this order.
            Assert.Equal(new[] { "high", "medium" }, policy.GetControlValue(new ItemId("PLEwsEncryptionStrength"), PolicyControlValueType.ControlValue).Value.ValueAsList());

            // Setting the boolean to false on an active label takes it out of ActivePolicyLabels,
            // and its identity then reports inactive.
            policy.SetPolicyValue(Setting(policy, "PLFips140", PolicyControlValueType.BooleanValue, false));
            Assert.DoesNotContain(policy.ActivePolicyLabels, label => label.Name == "PLFips140");
            Assert.False(policy.GetControlValue(new ItemId("PLFips140"), PolicyControlValueType.ControlValueIdentity).GetActive());
        }

        /// <summary>
        /// SetPolicyValue returns only real changes. An IPSec value edited in place is applied by
        /// FinalizePolicyValue instead. A reload shows that all three edits reached the XML.
        /// </summary>
        [Fact]
        public void ChangesReportWhatChangedAndAreWrittenToTheDocument()
        {
            Policy policy = FromTemplate("PolicySetHPDemo");

            // Including the label the first time reports one change; setting the same value again
            // reports none.
            Assert.Single(policy.SetPolicyValue(Setting(policy, "PLSnmpV3Credentials", PolicyControlValueType.IncludesValue, true)));
            Assert.Empty(policy.SetPolicyValue(Setting(policy, "PLSnmpV3Credentials", PolicyControlValueType.IncludesValue, true)));
            PolicyControlValue erase = policy.GetControlValue(new ItemId("PLSecureFileEraseMode"), PolicyControlValueType.ItemValue);
            erase.SetValue("secureSanitizeErase");
            Assert.Single(policy.SetPolicyValue(erase));
            Assert.Equal("secureSanitizeErase", policy.GetPolicyLabelInstance(new ItemId("PLSecureFileEraseMode")).Value.ValueAsString());
            // The IPSec value is a nested object changed through ValueIPSecItem rather than
            // SetValue, so FinalizePolicyValue applies it to the policy.
            PolicyControlValue ipSec = policy.GetControlValue(new ItemId("PLIPSec"), PolicyControlValueType.ItemValue);
            ipSec.Value.ValueIPSecItem.PolicyStatus = "Disabled";
            policy.FinalizePolicyValue(ipSec);

            Policy reloaded = Reload(policy);
            Assert.True(reloaded.GetPolicyLabelInstance(new ItemId("PLSnmpV3Credentials")).IsIncluded);
            Assert.Equal("secureSanitizeErase", reloaded.GetPolicyLabelInstance(new ItemId("PLSecureFileEraseMode")).Value.ValueAsString());
            Assert.Equal("Disabled", reloaded.GetPolicyLabelInstance(new ItemId("PLIPSec")).Value.ValueIPSecItem.PolicyStatus);
            // A part that was not edited, the first address template's local range, keeps its
            // template value through the IPSec write.
            Assert.Equal("useIpv4Address", reloaded.GetPolicyLabelInstance(new ItemId("PLIPSec")).Value.ValueIPSecItem.AddressTemplates[0].LocalAddressRange.IPAddress);
        }

        [Fact]
        public void ALabelThePolicyLacksIsAddedFromItsTypeWhenSet()
        {
            Policy policy = FromTemplate("PolicySetHPBest");
            // The cast assumes the label element exists; if it did not, RemoveChild would throw on
            // a null reference.
            XmlElement label = (XmlElement)policy.PolicyDoc.SelectSingleNode("//policy:PolicyLabel[policy:Name='PLKeyLength']", policy.PolicyDoc.NsMgr);
            label.ParentNode.RemoveChild(label);
            // Reload rebuilds the policy from the XML that no longer has the element.
            policy = Reload(policy);
            Assert.Null(policy.GetPolicyLabelInstance(new ItemId("PLKeyLength")));

            // The label is absent, so it reads as inactive before anything is set.
            PolicyControlValue included = Setting(policy, "PLKeyLength", PolicyControlValueType.IncludesValue, false);
            Assert.False(included.GetActive());
            // No change is reported, since the label was not active before and is not active
            // after, yet the reload below shows that the label element was written.
            Assert.Empty(policy.SetPolicyValue(included));

            // The label is rebuilt from its type with the default value and stays excluded, as it
            // was set.
            PolicyLabel added = Reload(policy).GetPolicyLabelInstance(new ItemId("PLKeyLength"));
            Assert.False(added.IsIncluded);
            Assert.Equal("2048", added.Value.ValueAsString());
            // The choices come from the label's type, here in ascending order.
            Assert.Equal(new[] { "2048", "4096" }, policy.PossibleChoices(new ItemId("PLKeyLength"), PolicyControlValueType.ItemValue).Select(c => c.ChoiceLabelValue.ValueAsString()));
        }

        /// <summary>
        /// The display data for the set is loaded with the display, policy and common schemas, and
        /// PolicyReferenceManager answers which labels depend on which. The choices of an option
        /// show which of them enables its dependent labels.
        /// </summary>
        [Fact]
        public void TheDisplayTreeNamesTheLabelsThatDependOnALabelAndItsEnablingChoices()
        {
            Policy policy = FromTemplate("PolicySetHPDemo");
            EapXmlDocument displayData = new EapXmlDocument();
            displayData.LoadAndValidateStrings(PolicyMgr.GetDisplayData(policy.PolicySetId),
                new[] { PolicyMgr.GetDisplaySchema(policy.PolicySetId), PolicyMgr.GetPolicySchema(policy.PolicySetId), PolicyMgr.GetCommonSchema() });
            PolicyReferenceManager references = new PolicyReferenceManager(displayData, policy.PolicySetId);

            ItemId option = new ItemId("PLSecureDiskPasswordOption");
            // Child and parent lookups are inverses for this pair.
            Assert.Equal(new[] { "PLManualPassword" }, references.GetDisplayChildReferences(option).Select(id => id.Name));
            Assert.Equal("PLSecureDiskPasswordOption", references.GetParentId(new ItemId("PLManualPassword")).Name);
            // The option's own parent is not a node with a policy identity.
            Assert.False(references.HasPolicyIdentity(references.GetParentId(option)));
            // Only the second choice enables the dependent label; the order comes from
            // PossibleChoices.
            Assert.Equal(new[] { false, true }, policy.PossibleChoices(option, PolicyControlValueType.ItemValue).Select(c => c.IsEnabledChoice));

            ItemId category = new ItemId("CategoryDeviceDiscovery", ResourceType.PolicyControl);
            // For a category, IncludesValue reports whether it is included in this policy: true
            // for device discovery and false for stored data under the limited template.
            Assert.True(references.GetControlValue(category, PolicyControlValueType.IncludesValue, policy).Value.ValueAsBool());
            Assert.False(references.GetControlValue(new ItemId("CategoryStoredData", ResourceType.PolicyControl), PolicyControlValueType.IncludesValue, policy).Value.ValueAsBool());
            // A category has no item value, so asking for one gives null.
            Assert.Null(references.GetControlValue(category, PolicyControlValueType.ItemValue, policy));
        }

        /// <summary>
        /// An upgrade is needed only once the certificate creator is included and set to the
        /// matching choice. Writing the RA subject name through the migrator clears that need after
        /// a reload.
        /// </summary>
        [Fact]
        public void SymantecCertificatesNeedTheRaSubjectNameWhichTheMigratorWrites()
        {
            Policy policy = FromTemplate("PolicySetHPDemo");
            Assert.False(PolicyMigrator.IsSymantecUpgradeRequired(policy));
            policy.SetPolicyValue(Setting(policy, "PLCertificateCreator", PolicyControlValueType.IncludesValue, true));
            PolicyControlValue creator = policy.GetControlValue(new ItemId("PLCertificateCreator"), PolicyControlValueType.ItemValue);
            creator.SetValue("symantec");
            policy.SetPolicyValue(creator);
            Assert.True(PolicyMigrator.IsSymantecUpgradeRequired(policy));

            // The subject-name label is included first; the migrator then writes its value
            // straight into the policy XML.
            policy.SetPolicyValue(Setting(policy, "PLSymantecRACertificateSubjectName", PolicyControlValueType.IncludesValue, true));
            new PolicyMigrator().ApplyElementValue(policy.PolicyDoc, new XPathBuilder(policy.PolicyDoc.DefaultPrefix), "PLSymantecRACertificateSubjectName", "CN=ra.example.test");
            Policy reloaded = Reload(policy);
            Assert.False(PolicyMigrator.IsSymantecUpgradeRequired(reloaded));
            Assert.Equal("CN=ra.example.test", reloaded.GetPolicyLabelInstance(new ItemId("PLSymantecRACertificateSubjectName")).Value.ValueAsString());
        }

        /// <summary>
        /// The exported form validates against the encrypted-policy schema, and the plain XML fails
        /// it. Decrypting with the same pass phrase gives a document that validates against the
        /// policy and common schemas with the "policy" default prefix.
        /// </summary>
        [Fact]
        public void AnExportedPolicyMatchesTheEncryptedPolicySchemaAndDecryptsToThePolicy()
        {
            Policy policy = FromTemplate("PolicySetHPBest");
            string original = policy.PolicyXml;
            // EncryptXml changes PolicyDoc in place, which is why the plain XML is copied first.
            DataProtection.EncryptXml(policy.PolicyDoc, "policy:Policy", "pass phrase", string.Empty);
            EapXmlDocument exported = new EapXmlDocument();
            exported.LoadAndValidateStrings(policy.PolicyDoc.OuterXml, new[] { PolicyMgr.GetEncryptedPolicySchema() });
            Assert.Throws<System.Xml.Schema.XmlSchemaValidationException>(() => new EapXmlDocument().LoadAndValidateStrings(original, new[] { PolicyMgr.GetEncryptedPolicySchema() }));

            // The import goes through a plain XmlDocument; DecryptXml works on it in place, so its
            // InnerXml afterwards is the decrypted policy.
            XmlDocument imported = new XmlDocument();
            imported.LoadXml(exported.OuterXml);
            Assert.Equal(DataProtection.DecryptionStatus.Success, DataProtection.DecryptXml(imported, "pass phrase", string.Empty));
            EapXmlDocument decrypted = new EapXmlDocument();
            decrypted.LoadAndValidateStrings(imported.InnerXml, new[] { PolicyMgr.GetPolicySchema("PolicySetBlank"), PolicyMgr.GetCommonSchema() });
            Assert.Equal("policy", decrypted.DefaultPrefix);
        }
    }
}
