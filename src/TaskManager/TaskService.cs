using Common;
using DataObjects;
using System;
using System.Text;

namespace TaskManager
{

    #region  Data Container for the work - one element of work is one device
    /// <summary>
    /// WorkerTaskState - Allows for data to be passed from the client to the server using the data contract pattern.
    /// We keep track of the parent so that when the work is done, we can signal the parent that it has one less device to
    /// wait for to be finished with all the work.
    /// </summary>
    public class WorkerTaskState
    {
        /// <summary>
        /// Default Ctor - Normally we will be using this 
        /// </summary>
        public WorkerTaskState()
        {

        }

        /// <summary>
        /// Ctor - creates a WorkerTaskState initialized with values passed in
        /// </summary>
        public WorkerTaskState(TaskInfo tInfo, int totalDevices, int completedAssessments, int completedRemediation, int completedDiscovery, Guid parent, TaskStatus tStatus)
        {
            // The status argument is not stored; this class keeps no status field.
            taskInfo = tInfo;
            numDevices = totalDevices;
            numAssessmentDevicesCompleted = completedAssessments;
            numRemediationDevicesCompleted = completedRemediation;
            numDicoveryDevicesCompleted = completedDiscovery;
            parentID = parent;
        }

        /// <summary>
        /// Ctor - copy constructor - useful possibly for maintaining a circular list as the work moves from the server back to the client
        /// </summary>
        /// <param name="o"></param>
        public WorkerTaskState(WorkerTaskState o)
        {
            numDevices = o.NumDevices;
            taskInfo = o.TaskInfo;
            numAssessmentDevicesCompleted = o.NumAssessmentDevicesCompleted;
            numRemediationDevicesCompleted = o.NumRemediationDevicesCompleted;
            numDicoveryDevicesCompleted = o.NumDicoveryDevicesCompleted;
            parentID = o.ParentID;
        }

        /// <summary>
        /// Add overrides for the annoying warnings
        /// </summary>
        public override int GetHashCode()
        {
            // Hash and equality depend only on TaskInfo, so two states with different counters
            // compare equal. A null TaskInfo throws here.
            int newInt = TaskInfo.GetHashCode();

            return newInt;
        }

        public override bool Equals(object o)
        {
            if (o == null || GetType() != o.GetType())
                return false;

            WorkerTaskState wts = (WorkerTaskState)o;
            if (!TaskInfo.Equals(wts.TaskInfo))
                return false;

            return true;
        }

        /// <summary>
        /// Copies every field from the other state in place, keeping this instance's identity,
        /// which is useful when it is held in a collection.
        /// </summary>
        public void UpdateFrom(WorkerTaskState o)
        {
            numDevices = o.NumDevices;
            taskInfo = o.TaskInfo;
            numAssessmentDevicesCompleted = o.NumAssessmentDevicesCompleted;
            numRemediationDevicesCompleted = o.NumRemediationDevicesCompleted;
            numDicoveryDevicesCompleted = o.NumDicoveryDevicesCompleted;
            parentID = o.ParentID;
        }

        /// <summary>
        /// Once we have updated the parent - we want to reset the counters - but make sure we keep the status up to date
        /// </summary>
        public void ResetCounterAfterParentUpdate()
        {
            // NumDevices and ParentID are kept; only the per-batch completion counts go back to
            // zero, so the same counts are never subtracted from the parent twice.
            numAssessmentDevicesCompleted = 0;
            numRemediationDevicesCompleted = 0;
            numDicoveryDevicesCompleted = 0;
        }

        public string DebugString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(" parentID: ").Append(parentID.ToString()).Append(" A#: ").Append(numAssessmentDevicesCompleted);
            sb.Append(" R#: ").Append(numRemediationDevicesCompleted).Append(" D#: ").Append(numDicoveryDevicesCompleted);
            sb.Append(" total devices: ").Append(numDevices);
            return sb.ToString();
        }

        #region Properties
        public TaskInfo TaskInfo
        {
            get { return taskInfo; }
            set { taskInfo = value; }
        }

