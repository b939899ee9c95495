/*
 * Compares values read from a device with policy values and records pass or fail outcomes for
 * several kinds of policy item. Each class derives from PolicyItem and does one of two things.
 * Some override Assess, which reads device values from the response and builds a
 * PolicyItemAssessmentResult. Others override AssessValue, which compares one device value with
 * the policy label's value and appends a Reason to a result it is given. Failures go through the
 * inherited DetermineFailAssessmentStatus, and a mismatch leads to
 * AddRecommendationActionToAssessResult when remediation is allowed and the label asks for
 * AutoFixForPolicy. The IPSec item runs a fixed order of checks over two IPSec structures, stops
 * at the first difference and records its ReasonId, plus the differing values for some checks.
 */
using System.Collections.Generic;
using System.Linq;
using Common;
using DataObjects;
using LocksmithCore;
using System.Text.RegularExpressions;
using System;

namespace AssessmentRemediation
{
    /// <summary>
    /// Compares two values read from the same device with each other rather than with a value from
    /// the policy label. The label supplies only the severity, the remediation type and the name.
    /// </summary>
    class PolicyItemDeviceMatch : PolicyItem
    {
        /// <summary>
        /// Assess requires exactly this many DeviceItems. Index 0 is the value under test, and
        /// index 1 takes the part of the policy value.
        /// </summary>
        private const int numOfDeviceItems = 2;

        public PolicyItemDeviceMatch(ItemId id, PolicyFramework.Policy policy)
            : base(id, policy)
        {
        }

        /// <summary>
        /// Reads the first device value, and reads the second only if the first was found. A value
        /// that was not found is handed to ProcessDeviceValueFailureResult instead of being
        /// compared. A Reason is added to the result here only when both values were found.
        /// </summary>
        internal override PolicyItemAssessmentResult Assess(McoDatResponse response, DataObjects.Device device, bool allowRemediation)
        {
            PolicyFramework.PolicyLabel policyLabel = this.policy.GetPolicyLabelInstance(this.Identity);

            PolicyItemAssessmentResult paResult = new PolicyItemAssessmentResult();
            // Severity is copied from the label before any comparison, so the returned result
            // carries it whatever the outcome.
            paResult.Severity = policyLabel.Severity;

            Reason reason = new Reason();
            reason.PolicyItemId = this.Identity;

            DeviceValue deviceValue1 = null;
            DeviceValue deviceValue2 = null;
            // Any other count is a configuration error: it is logged and thrown below, and no
            // result is returned.
            if (numOfDeviceItems == DeviceItems.Count)
            {
                deviceValue1 = DeviceItems[0].GetDeviceValue(response, device);

                if (deviceValue1.ValueStatus == DeviceValue.DeviceValueStatus.DeviceValueFound)
                {
                    deviceValue2 = DeviceItems[1].GetDeviceValue(response, device);

                    if (deviceValue2.ValueStatus == DeviceValue.DeviceValueStatus.DeviceValueFound)
                    {
                        if (deviceValue1.Value.ValuesMatch(deviceValue2.Value))
                        {
                            SetPassStatus(paResult, reason);
                        }
                        else
                        {
                            // On a mismatch the second device value is reported as the policy
                            // value and the first as the device value, matching the roles
                            // described at numOfDeviceItems.
                            reason.ReasonId = ReasonId.ValuesNotEqual;
                            reason.ReasonValues.Add(ReasonValueName.PolicyValue, new DataObjects.ReasonValue(deviceValue2.Value));
                            reason.ReasonValues.Add(ReasonValueName.DeviceValue, new DataObjects.ReasonValue(deviceValue1.Value));

                            DetermineFailAssessmentStatus(policyLabel.Remediation, policyLabel.Name, paResult, reason);
                        }

                        paResult.Reasons.Add(reason);
                    }
                    else
                    {
                        ProcessDeviceValueFailureResult(deviceValue2, policyLabel, paResult);
                    }
                }
                else
                {
                    // we got a failure value
                    ProcessDeviceValueFailureResult(deviceValue1, policyLabel, paResult);
                }
            }
            else
            {
                string message = "PolicyItemDeviceMatch.Assess - DeviceItems.Count incorrect";
                LocksmithLog.ServiceLogger.Error(message);
                throw new LocksmithException(message);
            }

            // Remediation is considered only after the outcome has been set, and only when the
            // caller allowed it and the label's remediation type is AutoFixForPolicy.
            if (RecommendationAssessmentStatus.ConfigurationMismatch == paResult.Status)
            {
                if (allowRemediation && RemediationType.AutoFixForPolicy == policyLabel.Remediation)
                {
                    // now we want to add the action
                    // Note the asymetric DeviceItem and 2 DeviceValues, one is the same or should be, as we treat the first on same as the [policy] item in the CompareableDeviceValues class 
                    AddRecommendationActionToAssessResult(DeviceItems[0], deviceValue1.Value, deviceValue2, paResult);

                }
            }

            return paResult;
        }
    }

    /// <summary>
    /// Passes when the policy label's value and the device value agree under
    /// LabelValue.ValuesMatch. PolicyItemExactMatchIgnoreCase uses ValuesMatchIgnoreCase instead.
    /// </summary>
    class PolicyItemExactMatch : PolicyItem
    {
        public PolicyItemExactMatch(ItemId id, PolicyFramework.Policy policy)
            : base(id, policy)
        {
        }

