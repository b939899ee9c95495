/*
 * Assesses a policy item whose value is a list of user role assignments by comparing the policy's
 * list with the device's. AssessValue passes both lists to AssignedRolesMatch, which fills the
 * shared Reason with a reason ID and the policy and device values when they differ. AssessValue
 * then either sets pass status or hands the reason to DetermineFailAssessmentStatus, and adds the
 * reason to the result in both cases.
 */
using System;
using System.Collections.Generic;
using Common;
using McoTranslation.Message;
using PolicyFramework;
using DataObjects;

namespace AssessmentRemediation
{
    internal class PolicyItemAssignRolesMatch : PolicyItem
    {
        public PolicyItemAssignRolesMatch(ItemId id, Policy policy)
            : base(id, policy)
        {
        }

        internal override void AssessValue(PolicyLabel policyLabel, DeviceValue deviceValue, PolicyItemAssessmentResult result)
        {
            Reason reason = new Reason();
            reason.PolicyItemId = Identity;

            if (AssignedRolesMatch(policyLabel.Value.ValueListAssignRole, deviceValue.Value.ValueListAssignRole, ref reason))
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
        /// Lists of unequal length fail at once with the two counts as values, e.g. policy 3 and
        /// device 2 give "3" and "2". Otherwise every policy entry must equal some device entry on
        /// Name, Type, RoleName and SignInMethod, and order does not matter.
        /// </summary>
        private bool AssignedRolesMatch(List<AssignRole> policyValueListAssignRole, List<AssignRole> deviceValueListAssignRole, ref Reason reason)
        {
            bool rolecombinationmatch;
            if (policyValueListAssignRole.Count == deviceValueListAssignRole.Count)
            {
                foreach (AssignRole pAssignRole in policyValueListAssignRole)
                {
                    rolecombinationmatch = false;
                    // Device entries are not consumed by a match, so one device entry can satisfy
                    // several equal policy entries.
                    foreach (AssignRole dAssignRole in deviceValueListAssignRole)
                    {
                        if ((pAssignRole.Name == dAssignRole.Name) && (pAssignRole.Type == dAssignRole.Type) && (pAssignRole.RoleName == dAssignRole.RoleName) && (pAssignRole.SignInMethod == dAssignRole.SignInMethod))
                        {
                            rolecombinationmatch = true;
                        }
                    }
                    //if no match is found, return false.
                    if (!rolecombinationmatch)
                    {
                        reason.ReasonId = ReasonId.UserMissingRoleFailed;
                        // Both lists are non-empty here, because a policy entry was just examined
                        // and the counts are equal. This keeps the [0] index in
                        // GetUserNameFromLabelValue in range, and the whole user list from each
                        // side is reported.
                        string pUserName = GetUserNameFromLabelValue(policyValueListAssignRole);
                        string dUserName = GetUserNameFromLabelValue(deviceValueListAssignRole);
                        reason.ReasonValues.Add(ReasonValueName.Policy, new ReasonValue(new LabelValue(pUserName, ValueContentsType.ContentsString, ValueTypeType.StringType)));
                        reason.ReasonValues.Add(ReasonValueName.Device, new ReasonValue(new LabelValue(dUserName, ValueContentsType.ContentsString, ValueTypeType.StringType)));
                        return false;
                    }
                }
            }
            else
            {
                reason.ReasonId = ReasonId.UserCardAccessFailed;
                
                string pUserName = policyValueListAssignRole.Count.ToString();
                string dUserName = deviceValueListAssignRole.Count.ToString();
                reason.ReasonValues.Add(ReasonValueName.Policy, new ReasonValue(new LabelValue(pUserName, ValueContentsType.ContentsString, ValueTypeType.StringType)));
                reason.ReasonValues.Add(ReasonValueName.Device, new ReasonValue(new LabelValue(dUserName, ValueContentsType.ContentsString, ValueTypeType.StringType)));
                return false;
            }
            return true;
        }

        private string GetUserNameFromLabelValue(List<AssignRole> assignRoleList)
        {
            // An empty Name stands for all users of that sign-in method. For example, entries ("",
            // SignInMethod "PIN") and ("user1") join to "All Users PIN, user1".
            string userValues = assignRoleList[0].Name == "" ? "All Users " + assignRoleList[0].SignInMethod : assignRoleList[0].Name;
            for (int i = 1; i < assignRoleList.Count; i++)
            {
                userValues = userValues + ", " + (assignRoleList[i].Name == "" ? "All Users " + assignRoleList[i].SignInMethod : assignRoleList[i].Name);
            }
            return userValues;
        }
    }
}
