/*
 * Checks a device's role-based access control setup against the roles and permissions a policy
 * lists. The constructor reads the overwrite option from the policy's PLOverriteRule label, and
 * AssessValue uses it to choose a comparison. Replace, and any unlisted option, demands the same
 * role set with matching permissions; Append demands every policy role be present with matching
 * permissions; NoOverwrite demands only that every policy role be present. The helpers set
 * ReasonId on the shared Reason passed by ref, and add comma-separated role lists for role
 * mismatches, before AssessValue records pass or fail.
 */
using System.Collections.Generic;
using DataObjects;
using PolicyFramework;
using Common;
using System;

namespace AssessmentRemediation
{
    class PolicyItemRbacMatch : PolicyItem
    {
        /// <summary>
        /// Stays at the default value of OverwirteOption when no active label is named
        /// PLOverriteRule.
        /// </summary>
        public OverwirteOption AssessmentType { get; set; }

        public PolicyItemRbacMatch(ItemId id, Policy policy)
            : base(id, policy)
        {
            // If several active labels share that name, the last one parsed wins. Enum.Parse
            // throws on text that names no member, and ValueList[0] throws on an empty list, so
            // either makes construction fail.
            foreach (PolicyLabel label in policy.ActivePolicyLabels)
            {
                if(label.Name == "PLOverriteRule")
                {
                    AssessmentType = (OverwirteOption) Enum.Parse(typeof (OverwirteOption), label.Value.ValueList[0]);
                }
            }
        }

