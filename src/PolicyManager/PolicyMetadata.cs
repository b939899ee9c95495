/*
 * Exposes the editor's metadata documents as strings. Each property reads its embedded resource
 * through PolicyMgr again on every access, with no caching, and throws FileNotFoundException when
 * the resource is missing.
 */
namespace PolicyManager
{
    /// <summary>
    /// The policy metadata documents handed to the policy editor (see PolicyMetadataType).
    /// </summary>
    public static class PolicyMetadata
    {
        /// <summary>
        /// Passed as the set id to PolicyMgr, whose display-data and policy-types readers return
        /// the shared files whatever id they receive.
        /// </summary>
        private const string BlankPolicySetId = "PolicySetBlank";

        public static string ChoiceValues
        {
            get { return PolicyMgr.ReadData("ChoiceValues.xml"); }
        }

        public static string ChoiceValuesCountry
        {
            get { return PolicyMgr.ReadData("ChoiceValuesCountry.xml"); }
        }

        public static string ConstraintData
        {
            get { return PolicyMgr.ReadData("ConstraintData.xml"); }
        }

        public static string DisplayData
        {
            get { return PolicyMgr.GetDisplayData(BlankPolicySetId); }
        }

        public static string PolicyTypesBlank
        {
            get { return PolicyMgr.GetPolicyTypesData(BlankPolicySetId); }
        }

        public static string DeviceFunctionPermission
        {
            get { return PolicyMgr.ReadData("DeviceFunctionPermission.xml"); }
        }

        public static string EwsPermission
        {
            get { return PolicyMgr.ReadData("EwsPermission.xml"); }
        }

        public static string IPSecServices
        {
            get { return PolicyMgr.ReadData("IPSecServices.xml"); }
        }
    }
}
