/*
 * Contract whose single operation, AddDevice, takes a ScheduledTaskVO and returns one.
 */
using System.ServiceModel;
using BusinessObjects;

namespace LocksmithBusinessLogic.DiscoveryMgmt
{
    public interface IDiscoveryManager
    {
        ScheduledTaskVO AddDevice(ScheduledTaskVO task);
    }
}