        /// <summary>
        /// Adds one Reason to result per call. On a match the Reason goes through SetPassStatus.
        /// Otherwise it is tagged ValuesNotEqual with both values attached, and
        /// DetermineFailAssessmentStatus then decides the failing status.
        /// </summary>
        internal override void AssessValue(PolicyFramework.PolicyLabel policyLabel, DeviceValue deviceValue, PolicyItemAssessmentResult result)
        {
            Reason reason = new Reason();
            reason.PolicyItemId = this.Identity;

            if (policyLabel.Value.ValuesMatch(deviceValue.Value))
            {
                SetPassStatus(result, reason);
            }
            else
            {
                reason.ReasonId = ReasonId.ValuesNotEqual;
                reason.ReasonValues.Add(ReasonValueName.PolicyValue, new ReasonValue(policyLabel.Value));
                reason.ReasonValues.Add(ReasonValueName.DeviceValue, new ReasonValue(deviceValue.Value));

                DetermineFailAssessmentStatus(policyLabel.Remediation, policyLabel.Name, result, reason);
            }
            result.Reasons.Add(reason);
        }
    }

    /// <summary>
    /// Assesses each assessment device item against the policy. A metadata device item decides
    /// whether the whole policy value or only the first entry of its list must match.
    /// </summary>
    class PolicyItemExactMatchFlexible : PolicyItem
    {
        public PolicyItemExactMatchFlexible(ItemId id, PolicyFramework.Policy policy)
            : base(id, policy)
        {
        }

        /// <summary>
        /// Requires a metadata item; without one it logs and throws. If the metadata value was
        /// found, each assessment item is read and compared in turn, and its outcome is passed to
        /// UpdateAssessStatus together with the returned result. If the metadata value was not
        /// found, only that failure is processed and passed on, and no assessment items are read.
        /// </summary>
        internal override PolicyItemAssessmentResult Assess(McoDatResponse response, DataObjects.Device device, bool allowRemediation)
        {
            PolicyFramework.PolicyLabel policyLabel = this.policy.GetPolicyLabelInstance(this.Identity);

            PolicyItemAssessmentResult policyResult = new PolicyItemAssessmentResult();
            policyResult.Severity = policyLabel.Severity;

            // The same scratch object is reused by every pass of the loop below, so its Reasons
            // accumulate across items. Only policyResult is returned to the caller.
            PolicyItemAssessmentResult assessmentResult = new PolicyItemAssessmentResult();//don't return this result

            DeviceValue deviceMetadataValue = null;
            // The out value is examined only when the lookup returned true.
            if (GetMetadataDeviceValue(response, out deviceMetadataValue))
            {
                // look for Metadata 'true'
                if (deviceMetadataValue.ValueStatus == DeviceValue.DeviceValueStatus.DeviceValueFound)
                {
                    // If no item is flagged for assessment, the loop does nothing and policyResult
                    // comes back with only its Severity set.
                    List<DeviceItem> assessmentDeviceItems = GetAssessmentDeviceItems();

                    foreach (DeviceItem deviceItem in assessmentDeviceItems)
                    {
                        // get the device value
                        DeviceValue deviceValue = deviceItem.GetDeviceValue(response);

                        if (deviceValue.ValueStatus == DeviceValue.DeviceValueStatus.DeviceValueFound)
                        {
                            // When the metadata value is true, the full policy value is compared.
                            // When it is false, only the first entry of the policy value list is
                            // compared: a policy of ["a","b","c"] is reduced to ["a"] before the
                            // device value is tested against it.
                            if (deviceMetadataValue.Value.ValueAsBool())
                            {
                                AssessValue(policyLabel, deviceValue, assessmentResult);
                            }
                            else
                            {
                                // if there are multiple values then we need to pass only the first value to the Assessvalue function
                                // this function will return the value matching the policy, if it exists, with all ReasonValue (ValueNotequal) stuff, etc
                                List<string> policyValueStringList = policyLabel.Value.ValueAsList();
                                // SetValue below is applied to this new LabelValue rather than to
                                // policyLabel.Value. The label's own value is therefore what the
                                // reason values and any remediation action see.
                                LabelValue policyValue = new LabelValue(policyLabel.Value);
                                // With one entry or none, the value is left as constructed.
                                if (policyValueStringList.Count > 1)
                                {
                                    List<string> firstItemList = new List<string>();
                                    firstItemList.Add(policyValueStringList.First());
                                    policyValue.SetValue(firstItemList);
                                }
                                AssessModifiedValue(policyLabel, policyValue, deviceValue, assessmentResult);
                            }
                        }
                        else
                        {
                            // A device value that was not found is not compared; its status goes
                            // to ProcessDeviceValueFailureResult instead.
                            ProcessDeviceValueFailureResult(deviceValue, policyLabel, assessmentResult);
                        }

                        // Checked after each item. A remediation action for this item carries the
                        // full policyLabel.Value, not the first-entry value used in the comparison
                        // above.
                        if (RecommendationAssessmentStatus.ConfigurationMismatch == assessmentResult.Status)
                        {
                            if (allowRemediation && RemediationType.AutoFixForPolicy == policyLabel.Remediation)
                            {
                                // now we want to add the action
                                AddRecommendationActionToAssessResult(deviceItem, policyLabel.Value, deviceValue, policyResult);
                                
                            }
                        }

                        // Called once per item, so policyResult takes in the outcome of every item
                        // assessed so far.
                        UpdateAssessStatus(policyResult, assessmentResult);
                    }
                }
                else
                {
                    // we got a failure value
                    ProcessDeviceValueFailureResult(deviceMetadataValue, policyLabel, assessmentResult);
                    // Passed on the same way as item outcomes, so the metadata failure reaches the
                    // returned result.
                    UpdateAssessStatus(policyResult, assessmentResult);
                }
            }
            else
            {
                string message = "PolicyItemExactMatchFlexible.Assess - Metadata not found.  Can't assess.";
                LocksmithLog.ServiceLogger.Error(message);
                throw new LocksmithException(message);
            }

            return policyResult;
        }

