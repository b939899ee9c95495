/*
 * Contract for per-user preferences, keyed by user name string: read, update and create.
 */
using System.ServiceModel;
using BusinessObjects;

namespace LocksmithBusinessLogic.UserMgmt
{
    public interface IUser
    {
        UserPreferencesVO GetPreferences(string user);
        void UpdatePreferences(string user, UserPreferencesVO userPreferences);
        UserPreferencesVO CreatePreferences(string user, UserPreferencesVO userPreferences);
    }
}
