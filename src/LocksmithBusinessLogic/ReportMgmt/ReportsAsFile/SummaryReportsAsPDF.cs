/*
 * Builds one PDF for a group's device summary report. The rows are fetched and sorted by report
 * type, then split into chunks. One GeneratePDF work item per chunk is queued on the thread pool,
 * and the thread pool minimum is raised while they run. After the wait, the streams left on the
 * chunk entries are merged page by page into a single stream. Resolve overwrites the
 * totalNumThreadsQueued and threadStateInfo fields on each call, so one instance should not run
 * two reports at once.
 */
using BusinessObjects;
using Common;
using LocksmithBusinessLogic.GroupMgmt;
using LocksmithCore;
using PdfSharpCore.Pdf;
using PdfSharpCore.Pdf.IO;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Threading;
using Telerik.Reporting;

namespace LocksmithBusinessLogic.ReportMgmt.ReportsAsFile
{
    [ExcludeFromCodeCoverage]
    public class SummaryReportsAsPDF
    {
        /// <summary>
        /// Per-core cap for the raised pool minimum: on 8 cores at most 160 worker threads are
        /// requested.
        /// </summary>
        private const int minThreadCountMultiplier = 20;

        private int minThreadCountToRestore;
        private int minIOThreads;

        /// <summary>
        /// Per-call state written by Resolve and shared with every queued work item for that call.
        /// </summary>
        private int totalNumThreadsQueued;
        private ThreadStateInfo threadStateInfo;

        public MemoryStream GeneratePDFReports(Guid groupId, ReportType reportType, string userName)
        {

            // A null result is replaced by an empty one of the same report type, so chunking below
            // always receives a non-null object.
            DeviceReportManager deviceReportMgr = new DeviceReportManager();
            DeviceSummaryReportsResult reportsResult = deviceReportMgr.GetDeviceSummaryReports(groupId, reportType);
            if (reportsResult == null)
                reportsResult = new DeviceSummaryReportsResult(reportType);
            GroupManager groupManager = new GroupManager();
            IList<LSGroupVO> groups = groupManager.GetGroups();
            // Requires groupId to match an existing group; the first match supplies the name
            // passed to every chunk.
            var groupName = groups.Where(g => g.ID == groupId).ToList()[0].Name;
            if (reportsResult != null && reportsResult.Devices != null && reportsResult.Devices.Count > 0)
            {
                switch (reportType)
                {
                    case ReportType.DeviceExceptionReport:
                        {
                            // Only these report types are reordered; any other type keeps the
                            // order the report manager returned.
                            reportsResult.Devices = reportsResult.Devices.OrderBy(o => o.IPAddress).ToList();
                            break;
                        }
                    case ReportType.DeviceComplianceReport:
                    case ReportType.DeviceNonComplianceReport:
                        {
                            reportsResult.Devices = reportsResult.Devices.OrderByDescending(o => o.AssessmentStatus).ToList();
                            break;
                        }
                    default:
                        {
                            break;
                        }
                }
            }
            int totalDevices = 0;
            // Chunking also sets totalDevices, which is passed to each chunk so that one part can
            // know the full device count.
            var reportsResultChunked = ConvertDeviceReportsResultsInChunk(reportsResult, ref totalDevices);
            var reportsResultWithMemoryStream = Resolve(reportsResultChunked, groupName, totalDevices, userName);

            MemoryStream[] memoryStreams = new MemoryStream[reportsResultWithMemoryStream.Count()];

            // Entries whose stream is still null leave a null slot here; ConcatPdf drops those
            // slots before merging.
            for (int i = 0; i < reportsResultWithMemoryStream.Count(); i++)
            {
                if (reportsResultWithMemoryStream[i].memoryStream != null)
                    memoryStreams[i] = reportsResultWithMemoryStream[i].memoryStream;
            }

            var mergedStream = ConcatPdf(memoryStreams);

            return mergedStream;
        }

        /// <summary>
        /// Splits the devices into consecutive chunks of 500, or of 1000 when there are more than
        /// 2000 devices. For example, 1200 devices give chunks of 500, 500 and 200; 2500 give 1000,
        /// 1000 and 500.
        /// </summary>
        private List<DeviceSummaryReportsResultWithMemoryStream> ConvertDeviceReportsResultsInChunk(DeviceSummaryReportsResult reportsResult, ref int totalDevices)
        {
            int remainder = 0;
            int remainderCount = 1;
            int groupCount = 0;
            int chunkSize = 500;

            var newList = new List<DeviceSummaryReportsResultWithMemoryStream>();

            if (reportsResult != null && reportsResult.Devices != null && reportsResult.Devices.Count > 0)
            {
                totalDevices = reportsResult.Devices.Count;

                if (reportsResult.Devices.Count > 2000)
                    chunkSize = 1000;

                for (remainder = 0; remainder < reportsResult.Devices.Count; remainder++)
                {
                    // remainderCount counts items in the current chunk. A chunk is emitted when it
                    // is full or at the last index, and Skip(groupCount * chunkSize) is correct
                    // because every earlier chunk is full.
                    if (remainderCount == chunkSize || remainder == reportsResult.Devices.Count - 1)
                    {
                        DeviceSummaryReportsResultWithMemoryStream child1 = new DeviceSummaryReportsResultWithMemoryStream();
                        DeviceSummaryReportsResult child2 = new DeviceSummaryReportsResult(reportsResult.ReportType);
                        child2.Devices = reportsResult.Devices.Skip(groupCount * chunkSize).Take(remainderCount).ToList();
                        child1.ReportsResult = child2;
                        child1.memoryStream = null;

                        newList.Add(child1);

                        remainderCount = 1;
                        groupCount++;
                    }
                    else
                    {
                        remainderCount++;
                    }
                }
            }
            else
            {
                // With no devices, a single empty chunk is still returned, so one (empty) report
                // part is still generated. This branch relies on reportsResult not being null,
                // which GeneratePDFReports ensures.
                DeviceSummaryReportsResultWithMemoryStream child1 = new DeviceSummaryReportsResultWithMemoryStream();
                DeviceSummaryReportsResult child2 = new DeviceSummaryReportsResult(reportsResult.ReportType);
                child2.Devices = new List<Device>();
                child1.ReportsResult = child2;
                child1.memoryStream = null;

                newList.Add(child1);
              
            }
            return newList;
        }

