using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.XPath;

using Common;
using DataObjects;
using EapXmlRepository;
using LocksmithCore;
using PolicyFramework;

namespace AssessmentRemediation
{
    // Conditional item value, evaluates all conditions contained and determines reference item value
    // Contains conditions lists that are comprised of one or more conditions

    public class ConditionEvaluator
    {
        // Private variables
        private const string             ConditionalItemElement             = "ConditionalItem";
        private const string             ConditionElement                   = "Condition";
        private const string             ItemConditionElement               = "ItemCondition";
        private const string             ConditionListElement               = "ConditionList";
        private const string             ConditionListReferenceElement      = "ConditionListReference";
        private const string             ConditionJoinAttribute             = "ConditionJoin";
        private const string             SuccessReferenceElement            = "SuccessReference";
        private const string             FailReferenceElement               = "FailReference";
        private const string             ConditionOperationAttribute        = "ConditionOperation";
        
        private Policy                   policy;
        private EapXmlDocument           assessDoc;
        private XPathBuilder             assessBuild;
        private string                   assessUri;    // uri used for qualified elements and attributes

        private Dictionary<String, ConditionalItem> itemReferenceConditions = new Dictionary<String, ConditionalItem>();


        /// Constructor that parses all of the conditional items in the assess doc
        public ConditionEvaluator(Policy pol, EapXmlDocument aDoc, XPathBuilder aBuild, string aUri)
        {
            policy      = pol;
            assessBuild = aBuild;
            assessDoc   = aDoc;
            assessUri   = aUri;
            
            // Every conditional item is parsed once here, so later lookups only evaluate the
            // prebuilt conditions.
            ParseConditionalItems();
        }


        /// Return the conditional item reference value w/o a device
        public String GetConditionalItemReference(String conditionalReferenceName)
        {
            return GetConditionalItemReference(conditionalReferenceName, null);
        }



        public List<String> GetConditionalReferencePossiblities(String conditionalReferenceName)
        {
            List<String> referencePossibilities = new List<string>();

            XPathNavigator conditionalItemNav;

            // Finds the named conditional item; if no item has that name the node is null and the
            // navigator call below throws.
            String searchXPath = assessBuild.QualifiedXPathRecursiveDescendant(true, ConditionalItemElement) + assessBuild.AttributeSearchString(LocksmithXml.CommonPrefix, "Name", true, conditionalReferenceName);
            XmlNode conditionalItemNode = assessDoc.SelectSingleNode(searchXPath, assessDoc.NsMgr);

            conditionalItemNav = conditionalItemNode.CreateNavigator();

            searchXPath = assessBuild.QualifiedXPathRecursiveDescendant(false, SuccessReferenceElement);

            foreach (XPathNavigator conditionRef in conditionalItemNav.Select(searchXPath, assessDoc.NsMgr))
            {
                // Where never returns null, so this outer check always passes; the inner Count
                // check is what drops duplicates.
                if (referencePossibilities.Where(s => s.Equals(conditionRef.Value)) != null)
                {
                    if (referencePossibilities.Where(s => s.Equals(conditionRef.Value)).Count() == 0)
                        referencePossibilities.Add(conditionRef.Value);
                }
            }

            searchXPath = assessBuild.QualifiedXPathRecursiveDescendant(false, FailReferenceElement);

            // The fail value is appended without the duplicate check, so it can appear twice if it
            // equals a success value.
            referencePossibilities.Add(conditionalItemNav.SelectSingleNode(searchXPath, assessDoc.NsMgr).Value);

            return referencePossibilities;

        } // End of public List<String> GetConditionalReferencePossiblities(string conditionalReferenceName)

        // Parses all Conditional Items elements into internal classes. 
        // Pre-parsing the items only has to occur once.  Conditions are evaluated
        // at 'run-time' in the Evaluate method.
        private void ParseConditionalItems()
        {
            ConditionalItem         condItem;
            XPathNavigator          condItemNav;

            String searchXPath = assessBuild.QualifiedXPathRecursiveDescendant(true, ConditionalItemElement);
            System.Xml.XmlNodeList condItemNodes = assessDoc.SelectNodes(searchXPath, assessDoc.NsMgr);

            foreach (XmlNode node in condItemNodes)
            {
                condItemNav = node.CreateNavigator();
                condItem    = ParseConditionalItem(condItemNav);

                // Add new conditional item to item reference lookup table
                itemReferenceConditions.Add(condItem.Name, condItem);
            }
        }


        /// Returns the conditional item reference value based on 
        /// evaluating condition item's conditions
        public String GetConditionalItemReference(String conditionalReferenceName, Device currentDevice, List<DeviceValue> deviceItemValues = null)
        {
            ConditionalItem condItem;

            // Get condition item (throw an exception if not found)
            if (itemReferenceConditions.TryGetValue(conditionalReferenceName, out condItem))
            {
                return condItem.GetReferenceValue(currentDevice, deviceItemValues);
            }
            else
            {
                String errorStr = "Invalid condition item reference";
                throw LocksmithException.CreateAndProcessLocksmithException(errorStr);
            }
        }