        /// <summary>
        /// Reads the value of the first device item whose ItemUses include MetaData and stops
        /// searching there. Returns false, leaving metadataValue null, when no such item exists or
        /// when GetDeviceValue returned null.
        /// </summary>
        private bool GetMetadataDeviceValue(McoDatResponse response, out DeviceValue metadataValue)
        {
            metadataValue = null;

            foreach (DeviceItem deviceItem in DeviceItems)
            {
                if (deviceItem.ItemUses.Contains(ItemUseType.MetaData))
                {
                    metadataValue = deviceItem.GetDeviceValue(response);
                    break;
                }
            }

            return (null != metadataValue);
        }

        /// <summary>
        /// Collects the device items flagged IsAssessmentItem, keeping the order they have in
        /// DeviceItems.
        /// </summary>
        private List<DeviceItem> GetAssessmentDeviceItems()
        {
            List<DeviceItem> deviceItems = new List<DeviceItem>();

            foreach (DeviceItem deviceItem in DeviceItems)
            {
                if (deviceItem.IsAssessmentItem)
                {
                    deviceItems.Add(deviceItem);
                }
            }

            return deviceItems;
        }

        /// <summary>
        /// Performs the same comparison as PolicyItemExactMatch.AssessValue. Assess uses it when
        /// the metadata value is true.
        /// </summary>
        internal override void AssessValue(PolicyFramework.PolicyLabel policyLabel, DeviceValue deviceValue, PolicyItemAssessmentResult result)
        {
            Reason reason = new Reason();
            reason.PolicyItemId = this.Identity;

            if (policyLabel.Value.ValuesMatch(deviceValue.Value))
            {
                SetPassStatus(result, reason);
            }
            else
            {
                reason.ReasonId = ReasonId.ValuesNotEqual;
                reason.ReasonValues.Add(ReasonValueName.PolicyValue, new ReasonValue(policyLabel.Value));
                reason.ReasonValues.Add(ReasonValueName.DeviceValue, new ReasonValue(deviceValue.Value));

                DetermineFailAssessmentStatus(policyLabel.Remediation, policyLabel.Name, result, reason);
            }
            result.Reasons.Add(reason);
        }

        /// <summary>
        /// Compares the device value against modifiedValue, but a mismatch reason reports
        /// policyLabel.Value as the policy value. The reason therefore shows the full configured
        /// value even when only its first entry was tested.
        /// </summary>
        internal void AssessModifiedValue(PolicyFramework.PolicyLabel policyLabel, LabelValue modifiedValue, DeviceValue deviceValue, PolicyItemAssessmentResult result)
        {
            Reason reason = new Reason();
            reason.PolicyItemId = this.Identity;

            if (modifiedValue.ValuesMatch(deviceValue.Value))
            {
                SetPassStatus(result, reason);
            }
            else
            {
                reason.ReasonId = ReasonId.ValuesNotEqual;
                reason.ReasonValues.Add(ReasonValueName.PolicyValue, new ReasonValue(policyLabel.Value));
                reason.ReasonValues.Add(ReasonValueName.DeviceValue, new ReasonValue(deviceValue.Value));

                DetermineFailAssessmentStatus(policyLabel.Remediation, policyLabel.Name, result, reason);
            }
            result.Reasons.Add(reason);
        }
    }

    /// <summary>
    /// Differs from PolicyItemExactMatch only in comparing with ValuesMatchIgnoreCase.
    /// </summary>
    class PolicyItemExactMatchIgnoreCase : PolicyItem
    {
        public PolicyItemExactMatchIgnoreCase(ItemId id, PolicyFramework.Policy policy)
            : base(id, policy)
        {
        }

        internal override void AssessValue(PolicyFramework.PolicyLabel policyLabel, DeviceValue deviceValue, PolicyItemAssessmentResult result)
        {
            Reason reason = new Reason();
            reason.PolicyItemId = this.Identity;

            if ( policyLabel.Value.ValuesMatchIgnoreCase(deviceValue.Value))
            {
                SetPassStatus(result, reason);
            }
            else
            {
                reason.ReasonId = ReasonId.ValuesNotEqual;
                reason.ReasonValues.Add(ReasonValueName.PolicyValue, new ReasonValue(policyLabel.Value));
                reason.ReasonValues.Add(ReasonValueName.DeviceValue, new ReasonValue(deviceValue.Value));

                DetermineFailAssessmentStatus(policyLabel.Remediation, policyLabel.Name, result, reason);
            }
            
            result.Reasons.Add(reason);
        }
    }

    /// <summary>
    /// Assess returns null for this item kind, so it produces no PolicyItemAssessmentResult.
    /// </summary>
    class PolicyItemIdentityCertificate : PolicyItem
    {
        public PolicyItemIdentityCertificate(ItemId id, PolicyFramework.Policy policy)
            : base(id, policy)
        {
        }

        internal override PolicyItemAssessmentResult Assess(McoDatResponse response, DataObjects.Device device, bool allowRemediation)
        {
            return null;
        }
    }

    /// <summary>
    /// Compares the policy's IPSec configuration with the device's, section by section. Both sides
    /// are read from the ValueIPSecItem of their LabelValue.
    /// </summary>
    class PolicyItemIPSecMatch : PolicyItem
    {
        public PolicyItemIPSecMatch(ItemId id, PolicyFramework.Policy policy) : base(id, policy)
        {
        }

        /// <summary>
        /// AssessIPSec fills in the reason's id and values when it finds the first difference. One
        /// Reason is added per call, whether the check passes or fails.
        /// </summary>
        internal override void AssessValue(PolicyFramework.PolicyLabel policyLabel, DeviceValue deviceValue, PolicyItemAssessmentResult result)
        {
            Reason reason = new Reason();
            reason.PolicyItemId = this.Identity;

            if (AssessIPSec(policyLabel.Value.ValueIPSecItem, deviceValue.Value.ValueIPSecItem, ref reason))
            {
                SetPassStatus(result, reason);
            }
            else
            {
                DetermineFailAssessmentStatus(policyLabel.Remediation, policyLabel.Name, result, reason);
            }
            result.Reasons.Add(reason);
        }

