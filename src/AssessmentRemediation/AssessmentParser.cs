/*
 * Builds the objects used to check and fix device settings from the assessment XML. The
 * constructor loads every assessment document and merges them into one document that XPath can
 * search. Callers then ask for device items of one use, one device item by identity, or every
 * assessment item. An assessment item follows its PolicyItemReference elements to policy items and
 * keeps only those the policy marks active. Policy items follow DeviceItemReference and
 * ConditionalItemReference elements to device items, which in turn pull in parameter items and
 * value maps. Each step moves a navigator into a child or attribute and back to its parent, so the
 * caller finds it where it left it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.XPath;

using PolicyFramework;
using PolicyManager;
using Common;
using DataObjects;
using LocksmithCore;
using EapXmlRepository;

namespace AssessmentRemediation {
    internal class AssessmentParser {
        /// <summary>
        /// A device item with this identity name becomes a DeviceItemError, but only when it has no
        /// map, no certificate property reference, and neither a DB nor a FlattenMap resource.
        /// </summary>
        const String DeviceItemErrorName = "DVItemError";
        const String AssessItemTypeAttribute = "AssessItemType";
        const String AssessmentItemElement = "AssessmentItem";
        const String PolicyItemElement = "PolicyItem";
        const String DeviceItemElement = "DeviceItem";
        const String ParameterItemElement = "ParameterItem";
        const String AssessmentBehaviorElement = "AssessmentBehavior";
        const String ParameterTypeElement = "ParameterType";
        const String ParameterIdentityElement ="ParameterIdentity";
        const String ParameterValueIdentityElement = "ParameterValueIdentity";
        const String MapElement = "Map";
        const String MapItemElement = "MapItem";
        const String DerivedValueElement = "DerivedValue";
        const String RawValueElement = "RawValue";
        const String ItemUseElement = "ItemUse";
        const String PolicyItemIdentityElement = "PolicyItemIdentity";
        const String DeviceItemIdentityElement = "DeviceItemIdentity";
        const String ConfigurationItemIdentityElement = "ConfigurationItemIdentity";
        const String DeviceItemReferenceElement = "DeviceItemReference";
        const String PolicyItemReferenceElement = "PolicyItemReference";
        const String ParameterItemReferenceElement = "ParameterItemReference"; 
        const String CondtionalItemReferenceElement = "ConditionalItemReference"; 
        const String MapReferenceElement = "MapReference";
        const String CertificatePropertyReferenceElement = "CertificatePropertyReference";
        const String PropertyNameElement = "PropertyName";
        const String DelimeterElement = "Delimeter";
        const String TokenNameElement = "TokenName";
        const String CertificatePropertyElement = "CertificateProperty";
        /// <summary>
        /// A boolean attribute on a PolicyItem. When it is true and the policy's control value is
        /// empty, the policy item is left out of its assessment item.
        /// </summary>
        const String OptionalValueAttribute = "OptionalValue";
        string policySetId;
        /// <summary>
        /// Null when the parser is built from a policy set id alone. CreateAssessmentItems then
        /// throws, and PolicyConfig parameters cannot be read from the policy.
        /// </summary>
        Policy policy;
        /// <summary>
        /// Set only by CreateCsrItem and kept afterwards. Conditional parameter references and DB
        /// parameter values read it, so a DB-valued parameter throws until a CSR item has been
        /// created on this instance.
        /// </summary>
        Device currentDevice;
        DeviceValueManager deviceValManager = new DeviceValueManager();
        /// <summary>
        /// Holds all assessment documents merged into one. Each merge during loading replaces it as
        /// a whole.
        /// </summary>
        EapXmlDocument assessDoc;
        /// <summary>
        /// Built from the document's default prefix. assessUri is that prefix's namespace and is
        /// used for every MoveToChild and MoveToAttribute on assessment elements. The Name,
        /// ValueContents and ValueType attributes are read in the common namespace instead.
        /// </summary>
        XPathBuilder assessBuild;
        string assessUri;
        /// <summary>
        /// Created only by the Policy constructor, so conditional references need an instance built
        /// from a Policy.
        /// </summary>
        ConditionEvaluator conditionEval;
        /// <summary>
        /// Static, so document loading is serialized across every parser instance, not only within
        /// one.
        /// </summary>
        private static readonly Object ResourceLock = new Object();

        /// <summary>
        /// The document is loaded before the evaluator is built because ConditionEvaluator is
        /// handed the loaded document, the XPath builder and the namespace.
        /// </summary>
        internal AssessmentParser(Policy pol) {
            policy = pol;
            policySetId = pol.PolicySetId;
            OpenAndValidateAssessmentDoc();
            conditionEval = new ConditionEvaluator(policy, assessDoc, assessBuild, assessUri);
        }

        /// <summary>
        /// Leaves policy and conditionEval null, so lookups that read the policy or evaluate
        /// conditions cannot be used from an instance built this way.
        /// </summary>
        internal AssessmentParser(string polId) {
            policySetId = polId;
            OpenAndValidateAssessmentDoc();
        }
        
        internal List<DeviceItem> CreateVerificationItems() {
            return CreateItemsForUse(ItemUseType.Verification);
        }

        /// <summary>
        /// Stores dev before parsing so that parameter conditions and DB parameter values resolve
        /// against that device. The document must hold exactly one CSR device item; zero or several
        /// raise an exception.
        /// </summary>
        internal DeviceItem CreateCsrItem(Device dev) {
            currentDevice = dev;
            List<DeviceItem> items = CreateItemsForUse(ItemUseType.CSR);
            if (items.Count != 1) {
                throw LocksmithException.CreateAndProcessLocksmithException("Unable to create CSR item");
            }
            return items[0];
        }

        // Create Device Items that will be later used to identify this device.
        internal List<DeviceItem> CreateIdentityItems() {
            return CreateItemsForUse(ItemUseType.Identification);
        }

        #region create device items
        /// <summary>
        /// This method performs a super important function.  Because the couplings of devices,
        /// policies, and assessments are highly coupled, creating an item in one context
        /// requires different resources than an item in another context
        /// For example, consider a query to get the bootp password from a printer
        /// In the context of verification, the job would be:  Get the value of thisPolicyItemIdentity
        /// from the policy.  That value is, ReadOnlyValue.  Then go to the device and
        /// query for ReadOnlyValue.
        /// In the context of identification, the job would be much simpler:
        ///     Query the device for the value of thisDeviceItemIdentity.  That requires no policy values
        /// and no policy items.
        /// In the context of remediation, the job would if anything be slightly different from that
        /// of verification.
        /// The means by which we have devised access the proper resource are primarily based on the
        /// DeviceItem class with the use of subclasses.
        /// </summary>
        private List<DeviceItem> CreateItemsForUse(ItemUseType itemType) {
            
            List<DeviceItem> newDevItems = new List<DeviceItem>();

            // Selects every DeviceItem in the document, then appends a predicate built from the
            // ItemUse element name and the enum name of itemType. For example, ItemUseType.CSR
            // contributes the text CSR.
            string xPath = assessBuild.QualifiedXPathRecursiveDescendant(true, DeviceItemElement);
            xPath += assessBuild.ElementSearchString(assessDoc.DefaultPrefix, true, itemType.ToString(), ItemUseElement);

            // Each matching node is built into one device item, in document order.
            foreach (XmlNode devNode in assessDoc.SelectNodes(xPath, assessDoc.NsMgr)) {
                DeviceItem newItem = CreateAndInitDeviceItem(devNode.CreateNavigator());
                newDevItems.Add(newItem);
            }
            return newDevItems;
        }

        /// <summary>
        /// Narrows the candidates by name in XPath first, then checks the full DeviceItemIdentity
        /// with IdentityMatches. The first candidate that matches is built and returned; null comes
        /// back when none does.
        /// </summary>
        internal DeviceItem GetDeviceItem(ItemId deviceItemId) {
            DeviceItem returnedDevItem = null;
            XPathNavigator devNav;
            ItemId devIdentity;

            string xPath = String.Format("{0}[*/@{1}:{2}='{3}']", 
                assessBuild.QualifiedXPathRecursiveDescendant(true, DeviceItemElement),
                LocksmithXml.CommonPrefix, "Name", deviceItemId.Name); ;

            XmlNodeList candidateNodes = assessDoc.SelectNodes(xPath, assessDoc.NsMgr);
            foreach (XmlNode node in candidateNodes) {
                devNav = node.CreateNavigator();
                // Does the device identity match?
                devIdentity = GetIdentity(DeviceItemIdentityElement, devNav);
                if (deviceItemId.IdentityMatches(devIdentity)) {
                    returnedDevItem = CreateAndInitDeviceItem(devNav);
                    break;
                }
            }

            return returnedDevItem;
        }

        // This method is used at verification time.
        internal List<AssessmentItem> CreateAssessmentItems() {
            List<AssessmentItem> assessItems = new List<AssessmentItem>();
            XmlNodeList assessmentItemNodes;
            string xPath;
            XPathNodeIterator devNodeIt;
            XPathNavigator assessItemNav;
            List<PolicyItem> activePolicyItems, newPolicyItems;
            AssessmentItem newAssessmentItem = null;
            bool location;

            // The policy is required because both activity and behavior come from its control
            // values.
            if (policy == null) {
                throw LocksmithException.CreateAndProcessLocksmithException("Attempt to create assessment items without a policy.");
            }
            xPath = assessBuild.QualifiedXPathRecursiveDescendant(true, AssessmentItemElement);
            assessmentItemNodes = assessDoc.SelectNodes(xPath, assessDoc.NsMgr);
            // Every PolicyItemReference under each AssessmentItem is resolved. An inactive policy
            // item contributes nothing, and an active optional item with an empty value
            // contributes an empty list.
            foreach (XmlNode assessItemNode in assessmentItemNodes) {
                newPolicyItems = new List<PolicyItem>();
                assessItemNav = assessItemNode.CreateNavigator();

                location = false;
                xPath = assessBuild.QualifiedXPathRecursiveDescendant(false, PolicyItemReferenceElement);
                devNodeIt = assessItemNav.Select(xPath, assessDoc.NsMgr);
                foreach (XPathNavigator devNav in devNodeIt) {
                    location = GetActivePolicyItem(devNav.Value, out activePolicyItems);
                    if (location) {
                        newPolicyItems.AddRange(activePolicyItems);
                    }
                }
                // only if there's at least one active policy item
                // do we really have an assessment item.
                if (newPolicyItems.Count > 0) {
                    newAssessmentItem = CreateAssessmentItem(assessItemNav);
                    newAssessmentItem.PolicyItems = newPolicyItems;
                    
                    // Add device items to the item for future use.
                    foreach (PolicyItem pItem in newAssessmentItem.PolicyItems) {
                        newAssessmentItem.DeviceItems.AddRange(pItem.DeviceItems);
                    }
                    assessItems.Add(newAssessmentItem);
                }
            }
            return assessItems;
        }

        /// <summary>
        /// Reads the optional AssessItemType attribute case-insensitively and defaults to Simple.
        /// The common Name attribute becomes the item's name. Simple, and any type not listed, fall
        /// to the plain AssessmentItem. For example, AssessItemType="snmpv3" parses to SnmpV3 and
        /// yields an AssessmentItemSnmpV3.
        /// </summary>
        private AssessmentItem CreateAssessmentItem(XPathNavigator assessmentItemNav) {
            AssessItemUseType assessItemType = AssessItemUseType.Simple;
            if (assessmentItemNav.MoveToAttribute(AssessItemTypeAttribute, assessUri)) {
                assessItemType = (AssessItemUseType)Enum.Parse(typeof(AssessItemUseType), assessmentItemNav.Value, true);
                // MoveToAttribute works only from an element, so the navigator returns to the
                // element before the Name attribute is read.
                assessmentItemNav.MoveToParent();
            }
            assessmentItemNav.MoveToAttribute("Name", LocksmithXml.CommonUri);
            AssessmentItem newAssItem;
            switch(assessItemType){
                case AssessItemUseType.CaCert:
                    newAssItem = new AssessmentItemCACert(assessmentItemNav.Value, policy);
                    break;
                case AssessItemUseType.IdentityCert :
                    newAssItem = new AssessmentItemIdentityCert(assessmentItemNav.Value, policy);
                    break;
                case AssessItemUseType.SnmpV3:
                    newAssItem = new AssessmentItemSnmpV3(assessmentItemNav.Value, policy);
                    break;
                case AssessItemUseType.DiskPassword:
                    newAssItem = new AssessmentItemSecureDiskPassword(assessmentItemNav.Value, policy);
                    break;
                case AssessItemUseType.BootPassword:
                    newAssItem = new AssessmentItemBootLoaderPassword(assessmentItemNav.Value, policy);
                    break;
                case AssessItemUseType.ServiceAccessCode:
                    newAssItem = new AssessmentItemServiceAccessCode(assessmentItemNav.Value, policy);
                    break;                    
                case AssessItemUseType.Authenticate8021x:
                    newAssItem = new AssessmentItem8021xAuthentication(assessmentItemNav.Value, policy);
                    break;
                case AssessItemUseType.Firmware:
                    newAssItem = new AssessmentItemFirmwareCheck(assessmentItemNav.Value, policy);
                    break;
                case AssessItemUseType.IPSec:
                    newAssItem = new AssessmentItemIPSec(assessmentItemNav.Value, policy);
                    break;
                default:
                    newAssItem = new AssessmentItem(assessmentItemNav.Value, policy);
                    break;
            }
            // Restores the navigator to the AssessmentItem element after Name has been read.
            assessmentItemNav.MoveToParent();
            return newAssItem;
        }

        /// <summary>
        /// Validates the first assessment entry against the device schema for policySetId and the
        /// common schema. Each later entry is merged into the result under the same two schemas.
        /// </summary>
        private void OpenAndValidateAssessmentDoc() {
	   	    lock (ResourceLock) { 
                try {
                    bool fileLoaded = false;
                    bool firstTime = true;
                    assessDoc = new EapXmlDocument();
                    foreach (string file in PolicyMgr.AssessmentItemSet) {
                        if (firstTime) {
                            assessDoc.LoadAndValidateStrings(file, new string[]{PolicyMgr.GetDeviceSchema(policySetId), PolicyMgr.GetCommonSchema()});
		         		    firstTime = false;
                        } else {
                            // The merge result replaces assessDoc, so the next entry merges into
                            // everything loaded so far.
                            assessDoc = EapXml.MergeEapXmlDocument(assessDoc, file, new string[]{PolicyMgr.GetDeviceSchema(policySetId), PolicyMgr.GetCommonSchema()});
                        }
                    }
                    assessUri = null;
                    assessBuild = null;
                    // The document counts as loaded only when it has a default prefix that
                    // resolves to a namespace URI. Without one, none of the qualified XPath or
                    // child lookups could work.
                    if (assessDoc.DefaultPrefix != null) {
                        assessBuild = new XPathBuilder(assessDoc.DefaultPrefix);
                        assessUri = assessDoc.NsMgr.LookupNamespace(assessDoc.DefaultPrefix);
                        if (assessUri != null) {
                            fileLoaded = true;
                        }
                    }
                    if (!fileLoaded) {
                        throw LocksmithException.CreateAndProcessLocksmithException("Unable to load assessment document");
                    }
                } 
                catch (Exception e) {
                    throw LocksmithException.CreateAndProcessLocksmithException(e.Message);
                }
            }
        }

        /// <summary>
        /// Returns whether the referenced PolicyItem is active under the policy. When it is active,
        /// retPolItem holds the built item, or is empty when an optional item has no value. When it
        /// is inactive, retPolItem is null, so callers must check the result before using the list.
        /// </summary>
        private bool GetActivePolicyItem(string itemName, out List<PolicyItem> retPolItem) {
            bool active;
            Common.ItemId polIdentity;
            PolicyItem thisPolItem;
            List<ItemId> retIdList;
   	   	    XPathNavigator policyItemNav = ResolveItemReference(PolicyItemElement, itemName);

            retPolItem = new List<PolicyItem>();
            polIdentity = GetIdentity(PolicyItemIdentityElement, policyItemNav);
            active = IsActive(polIdentity, out retIdList);
            if (active) {
                // IsActive returns exactly one identity when active, so this loop builds the
                // policy item once.
                foreach(ItemId valId in retIdList) {
                    if (CreateAndInitPolicyItem(polIdentity, policyItemNav, out thisPolItem )) {
                        retPolItem.Add(thisPolItem);
                    }
                }
            } else {
                retPolItem = null;
            }
            return active;
        }

        /// <summary>
        /// Finds the first element named itemElementName, anywhere in the document, whose common
        /// Name attribute equals referenceName. Every reference element is turned into its target
        /// this way.
        /// </summary>
        private XPathNavigator ResolveItemReference(string itemElementName, string referenceName) {
            string xPath = assessBuild.QualifiedXPathRecursiveDescendant(true, itemElementName);
            xPath += assessBuild.AttributeSearchString(LocksmithXml.CommonPrefix, "Name", true, referenceName);
            XPathNavigator itemNav = assessDoc.SelectSingleNode(xPath, assessDoc.NsMgr).CreateNavigator();
            return itemNav;
        }

        /// <summary>
        /// Moves into the named identity child, parses it, and moves back so itemNav stays on the
        /// item element. Returns null when the child is absent.
        /// </summary>
        private Common.ItemId GetIdentity(string identityName, XPathNavigator itemNav) {
            ItemId polItemId;
            bool found = itemNav.MoveToChild(identityName, assessUri);
            if (found) {
                polItemId = CommonObjectParser.ParseItemId(itemNav);
                itemNav.MoveToParent();
            } else {
                polItemId = null;
            }
            return polItemId;
        }

        /// <summary>
        /// Activity comes from the policy control value looked up by its identity type. When
        /// active, the single returned id is that control value's identity; otherwise the list is
        /// null.
        /// </summary>
        private bool IsActive(ItemId identity, out List<ItemId> returnedPolicyIds) {
            bool active = true;
            returnedPolicyIds = new List<ItemId>();

            PolicyControlValue thisPcv = policy.GetControlValue(identity, PolicyControlValueType.ControlValueIdentity);
            
            // Does this PolicyItem have a policy control value specified ?
            if (thisPcv.GetActive()) {
                returnedPolicyIds.Add(thisPcv.ControlValueIdentity);
            } else {
                active = false;
                returnedPolicyIds = null;
            }
            return active;
        }

        /// <summary>
        /// Returns false, skipping the item, only when OptionalValue is true and the policy value
        /// is empty. An AssessmentBehavior child is required, and its case-insensitive enum name
        /// picks the PolicyItem subclass before device items are attached.
        /// </summary>
        private bool CreateAndInitPolicyItem(ItemId polIdentity, XPathNavigator itemNav, out PolicyItem returnedItem) {
            returnedItem = null;
            PolicyControlValue thisPcv;
            if (itemNav.MoveToAttribute(OptionalValueAttribute, assessUri)) {
                bool isOptional = itemNav.ValueAsBoolean;
                if (isOptional) {
                    thisPcv = policy.GetControlValue(polIdentity, PolicyControlValueType.ControlValue);
                    // Might return an empty LabelValue
                    if (thisPcv.Value.IsEmpty) {
                        return false;
                    }
                }
                // Returns to the element so the AssessmentBehavior child can be searched.
                itemNav.MoveToParent();
            }
            if (itemNav.MoveToChild(AssessmentBehaviorElement, assessUri)) {
                AssessmentBehaviorType behType = (AssessmentBehaviorType)Enum.Parse(typeof(AssessmentBehaviorType), itemNav.Value, true);
                returnedItem = CreatePolicyItem(polIdentity, behType);
                // Returns to the PolicyItem so device item references are searched beneath it, not
                // beneath the behavior element.
                itemNav.MoveToParent();
                returnedItem.DeviceItems = CreateAndInitDeviceItems(itemNav, polIdentity);
            } else {
                String msg = String.Format("Unknown behavior type for item {0}", polIdentity.Name);
                throw LocksmithException.CreateAndProcessLocksmithException(msg);
            }
            return true;
        }

        /// <summary>
        /// Maps each behavior to its PolicyItem class. CaCertificate and CaCertificateDeletion
        /// share PolicyItemCACertificate, and a behavior missing from the switch gives null.
        /// </summary>
        private PolicyItem CreatePolicyItem(ItemId polIdentity, AssessmentBehaviorType behType) {
            PolicyItem newItem;
            switch (behType) {
                case AssessmentBehaviorType.BestPossibleAvailable:
                    newItem = new PolicyItemBestPossibleAvailable(polIdentity, policy);
                    break;
                case AssessmentBehaviorType.CaCertificate:
                case AssessmentBehaviorType.CaCertificateDeletion:
                    newItem = new PolicyItemCACertificate(polIdentity, policy);
                    break;
                case AssessmentBehaviorType.Credential:
                    newItem = new PolicyItemPassword(polIdentity, policy);
                    break;
                case AssessmentBehaviorType.ExactMatch:
                    newItem = new PolicyItemExactMatch(polIdentity, policy);
                    break;
                case AssessmentBehaviorType.ExactMatchIgnoreCase: 
                    newItem = new PolicyItemExactMatchIgnoreCase(polIdentity, policy);
                    break;
                case AssessmentBehaviorType.DeviceContains:
                    newItem = new PolicyItemDeviceContains(polIdentity, policy);
                    break;
                case AssessmentBehaviorType.IdentityCertificate:
                    newItem = new PolicyItemIdentityCertificate(polIdentity, policy);
                    break;
                case AssessmentBehaviorType.MatchDevice:
                    newItem = new PolicyItemDeviceMatch(polIdentity, policy);
                    break;
                case AssessmentBehaviorType.Expiration:
                    newItem = new PolicyItemExpiration(polIdentity, policy);
                    break;
                case AssessmentBehaviorType.ExpirationCa:
                    newItem = new PolicyItemCACertExpiration(polIdentity, policy);
                    break;
                case AssessmentBehaviorType.Valid:
                    newItem = new PolicyItemCertValidation(polIdentity, policy);
                    break;
                case AssessmentBehaviorType.ValidCa:
                    newItem = new PolicyItemCACertValidation(polIdentity, policy);
                    break;
                case AssessmentBehaviorType.SnmpV3:
                    newItem = new PolicyItemV3Cred(polIdentity, policy);
                    break;
                case AssessmentBehaviorType.ExactMatchFlexible:
                    newItem = new PolicyItemExactMatchFlexible(polIdentity, policy);
                    break;
                case AssessmentBehaviorType.Acl :
                    newItem = new PolicyItemACL(polIdentity, policy);
                    break;
                case AssessmentBehaviorType.ValidateServerCertificateBestOption :
                    newItem = new PolicyItemValidateServerCert(polIdentity, policy);
                    break;
                case AssessmentBehaviorType.FirmwareMatchFromWeb:
                    newItem = new PolicyItemCheckForLatestFirmware(polIdentity, policy);
                    break;
                case AssessmentBehaviorType.SmtpMaxAttachMatch:
                    newItem = new PolicyItemCheckSmtpMaxAttach(polIdentity, policy);
                    break;
                case AssessmentBehaviorType.Check8021xUsername:
                    newItem = new PolicyItemCheck8021xUsername(polIdentity, policy);
                    break;
                case AssessmentBehaviorType.RbacMatch:
                    newItem = new PolicyItemRbacMatch(polIdentity, policy);
                    break;
                case AssessmentBehaviorType.AssignRolesMatch:
                    newItem = new PolicyItemAssignRolesMatch(polIdentity, policy);
                    break;
                case AssessmentBehaviorType.IPSecMatch:
                    newItem = new PolicyItemIPSecMatch(polIdentity, policy);
                    break;
                default:
                    newItem = null;
                    break;
            }
            return newItem;
        }

        /// <summary>
        /// Direct DeviceItemReference targets come first, in document order. Then each
        /// ConditionalItemReference adds one DeviceItemConditional that keeps all of its possible
        /// targets.
        /// </summary>
        private List<DeviceItem> CreateAndInitDeviceItems(XPathNavigator policyItemNav, ItemId polIdentity) {
            XPathNavigator devNav;
            DeviceItem newDevItem = null;
            List<DeviceItem> deviceItems = new List<DeviceItem>();

            // This is a reference to a DeviceItemElement
            string xPath = assessBuild.QualifiedXPathRecursiveDescendant(false, DeviceItemReferenceElement);
            foreach (XPathNavigator pNav in policyItemNav.Select(xPath, assessDoc.NsMgr)) {
                devNav = ResolveItemReference(DeviceItemElement, pNav.Value);
                newDevItem = CreateAndInitDeviceItem(devNav);
                deviceItems.Add(newDevItem);
            }

            // This is a conditionalItem reference to 
            xPath = assessBuild.QualifiedXPathRecursiveDescendant(false, CondtionalItemReferenceElement);
            foreach (XPathNavigator condNav in policyItemNav.Select(xPath, assessDoc.NsMgr)) {
                // The evaluator lists every reference the condition could select. All of them are
                // built now because the choice between them is made later.
                List<string> condReferences = conditionEval.GetConditionalReferencePossiblities(condNav.Value);
                deviceItems.Add(CreateConditionalDeviceItem(condNav.Value, condReferences));
            }
            // Leaves the navigator on the PolicyItem's parent, so a caller that keeps using
            // policyItemNav sees it one level up.
            policyItemNav.MoveToParent();
            return deviceItems;
        }

        // During assessment, the item is well known because its value for bool set
        // by the policy item is used in conjunction with conditional reference
        // strings to choose which item reference should be used.  This same reference
        // is used during remediation, but in that context, the item is all but unknown at this point.
        // A possible extension is that the policy item is encoded to exist during remediation
        // and thus an appropriate DeviceItemConditional can be created again.
        internal DeviceItem CreateConditionalDeviceItem(string referenceName, List<string> possibleReferences) {
            DeviceItemConditional newConditionalItem;
            DeviceItem newItem;
            XPathNavigator devNav;
            // Keyed by reference name. A name listed twice makes Dictionary.Add throw
            // ArgumentException.
            Dictionary<string, DeviceItem> conditionalReferences = new Dictionary<string, DeviceItem>();
            foreach (string conditionIndex in possibleReferences) {
                devNav = ResolveItemReference(DeviceItemElement, conditionIndex);
                newItem = CreateAndInitDeviceItem(devNav);
                conditionalReferences.Add(conditionIndex, newItem);
            }
            // The evaluator and the fully built candidates are handed over together, leaving the
            // choice between them to DeviceItemConditional.
            newConditionalItem = new DeviceItemConditional(referenceName, conditionEval, conditionalReferences);
            return newConditionalItem;
        }

        /// <summary>
        /// Chooses the DeviceItem subclass in a fixed order. A map comes first (MetaData use, then
        /// a FlattenMap resource, otherwise a plain mapped item), followed by a certificate
        /// property reference, a DB resource, a FlattenMap resource without a map, the DVItemError
        /// name, and finally the base class. For example, a mapped item with a FlattenMap resource
        /// and no MetaData use becomes a DeviceItemFlatten carrying the map at index 0.
        /// </summary>
        private DeviceItem CreateAndInitDeviceItem(XPathNavigator devNav) {
            string certPropRef;
            ValueMap valMap;
            DeviceItem newDevItem;
            ItemId devId, confId;
            ItemUseType itemUse;
            List<ItemUseType> itemUses = new List<ItemUseType>();

            devId = GetIdentity(DeviceItemIdentityElement, devNav);
            confId = GetIdentity(ConfigurationItemIdentityElement, devNav);

            // Reads the ItemUse children directly under the device item, each parsed
            // case-insensitively. An unknown value makes Enum.Parse throw.
            string xPath = assessBuild.QualifiedXPath(false, ItemUseElement);
            XPathNodeIterator itemUseIt = devNav.Select(xPath, assessDoc.NsMgr);
            foreach (XPathNavigator itemUseNav in itemUseIt) {
                itemUse = (ItemUseType)Enum.Parse(typeof(ItemUseType), itemUseNav.Value, true);
                itemUses.Add(itemUse);
            }
            if (GetMap(devNav, out valMap)) {
                if (itemUses.Contains(ItemUseType.MetaData)) {
                    newDevItem = new DeviceItemMetaData(devId, confId, valMap);
                } else {
                    if (devId.Resource == ResourceType.FlattenMap) {
                        newDevItem = new DeviceItemFlatten(devId, confId, /*IndexInText*/ 0,/* DecodingMap*/ valMap);
                    } else {
                        newDevItem = new DeviceItemMapped(devId, confId, valMap);
                    }
                }
            } else if (GetCertPropertyReference(devNav, out certPropRef)) {
                newDevItem = ParseCertPropertyItem(devId, confId, certPropRef);
            } else if (devId.Resource == ResourceType.DB) {
                newDevItem = new DeviceItemDb(devId, confId);
            } else if (devId.Resource == ResourceType.FlattenMap) {
                newDevItem = new DeviceItemFlatten(devId, confId, /*IndexInText*/0);
            } else if (devId.Name.Equals(DeviceItemErrorName)) {
                    newDevItem = new DeviceItemError(devId, confId);
            } else {
                newDevItem = new DeviceItem(devId, confId);
            }
            newDevItem.ItemUses = itemUses;
            // ValueContents and ValueType come from the common namespace. The navigator returns to
            // the element between the two reads because it cannot move from one attribute to
            // another by name.
            devNav.MoveToAttribute("ValueContents", LocksmithXml.CommonUri);
            newDevItem.DeviceValueContents = (ValueContentsType)Enum.Parse(typeof(ValueContentsType), devNav.Value, true);
            devNav.MoveToParent();
            devNav.MoveToAttribute("ValueType", LocksmithXml.CommonUri);
            newDevItem.DeviceValueType = (ValueTypeType)Enum.Parse(typeof(ValueTypeType), devNav.Value, true);
            devNav.MoveToParent();
            
			List<DatParameter> assessParameters;
			List<DatParameter> remediateParameters;
            // Each parameter lands in the assessment list, the remediation list or both, according
            // to its ParameterType.
            CreateAndInitParameterItems(devNav, out assessParameters, out remediateParameters);
            newDevItem.DatAssessmentParameters = assessParameters;
            newDevItem.DatRemediationParameters = remediateParameters;
            
            return newDevItem;
        }

        /// <summary>
        /// Looks up the CertificateProperty named certRef anywhere in the document and copies its
        /// optional PropertyName, Delimeter and TokenName. Only the first character of Delimeter is
        /// kept, so a value of ", " gives ','.
        /// </summary>
        private DeviceItem ParseCertPropertyItem(ItemId devItemId, ItemId configItemId, String certRef) {
            DeviceItemCertificateProperty newItem = new DeviceItemCertificateProperty(devItemId, configItemId);
            string xPath = assessBuild.QualifiedXPathRecursiveDescendant(false, CertificatePropertyElement);
            xPath += assessBuild.AttributeSearchString(LocksmithXml.CommonPrefix, "Name", true, certRef);
            XPathNavigator certPropNav = assessDoc.SelectSingleNode(xPath, assessDoc.NsMgr).CreateNavigator();
            if (certPropNav.MoveToChild(PropertyNameElement, assessUri)) {
                newItem.PropertyName = certPropNav.Value;
                certPropNav.MoveToParent();
            }
            if (certPropNav.MoveToChild(DelimeterElement, assessUri)) {
                newItem.Delimeter = certPropNav.Value[0];
                certPropNav.MoveToParent();
            }
            if (certPropNav.MoveToChild(TokenNameElement, assessUri)) {
                newItem.TokenName = certPropNav.Value ;
            }
            return newItem;
        }

        private bool GetCertPropertyReference(XPathNavigator devNav, out String certRef) {
            bool ret;
            if (devNav.MoveToChild(CertificatePropertyReferenceElement, assessUri)) {
                certRef = devNav.Value;
                devNav.MoveToParent();
                ret = true;
            } else {
                certRef = null;
                ret = false;
            }
            return ret;
        }

        /// <summary>
        /// Collects parameter names first: direct ParameterItemReference values in document order,
        /// then conditional ones. Conditional parameter references are resolved right away against
        /// currentDevice, unlike device-item conditions, which are deferred. Each collected name is
        /// then turned into a parameter.
        /// </summary>
        private void CreateAndInitParameterItems(XPathNavigator devNav, out List<DatParameter> assessParameters, out List<DatParameter> remediateParameters) {
            List<string> paramRefs = new List<string>();
            assessParameters = new List<DatParameter>();
            remediateParameters = new List<DatParameter>();
            
            string xPath = assessBuild.QualifiedXPathRecursiveDescendant(false, ParameterItemReferenceElement);
            foreach (XPathNavigator pNav in devNav.Select(xPath, assessDoc.NsMgr)) {
                paramRefs.Add(pNav.Value);
            }

            xPath = assessBuild.QualifiedXPathRecursiveDescendant(false, CondtionalItemReferenceElement);
            foreach (XPathNavigator condNav in devNav.Select(xPath, assessDoc.NsMgr)) {
                paramRefs.Add(conditionEval.GetConditionalItemReference(condNav.Value, currentDevice, null));
            }
            foreach (string paramRef in paramRefs) {
                 InitAndAddParameterItem(paramRef, assessParameters, remediateParameters);
            }
        }

        /// <summary>
        /// A Both parameter goes into both lists as the same object; Get goes only to assessment
        /// and Set only to remediation. The value is resolved before the type is read, so an
        /// unavailable value throws even for a Set-only parameter.
        /// </summary>
        private void InitAndAddParameterItem(string paramRef, List<DatParameter> assessParameters, List<DatParameter> remediateParameters) {
            XPathNavigator paramNav = ResolveItemReference(ParameterItemElement, paramRef);
            DatParameter newParam = new DatParameter();
            newParam.Id = GetIdentity(ParameterIdentityElement, paramNav);
            newParam.ParameterValueId = GetIdentity(ParameterValueIdentityElement, paramNav);
            newParam.ParameterValue = GetParameterValue(newParam.ParameterValueId, paramNav).ValueAsString();
            paramNav.MoveToChild(ParameterTypeElement, assessUri);
            ParameterType type = (ParameterType)Enum.Parse(typeof(ParameterType), paramNav.Value, true);
            if (type == ParameterType.Both || type == ParameterType.Get) {
                assessParameters.Add(newParam);
            }
            if (type == ParameterType.Both || type == ParameterType.Set) {
                remediateParameters.Add(newParam);
            }
        }

        /// <summary>
        /// Takes the value from the policy for a PolicyConfig identity when a policy is present. It
        /// takes it from the device database for a DB identity when currentDevice is set, and
        /// throws in any other case. A MapReference on the parameter then translates the value
        /// through MapConfigFromDevice.
        /// </summary>
        private LabelValue GetParameterValue(ItemId parameterId, XPathNavigator paramNav) {
            ValueMap vm;
            LabelValue value = null, mappedValue;
            if (parameterId.Resource == ResourceType.PolicyConfig && policy != null) {
                PolicyControlValue pcv = policy.GetControlValue(parameterId, PolicyControlValueType.ControlValue);
                value = pcv.Value;
            } else if (parameterId.Resource == ResourceType.DB && currentDevice != null) {
                paramNav.MoveToAttribute("ValueContents", LocksmithXml.CommonUri);
                ValueContentsType dValueContents = (ValueContentsType)Enum.Parse(typeof(ValueContentsType), paramNav.Value, true);
                paramNav.MoveToParent();
                paramNav.MoveToAttribute("ValueType", LocksmithXml.CommonUri);
                ValueTypeType dValueType = (ValueTypeType)Enum.Parse(typeof(ValueTypeType), paramNav.Value, true);
                paramNav.MoveToParent();
                value = deviceValManager.GetDeviceDbValue(parameterId, currentDevice);
            } else {
                throw LocksmithException.CreateAndProcessLocksmithException("Value not available for parameter");
            }
            if (GetMap(paramNav, out vm)) {
                // The translated value written to mappedValue replaces the raw value in the
                // result.
                vm.MapConfigFromDevice(value, out mappedValue);
                return mappedValue;
            }
            return value;

        }

        /// <summary>
        /// Reads the MapReference child and builds a ValueMap named after it from the matching Map
        /// element, then moves back to the item. Returns false with a null map when there is no
        /// MapReference.
        /// </summary>
        private bool GetMap(XPathNavigator itemNav, out ValueMap newMap) {
            bool foundMap = false;
            newMap = null;
            if (itemNav.MoveToChild(MapReferenceElement, assessUri)) {
                // Built a path to the map element.
                string xPath = assessBuild.QualifiedXPathRecursiveDescendant(false, MapElement);
                xPath += assessBuild.AttributeSearchString(LocksmithXml.CommonPrefix, "Name", true, itemNav.Value);

                XPathNavigator mapNav = assessDoc.SelectSingleNode(xPath, assessDoc.NsMgr).CreateNavigator();
                if (mapNav != null) {
                    foundMap = true;
                    newMap = new ValueMap(itemNav.Value);
                    // Every element child of the Map is treated as a map item, in document order.
                    XPathNodeIterator mapItemNavIt = mapNav.SelectChildren(XPathNodeType.Element);
                    foreach (XPathNavigator mapItemNav in mapItemNavIt) {
                        newMap.AddItem(ParseMapItem(mapItemNav));
                    } 
                }
                itemNav.MoveToParent();
            }
            return foundMap;
        }

        /// <summary>
        /// Each map item pairs a DerivedValue with a RawValue, each read by GetValue from its first
        /// element child.
        /// </summary>
        private MapItem ParseMapItem(XPathNavigator mapItemNav) {
            MapItem thisMapItem = new MapItem();
            mapItemNav.MoveToChild(DerivedValueElement, assessUri);
            thisMapItem.DerivedValue = GetValue(mapItemNav);
            mapItemNav.MoveToParent();
            mapItemNav.MoveToChild(RawValueElement, assessUri);
            thisMapItem.RawValue = GetValue(mapItemNav);
            mapItemNav.MoveToParent();
            return thisMapItem;
        }

        /// <summary>
        /// Moves to the first element child. A ChoiceRef is looked up by id through ChoiceManager
        /// and its label is copied; a LabelValue is parsed directly; anything else throws. The
        /// navigator is moved back to the original element before returning.
        /// </summary>
        internal LabelValue GetValue(XPathNavigator valueNav) {
            LabelValue value = null;
            valueNav.MoveToChild(XPathNodeType.Element);
            if (valueNav.LocalName.Equals("ChoiceRef")) {
                ChoiceValue cv = ChoiceManager.Instance.ChoiceById(valueNav.Value);
                value = new LabelValue(cv.ChoiceLabelValue);
            } else if (valueNav.LocalName.Equals("LabelValue")) {
                value = CommonObjectParser.ParseLabelValue(valueNav);
            } else {
                throw LocksmithException.CreateAndProcessLocksmithException("Invalid assessment xml map value");
            }
            valueNav.MoveToParent();
            return value;
        }
        #endregion
    }
}