        private MemoryStream ConcatPdf(MemoryStream[] memoryStreams)
        {
            // Nulls are removed first, so docs has exactly one opened document per remaining
            // stream.
            var memorystreamList = memoryStreams.Where(ms => ms != null).ToList();
            PdfDocument[] docs = new PdfDocument[memorystreamList.Count()];
            for (int i = 0; i < memorystreamList.Count(); i++)
            {
                if (memorystreamList[i] != null)
                    docs[i] = PdfReader.Open(memorystreamList[i], PdfDocumentOpenMode.Import);
            }
            // Open the output document
            PdfDocument outputDocument = new PdfDocument();

            // Add the pages
            foreach (PdfDocument doc in docs)
            {
                // Pages are appended in chunk order, which preserves the sort applied before
                // chunking.
                foreach (PdfPage page in doc.Pages)
                {
                    outputDocument.AddPage(page);
                }

            }

            // Save to MemoryStream and return
            MemoryStream ms = new MemoryStream();
            // Passing false leaves ms open so it can be returned to the caller.
            outputDocument.Save(ms, false);
            return ms;

        }

        private List<DeviceSummaryReportsResultWithMemoryStream> Resolve(List<DeviceSummaryReportsResultWithMemoryStream> reportsResultsWithMemoryStream, string groupName, int totalDevices, string userName)
        {
            // fromPDFMultiCall is false only when there is a single chunk. mergeMultiCallCSV is
            // true only for the first queued chunk, because it is cleared after each queue call.
            bool fromPDFMultiCall = true;
            bool mergeMultiCallCSV = true;

            if (reportsResultsWithMemoryStream.Count > 0)
            {
                if (reportsResultsWithMemoryStream.Count == 1)
                {
                    fromPDFMultiCall = false;
                }

                totalNumThreadsQueued = reportsResultsWithMemoryStream.Count;
                threadStateInfo = new ThreadStateInfo(totalNumThreadsQueued, false);

                // The pool minimum is raised before queuing so that many chunks can start without
                // waiting for thread injection.
                CalculateAndSetMinThreadCount(totalNumThreadsQueued);
                GeneratePDF generateReport = null;
                foreach (DeviceSummaryReportsResultWithMemoryStream deviceSummaryReportsResult in reportsResultsWithMemoryStream)
                {
                    generateReport = new GeneratePDF(deviceSummaryReportsResult, groupName, mergeMultiCallCSV, fromPDFMultiCall, totalDevices, userName);
                    ThreadPool.QueueUserWorkItem(generateReport.CallbackResolveObject, threadStateInfo);
                    mergeMultiCallCSV = false;
                }
                // Blocks here, so the list returned below is read only after the shared
                // ThreadStateInfo's wait returns.
                threadStateInfo.WaitForAllThreads();
                SetMinThreadCount(minThreadCountToRestore);
            }
            return reportsResultsWithMemoryStream;
        }

        /// <summary>
        /// The target is one worker thread per five chunks, capped at ProcessorCount * 20. For
        /// example, 40 chunks give 8. Small counts such as 3 chunks give 0, which SetMinThreadCount
        /// ignores.
        /// </summary>
        private bool CalculateAndSetMinThreadCount(int addressListCount)
        {
            int minThreadCountToSet = addressListCount / 5;
            int maxMultiplierValue = Environment.ProcessorCount * minThreadCountMultiplier;

            if (minThreadCountToSet > maxMultiplierValue)
                minThreadCountToSet = maxMultiplierValue;

            return SetMinThreadCount(minThreadCountToSet);
        }

        private bool SetMinThreadCount(int minThreadCountToSet)
        {
            bool isSet = false;

            // Values below the core count are never applied; false is returned and the pool
            // minimum is left unchanged.
            if (minThreadCountToSet < Environment.ProcessorCount)
                return false;

            if (ThreadPool.SetMinThreads(minThreadCountToSet, minIOThreads))
                isSet = true;

            return isSet;
        }
    }

    [ExcludeFromCodeCoverage]
    public class SummaryReportsFiles
    {
        public ReportType reportType { get; set; }
        /// <summary>
        /// The dictionary starts empty, so it is never null unless the setter assigns null.
        /// </summary>
        public IDictionary<string, object> FileMemoryStreams
        {
            get
            {
                return fileMemoryStreams;
            }
            set
            {
                fileMemoryStreams = value;
            }
        }
        private IDictionary<string, object> fileMemoryStreams = new Dictionary<string, object>();
    }

    [ExcludeFromCodeCoverage]
    public class DeviceSummaryReportsResultWithMemoryStream
    {
        /// <summary>
        /// Pairs one chunk of devices with the PDF stream generated for it; setters are internal to
        /// this assembly.
        /// </summary>
        public DeviceSummaryReportsResult ReportsResult { get; internal set; }
        public MemoryStream memoryStream { get; internal set; }
    }

}