        /// <summary>
        /// Checks in this order and returns at the first mismatch: overall policy status,
        /// IPSec-specific settings, advanced policy options, then the rules. Only the status and
        /// rule checks attach policy and device values to the reason; the settings and options
        /// checks set just a ReasonId. Returns true only when every check passes.
        /// </summary>
        private bool AssessIPSec(IPSec valueIPSecItemPolicy, IPSec valueIPSecItemDevice, ref Reason reason)
        {
            bool pass = true;
            ReasonId reasonId;
            int rule = 0;

            //Overall Policy Status
            if (valueIPSecItemPolicy.PolicyStatus != valueIPSecItemDevice.PolicyStatus)
            {
                reason.ReasonId = ReasonId.IPSecPolicyStatusMismatch;
                reason.ReasonValues.Add(ReasonValueName.PolicyValue, new ReasonValue(new LabelValue(valueIPSecItemPolicy.PolicyStatus)));
                reason.ReasonValues.Add(ReasonValueName.DeviceValue, new ReasonValue(new LabelValue(valueIPSecItemDevice.PolicyStatus)));
                return false;
            }

            //Ipsec Specific Settings
            if ((valueIPSecItemPolicy.IPSecSpecificSettings.RetransmitInterval != valueIPSecItemDevice.IPSecSpecificSettings.RetransmitInterval) ||
                (valueIPSecItemPolicy.IPSecSpecificSettings.Retries != valueIPSecItemDevice.IPSecSpecificSettings.Retries) ||
                ((valueIPSecItemDevice.IPSecSpecificSettings.DPDTimeInterval != null) && (valueIPSecItemPolicy.IPSecSpecificSettings.DPDTimeInterval != valueIPSecItemDevice.IPSecSpecificSettings.DPDTimeInterval)))
            {
                // DPDTimeInterval is compared only when the device reports one. The retransmit
                // interval and the retry count are compared in every case.
                reason.ReasonId = ReasonId.IPSecSpecificSettingsMismatch;
                return false;
            }

            //Advanced Policy Options
            if (valueIPSecItemPolicy.AdvancedPolicyOptions.FailsafeOption != valueIPSecItemDevice.AdvancedPolicyOptions.FailsafeOption ||
                !ListItemsMatch(valueIPSecItemPolicy.AdvancedPolicyOptions.BroadcastMulticastBypassService, valueIPSecItemDevice.AdvancedPolicyOptions.BroadcastMulticastBypassService))
            {
                // The failsafe option must be equal, and the bypass service lists must hold the
                // same entries in any order, as judged by ListItemsMatch.
                reason.ReasonId = ReasonId.IPSecAdvancedPolicyOptionsMismatch;
                return false;
            }

            //Check Rules and Rule Templates

            if (!RulesMatch(valueIPSecItemPolicy.PolicyRules, valueIPSecItemDevice.PolicyRules, valueIPSecItemPolicy, valueIPSecItemDevice, out reasonId, out rule))
            {
                // A count mismatch reports both rule counts, for example 4 on the policy side and
                // 3 on the device side.
                if (reasonId == ReasonId.IPSecRulesCountMismatch)
                {
                    reason.ReasonId = reasonId;
                    reason.ReasonValues.Add(ReasonValueName.PolicyValue, new ReasonValue(new LabelValue(valueIPSecItemPolicy.PolicyRules.Count.ToString())));
                    reason.ReasonValues.Add(ReasonValueName.DeviceValue, new ReasonValue(new LabelValue(valueIPSecItemDevice.PolicyRules.Count.ToString())));
                    return false;
                }              
                else if (reasonId == ReasonId.IPSecRuleTypeMismatch)
                {
                    // rule is 0 when the two default rules' actions differed. Otherwise it is the
                    // precedence of the rule whose action type differed. Both sides get the same
                    // label because the rule position is shared.
                    if (rule == 0)
                    {
                        reason.ReasonId = reasonId;
                        reason.ReasonValues.Add(ReasonValueName.PolicyValue, new ReasonValue(new LabelValue("Default Rule")));
                        reason.ReasonValues.Add(ReasonValueName.DeviceValue, new ReasonValue(new LabelValue("Default Rule")));
                    }
                    else
                    {
                        reason.ReasonId = reasonId;
                        reason.ReasonValues.Add(ReasonValueName.PolicyValue, new ReasonValue(new LabelValue("Rule Precedence: " + rule)));
                        reason.ReasonValues.Add(ReasonValueName.DeviceValue, new ReasonValue(new LabelValue("Rule Precedence: " + rule)));
                    }
                }
                else
                {
                    // Status, address template, service template and IPSec template mismatches are
                    // reported by rule precedence in the same way.
                    reason.ReasonId = reasonId;
                    reason.ReasonValues.Add(ReasonValueName.PolicyValue, new ReasonValue(new LabelValue("Rule Precedence: " + rule)));
                    reason.ReasonValues.Add(ReasonValueName.DeviceValue, new ReasonValue(new LabelValue("Rule Precedence: " + rule)));
                }
                return false;
            }
            return pass;
        }

        private bool ServicesMatch(List<IPSecFirewallService> policyServices, List<IPSecFirewallService> deviceServices)
        {

            if (policyServices.Count != deviceServices.Count)
            {
                return false;
            }
            for (int i = 0; i < policyServices.Count; i++)
            {
                bool match = false;
                for (int j = 0; j < deviceServices.Count; j++)
                {
                    if (policyServices[i].ServiceName == deviceServices[j].ServiceName &&
                        policyServices[i].ServiceType == deviceServices[j].ServiceType &&
                        policyServices[i].ServiceTransportType == deviceServices[j].ServiceTransportType &&
                        CompareServicePortRanges(policyServices[i].ServiceSendPortRange, deviceServices[j].ServiceSendPortRange) &&
                        CompareServicePortRanges(policyServices[i].ServiceRecvPortRange, deviceServices[j].ServiceRecvPortRange)
                        )
                    {
                        match = true;
                        break;
                    }

                }
                if (!match)
                {
                    return false;
                }
            }
            return true;

        }

