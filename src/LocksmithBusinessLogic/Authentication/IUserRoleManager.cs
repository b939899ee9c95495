/*
 * Contract with a single operation that creates user roles, taking and returning nothing.
 */
using System.ServiceModel;

namespace LocksmithBusinessLogic.Authentication
{
    public interface IUserRoleManager
    {
        void CreateUserRoles();
    }
}
