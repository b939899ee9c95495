/*
 * Assesses the IPsec policy items after adapting the shared PLIPSec policy label to the device.
 * Address templates whose local address is the placeholder useIpv4Address get the Ipv4Address
 * value from the device response. The phase 1 kilobyte lifetimes of the IPsec templates are
 * cleared. Both changes happen before the item is assessed, so its actions carry the changed
 * values. Results are then collected and folded as in the base class. The finally block puts the
 * placeholder back into each filled template, even after an exception, but the cleared lifetimes
 * are not restored.
 */
using DataObjects;

namespace AssessmentRemediation
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Common;
    using McoCommonLib.MCObjectModel;
    using McoTranslation.Message;
    using PolicyFramework;
    using DataObjects;
    using LocksmithBusinessLogic;

    internal class AssessmentItemIPSec : AssessmentItem
    {
        public AssessmentItemIPSec(string name, Policy policy): base(name, policy)
        {
        }

        public override Recommendation Assess(McoDatResponse response, Device device, Guid assessmentId,bool allowRemediation)
        {
            Recommendation recommendation = null;
            // Templates changed in this call, so that the finally block restores only these.
            List<IPSecFirewallAddressTemplate> filledTemplates = new List<IPSecFirewallAddressTemplate>();

            try
            {
                ClearAssessState();
                
                foreach (PolicyItem policyItem in this.PolicyItems)
                {                    
                    if(policyItem.Identity.Name == "PLIPSec")
                    {
                        // SingleOrDefault throws when more than one response is named Ipv4Address;
                        // the catch below logs it.
                        KeyValuePair<Mco, McoResponseResult> mco = response.DeviceResponse.McoResponses.SingleOrDefault(x => x.Key.Name == "Ipv4Address");
                        PolicyLabel pl = this.policy.GetPolicyLabelInstance(policyItem.Identity);
                        // This changes the shared policy label in place; replaced placeholders
                        // are put back once the recommendation, whose actions hold this value,
                        // has been saved.
                        foreach (IPSecFirewallAddressTemplate template in pl.Value.ValueIPSecItem.AddressTemplates)
                        {
                            if (template.LocalAddressRange.IPAddress == "useIpv4Address")
                            {
                                template.LocalAddressRange.IPAddress = mco.Key.Value.ToString();
                                // Recorded so that its placeholder can be put back.
                                filledTemplates.Add(template);
                            }
                        }

                        if ((pl.Value.ValueIPSecItem.IPsecTemplates != null) && (pl.Value.ValueIPSecItem.IPsecTemplates.Count != 0))
                        {
                            foreach(IPSecFirewallIPsecTemplate template in pl.Value.ValueIPSecItem.IPsecTemplates)
                            {
                                // This runs on every call and sets the lifetime to null.
                                template.IKEv1Config.Phase1SALifetime.NumberKilobytes = null;
                            }
                        }
                        
                    }
                    // Runs for every item, PLIPSec included, after its label has been adapted.
                    PolicyItemAssessmentResult result = policyItem.Assess(response, device, allowRemediation);

                    //get all actions
                    foreach (RecommendationAction action in result.RecommendationActions)
                    {
                        this.actions.Add(action);
                    }

                    //get all the reasons;
                    if (result.Status != RecommendationAssessmentStatus.Passed)
                    {
                        this.reasons.AddRange(result.Reasons);
                    }
                    
                    this.UpdateStatus(result.Status, result.Severity);
                }

                if ((Status == RecommendationAssessmentStatus.Passed) && (!BizLogicMgr.Instance.ServerConfig.GeneratePassedRecommendations))
                {
                    recommendation = null;
                }
                else
                {
                    recommendation = new Recommendation(new DeviceReference(device), new PolicyReference(policy),
                        new ServerReference(BizLogicMgr.Instance.ServerConfig.Server), DateTime.Now, assessmentId, Severity,
                        device.Name, this.actions, this.reasons, Status, new ItemId(this.name));
                    recommendation.UpdateRecommendationState();

                    // save the recommendation.
                    recommendation.Save();
                }
            }
            catch (Exception ex)
            {
                LocksmithLog.ServiceLogger.Error("AssessmentItemIPSec.Assess - Error: " + ex.Message);
            }
            finally
            {
                // Runs after the recommendation has been saved or after an exception, so the next
                // device again finds the placeholder and gets its own address.
                foreach (IPSecFirewallAddressTemplate template in filledTemplates)
                {
                    template.LocalAddressRange.IPAddress = "useIpv4Address";
                }
            }

            return recommendation;
        }
    }
}