        private bool CompareConfiguredBy(string policy, string device)
        {
            if (policy != "user" && device != "user")
            {
                return true;
            }
            else if (policy == device)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        private bool CompareServicePortRanges(IPSecFirewallServicesServicePortRange policy, IPSecFirewallServicesServicePortRange device)
        {
            if (policy.RangeType != device.RangeType)
            {
                return false;
            }
            if (policy.RangeType == "all_ports" || policy.RangeType == "port_none")
            {
                return true;
            }
            else if (policy.RangeType == "single_port")
            {
                if (policy.Port == device.Port)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else if (policy.RangeType == "port_range")
            {
                if (policy.Range.RangeStart == device.Range.RangeStart && policy.Range.RangeEnd == device.Range.RangeEnd)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            return false;

        }

        /// <summary>
        /// Range types must be equal, except that a policy type of ipv6_address_all is accepted
        /// against any device type. ipv4_address_all then passes, and ipv4_address compares the
        /// single address unless isLocal. The range types, including ipv6_address_all, compare
        /// start and end addresses after ToLower, so FE80::1 matches fe80::1. Any other type fails.
        /// </summary>
        private bool CompareIPAddressRanges(IPSecFirewallAddressTemplateAddressRange policy, IPSecFirewallAddressTemplateAddressRange device, bool isLocal)
        {
            if (policy.RangeType != device.RangeType && policy.RangeType != "ipv6_address_all")
            {
                return false; 
            }

            if (policy.RangeType == "ipv4_address_all")
            {
                return true;
            }
            else if (policy.RangeType == "ipv4_address")
            {
                if (isLocal)
                {
                    //localhost may change from machine to machine
                    return true;
                }
                if (policy.IPAddress == device.IPAddress)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else if (policy.RangeType == "ipv4_address_range" || policy.RangeType == "ipv6_address_range" || policy.RangeType == "ipv6_address_all")
            {
                //ipv6 all handled like a range
                if (policy.IPAddressRange.IPAddressStart.ToLower() == device.IPAddressRange.IPAddressStart.ToLower() && policy.IPAddressRange.IPAddressEnd.ToLower() == device.IPAddressRange.IPAddressEnd.ToLower())
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            return false;
        }

        /// <summary>
        /// Requires equal rule counts, then compares the action types of the two default rules,
        /// then walks precedences 1 through count minus 1. With 4 rules, a default plus precedences
        /// 1, 2 and 3, i takes the values 1, 2 and 3. For each precedence it checks status, address
        /// template, service template, action type and, for ipsec_required actions, the IPSec
        /// template, stopping at the first difference. Both out parameters are set on every return
        /// path.
        /// </summary>
        private bool RulesMatch(List<IPSecFirewallPolicyRule> policyRules, List<IPSecFirewallPolicyRule> deviceRules, IPSec valueIPSecItemPolicy, IPSec valueIPSecItemDevice, out ReasonId reasonId, out int rule)
        {
            if (policyRules.Count != deviceRules.Count)
            {
                reasonId = ReasonId.IPSecRulesCountMismatch;
                rule = 0;
                return false;
            }
            else
            {
                int ruleCount = policyRules.Count;
                // Each list is expected to contain a rule whose RuleType is "default".
                // GetDefaultRule returns null when there is none.
                if (GetDefaultRule(policyRules).RuleAction.ActionType == GetDefaultRule(deviceRules).RuleAction.ActionType)
                {
                    //Check the rules matching their Precedence values, not ids.
                    for (int i = 1; i <= ruleCount - 1; i++)
                    {
                        // Each side is searched by precedence, so the two lists need not hold
                        // their rules in the same order.
                        IPSecFirewallPolicyRule policyRule = GetRuleFromPrecedence(policyRules, i);
                        IPSecFirewallPolicyRule deviceRule = GetRuleFromPrecedence(deviceRules, i);
                        // Set before the checks, so a failure below reports this precedence.
                        rule = i;
                        if (policyRule.RuleStatus != deviceRule.RuleStatus)
                        {
                            reasonId = ReasonId.IPSecRuleStatusMismatch;
                            return false;
                        }
                        if (!AddressTemplateComparison(policyRule.AddressTemplateName, deviceRule.AddressTemplateName, valueIPSecItemPolicy, valueIPSecItemDevice))
                        {
                            reasonId = ReasonId.IPSecRuleAddressTemplateMismatch;
                            return false;
                        }
                        if (!ServiceTemplateComparison(policyRule.ServiceTemplateName, deviceRule.ServiceTemplateName, valueIPSecItemPolicy, valueIPSecItemDevice))
                        {
                            reasonId = ReasonId.IPSecRuleServiceTemplateMismatch;
                            return false;
                        }
                        if (policyRule.RuleAction.ActionType != deviceRule.RuleAction.ActionType)
                        {
                            reasonId = ReasonId.IPSecRuleTypeMismatch;
                            return false;
                        }
                        // The IPSec template is compared only for ipsec_required actions.
                        if (policyRule.RuleAction.ActionType == "ipsec_required")
                        {
                            if (!IPSecTemplateComparison(policyRule.RuleAction.IPSecTemplateName, deviceRule.RuleAction.IPSecTemplateName, valueIPSecItemPolicy, valueIPSecItemDevice))
                            {
                                reasonId = ReasonId.IPSecRuleIPSecTemplateMismatch;
                                return false;
                            }
                        }
                    }
                }
                else
                {
                    rule = 0;
                    reasonId = ReasonId.IPSecRuleTypeMismatch;
                    return false;
                }
            }
            // Reached only when every paired rule matched; UnDef tells the caller there was no
            // failure.
            rule = 0;
            reasonId = ReasonId.UnDef;
            return true;
        }

        /// <summary>
        /// Matches by comparing the RulePrecedence string with precedence.ToString(), so a stored
        /// "01" would not match 1. Returns the first match, or null when there is none.
        /// </summary>
        private IPSecFirewallPolicyRule GetRuleFromPrecedence(List<IPSecFirewallPolicyRule> rules, int precedence)
        {
            IPSecFirewallPolicyRule returnRule = null;
            foreach (IPSecFirewallPolicyRule rule in rules)
            {
                if (rule.RulePrecedence == precedence.ToString())
                {
                    returnRule = rule;
                    break;
                }
            }
            return returnRule;
        }

        /// <summary>
        /// Returns the first rule whose RuleType is "default", or null when there is none.
        /// </summary>
        private IPSecFirewallPolicyRule GetDefaultRule(List<IPSecFirewallPolicyRule> rules)
        {
            IPSecFirewallPolicyRule returnRule = null;
            foreach (IPSecFirewallPolicyRule rule in rules)
            {
                if (rule.RuleType == "default")
                {
                    returnRule = rule;
                    break;
                }
            }
            return returnRule;
        }

        /// <summary>
        /// Both rules must name the same template. Each template is then looked up by name in its
        /// own IPSec structure and compared field by field. A null name on the policy side with an
        /// empty name on the device side counts as a match, and every other pairing of unequal or
        /// missing names fails.
        /// </summary>
        private bool IPSecTemplateComparison(string ipsecTemplateNamePolicy, string ipsecTemplateNameDevice, IPSec valueIPSecItemPolicy, IPSec valueIPSecItemDevice)
        {
            if (ipsecTemplateNamePolicy != null && ipsecTemplateNameDevice != null && ipsecTemplateNamePolicy == ipsecTemplateNameDevice)
            {
                IPSecFirewallIPsecTemplate ipsecTemplatePolicy = null;
                foreach (IPSecFirewallIPsecTemplate template in valueIPSecItemPolicy.IPsecTemplates)
                {
                    if (template.IPsecTemplateName == ipsecTemplateNamePolicy)
                    {
                        ipsecTemplatePolicy = template;
                        break;
                    }
                }
                IPSecFirewallIPsecTemplate ipsecTemplateDevice = null;
                foreach (IPSecFirewallIPsecTemplate template in valueIPSecItemDevice.IPsecTemplates)
                {
                    if (template.IPsecTemplateName == ipsecTemplateNameDevice)
                    {
                        ipsecTemplateDevice = template;
                        break;
                    }
                }
                //Match everything
                if (ipsecTemplatePolicy != null && ipsecTemplateDevice != null)
                {
                    // Name, type, protocol type, encapsulation and compression must all be equal
                    // before the optional fields are considered.
                    if (ipsecTemplatePolicy.IPsecTemplateName == ipsecTemplateDevice.IPsecTemplateName &&
                        ipsecTemplatePolicy.IPsecTemplateType == ipsecTemplateDevice.IPsecTemplateType &&
                        ipsecTemplatePolicy.ProtocolInfo.ProtocolType == ipsecTemplateDevice.ProtocolInfo.ProtocolType &&
                        ipsecTemplatePolicy.ProtocolInfo.EncapsulationType == ipsecTemplateDevice.ProtocolInfo.EncapsulationType &&
                        ipsecTemplatePolicy.ProtocolInfo.CompressionMethod == ipsecTemplateDevice.ProtocolInfo.CompressionMethod)
                        {
                        //peer addresses can be null
                        if (ipsecTemplatePolicy.ProtocolInfo.TunnelPeerAddresses != null && ipsecTemplateDevice.ProtocolInfo.TunnelPeerAddresses != null)
                        {
                            // Compared only when both sides have tunnel peer addresses; if either
                            // side has none, the addresses are skipped.
                            if (ipsecTemplatePolicy.ProtocolInfo.TunnelPeerAddresses.LocalAddress != ipsecTemplateDevice.ProtocolInfo.TunnelPeerAddresses.LocalAddress)
                            {
                                return false;
                            }
                            if (ipsecTemplatePolicy.ProtocolInfo.TunnelPeerAddresses.RemoteAddress != ipsecTemplateDevice.ProtocolInfo.TunnelPeerAddresses.RemoteAddress)
                            {
                                return false;
                            }
                        }
                        // The extended sequence number size is compared only when the device
                        // reports one.
                        if (ipsecTemplateDevice.ProtocolInfo.ExtendedSequenceNumberSize != null)
                        {
                            if (ipsecTemplatePolicy.ProtocolInfo.ExtendedSequenceNumberSize != ipsecTemplateDevice.ProtocolInfo.ExtendedSequenceNumberSize)
                            {
                                return false;
                            }
                        }

                        // Encryption and authentication method lists and the IKEv1 lists are
                        // compared as unordered lists of equal length. PFS and phase 1
                        // authentication use their own rules, and the phase 1 lifetimes in seconds
                        // must be equal.
                        if (EncryptionMethodCompare(ipsecTemplatePolicy.ProtocolInfo.EncryptionMethod, ipsecTemplateDevice.ProtocolInfo.EncryptionMethod) &&
                            ListItemsMatch(ipsecTemplatePolicy.ProtocolInfo.AuthenticationMethod, ipsecTemplateDevice.ProtocolInfo.AuthenticationMethod) &&
                            ipsecTemplatePolicy.NegotiationMethodField == ipsecTemplateDevice.NegotiationMethodField &&
                            PfsComparison(ipsecTemplatePolicy.IKEv1Config.Pfs, ipsecTemplateDevice.IKEv1Config.Pfs) &&
                            ipsecTemplatePolicy.IKEv1Config.ReplayDetection == ipsecTemplateDevice.IKEv1Config.ReplayDetection &&
                            ListItemsMatch(ipsecTemplatePolicy.IKEv1Config.DHGroup, ipsecTemplateDevice.IKEv1Config.DHGroup) &&
                            Phase1AuthComparision(ipsecTemplatePolicy.IKEv1Config.Phase1Authentication, ipsecTemplateDevice.IKEv1Config.Phase1Authentication) &&
                            ipsecTemplatePolicy.IKEv1Config.Phase1NegotiationMode == ipsecTemplateDevice.IKEv1Config.Phase1NegotiationMode &&
                            ListItemsMatch(ipsecTemplatePolicy.IKEv1Config.EncryptionMethod, ipsecTemplateDevice.IKEv1Config.EncryptionMethod) &&
                            ListItemsMatch(ipsecTemplatePolicy.IKEv1Config.AuthenticationMethod, ipsecTemplateDevice.IKEv1Config.AuthenticationMethod) &&
                            ipsecTemplatePolicy.IKEv1Config.Phase1SALifetime.NumberSeconds == ipsecTemplateDevice.IKEv1Config.Phase1SALifetime.NumberSeconds)
                        {
                            // Kilobyte lifetimes, for phase 1 here and phase 2 below, are compared
                            // only when both sides give one.
                            if (ipsecTemplatePolicy.IKEv1Config.Phase1SALifetime.NumberKilobytes != null && ipsecTemplateDevice.IKEv1Config.Phase1SALifetime.NumberKilobytes != null)
                            {
                                if (ipsecTemplatePolicy.IKEv1Config.Phase1SALifetime.NumberKilobytes != ipsecTemplateDevice.IKEv1Config.Phase1SALifetime.NumberKilobytes)
                                {
                                    return false;
                                }
                            }

                            // Phase 2 lifetimes in seconds must be equal; a difference fails the
                            // template.
                            if (ipsecTemplatePolicy.IKEv1Config.Phase2SALifetime.NumberSeconds == ipsecTemplateDevice.IKEv1Config.Phase2SALifetime.NumberSeconds)
                            {
                                if (ipsecTemplatePolicy.IKEv1Config.Phase2SALifetime.NumberKilobytes != null && ipsecTemplateDevice.IKEv1Config.Phase2SALifetime.NumberKilobytes != null)
                                {
                                    if (ipsecTemplatePolicy.IKEv1Config.Phase2SALifetime.NumberKilobytes != ipsecTemplateDevice.IKEv1Config.Phase2SALifetime.NumberKilobytes)
                                    {
                                        return false;
                                    }
                                }
                            }
                            else
                            {
                                return false;
                            }
                            return true;
                        }
                        else
                        {
                            return false;
                        }
                    }
                    // Reached when the name, type or protocol fields checked above differ.
                    return false;
                }
                else
                {
                    // A template named by a rule but absent from its IPSec structure fails the
                    // comparison.
                    return false;
                }
                
            }
            else if (ipsecTemplateNamePolicy == null && ipsecTemplateNameDevice == "")
            {
                return true;
            }
            else
            {
                return false;
            }
       }

        /// <summary>
        /// Only the first device entry is examined when the policy list is empty, so a device list
        /// of ["none","aes"] also matches. Every other case falls back to ListItemsMatch.
        /// </summary>
        private bool EncryptionMethodCompare(List<string> policy, List<string> device)
        {
            // An empty policy list matches a device list whose first entry is "none". If the
            // policy list is empty and the device list is also empty, the lists match.
            if (policy.Count == 0 && device.Count > 0 && device[0] == "none")
            {
                return true;
            }
            else
            {
                return ListItemsMatch(policy, device);
            }
        }

        /// <summary>
        /// Authentication types must be equal, and certificate authentication passes with no
        /// further checks. Otherwise the pre-shared key must match unless the device reports none,
        /// the key encoding types must be equal, and the authentication method is checked as below.
        /// </summary>
        private bool Phase1AuthComparision(IPSecFirewallIPsecTemplatesIPsecTemplateIKEv1ConfigPhase1Authentication policy, IPSecFirewallIPsecTemplatesIPsecTemplateIKEv1ConfigPhase1Authentication device)
        {
            if (policy.AuthenticationType == device.AuthenticationType)
            {
                if (policy.AuthenticationType == "certificates")
                {
                    return true;
                }
                if (device.PreSharedKey == null || policy.PreSharedKey == device.PreSharedKey)
                {
                    if (policy.PreSharedKeyType.KeyEncodingType == device.PreSharedKeyType.KeyEncodingType)
                    {
                        // Authentication Method value won't be populated unless it was included in the policy: CDGNT900039
                        if (device.PreSharedKeyType.AuthenticationMethod == null)
                        {
                            return true;
                        }
                        else
                        {
                            if (policy.PreSharedKeyType.AuthenticationMethod == device.PreSharedKeyType.AuthenticationMethod)
                            {
                                return true;
                            }
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// A policy flag of "none" accepts a device flag of "none", null or empty. Otherwise the
        /// flags must be equal and the DH group lists must hold the same entries. A policy "none"
        /// against any other device flag fails at the equality test.
        /// </summary>
        private bool PfsComparison(IPSecFirewallIPsecTemplatesIPsecTemplateIKEv1ConfigPFS policy, IPSecFirewallIPsecTemplatesIPsecTemplateIKEv1ConfigPFS device)
        {
            if (policy.PfsFlagsField == "none")
            {
                if (device.PfsFlagsField == "none" || device.PfsFlagsField == null || device.PfsFlagsField == "")
                {
                    return true;
                }
            }

            if (policy.PfsFlagsField == device.PfsFlagsField)
            {
                if (ListItemsMatch(policy.DHGroupField, device.DHGroupField))
                {
                    return true;
                }
                return false;
            }
            return false;
        }

        /// <summary>
        /// Two rules that both name "All Services" match at once. Otherwise the named templates are
        /// looked up in each IPSec structure, and their types must be equal and ServiceComparision
        /// must pass. A null policy name with an empty device name matches; a null policy name with
        /// any other device name fails, as does a template that cannot be found.
        /// </summary>
        private bool ServiceTemplateComparison(string serviceTemplateNamePolicy, string serviceTemplateNameDevice, IPSec valueIPSecItemPolicy, IPSec valueIPSecItemDevice)
        {
            if (serviceTemplateNamePolicy == "All Services" && serviceTemplateNameDevice == "All Services")
            {
                return true;
            }

            if (serviceTemplateNamePolicy != null && serviceTemplateNameDevice != "")
            {
                IPSecFirewallServiceTemplate serviceTemplatePolicy = null;
                foreach (IPSecFirewallServiceTemplate template in valueIPSecItemPolicy.ServiceTemplates)
                {
                    if (template.ServiceTemplateName == serviceTemplateNamePolicy)
                    {
                        serviceTemplatePolicy = template;
                        break;
                    }
                }
                IPSecFirewallServiceTemplate serviceTemplateDevice = null;
                foreach (IPSecFirewallServiceTemplate template in valueIPSecItemDevice.ServiceTemplates)
                {
                    if (template.ServiceTemplateName == serviceTemplateNameDevice)
                    {
                        serviceTemplateDevice = template;
                        break;
                    }
                }
                if (serviceTemplatePolicy != null && serviceTemplateDevice != null)
                {
                    // Each side is looked up by its own name, so this requires a custom template
                    // to carry the same name on both sides. Non-custom templates may have
                    // different names.
                    if (serviceTemplatePolicy.ServiceTemplateType == "custom" || serviceTemplateDevice.ServiceTemplateType == "custom")
                    {
                        if (serviceTemplatePolicy.ServiceTemplateName != serviceTemplateDevice.ServiceTemplateName)
                        {
                            return false;
                        }
                    }

                    if (serviceTemplatePolicy.ServiceTemplateType == serviceTemplateDevice.ServiceTemplateType && ServiceComparision(serviceTemplatePolicy.Services, serviceTemplateDevice.Services, valueIPSecItemPolicy, valueIPSecItemDevice))
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }
            else if (serviceTemplateNamePolicy == null && serviceTemplateNameDevice == "")
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Two non-null service id lists match whenever their lengths are equal, and two null lists
        /// match. A null list against a non-null one fails.
        /// </summary>
        private bool ServiceComparision(List<string> policyServiceIds, List<string> deviceServiceIds, IPSec valueIPSecItemPolicy, IPSec valueIPSecItemDevice)
        {
            if (policyServiceIds != null && deviceServiceIds != null)
            {
                if (policyServiceIds.Count == deviceServiceIds.Count)
                {
                    return true;
                }
            }
            else if (policyServiceIds == null && deviceServiceIds == null)
            {
                return true;
            }
            return false;
        }


        /// <summary>
        /// Works like ServiceTemplateComparison: templates are looked up by name, custom templates
        /// must share a name, and types must be equal. The local range is compared with isLocal
        /// true and the remote range with isLocal false, so a single local IPv4 address is not
        /// compared but a single remote one is.
        /// </summary>
        private bool AddressTemplateComparison(string addressTemplateNamePolicy, string addressTemplateNameDevice, IPSec valueIPSecItemPolicy, IPSec valueIPSecItemDevice)
        {
            if (addressTemplateNamePolicy != null && addressTemplateNameDevice != "")
            {
                IPSecFirewallAddressTemplate addressTemplatePolicy = null;
                foreach(IPSecFirewallAddressTemplate template in valueIPSecItemPolicy.AddressTemplates)
                {
                    if (template.AddressTemplateName == addressTemplateNamePolicy)
                    {
                        addressTemplatePolicy = template;
                        break;
                    }
                }
                IPSecFirewallAddressTemplate addressTemplateDevice = null;
                foreach (IPSecFirewallAddressTemplate template in valueIPSecItemDevice.AddressTemplates)
                {
                    if (template.AddressTemplateName == addressTemplateNameDevice)
                    {
                        addressTemplateDevice = template;
                        break;
                    }
                }
                if (addressTemplatePolicy != null && addressTemplateDevice != null)
                {
                    if (addressTemplatePolicy.AddressTemplateType == "custom" || addressTemplateDevice.AddressTemplateType == "custom")
                    {
                        if (addressTemplatePolicy.AddressTemplateName != addressTemplateDevice.AddressTemplateName)
                        {
                            return false;
                        }
                    }

                    if (addressTemplatePolicy.AddressTemplateType == addressTemplateDevice.AddressTemplateType && CompareIPAddressRanges(addressTemplatePolicy.LocalAddressRange,  addressTemplateDevice.LocalAddressRange, true) && CompareIPAddressRanges(addressTemplatePolicy.RemoteAddressRange, addressTemplateDevice.RemoteAddressRange, false))
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }

            }
            else if (addressTemplateNamePolicy == null && addressTemplateNameDevice == "")
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Lengths must be equal and every policy entry must occur somewhere in the device list, so
        /// ["a","b"] matches ["b","a"]. Entries are not counted, so ["a","a"] also matches
        /// ["a","b"].
        /// </summary>
        private bool ListItemsMatch(List<string> policyList, List<string> deviceList)
        {
            if (policyList.Count != deviceList.Count)
            {
                return false;
            }
            else
            {
                foreach (string policyItem in policyList)
                {
                    if (!deviceList.Contains(policyItem))
                    {
                        return false;
                    }
                }
            }
            return true;
        }

    }
}
