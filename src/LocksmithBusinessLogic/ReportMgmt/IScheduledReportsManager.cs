using System;
using System.Collections.Generic;
using BusinessObjects;

namespace LocksmithBusinessLogic.ReportMgmt
{
    /// <summary>
    /// Contract for scheduled reports: list all, get one by id, create with caller identity, and
    /// update.
    /// </summary>
    public interface IScheduledReportsManager
    {
        IList<ScheduledReportsVO> Get();
        ScheduledReportsVO Get(Guid id);
        ScheduledReportsVO Create(ScheduledReportsVO scheduledReportsVO, string userName, string clientId);
        /// <summary>
        /// userRole and userName are optional and default to empty strings.
        /// </summary>
        void Update(Guid id, ScheduledReportsVO scheduledReportsVO, string userRole = "", string userName = "");
    }
}