        // This parser is used to parse condition item elements
        private ConditionalItem ParseConditionalItem(XPathNavigator condItemNav)
        {
            ConditionalItem condItem = null;

            condItem = new ConditionalItem();

            // Parse condition item attribute(s) - item name
            condItemNav.MoveToAttribute("Name", LocksmithXml.CommonUri);
            condItem.Name = condItemNav.Value;
            // MoveToParent returns from the attribute to the element so the child search below
            // starts from the item.
            condItemNav.MoveToParent();

            // Iterate through condition elements
            String searchXPath = assessBuild.QualifiedXPath(false, ConditionElement);
            XPathNodeIterator nodeIterator = condItemNav.Select(searchXPath, assessDoc.NsMgr);

            foreach (XPathNavigator conditionNav in nodeIterator)
            {           
                ConditionList condList;

                // Get condition list
                conditionNav.MoveToChild(ConditionListReferenceElement, assessUri);
                // Each reference is resolved and parsed anew, so a list used by several conditions
                // becomes separate objects.
                condList = ParseConditionList(conditionNav.Value);
                conditionNav.MoveToParent();

                // Get success reference
                conditionNav.MoveToChild(SuccessReferenceElement, assessUri);

                // Add condition to condition item
                condItem.AddCondition(condList, conditionNav.Value);

                // Move back to condition 
                conditionNav.MoveToParent();
            }

            // Get fail reference
            condItemNav.MoveToChild(FailReferenceElement, assessUri);
            condItem.FailValue = condItemNav.Value;
            condItemNav.MoveToParent();

            return condItem;
        }


        // This parser is used to parse condition list elements
        private ConditionList ParseConditionList(String conditionListReferenceName)
        {
            ConditionList condList;

            // Search for a match on condition list
            String searchXPath = assessBuild.QualifiedXPathRecursiveDescendant(true, ConditionListElement) + assessBuild.AttributeSearchString(LocksmithXml.CommonPrefix, "Name", true, conditionListReferenceName);

            // A reference to a list name that isn't in the document gives a null node and throws
            // here.
            XPathNavigator conditionListNav = assessDoc.SelectSingleNode(searchXPath, assessDoc.NsMgr).CreateNavigator();

            // Parse condition join for matching condition list
            conditionListNav.MoveToAttribute(ConditionJoinAttribute, assessUri);
            // Parsing ignores case; a join name that isn't in ConditionJoinType throws from
            // Enum.Parse.
            ConditionJoinType condJoinType = (ConditionJoinType)Enum.Parse(typeof(ConditionJoinType), conditionListNav.Value, true);

            // Create proper condition list type
            if (condJoinType == ConditionJoinType.And)
            {
                condList = new ConditionListAnd();
            }
            else if (condJoinType == ConditionJoinType.Or)
            {
                condList = new ConditionListOr();
            }
            else if (condJoinType == ConditionJoinType.None)
            {
                condList = new ConditionListNone();
            }
            else
            {
                throw LocksmithException.CreateAndProcessLocksmithException("Unable to create condition list");
            }

            // Parse attribute(s)
            conditionListNav.MoveToParent();

            conditionListNav.MoveToAttribute("Name", LocksmithXml.CommonUri);
            condList.Name = conditionListNav.Value;

            conditionListNav.MoveToParent();
            
            // Find all item conditions  for this condition list
            searchXPath = assessBuild.QualifiedXPath(false, ItemConditionElement);

            XPathNodeIterator nodeIterator = conditionListNav.Select(searchXPath, assessDoc.NsMgr);

            // Parse all item condition
            foreach (XPathNavigator itemCondNav in nodeIterator)
            {
                condList.Conditions.Add(ParseCondition(itemCondNav));
            }
            
            return condList;
        }


        // This parser is used to parse condition elements
        private Condition ParseCondition(XPathNavigator itemCondNav)
        {
            Condition condition = null;

            // Parse operation attribute and create condition
            itemCondNav.MoveToAttribute(ConditionOperationAttribute, assessUri);
            // An operation outside Equals, NotEquals and HasValue leaves the condition null, and
            // that null is still added to the list.
            ConditionOperationType opType = (ConditionOperationType)Enum.Parse(typeof(ConditionOperationType), itemCondNav.Value, true);

            if (opType == ConditionOperationType.Equals)
            {
                condition = new ConditionEqual(policy);
            }
            else if (opType == ConditionOperationType.NotEquals)
            {
                condition = new ConditionNotEqual(policy);
            }
            else if (opType == ConditionOperationType.HasValue)
            {
                condition = new ConditionHasValue(policy);
            }

            // Go to condition parameters
            itemCondNav.MoveToParent();
            // Compare values are read as the elements that follow ItemIdentity, so they must come
            // after it in the XML.
            itemCondNav.MoveToChild("ItemIdentity", LocksmithXml.CommonUri);

            if (condition != null)
            {
                // Condition target
                condition.ConditionTarget = CommonObjectParser.ParseItemId(itemCondNav);

                // Condition compare value(s), if HasValue condition is set, no compare is required
                if (opType != ConditionOperationType.HasValue)
                {
                    // Condition compare value(s): Value or ChoiceRef, can be one or more
                    while (itemCondNav.MoveToNext(XPathNodeType.Element))
                    {
                        condition.CompareValues.Add(GetValue(itemCondNav));
                    }
                }

                // Step back to parentt
                itemCondNav.MoveToParent();
            }

            return condition;
        }


        // Get a value object
        private LabelValue GetValue(XPathNavigator valueNav)
        {
            LabelValue valueObject = null;

            // A ChoiceRef is resolved through the choice manager to its label value; any other
            // element name besides LabelValue throws.
            if (valueNav.LocalName.Equals("ChoiceRef"))
            {
                ChoiceValue choice = ChoiceManager.Instance.ChoiceById(valueNav.Value);
                valueObject = new LabelValue(choice.ChoiceLabelValue);
            }
            else if (valueNav.LocalName.Equals("LabelValue"))
            {
                valueObject = CommonObjectParser.ParseLabelValue(valueNav);
            }
            else
            {
                // Exception for invalid map value
                throw LocksmithException.CreateAndProcessLocksmithException("Invalid assessment xml map value");
            }

            return valueObject;
        }
    }
}
