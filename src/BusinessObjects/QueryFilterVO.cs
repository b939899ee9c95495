using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace BusinessObjects
{
    /// <summary>
    /// Base of the query filters sent over WCF: the devices the query is limited to, keyed by
    /// device ID.
    /// </summary>
    [DataContract]
    public class QueryFilterVO
    {
        public QueryFilterVO()
        {
            DeviceIDs = new Dictionary<Guid, DBNodeIdenityVO>();
        }

        [DataMember]
        public Dictionary<Guid, DBNodeIdenityVO> DeviceIDs { get; set; }

        public void AddDeviceID(Guid id)
        {
            DeviceIDs[id] = new DBNodeIdenityVO(id);
        }

        public void ClearDeviceIDs()
        {
            DeviceIDs.Clear();
        }
    }
}
