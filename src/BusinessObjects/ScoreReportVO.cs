/*
 * Holds the seven counts of a group's score as a data contract, filled through the constructor,
 * and DebugString gives them as one log line. The property names are the same strings as the
 * DataConstants DB_COLUMN_NUM_* constants, so columns and properties can be matched by name.
 */
using System.Runtime.Serialization;

namespace BusinessObjects
{
    /// <summary>
    /// Recommendation score of a group: recommendations without a pass per severity, passed
    /// recommendations, and policy items with a pass per severity.
    /// </summary>
    [DataContract]
    public class ScoreReportVO
    {
        /// <summary>
        /// All seven arguments are int, so passing two of them in the wrong order still compiles.
        /// The order is the three no-pass recommendation counts (high, medium, low), then the
        /// passed recommendations, then the three policy-item counts (high, medium, low).
        /// </summary>
        public ScoreReportVO(int numRecsHighSeverityNoPass, int numRecsMediumSeverityNoPass, int numRecsLowSeverityNoPass, int numRecsPass,
                             int numPLsHighSeverityWithPass, int numPLsMediumSeverityWithPass, int numPLsLowSeverityWithPass)
        {
            NumRecsHighSeverityNoPass = numRecsHighSeverityNoPass;
            NumRecsMediumSeverityNoPass = numRecsMediumSeverityNoPass;
            NumRecsLowSeverityNoPass = numRecsLowSeverityNoPass;
            NumRecsPass = numRecsPass;
            NumPLsHighSeverityWithPass = numPLsHighSeverityWithPass;
            NumPLsMediumSeverityWithPass = numPLsMediumSeverityWithPass;
            NumPLsLowSeverityWithPass = numPLsLowSeverityWithPass;
        }

        [DataMember]
        public int NumRecsHighSeverityNoPass { get; set; }

        [DataMember]
        public int NumRecsMediumSeverityNoPass { get; set; }

        [DataMember]
        public int NumRecsLowSeverityNoPass { get; set; }

        [DataMember]
        public int NumRecsPass { get; set; }

        [DataMember]
        public int NumPLsHighSeverityWithPass { get; set; }

        [DataMember]
        public int NumPLsMediumSeverityWithPass { get; set; }

        [DataMember]
        public int NumPLsLowSeverityWithPass { get; set; }

        public string DebugString()
        {
            // For the counts 3, 2, 1, 5, 4, 0, 0 this gives "ScoreReportVO - recs no pass
            // high/medium/low: 3/2/1 recs pass: 5 policy items with pass high/medium/low: 4/0/0".
            return "ScoreReportVO - recs no pass high/medium/low: " + NumRecsHighSeverityNoPass + "/" + NumRecsMediumSeverityNoPass + "/" + NumRecsLowSeverityNoPass
                + " recs pass: " + NumRecsPass
                + " policy items with pass high/medium/low: " + NumPLsHighSeverityWithPass + "/" + NumPLsMediumSeverityWithPass + "/" + NumPLsLowSeverityWithPass;
        }
    }
}
