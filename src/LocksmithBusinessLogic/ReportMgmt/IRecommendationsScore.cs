/*
 * Contract returning a RecommendationsScore for the group given by its Guid.
 */
using System;

namespace LocksmithBusinessLogic.ReportMgmt
{
    public interface IRecommendationsScore
    {
        RecommendationsScore GetRecommendationsScore(Guid groupId);
    }
}
