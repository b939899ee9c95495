/*
 * Contract whose single operation maps a list of AddressDetails to a list of the same type.
 */
using System.Collections.Generic;

namespace LocksmithBusinessLogic.DeviceMgmt
{
    public interface IResolveAddress
    {
        List<AddressDetails> ResolveAddresses(List<AddressDetails> addresses);
    }
}
