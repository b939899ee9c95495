/*
 * Kinds of deletion run, by number; no member has 3 or 5.
 */
namespace Common
{
    /// <summary>
    /// What a deletion run removes.
    /// </summary>
    public enum TaskDeletionType
    {
        DELETE = 0,
        DELETE_RUNNING = 1,
        DELETE_COMPLETED = 2,
        /// <summary>
        /// A member may refer to a later one, so this is 4 and COMPLETE_DELETION_SCANS below is 6.
        /// </summary>
        MARK_FOR_DELETE = UpdateToMarkForDelete,
        UpdateToMarkForDelete = 4,
        COMPLETE_DELETION_SCANS = DeleteMarkedForDeletion,
        DeleteMarkedForDeletion = 6,
        DeleteMarkedForDeletionNoRecommendations = 7,
        DeleteMarkedForDeletionNoDevices = 8,
        RECOMMENDATIONS_BY_ID = 9,
        ASSESSMENTS_BY_ID = 10
    }
}