        internal override void AssessValue(PolicyLabel policyLabel, DeviceValue deviceValue,
            PolicyItemAssessmentResult result)
        {
            Reason reason = new Reason();
            reason.PolicyItemId = Identity;

            bool passCriteria = false; // default to no pass

            //Replace - all roles and permissions match
            switch (AssessmentType)
            {
                case OverwirteOption.Replace:
                    passCriteria = RolesAndPermissionsReplaceAll(policyLabel.Value.ValueListRbac,
                        deviceValue.Value.ValueListRbac, ref reason);
                    break;
                case OverwirteOption.Append:
                    passCriteria = RolesAndPermissionsAppend(policyLabel.Value.ValueListRbac,
                        deviceValue.Value.ValueListRbac, true, ref reason);
                    break;
                case OverwirteOption.NoOverwrite:
                    passCriteria = RolesAndPermissionsAppend(policyLabel.Value.ValueListRbac,
                        deviceValue.Value.ValueListRbac, false, ref reason);
                    break;
                // Any other option value is judged as strictly as Replace.
                default:
                    passCriteria = RolesAndPermissionsReplaceAll(policyLabel.Value.ValueListRbac,
                        deviceValue.Value.ValueListRbac, ref reason);
                    break;
            }

            // On failure the chosen helper has already filled in ReasonId, and for role mismatches
            // the Policy and Device reason values, before DetermineFailAssessmentStatus sees the
            // reason.
            if (passCriteria)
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
        /// Passes when every policy role name appears among the device roles, and extra device
        /// roles are allowed. With overwrite true, each such role's permissions must also match in
        /// both directions through MatchPermissions. Example: policy {Admin} and device {Admin,
        /// Guest} give counts 1 &lt;= 2 and Admin is found, so the result is true unless overwrite
        /// is set and Admin's permissions differ.
        /// </summary>
        private bool RolesAndPermissionsAppend(List<RbacRole> valueListRbacPolicy, List<RbacRole> valueListRbacDevice, bool overwrite, ref Reason reason)
        {
            // A device with fewer roles than the policy cannot hold all of them, so this fails at
            // once with RBAC_RolesNotFound.
            if (valueListRbacPolicy.Count <= valueListRbacDevice.Count)
            {
                foreach (RbacRole policyRole in valueListRbacPolicy)
                {
                    var found = false;
                    foreach (RbacRole deviceRole in valueListRbacDevice)
                    {
                        if (deviceRole.DeviceRoleName == policyRole.DeviceRoleName)
                        {
                            found = true;
                            break;
                        }
                    }

                    if (!found)
                    {
                        BuildReasonForRoleMismatch(valueListRbacPolicy, valueListRbacDevice, ReasonId.RBAC_RolesNotFound, ref reason);
                        return false;
                    }
                }

                // Permissions are checked only after every role has been found, so a missing role
                // is always reported as RBAC_RolesNotFound rather than as a permission mismatch.
                if (overwrite)
                {
                    List<string> permissionNotFound = new List<string>();
                    foreach (RbacRole policyRole in valueListRbacPolicy)
                    {
                        var rolePermissionsMatch = false;
                        foreach (RbacRole deviceRole in valueListRbacDevice)
                        {
                            if (deviceRole.DeviceRoleName == policyRole.DeviceRoleName)
                            {
                                // Only the first device role with this name is used; a later
                                // device role with the same name is never examined.
                                rolePermissionsMatch = MatchPermissions(deviceRole.Permissions, policyRole.Permissions, ref permissionNotFound);
                                break;
                            }
                        }

                        // Permission failures set only ReasonId and attach no Policy or Device
                        // reason values.
                        if (!rolePermissionsMatch)
                        {
                            reason.ReasonId = ReasonId.RBAC_PermissionsDontMatch;
                            return false;
                        }
                    }
                }
            }
            else
            {
                BuildReasonForRoleMismatch(valueListRbacPolicy, valueListRbacDevice, ReasonId.RBAC_RolesNotFound, ref reason);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Passes only when both lists have the same count, every device role name appears in the
        /// policy, and each device role's permissions match those of the first policy role with
        /// that name. Example: policy {Admin, User} and device {Admin, Guest} have counts 2 and 2,
        /// but Guest has no policy role, so RBAC_RolesDontMatch is set and false is returned.
        /// </summary>
        private bool RolesAndPermissionsReplaceAll(List<RbacRole> valueListRbacPolicy, List<RbacRole> valueListRbacDevice, ref Reason reason)
        {
            // Equal counts, plus every device name being found in the policy, make the two name
            // sets equal when names are distinct within each list. With repeated names, for
            // example policy {A, B} and device {A, A}, every device role is found and the role
            // check passes without B.
            if (valueListRbacPolicy.Count == valueListRbacDevice.Count)
            {
                // Check ALL DEVICE ROLES have a corresponding ROLE in the Policy
                foreach (RbacRole deviceRole in valueListRbacDevice)
                {
                    var found = false;
                    foreach (RbacRole policyRole in valueListRbacPolicy)
                    {
                        if (deviceRole.DeviceRoleName == policyRole.DeviceRoleName)
                        {
                            found = true;
                            break;
                        }
                    }

                    if (!found)
                    {
                        BuildReasonForRoleMismatch(valueListRbacPolicy, valueListRbacDevice, ReasonId.RBAC_RolesDontMatch, ref reason);
                        return false;
                    }
                }

                // for each policy role in the device find and match permissions to that device role 
                List<string> permissionNotFound = new List<string>();
                foreach (RbacRole deviceRole in valueListRbacDevice)
                {
                    var rolePermissionsMatch = false;
                    foreach (RbacRole policyRole in valueListRbacPolicy)
                    {
                        if (deviceRole.DeviceRoleName == policyRole.DeviceRoleName)
                        {
                            rolePermissionsMatch = MatchPermissions(deviceRole.Permissions, policyRole.Permissions,ref permissionNotFound);
                            break;
                        }
                    }
                    if ( !rolePermissionsMatch )
                    {
                        reason.ReasonId = ReasonId.RBAC_PermissionsDontMatch;
                        return false;
                    }
                    
                }
            }
            else
            {
                BuildReasonForRoleMismatch(valueListRbacPolicy, valueListRbacDevice, ReasonId.RBAC_RolesDontMatch, ref reason);
                return false;
            }

            return true;
        }

        /// <summary>
        /// validate each policy label permission is set to status on deviceRolePermissions
        /// </summary>
        /// <param name="deviceRolePermissions"></param>
        /// <param name="policyRolePermissions"></param>
        private bool MatchPermissions(List<Common.RolePermission> deviceRolePermissions, List<Common.RolePermission> policyRolePermissions, ref List <string> permissionNotFound)
        {
            // Permission lists are compared by PermissionValue in both directions. This first pass
            // returns false as soon as a shared permission has a different Selected flag. Device
            // permissions that the policy lacks are only appended to permissionNotFound and do not
            // cause a failure.
            foreach (RolePermission devicePermission in deviceRolePermissions)
            {
                bool found = false;
                foreach (RolePermission policyPermission in policyRolePermissions)
                {
                    if (devicePermission.PermissionValue == policyPermission.PermissionValue)
                    {
                        found = true;
                        if (devicePermission.Selected != policyPermission.Selected)
                        {
                            return false;
                        }
                        break;
                    }
                }
                if(!found)
                {
                    permissionNotFound.Add(devicePermission.ToString());
                }
            }

            // This second pass fails on the first policy permission the device lacks. Example:
            // with device {P1 selected} and policy {P1 selected, P2}, the first pass is clean but
            // P2 is missing, so the result is false.
            foreach (RolePermission policyPermission in policyRolePermissions)
            {
                bool found = false;
                foreach (RolePermission devicePermission in deviceRolePermissions)
                {
                    if (devicePermission.PermissionValue == policyPermission.PermissionValue)
                    {
                        found = true;
                        break;
                    }
                }
                if (!found)
                {
                    permissionNotFound.Add(policyPermission.ToString());
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Sets the given ReasonId and attaches both role-name lists, the policy's as
        /// ReasonValueName.Policy and the device's as ReasonValueName.Device, so a role failure
        /// shows what each side had.
        /// </summary>
        private void BuildReasonForRoleMismatch(List<RbacRole> valueListRbacPolicy, List<RbacRole> valueListRbacDevice,
            ReasonId reasonId,
            ref Reason reason)
        {
            reason.ReasonId = reasonId;
            string policyRbacList = GetRolesFromLabelValue(valueListRbacPolicy);
            string deviceRbacList = GetRolesFromLabelValue(valueListRbacDevice);
            reason.ReasonValues.Add(ReasonValueName.Policy, new ReasonValue(new LabelValue(policyRbacList, ValueContentsType.String, ValueTypeType.String)));
            reason.ReasonValues.Add(ReasonValueName.Device, new ReasonValue(new LabelValue(deviceRbacList, ValueContentsType.String, ValueTypeType.String)));

        }

        /// <summary>
        /// Joins role names with ", " in list order. For example, [Admin, User] gives "Admin,
        /// User", and an empty list gives an empty string.
        /// </summary>
        private string GetRolesFromLabelValue(List<RbacRole> rbacList)
        {
            if (rbacList.Count == 0)
            {
                return string.Empty;
            }

            string rolelist = rbacList[0].DeviceRoleName;

            for (int i = 1; i < rbacList.Count; i++)
            {
                rolelist += ", " + rbacList[i].DeviceRoleName;
            }

            return rolelist;
        }
    }
}