        public int NumAssessmentDevicesCompleted
        {
            get { return numAssessmentDevicesCompleted; }
            set { numAssessmentDevicesCompleted = value; }
        }

        public int NumRemediationDevicesCompleted
        {
            get { return numRemediationDevicesCompleted; }
            set { numRemediationDevicesCompleted = value; }
        }

        public int NumDicoveryDevicesCompleted
        {
            get { return numDicoveryDevicesCompleted; }
            set { numDicoveryDevicesCompleted = value; }
        }

        public int NumDevices
        {
            get { return numDevices; }
            set { numDevices = value; }
        }

        public Guid ParentID
        {
            get { return parentID; }
            set { parentID = value; }
        }
        #endregion

        #region Data Attributes
        private TaskInfo taskInfo;

        private int numDevices;

        private int numAssessmentDevicesCompleted;

        private int numRemediationDevicesCompleted;

        private int numDicoveryDevicesCompleted;

        /// <summary>
        /// Keep track in simple ID form so no crazy xml serialization of objects later on - which might sever relationship down the road
        /// </summary>
        private Guid parentID = Guid.Empty;

        #endregion

    } // end of WorkerTaskState

    #endregion

    #region Data Container for the Parent Task
    /// <summary>
    /// ParentTaskState - Allows for data to be passed from the client to the server using the data contract pattern.
    /// This container allows for us to pass back status for the parent as the devices complete.
    /// The parent is not createedheadless on the client machine and remains on until all the devices are complete.
    /// </summary>
    public class ParentTaskState
    {

        /// <summary>
        /// The starting totals are the number of devices still to finish for each kind of work. The
        /// initial status goes through the worst-status rule, starting from TASK_NOTSET, so it is
        /// taken as given.
        /// </summary>
        public ParentTaskState(Guid idIn, TaskJob jobIn, int totalAssessments, int totalRemediation, int totalDiscovery, string nameIn, TaskStatus tStatus)
        {
            job = jobIn;
            id = idIn;
            name = nameIn;

            numAssessmentDevicesRemaining = totalAssessments;
            numRemediationDevicesRemaining = totalRemediation;
            numDicoveryDevicesRemaining = totalDiscovery;
            worstTaskStatus = UpdateToWorstStatus(tStatus);
        }
        /// <summary>
        /// Default constructor
        /// </summary>
        public ParentTaskState()
        {
        }



        /// <summary>
        /// Copy constructor - useful possibly for maintaining a circular list as the work moves from the server back to the client
        /// </summary>
        /// <param name="o">ParentTaskState</param>
        public ParentTaskState(ParentTaskState o)
        {
            job = o.Job;
            id = o.ID;
            // This copies the private field directly; other parts of the copy use the properties.
            name = o.name;
            numAssessmentDevicesRemaining = o.NumAssessmentDevicesRemaining;
            numRemediationDevicesRemaining = o.NumRemediationDevicesRemaining;
            numDicoveryDevicesRemaining = o.NumDicoveryDevicesRemaining;
            worstTaskStatus = o.WorstTaskStatus;
        }

        /// <summary>
        /// Constructor - given a worker task state
        /// </summary>
        /// <param name="wts">worker task state</param>
        public ParentTaskState(WorkerTaskState wts, TaskStatus status)
        {
            // Builds a parent from a worker with every counter at zero, so HasNoRemainingDevices
            // is true right away. Name is left empty, and this requires TaskInfo.TaskBase to be
            // set.
            job = wts.TaskInfo.TaskBase.TaskJob;
            id = wts.ParentID;

            numAssessmentDevicesRemaining = 0;
            numRemediationDevicesRemaining = 0;
            numDicoveryDevicesRemaining = 0;
            worstTaskStatus = UpdateToWorstStatus(status);
        }

        #region Public
        /// <summary>
        /// Subtracts a worker's results from the parent's counters
        /// </summary>
        /// <param name="wts">worker task state</param>
        public void SubstractCounters(WorkerTaskState wts)
        {
            // The parent ID is taken from the worker on every subtraction, so the worker decides
            // which parent this state represents.
            id = wts.ParentID;

            // Cannot go negative - it is now counted in many threads
            numAssessmentDevicesRemaining -= wts.NumAssessmentDevicesCompleted;
            // The counters are subtracted first and then clamped, so a worker reporting more than
            // remain leaves 0 rather than a negative number. For example, 3 remaining minus 5
            // completed gives 0. These steps are not synchronised.
            numRemediationDevicesRemaining -= wts.NumRemediationDevicesCompleted;
            numDicoveryDevicesRemaining -= wts.NumDicoveryDevicesCompleted;

            numAssessmentDevicesRemaining = CannotBeNegative(numAssessmentDevicesRemaining);
            numRemediationDevicesRemaining = CannotBeNegative(numRemediationDevicesRemaining);
            numDicoveryDevicesRemaining = CannotBeNegative(numDicoveryDevicesRemaining);
        }

        /// <summary>
        /// UpdateTaskStatus - to be updated when a weird status happens - in this case return with status from base class - which is just validated or not validated
        /// </summary>
        public void UpdateTaskStatus(TaskStatus finalTaskStatus)
        {
            // This never simply overwrites the status; the new status passes through the
            // worst-status rule. Use the WorstTaskStatus setter for a plain overwrite.
            worstTaskStatus = UpdateToWorstStatus(finalTaskStatus);

        }

        /// <summary>
        /// Clears the counters
        /// </summary>
        public void ClearCounters()
        {
            numAssessmentDevicesRemaining = 0;
            numRemediationDevicesRemaining = 0;
            numDicoveryDevicesRemaining = 0;
        }



        /// <summary>
        /// Returns true if no devices remain that have not completed their work at this level.
        /// </summary>
        /// <returns>true if no devices remain</returns>
        public bool HasNoRemainingDevices()
        {

            // All three counters must be zero; a parent with only assessment work still needs its
            // remediation and discovery counts at zero.
            return (numAssessmentDevicesRemaining == 0 &&
                    numRemediationDevicesRemaining == 0 &&
                    numDicoveryDevicesRemaining == 0);
        }

        public string DebugString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(" ParentTask - dbID: ").Append(id.ToString()).Append(" A#: ").Append(numAssessmentDevicesRemaining);
            sb.Append(" R#: ").Append(numRemediationDevicesRemaining).Append(" D#: ").Append(numDicoveryDevicesRemaining).Append(" taskStatus: ").Append(worstTaskStatus.ToString());
            return sb.ToString();
        }
        #endregion

        #region Private helpers
        private int CannotBeNegative(int numValue)
        {
            if (numValue < 0)
                return 0;
            return numValue;
        }

        /// <summary>
        /// Helper to always upgrade to worst status value.
        /// </summary>
        private TaskStatus UpdateToWorstStatus(TaskStatus newStatus)
        {
            // The status rules work as follows. TASK_CANCELLED is never replaced. A
            // validation-type result is kept once set. A failure-type status is replaced only by a
            // validation-type result. TASK_NOTSET and any unlisted status take the new value.
            switch (worstTaskStatus)
            {
                // Already in the bad status
                case TaskStatus.TASK_FAILURE:
                case TaskStatus.TASK_DEVICE_COMMAND_FAILED:
                case TaskStatus.TASK_DEVICE_NOT_FOUND:
                case TaskStatus.TASK_DEVICE_CONNECT_FAILED:
                case TaskStatus.TASK_SUBSCALE_INVALID:
                    // A failure already recorded gives way to a later validation-type result, and
                    // any other failure leaves the first one in place.
                    switch (newStatus)
                    {
                        case TaskStatus.TASK_EXECUTED_VALID:
                        case TaskStatus.TASK_ROOTED:
                        case TaskStatus.TASK_PASSWORDLESS:
                        case TaskStatus.TASK_NOT_SUPPORTED:
                        case TaskStatus.TASK_INVALID_BADPASSWORD:
                        case TaskStatus.TASK_INVALID_AUTH_REQUIRED:
                        case TaskStatus.TASK_INVALID_ERROR:
                        case TaskStatus.TASK_INVALID_UNREACHABLE:
                        case TaskStatus.TASK_INVALID_NONSPECIFIC:
                            return newStatus;

                        // nothing to update -- so we will leave it at the original bad status - keeping the first failure in the chain.
                        default:
                            return worstTaskStatus;
                    }

                // This one will never be replaced
                case TaskStatus.TASK_CANCELLED:
                    return worstTaskStatus;

                // Once a validation-type result is recorded, later statuses, including failures,
                // do not replace it.
                case TaskStatus.TASK_EXECUTED_VALID:
                case TaskStatus.TASK_ROOTED:
                case TaskStatus.TASK_PASSWORDLESS:
                case TaskStatus.TASK_NOT_SUPPORTED:
                case TaskStatus.TASK_INVALID_BADPASSWORD:
                case TaskStatus.TASK_INVALID_AUTH_REQUIRED:
                case TaskStatus.TASK_INVALID_ERROR:
                case TaskStatus.TASK_INVALID_UNREACHABLE:
                case TaskStatus.TASK_INVALID_NONSPECIFIC:
                    return worstTaskStatus;

                // Don't care what it was - we inherit the new status since the initial state is non deterministic based on completion of workers
                case TaskStatus.TASK_NOTSET:
                    return newStatus;

                default: // Something unforseen happened and we need to see it so add break point here.
                    return newStatus;
            }
        }
        #endregion

        #region Overriding GetHashCode and Equals
        /// <summary>
        /// Identity is the parent ID alone, matching Equals, so counters and status do not affect
        /// lookups.
        /// </summary>
        public override int GetHashCode()
        {
            int newInt = ID.GetHashCode();
            return newInt;
        }

        public override bool Equals(object o)
        {
            if (o == null || GetType() != o.GetType())
                return false;

            ParentTaskState pts = (ParentTaskState)o;
            if (!ID.Equals(pts.ID))
                return false;

            return true;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Job
        /// </summary>
        public TaskJob Job
        {
            get { return job; }
            set { job = value; }
        }

        /// <summary>
        /// Convenience id for the client to identify which parent this is.
        /// </summary>
        public Guid ID
        {
            get { return id; }
            set { id = value; }
        }

        /// <summary>
        /// Return the number of assessment devices that are left to be accounted for before the parent status is reported to the client
        /// </summary>
        public int NumAssessmentDevicesRemaining
        {
            get { return numAssessmentDevicesRemaining; }
            set { numAssessmentDevicesRemaining = value; }
        }

        /// <summary>
        /// Return the number of remediation devices that are left to be accounted for before the parent status is reported to the client
        /// </summary>
        public int NumRemediationDevicesRemaining
        {
            get { return numRemediationDevicesRemaining; }
            set { numRemediationDevicesRemaining = value; }
        }

        /// <summary>
        /// Return the number of discovery devices that are left to be accounted for before the parent status is reported to the client
        /// </summary>
        public int NumDicoveryDevicesRemaining
        {
            get { return numDicoveryDevicesRemaining; }
            set { numDicoveryDevicesRemaining = value; }
        }

        /// <summary>
        /// Return the name - typically planname_policyassessment_groupname
        /// </summary>
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        /// <summary>
        /// Return to user typically validated, not validated - whoever finishes first updates this as NOT validated
        /// Everyone else updates this to be the worst status.
        /// If remediating, we need to overwrite the status in the database - since it was wrongly set as validated - when we return from here
        /// </summary>
        public TaskStatus WorstTaskStatus
        {
            get { return worstTaskStatus; }
            set { worstTaskStatus = value; }
        }
        #endregion

        #region Data Attributes

        private TaskJob job;

        private Guid id = Guid.Empty;


        private int numAssessmentDevicesRemaining;

        private int numRemediationDevicesRemaining;

        private int numDicoveryDevicesRemaining;

        private string name = string.Empty;

        /// <summary>
        /// The worst status encountered - we just want to know the failure not which device it was for at this point, for this release.
        /// </summary>
        private TaskStatus worstTaskStatus = TaskStatus.TASK_NOTSET;
        #endregion

    } // End of class ParentTaskState

    #endregion

} // end of namespace
