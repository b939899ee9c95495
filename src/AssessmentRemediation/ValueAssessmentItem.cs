using System;
using Common;
using DataObjects;
using LocksmithCore;
using PolicyFramework;

namespace AssessmentRemediation
{
    /// <summary>
    /// An item that is populated with a single value, such as an integer or boolean
    /// </summary>
    class ValueAssessmentItem
    {
        /// <summary>
        /// Create an assessment item containing a single value
        /// </summary>
        public ValueAssessmentItem(ItemId assessmentItemId, Policy policy, Guid assessmentId)
        {
        }
    }
}
