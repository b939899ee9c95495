using System;

namespace DataObjects
{
    /// <summary>
    /// Criteria of a device assessment log search: devices, policies and assessment IDs.
    /// </summary>
    public class QueryFilterDeviceAssessmentLog : QueryFilter
    {
        public QueryFilterDeviceAssessmentLog()
        {
        }

        public void AddDevice(Guid deviceID)
        {
            this.AddDeviceID(deviceID);
        }

        public void AddPolicyID(PolicyReference policyRef)
        {
            if (!this.PolicyIDs.Contains(policyRef.PolicyDBRef))
            {
                this.PolicyIDs.Add(policyRef.PolicyDBRef);
            }
        }
    }
}
