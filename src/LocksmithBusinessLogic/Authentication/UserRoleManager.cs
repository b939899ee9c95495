/*
 * Thin wrappers over BizLogicMgr for creating user roles and reading a role's permissions; both
 * catch and log any exception instead of passing it on.
 */
using System;
using System.Collections.Generic;
using Common;
using log4net;

namespace LocksmithBusinessLogic.Authentication
{
    public class UserRoleManager : IUserRoleManager
    {
        public void CreateUserRoles()
        {
            LocksmithLog.ServiceLogger.Debug("CreateUserroles");
            try
            {
                BizLogicMgr.Instance.CreateUserRoles();
            }
            catch (Exception e)
            {
                LocksmithLog.ServiceLogger.Error("CreateUserroles: ", e);
            }
            LocksmithLog.ServiceLogger.Debug("CreateUserroles returning");
        }

        /// <summary>
        /// Returns an empty list when the role is null or empty or when the lookup throws;
        /// otherwise it returns BizLogicMgr's list as is.
        /// </summary>
        public static IList<PermissionsType> getPermissions(String userRole)
        {
            LocksmithLog.ServiceLogger.Debug("Get Perissions of user" + userRole);
            IList<PermissionsType> permissionList = new List<PermissionsType>();
            try
            {
                if (!String.IsNullOrEmpty(userRole))
                {
                    permissionList = BizLogicMgr.Instance.getPermissions(userRole);
                }
            }
            catch (Exception e)
            {
                LocksmithLog.ServiceLogger.Error("CreateUserroles: ", e);
            }
            LocksmithLog.ServiceLogger.Debug("returning permissions");

            return permissionList;
        }
    }
}
