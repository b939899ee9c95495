namespace LocksmithBusinessLogic.UserMgmt
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Data;
    using Common;
    using DataObjects;
    using BusinessObjects;
    using Microsoft.Practices.Unity.Utility;
   
    public class User : IUser
    {

        /// <summary>
        /// Get the preferences for user
        /// </summary>
        /// <param name="userName">The Name of the User</param>
        /// <returns>The preferences of the user</returns>
        public UserPreferencesVO GetPreferences(string userName)
        {
            LocksmithLog.ServiceLogger.Debug("In Get UserPreferences.");
            // Throws only on null; an empty name still reaches the lookup.
            Guard.ArgumentNotNull(userName, "User Name");

            Guid userGuid = BizLogicMgr.Instance.GetUserId(userName);

            var userPreferences = BizLogicMgr.Instance.GetUserPreferences(userGuid);

            return userPreferences;
        }

        /// <summary>
        /// Create the preferences for user
        /// </summary>
        /// <param name="userName">The Name of the User</param>
        /// <returns>The created preferences</returns>
        public UserPreferencesVO CreatePreferences(String userName, UserPreferencesVO userPreferences)
        {
            LocksmithLog.ServiceLogger.Debug("In Create UserPreferences.");
            Guard.ArgumentNotNull(userName, "User Name");
            Guid userId = BizLogicMgr.Instance.GetUserId(userName);

            DataObjects.User user;
            // An unknown user (Guid.Empty) is created first so that the preferences have a user
            // record to reference.
            if (userId.Equals(Guid.Empty))
            {
                // Create the user record in the DB
                user = BizLogicMgr.Instance.CreateUser(userName);
            }
            else
            {
                // This repeats the lookup already done above and returns the same ID unless the
                // user changes in between.
                userId = BizLogicMgr.Instance.GetUserId(userName);
                user = new DataObjects.User();
                user.ID = userId;
                user.Name = userName;
                // Marked NEW even for a user that already exists.
                user.State = State.NEW;
            }
            var userPreferencesVO = BizLogicMgr.Instance.CreateUserPreferences(userPreferences, user);

            return userPreferencesVO;
        }

        /// <summary>
        /// Update the preferences for user
        /// </summary>
        /// <param name="userName">The Name of the User</param>
        public void UpdatePreferences(String userName, UserPreferencesVO userPreferences)
        {
            LocksmithLog.ServiceLogger.Debug("In Update UserPreferences.");
            Guard.ArgumentNotNull(userName, "UserName");
            Guid userId = BizLogicMgr.Instance.GetUserId(userName);
            
            // Populate user preferences for the user
            UserPreferencesVO updatedPreferences = new UserPreferencesVO();
            updatedPreferences.Preferences = userPreferences.Preferences;
            updatedPreferences.User_Ref = userId;
            updatedPreferences.State = State.NEW;

            // Call the logic class to save the preferences to DB
            BizLogicMgr.Instance.UpdateUserPreferences(updatedPreferences);
        }

        /// <summary>
        /// Retrieves the user preferences from the dataset.
        /// </summary>
        /// <param name="ds">The dataset.</param>
        private static Dictionary<PreferenceName, PreferenceValue> RetrieveUserPreferences(DataSet ds)
        {
            // Returns null, not an empty dictionary, when there are no tables or no rows.
            Dictionary<PreferenceName, PreferenceValue> userPreferences = null;
            if (ds != null &&
                ds.Tables.Count > 0)
            {
                // ToTable(true) drops duplicate rows, but two rows with the same PreferenceName
                // and different values will still make Add throw.
                DataTable distinctValues = ds.Tables["UserPreferences"].DefaultView.ToTable(true);
                foreach (DataRow dr in distinctValues.Rows)
                {
                    // A row with an unknown enum name or a duplicate key is logged and skipped,
                    // and the remaining rows are still read.
                    try
                    {
                        if (userPreferences == null)
                        {
                            userPreferences = new Dictionary<PreferenceName, PreferenceValue>();
                        }
                        PreferenceName preferenceName = (PreferenceName)Enum.Parse(typeof(PreferenceName), dr["PreferenceName"].ToString());
                        PreferenceValue preferenceValue = (PreferenceValue)Enum.Parse(typeof(PreferenceValue), dr["PreferenceValue"].ToString());
                        userPreferences.Add(preferenceName, preferenceValue);
                    }
                    catch (Exception ex)
                    {
                        LocksmithLog.WebLogger.Error("Error in RetrieveUserPreferences from DataSet - " + ex.Message);
                    }
                }
            }
            return userPreferences;
        }
    }
}
